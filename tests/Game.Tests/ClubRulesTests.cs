/*
 * Exercises the rules ClubManager derives for the club screens: member ordering and role counts,
 * how many clubs the player may still create, shuffling of search results, dropping clubs the
 * server stops listing, and holding applicant notices until the club list arrives. The constructor
 * rebuilds the ClubManager singleton and installs a main role on the shared PlayerMain singleton,
 * so each test starts from fresh club state with role id Me. The last test sends packets through
 * the network pack handler rather than calling ClubManager directly.
 */
using System.Collections.Generic;
using System.Linq;
using GameProtocol;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules ClubManager computes for the club screens.
    /// </summary>
    public class ClubRulesTests : GameTest
    {
        /// <summary>
        /// Role id of the main role; passing founder: Me marks a club as founded by the player, and
        /// only such clubs count against the creation allowance.
        /// </summary>
        const int Me = 7;

        readonly ClubManager clubs;

        /// <summary>
        /// CreateClubManager runs before Instance is read so each test gets a new manager; the main
        /// role must be in place here because SureCreateNum reads its vip value.
        /// </summary>
        public ClubRulesTests()
        {
            ClubManager.CreateClubManager();
            clubs = ClubManager.Instance;
            Singleton<PlayerMain>.Instance.MainRole = new RoleInfo { roleid = Me, roletreasure = new RoleTreasure { vip = 202 } };
        }

        /// <summary>
        /// The club name comes from the id, so Club(3) is named "c3"; the defaults give every club
        /// the same level and member count unless overridden.
        /// </summary>
        static ClubBaseInfo Club(int id, int founder = 1, int lvl = 301, int num = 10)
        {
            return new ClubBaseInfo { club_id = id, founder_id = founder, club_lvl = lvl, num = num, club_name = "c" + id };
        }

        static RoleInfoInClub Member(int id, MemberCharacter role, int lastLogin)
        {
            return new RoleInfoInClub { role_id = id, character = role, last_login_t = lastLogin };
        }

        [Fact]
        public void MembersAreOrderedByRoleThenLatestLoginFirst()
        {
            clubs.UpdateClubMemberListsData(5, new List<RoleInfoInClub>
            {
                Member(1, MemberCharacter.member_normal, 100),
                Member(2, MemberCharacter.member_vice, 50),
                Member(3, MemberCharacter.member_normal, 300),
                Member(4, MemberCharacter.member_founder, 10),
                Member(5, MemberCharacter.member_vice, 200),
            });

            // Expected order traced: founder 4 comes first, then vices 5 (login 200) before 2
            // (login 50), then normal members 3 (login 300) before 1 (login 100).
            Assert.Equal(new[] { 4, 5, 2, 3, 1 }, clubs.GetClubMemberList(5).Keys);
            Assert.True(clubs.IsClubFounder(5, 4));
            // Two matches the two vice members in the list.
            Assert.Equal(2, clubs.GetCurClubManagerNum(5));
        }

        [Fact]
        public void CreationSlotsAreTheVipLimitLessClubsFoundedNeverBelowZero()
        {
            // VIP 202 may create 2 clubs (Store.json).
            clubs.AddClub(Club(1, founder: Me));
            clubs.AddClub(Club(2, founder: 99));
            // One club is founded by Me against an allowance of 2, which leaves 1; club 2, founded
            // by role 99, does not count.
            Assert.Equal(1, clubs.SureCreateNum());

            clubs.AddClub(Club(3, founder: Me));
            clubs.AddClub(Club(4, founder: Me));
            // Three founded against an allowance of 2 would give -1, and the result is held at 0.
            Assert.Equal(0, clubs.SureCreateNum());

            Singleton<PlayerMain>.Instance.MainRole.roletreasure.vip = 0;
            // With vip set to 0 the result must still not go below 0.
            Assert.Equal(0, clubs.SureCreateNum());
        }

        [Fact]
        public void SearchResultsShuffleOnlyWithinRunsOfEqualLevelAndMembers()
        {
            // Clubs 1–3 form one run of equal level and member count, club 4 stands alone, and 5–6
            // form a second run. Club 7 matches 1–3 but is not next to them, so it must stay in
            // last place.
            List<ClubBaseInfo> found = new List<ClubBaseInfo>
            {
                Club(1, lvl: 305, num: 40), Club(2, lvl: 305, num: 40), Club(3, lvl: 305, num: 40),
                Club(4, lvl: 302, num: 40),
                Club(5, lvl: 301, num: 9), Club(6, lvl: 301, num: 9),
                Club(7, lvl: 305, num: 40),
            };
            HashSet<string> orders = new HashSet<string>();
            // Only 3!·2! = 12 orders are allowed; across 60 trials the set of seen orders must
            // grow past one, which shows the runs really are shuffled.
            for (int i = 0; i < 60; i++)
            {
                List<int> ids = clubs.RandomSort(found).Select(c => c.club_id).ToList();
                Assert.Equal(new[] { 1, 2, 3 }, ids.Take(3).OrderBy(id => id));
                Assert.Equal(4, ids[3]);
                Assert.Equal(new[] { 5, 6 }, ids.Skip(4).Take(2).OrderBy(id => id));
                Assert.Equal(7, ids[6]);
                orders.Add(string.Join(",", ids));
            }
            Assert.True(orders.Count > 1);
        }

        [Fact]
        public void AClubTheServerNoLongerListsIsRemovedWithItsNewsAndChat()
        {
            clubs.OnGetClubList(new List<ClubBaseInfo> { Club(1), Club(2), Club(3) });
            // The second list leaves out club 2, so the manager must drop it along with its news,
            // chat and applicants.
            clubs.OnGetClubList(new List<ClubBaseInfo> { Club(1), Club(3) });

            Assert.Equal(new[] { 1, 3 }, clubs.GetClubList().Keys);
            Assert.Null(clubs.GetClubNews(2));
            Assert.Null(ChatManager.Instance().GetClubChatData(2));
            Assert.Null(clubs.GetApplyerInfoList(2));
            // Club 3 is still listed, so its chat data must survive; removal touches only the
            // dropped club.
            Assert.NotNull(ChatManager.Instance().GetClubChatData(3));
        }
    
        [Fact]
        public void AnApplicantNoticeBeforeTheClubListIsBufferedUntilTheListArrives()
        {
            new Client();
            PackHandler handler = Singleton<NetworkManager>.Instance.PackHandler;
            // Clearing the flag puts the manager back in the state before any club list has
            // arrived, so the notice below has to be held rather than applied.
            clubs.isAlreadyGetClubData = false;
            handler.Dispatch(Pack.Create(new VerifyJoinClub_Req { club_id = 3, applyer_id = 42, applyer_name = "ann", verify_msg = "hi" }, -1, 0, ""));
            // GetApplyerInfoList can return null for a club it does not know, so null is treated
            // as an empty list.
            Assert.Empty(clubs.GetApplyerInfoList(3) ?? new List<ApplyerInfo>());

            GetClubList_Res list = new GetClubList_Res();
            list.clubinfo.Add(Club(3, founder: Me));
            // Dispatching the list response applies the held notice, so applicant 42 then appears
            // for club 3 and the flag is set.
            handler.Dispatch(Pack.Create(list, -1, 0, ""));

            Assert.Equal(42, clubs.GetApplyerInfoList(3).Single().applyer_id);
            Assert.True(clubs.isAlreadyGetClubData);
        }
    }
}
