// Stand-in for the game server's clubs: members, applications, chat, notices, history, achievements
// and gifts of gold between members.
// Club levels, VIP limits and the paid notice come from the shipped config (Store.json, Fee.json).
// The games of a club come from the table part: ClubRoomOpened when a club room opens, ClubGameOver
// when its game ends.
using System;
using System.Collections.Generic;
using System.Linq;
using CfgDef;
using GameProtocol;

namespace GameServer
{
    public partial class Server
    {
        class Club
        {
            public ClubBaseInfo Info;
            public readonly List<RoleInfoInClub> Members = new List<RoleInfoInClub>();
            public readonly List<ClubOptMsg> Requests = new List<ClubOptMsg>();    // join requests waiting, then the answers given
            public readonly List<ChatInClub> Chat = new List<ChatInClub>();
            public readonly Dictionary<int, int> ChatSent = new Dictionary<int, int>();     // chat lines each member has been sent
            public readonly Dictionary<int, ClubAchievementInfo> Achievements = new Dictionary<int, ClubAchievementInfo>();
            public List<ClubAchievementCalcFormula> Formula = new List<ClubAchievementCalcFormula>();
            public string FormulaIntro = string.Empty;
            public readonly Dictionary<int, Discover_Runing> Running = new Dictionary<int, Discover_Runing>();
            public readonly List<HistoryRecord_InClub> Records = new List<HistoryRecord_InClub>();

            public RoleInfoInClub Member(int roleId)
            {
                return Members.Find(m => m.role_id == roleId);
            }

            public bool IsFounder(int roleId)
            {
                return Info.founder_id == roleId;
            }

            public bool IsAdmin(int roleId)
            {
                RoleInfoInClub m = Member(roleId);
                return m != null && (m.character == MemberCharacter.member_founder || m.character == MemberCharacter.member_vice);
            }
        }

        const int CODE_BAD_REQUEST = 100002, CODE_NO_CLUB = 301001, CODE_CLUB_FULL = 301002, CODE_APPLY_SENT = 301003,
            CODE_ALREADY_MEMBER = 301004, CODE_NAME_TAKEN = 301005, CODE_NO_SLOT = 301006, CODE_NO_DIAMOND = 402000, CODE_NO_GOODS = 402001;
        const int BASE_CLUB_LEVEL = 301;
        const int JOIN_REFUSED = 2;     // ntc_type_join_club result of a refusal (0 already a member, 1 joined: ClubManager.OnApplyClub)

        List<CFG_Shop> store;       // VIP cards (type 2) and club levels (type 3)
        CFG_Fee noticeFee;          // the paid club notice

        readonly Dictionary<int, Club> clubs = new Dictionary<int, Club>();
        readonly Dictionary<int, List<ClubNoticeMsg>> heldNotices = new Dictionary<int, List<ClubNoticeMsg>>();
        readonly Dictionary<long, RoomRecord> clubGameRecords = new Dictionary<long, RoomRecord>();
        int nextClubId = 100001;
        long nextGameId = 1;

        CFG_Shop StoreItem(int id, int type)
        {
            return store.Find(r => r.m_ID == id && r.m_Type == type);
        }

        void RegisterClub()
        {
            store = Cfg.ConfLoader.LoadRows<CFG_Shop>("Store");
            noticeFee = Cfg.ConfLoader.LoadRows<CFG_Fee>("Fee").Find(f => f.iID == 1);
            // After the login part has answered, the club part sends what waited for the player.
            Action<Session, Pack> login = handlers["Login_Req"];
            handlers["Login_Req"] = (s, p) =>
            {
                login(s, p);
                if (s.RoleId != 0) OnClubLogin(s);
            };
            On<GetClubList_Req>((s, req) => s.Send(new GetClubList_Res { clubinfo = ClubsOf(s.RoleId).Select(c => c.Info).ToList() }));
            On<GetClubMember_Req>(OnGetClubMember);
            On<CreateClub_Req>(OnCreateClub);
            On<LookupClub_Req>(OnLookupClub);
            On<GetClubInfo_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                s.Send(c == null ? new GetClubInfo_Res { code = CODE_NO_CLUB } : new GetClubInfo_Res { info = c.Info });
            });
            On<ApplyClub_Req>(OnApplyClub);
            On<VerifyJoinClub_Res>(OnVerifyJoinClub);
            On<KickCLub_Req>(OnKickClub);
            On<AdvancementClubMem_Req>(OnAdvancementClubMem);
            On<ExitClub_Req>(OnExitClub);
            On<ModifyClubInfo_Req>(OnModifyClubInfo);
            On<ModifyClubName_Req>(OnModifyClubName);
            On<ClubNoticSelfHelp_Req>(OnClubNotice);
            On<Present_Req>(OnPresent);
            On<ChatInClub_Req>(OnChatInClub);
            On<GetHistoryChatInClub_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                GetHistoryChatInClub_Res res = new GetHistoryChatInClub_Res { club_id = req.club_id };
                if (c != null && c.Member(s.RoleId) != null)
                {
                    res.chat.AddRange(c.Chat.Skip(ChatSentTo(c, s.RoleId)));
                    c.ChatSent[s.RoleId] = c.Chat.Count;
                }
                s.Send(res);
            });
            On<GetVoiceInCLub_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                bool found = c != null && c.Member(s.RoleId) != null && c.Chat.Exists(l => l.type == 1 && l.role_id == req.role_id && l.time == req.time);
                s.Send(new GetVoiceInCLub_Res { code = found ? 0 : CODE_BAD_REQUEST });
            });
            On<GetGameInClubRuning_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                GetGameInClubRuning_Res res = new GetGameInClubRuning_Res();
                if (c == null || c.Member(s.RoleId) == null) res.code = c == null ? CODE_NO_CLUB : CODE_BAD_REQUEST;
                else res.info_runing.AddRange(c.Running.Values);
                s.Send(res);
            });
            On<GetClubHistoryRecord_Req>(OnGetClubHistoryRecord);
            On<GetClubHistoryRecordGeneral_Req>(OnGetClubHistoryRecordGeneral);
            On<GetGameRecord_Req>((s, req) =>
            {
                RoomRecord record;
                s.Send(clubGameRecords.TryGetValue(req.game_id, out record) ? new GetGameRecord_Res { record = record } : new GetGameRecord_Res { code = CODE_BAD_REQUEST });
            });
            On<GetClubAchievement_Req>(OnGetClubAchievement);
            On<GetClubAchievementCalcFormula_Req>(OnGetClubAchievementCalcFormula);
            On<ModifyClubAchievementCalcFormula_Req>(OnModifyClubAchievementCalcFormula);
            On<GetClubRoleAchievement_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                int code = c == null ? CODE_NO_CLUB : c.Member(s.RoleId) == null || c.Member(req.role_id) == null ? CODE_BAD_REQUEST : 0;
                s.Send(new GetClubRoleAchievement_Res { code = code, role_id = req.role_id, infos = code == 0 ? AchievementOf(c, req.role_id) : null });
            });
            On<ModifyClubRoleAchievement_Req>(OnModifyClubRoleAchievement);
            On<ClubAchievementEmpty_Req>(OnClubAchievementEmpty);
            On<ModifyClubAchi_Req>((s, req) =>
            {
                Club c = ClubById(req.club_id);
                int code = c == null ? CODE_NO_CLUB : c.IsFounder(s.RoleId) ? 0 : CODE_BAD_REQUEST;
                if (code == 0) c.Info.achi_switch = req.achi_switch;
                s.Send(new ModifyClubAchi_Res { code = code });
            });
            On<GetClubListWithRid_Req>((s, req) =>
            {
                GetClubListWithRid_Res res = new GetClubListWithRid_Res();
                if (RoleById(req.role_id) == null) res.code = CODE_BAD_REQUEST;
                else res.clubinfo.AddRange(ClubsOf(req.role_id).Select(c => c.Info));
                s.Send(res);
            });
            On<ShareClub_Req>(OnShareClub);
            On<StoreBuyGoods_Req>(OnBuyClubLevel);
        }

        // ---- helpers ----

        Club ClubById(int id)
        {
            Club c;
            return clubs.TryGetValue(id, out c) ? c : null;
        }

        IEnumerable<Club> ClubsOf(int roleId)
        {
            return clubs.Values.Where(c => c.Member(roleId) != null);
        }

        int ChatSentTo(Club c, int roleId)
        {
            int n;
            return c.ChatSent.TryGetValue(roleId, out n) ? n : c.Chat.Count;
        }

        /// <summary>Sends to every logged-in member of the club but one.</summary>
        void ToMembers(Club c, object message, int exceptRoleId = 0)
        {
            foreach (RoleInfoInClub m in c.Members)
            {
                Session s = m.role_id == exceptRoleId ? null : SessionOf(m.role_id);
                if (s != null) s.Send(message);
            }
        }

        /// <summary>A notice for the player's inbox: the live message if he is logged in, else the notice at his next login.</summary>
        void Tell(int roleId, object live, ClubNoticeMsg held)
        {
            Session s = SessionOf(roleId);
            if (s != null) s.Send(live);
            else
            {
                if (!heldNotices.ContainsKey(roleId)) heldNotices[roleId] = new List<ClubNoticeMsg>();
                heldNotices[roleId].Add(held);
            }
        }

        ClubNoticeMsg Notice(Club c, ClubNoticeType type, int result, string extinfo = null)
        {
            return new ClubNoticeMsg { club_id = c.Info.club_id, club_name = c.Info.club_name, type = type, result = result, extinfo = extinfo, time = Now };
        }

        BroadcastMemChange MemChange(Club c, MemChangeType type, int who)
        {
            return new BroadcastMemChange { info = c.Info, type = type, who = who, time = Now };
        }

        void AddMember(Club c, RoleInfo role, MemberCharacter character)
        {
            c.Members.Add(new RoleInfoInClub { role_id = role.roleid, character = character, last_login_t = Now });
            c.Info.num = c.Members.Count;
            c.ChatSent[role.roleid] = c.Chat.Count;
            c.Achievements[role.roleid] = new ClubAchievementInfo { role_id = role.roleid, start_time = c.Info.create_time };
            c.Requests.RemoveAll(r => r.role_id == role.roleid && r.type == ClubOptMsgType.msgType_addMember);
        }

        void RemoveMember(Club c, int roleId)
        {
            c.Members.RemoveAll(m => m.role_id == roleId);
            c.Info.num = c.Members.Count;
            c.ChatSent.Remove(roleId);
            c.Achievements.Remove(roleId);
        }

        bool IsFull(Club c)
        {
            CFG_Shop level = StoreItem(c.Info.club_lvl, 3);
            return level != null && c.Members.Count >= level.m_C1_A;
        }

        ClubAchievementInfo AchievementOf(Club c, int roleId)
        {
            ClubAchievementInfo a;
            return c.Achievements.TryGetValue(roleId, out a) ? a : null;
        }

        // ---- login, list, members ----

        void OnClubLogin(Session s)
        {
            PushClubChatHistory history = new PushClubChatHistory();
            foreach (Club c in ClubsOf(s.RoleId))
            {
                c.Member(s.RoleId).last_login_t = Now;
                if (c.IsAdmin(s.RoleId) && c.Requests.Count > 0)
                {
                    ClubOptMsgNotice notice = new ClubOptMsgNotice { club_id = c.Info.club_id };
                    notice.opt_msg.AddRange(c.Requests);
                    s.Send(notice);
                }
                int unread = c.Chat.Count - ChatSentTo(c, s.RoleId);
                if (unread > 0) history.history.Add(new ClubChatHistoryR { club_id = c.Info.club_id, num = unread });
            }
            if (history.history.Count > 0) s.Send(history);
            List<ClubNoticeMsg> held;
            if (heldNotices.TryGetValue(s.RoleId, out held))
            {
                heldNotices.Remove(s.RoleId);
                PushNotification push = new PushNotification();
                push.club_msg.AddRange(held);
                s.Send(push);
            }
        }

        void OnGetClubMember(Session s, GetClubMember_Req req)
        {
            Club c = ClubById(req.club_id);
            GetClubMember_Res res = new GetClubMember_Res { club_id = req.club_id };
            if (c == null) res.code = CODE_NO_CLUB;
            else if (c.Member(s.RoleId) == null) res.code = CODE_BAD_REQUEST;
            else
            {
                foreach (RoleInfoInClub m in c.Members)
                {
                    RoleInfo role = RoleById(m.role_id);
                    m.role_name = role.rolebaseinfo.name;
                    m.icon_id = role.rolebaseinfo.icon;
                    m.sex = role.rolebaseinfo.sex;
                    m.desc = role.rolebaseinfo.desc;
                    m.role_city = role.rolebaseinfo.city;
                    m.vip = role.roletreasure.vip;
                    m.gold = role.roletreasure.gold;
                    m.achis = c.Achievements[m.role_id].achievements;
                    res.member.Add(m);
                }
            }
            s.Send(res);
        }

        // A new name for a club, or for the club renamed: an empty one is refused, and so is another club's
        int NameCode(string name, Club renamed = null)
        {
            return string.IsNullOrWhiteSpace(name) ? CODE_BAD_REQUEST : clubs.Values.Any(c => c != renamed && c.Info.club_name == name) ? CODE_NAME_TAKEN : 0;
        }

        void OnCreateClub(Session s, CreateClub_Req req)
        {
            RoleInfo role = RoleById(s.RoleId);
            CFG_Shop vip = StoreItem(role.roletreasure.vip, 2);
            int founded = clubs.Values.Count(c => c.IsFounder(s.RoleId));
            int code = NameCode(req.club_name);
            if (code == 0 && (vip == null || founded >= vip.m_C2_A)) code = CODE_NO_SLOT;
            if (code != 0)
            {
                s.Send(new CreateClub_Res { code = code });
                return;
            }
            Club club = new Club();
            club.Info = new ClubBaseInfo
            {
                club_id = nextClubId++, club_name = req.club_name, club_icon = req.club_icon, club_city = req.club_city,
                club_lvl = BASE_CLUB_LEVEL, expire_date = -1, create_time = Now, create_switch = 1, intro = string.Empty,
                founder_id = role.roleid, founder_name = role.rolebaseinfo.name, founder_icon = role.rolebaseinfo.icon,
            };
            clubs[club.Info.club_id] = club;
            AddMember(club, role, MemberCharacter.member_founder);
            s.Send(new CreateClub_Res { clubinfo = club.Info });
        }

        void OnLookupClub(Session s, LookupClub_Req req)
        {
            string key = (req.key ?? string.Empty).Trim();
            LookupClub_Res res = new LookupClub_Res();
            if (key.Length > 0)
            {
                res.clubinfo.AddRange(clubs.Values.Select(c => c.Info)
                    .Where(i => i.club_id.ToString() == key || i.club_name.Contains(key))
                    .OrderByDescending(i => i.club_lvl).ThenByDescending(i => i.num).ThenBy(i => i.club_id));
            }
            s.Send(res);
        }

        // ---- joining ----

        void OnApplyClub(Session s, ApplyClub_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleInfo role = RoleById(s.RoleId);
            if (c == null)
            {
                s.Send(new ApplyClub_Res { code = CODE_NO_CLUB });
                return;
            }
            if (c.Member(s.RoleId) != null)
            {
                s.Send(new ApplyClub_Res { code = CODE_ALREADY_MEMBER, clubinfo = c.Info, time = Now });
                return;
            }
            if (IsFull(c))
            {
                s.Send(new ApplyClub_Res { code = CODE_CLUB_FULL });
                return;
            }
            if (c.Info.create_switch == 0)
            {
                // No approval needed: joined at once.
                AddMember(c, role, MemberCharacter.member_normal);
                ToMembers(c, MemChange(c, MemChangeType.member_join, s.RoleId), s.RoleId);
                s.Send(new ApplyClub_Res { clubinfo = c.Info, time = Now });
                return;
            }
            c.Requests.RemoveAll(r => r.role_id == s.RoleId && r.type == ClubOptMsgType.msgType_addMember);
            c.Requests.Add(new ClubOptMsg
            {
                type = ClubOptMsgType.msgType_addMember, role_id = s.RoleId, name = role.rolebaseinfo.name,
                icon = role.rolebaseinfo.icon, msg = req.verify_msg, time = Now,
            });
            VerifyJoinClub_Req ask = new VerifyJoinClub_Req
            {
                club_id = c.Info.club_id, applyer_id = s.RoleId, applyer_name = role.rolebaseinfo.name,
                applyer_icon = role.rolebaseinfo.icon, verify_msg = req.verify_msg, time = Now,
            };
            foreach (RoleInfoInClub admin in c.Members.Where(m => c.IsAdmin(m.role_id)).ToList())
            {
                Session a = SessionOf(admin.role_id);
                if (a != null) a.Send(ask);
            }
            s.Send(new ApplyClub_Res { code = CODE_APPLY_SENT });
        }

        /// <summary>An admin's answer to a join request: code 0 lets the applicant in, any other refuses (extinfo: the reason).</summary>
        void OnVerifyJoinClub(Session s, VerifyJoinClub_Res answer)
        {
            Club c = ClubById(answer.club_id);
            ClubOptMsg request = c == null ? null : c.Requests.Find(r => r.role_id == answer.applyer_id && r.type == ClubOptMsgType.msgType_addMember);
            RoleInfo applicant = RoleById(answer.applyer_id);
            int code = c == null ? CODE_NO_CLUB : !c.IsAdmin(s.RoleId) || request == null || applicant == null ? CODE_BAD_REQUEST
                : answer.code == 0 && IsFull(c) ? CODE_CLUB_FULL : 0;
            s.Send(new VerifyJoinClub { code = code });
            if (code != 0) return;
            c.Requests.Remove(request);
            ClubOptMsg result = new ClubOptMsg
            {
                type = ClubOptMsgType.msgType_operatResult, role_id = request.role_id, name = request.name, icon = request.icon,
                msg = answer.code == 0 ? request.msg : answer.extinfo, opt_role_id = s.RoleId, result = answer.code, time = Now,
            };
            c.Requests.Add(result);
            ClubOptMsgNotice notice = new ClubOptMsgNotice { club_id = c.Info.club_id };
            notice.opt_msg.Add(result);
            foreach (RoleInfoInClub admin in c.Members.Where(m => c.IsAdmin(m.role_id) && m.role_id != s.RoleId).ToList())
            {
                Session a = SessionOf(admin.role_id);
                if (a != null) a.Send(notice);
            }
            if (answer.code == 0)
            {
                AddMember(c, applicant, MemberCharacter.member_normal);
                ToMembers(c, MemChange(c, MemChangeType.member_join, applicant.roleid), applicant.roleid);
                Tell(applicant.roleid, new ApplyClub_Res { clubinfo = c.Info, time = Now }, Notice(c, ClubNoticeType.ntc_type_join_club, 1));
            }
            else
            {
                ClubNoticeMsg refused = Notice(c, ClubNoticeType.ntc_type_join_club, JOIN_REFUSED, answer.extinfo);
                PushNotification push = new PushNotification();
                push.club_msg.Add(refused);
                Tell(applicant.roleid, push, refused);
            }
        }

        // ---- members: kick, promote, leave, dismiss ----

        void OnKickClub(Session s, KickCLub_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleInfoInClub target = c == null ? null : c.Member(req.role_id);
            RoleInfoInClub me = c == null ? null : c.Member(s.RoleId);
            // The founder kicks anyone but himself, an admin only ordinary members.
            bool allowed = me != null && target != null && target.character != MemberCharacter.member_founder
                && (me.character == MemberCharacter.member_founder || (me.character == MemberCharacter.member_vice && target.character == MemberCharacter.member_normal));
            int code = c == null ? CODE_NO_CLUB : allowed ? 0 : CODE_BAD_REQUEST;
            s.Send(new KickCLub_Res { code = code, club_id = req.club_id, role_id = req.role_id });
            if (code != 0) return;
            RemoveMember(c, req.role_id);
            BroadcastMemChange change = MemChange(c, MemChangeType.remove_member, req.role_id);
            ToMembers(c, change);
            Tell(req.role_id, change, Notice(c, ClubNoticeType.ntc_type_be_removed, 0));
        }

        /// <summary>type 0 makes an ordinary member an admin, any other makes an admin ordinary again.</summary>
        void OnAdvancementClubMem(Session s, AdvancementClubMem_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleInfoInClub target = c == null ? null : c.Member(req.role_id);
            bool promote = req.type == 0;
            CFG_Shop level = c == null ? null : StoreItem(c.Info.club_lvl, 3);
            int code = c == null ? CODE_NO_CLUB
                : !c.IsFounder(s.RoleId) || target == null || target.character != (promote ? MemberCharacter.member_normal : MemberCharacter.member_vice) ? CODE_BAD_REQUEST
                : promote && level != null && c.Members.Count(m => m.character == MemberCharacter.member_vice) >= level.m_C2_A ? CODE_BAD_REQUEST : 0;
            s.Send(new AdvancementClubMem_Res { code = code, club_id = req.club_id, role_id = req.role_id, type = req.type });
            if (code != 0) return;
            target.character = promote ? MemberCharacter.member_vice : MemberCharacter.member_normal;
            Tell(req.role_id, new AdvancementClubMem { club_id = req.club_id, type = req.type, time = Now },
                Notice(c, ClubNoticeType.ntc_type_member_upgrade, promote ? 0 : 1));
        }

        void OnExitClub(Session s, ExitClub_Req req)
        {
            Club c = ClubById(req.club_id);
            bool dismiss = req.type == (int)ExitClubResult.EXIT_CLUB_DISS;
            // A member leaves; only the founder dismisses, and not while a game runs in the club.
            int code = c == null ? CODE_NO_CLUB : c.Member(s.RoleId) == null || c.IsFounder(s.RoleId) != dismiss || (dismiss && c.Running.Count > 0) ? CODE_BAD_REQUEST : 0;
            s.Send(new ExitClub_Res { code = code, club_id = req.club_id });
            if (code != 0) return;
            if (dismiss)
            {
                clubs.Remove(c.Info.club_id);
                foreach (RoleInfoInClub m in c.Members.Where(m => m.role_id != s.RoleId))
                    Tell(m.role_id, MemChange(c, MemChangeType.founder_dismiss, s.RoleId), Notice(c, ClubNoticeType.ntc_type_founder_dismiss, 0));
            }
            else
            {
                RemoveMember(c, s.RoleId);
                ToMembers(c, MemChange(c, MemChangeType.member_outof, s.RoleId));
            }
        }

        // ---- club data, paid notice, chat ----

        /// <summary>The founder's switch: with create_switch 1 a join request waits for an admin, with 0 the applicant joins at once.</summary>
        void OnModifyClubInfo(Session s, ModifyClubInfo_Req req)
        {
            Club c = ClubById(req.club_id);
            int code = c == null ? CODE_NO_CLUB : c.IsFounder(s.RoleId) ? 0 : CODE_BAD_REQUEST;
            if (code == 0)
            {
                if (req.create_switch != -1) c.Info.create_switch = req.create_switch;
                if (req.intro != null) c.Info.intro = req.intro;
                if (req.club_city != 0) c.Info.club_city = req.club_city;
            }
            s.Send(new ModifyClubInfo_Res { code = code, clubinfo = code == 0 ? c.Info : null });
            if (code == 0) ToMembers(c, Modified(c), s.RoleId);
        }

        // The push of the club's data that its members get after a change
        ModifyClubInfo Modified(Club c)
        {
            ClubBaseInfo i = c.Info;
            return new ModifyClubInfo
            {
                club_id = i.club_id, club_name = i.club_name, club_icon = i.club_icon, club_city = i.club_city, intro = i.intro, create_switch = i.create_switch,
            };
        }

        // The founder's rename; the founder too hears the new name from the push, as the reply has none.
        void OnModifyClubName(Session s, ModifyClubName_Req req)
        {
            Club c = ClubById(req.club_id);
            int code = c == null ? CODE_NO_CLUB : !c.IsFounder(s.RoleId) ? CODE_BAD_REQUEST : NameCode(req.club_name, c);
            s.Send(new ModifyClubName_Res { code = code });
            if (code != 0) return;
            c.Info.club_name = req.club_name;
            ToMembers(c, Modified(c));
        }

        /// <summary>A member's gift of gold to another member of the club.</summary>
        void OnPresent(Session s, Present_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleInfo from = RoleById(s.RoleId), to = RoleById(req.role_id);
            int code = c == null ? CODE_NO_CLUB : c.Member(s.RoleId) == null || c.Member(req.role_id) == null || req.num <= 0 || req.num > from.roletreasure.gold ? CODE_BAD_REQUEST : 0;
            if (code == 0)
            {
                from.roletreasure.gold -= req.num;
                to.roletreasure.gold += req.num;
                PushTreasure(from);
                PushTreasure(to);
            }
            s.Send(new Present_Res { code = code });
            Session receiver = code == 0 ? SessionOf(req.role_id) : null;
            if (receiver != null) receiver.Send(new Present_Notice { code = 0 });
        }

        /// <summary>An admin's paid notice: its fee from the player's diamonds, the text to every member's club chat.</summary>
        void OnClubNotice(Session s, ClubNoticSelfHelp_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleTreasure treasure = RoleById(s.RoleId).roletreasure;
            int code = c == null ? CODE_NO_CLUB : !c.IsAdmin(s.RoleId) ? CODE_BAD_REQUEST : treasure.diamond < noticeFee.iNum ? CODE_NO_DIAMOND : 0;
            s.Send(new ClubNoticSelfHelp_Res { code = code });
            if (code != 0) return;
            treasure.diamond -= noticeFee.iNum;
            s.Send(new PropsChange { type = PropsType.EN_DIAMOND, newnum = treasure.diamond });
            BroadcastMemChange change = MemChange(c, MemChangeType.change_message, s.RoleId);
            change.message_content = req.info;
            ToMembers(c, change);
        }

        void OnChatInClub(Session s, ChatInClub_Req req)
        {
            Club c = ClubById(req.club_id);
            int code = c == null ? CODE_NO_CLUB : c.Member(s.RoleId) == null ? CODE_BAD_REQUEST : 0;
            s.Send(new ChatInClub_Res { code = code });
            if (code != 0) return;
            ChatInClub line = new ChatInClub { club_id = req.club_id, role_id = s.RoleId, type = req.type, msg = req.msg, time = Now };
            c.Chat.Add(line);
            foreach (RoleInfoInClub m in c.Members)
            {
                Session to = SessionOf(m.role_id);
                if (to == null) continue;
                to.Send(line);
                c.ChatSent[m.role_id] = c.Chat.Count;
            }
        }

        // ---- games played in the club: history and achievements ----

        /// <summary>A game opened in a club (by the table part): listed as running, told to the members.</summary>
        public void ClubRoomOpened(Discover_Runing run)
        {
            lock (state)
            {
                Club c = ClubById(run.club_id);
                if (c == null) return;
                c.Running[run.room_id] = run;
                ToMembers(c, new BroadCreateRoom { clubid = run.club_id, info = run });
            }
        }

        /// <summary>
        /// A game of a club room is over (by the table part): it leaves the running list and goes to the
        /// club's history; each member's hands count and earn points by the formula of its small blind.
        /// </summary>
        public void ClubGameOver(RoomRecord record)
        {
            lock (state)
            {
                Club c = ClubById(record.clubid);
                if (c == null) return;
                record.club_name = c.Info.club_name;
                if (c.Running.Remove(record.roomid)) ToMembers(c, new BCCloseRoom_InClub { room_id = record.roomid });
                long id = nextGameId++;
                clubGameRecords[id] = record;
                RoleInfo owner = RoleById(c.Info.founder_id);
                c.Records.Add(new HistoryRecord_InClub
                {
                    id = id, room_name = record.roomname, sb = record.sb, bb = record.bb, hands = record.totalhand, game_type = record.game_type,
                    time = record.end_time, duration = (record.end_time - record.starttime) / 60, icon = owner != null ? owner.rolebaseinfo.icon : 0,
                });
                ClubAchievementCalcFormula f = c.Formula.Find(x => x.sb == record.sb);
                foreach (RoleRecordInRoom played in record.roleinfo)
                {
                    RoleInfoInClub m = c.Member(played.roleid);
                    if (m == null) continue;
                    m.hands += played.hand;
                    ClubAchievementInfo a = c.Achievements[m.role_id];
                    int points = f != null && f.hands > 0 ? played.hand / f.hands * f.hand_achievements : 0;
                    if (a.gainInfo == null) a.gainInfo = new ClubAchievementGainInfo();
                    a.hands += played.hand;
                    a.achievements += points;
                    a.gainInfo.hands += played.hand;
                    a.gainInfo.hand_achievements += points;
                }
            }
        }

        /// <summary>The games of the last seven days.</summary>
        void OnGetClubHistoryRecord(Session s, GetClubHistoryRecord_Req req)
        {
            Club c = ClubById(req.club_id);
            GetClubHistoryRecord_Res res = new GetClubHistoryRecord_Res();
            if (c == null || c.Member(s.RoleId) == null) res.code = c == null ? CODE_NO_CLUB : CODE_BAD_REQUEST;
            else res.record.AddRange(c.Records.Where(r => r.time > Now - 7 * 24 * 3600));
            s.Send(res);
        }

        /// <summary>The games summed by month.</summary>
        void OnGetClubHistoryRecordGeneral(Session s, GetClubHistoryRecordGeneral_Req req)
        {
            Club c = ClubById(req.club_id);
            GetClubHistoryRecordGeneral_Res res = new GetClubHistoryRecordGeneral_Res();
            if (c == null || c.Member(s.RoleId) == null) res.code = c == null ? CODE_NO_CLUB : CODE_BAD_REQUEST;
            else
            {
                foreach (IGrouping<int, HistoryRecord_InClub> month in c.Records.GroupBy(r => Month(r.time)))
                {
                    ClubRecordGeneral g = new ClubRecordGeneral { year = month.Key / 100, month = month.Key % 100 };
                    foreach (HistoryRecord_InClub r in month)
                    {
                        RoomRecord detail = clubGameRecords[r.id];
                        if (r.game_type == GameType.GAME_OMAHA)
                        {
                            g.games_plo++;
                            g.hands_plo += r.hands;
                            g.jettons_plo += detail.totalbuy;
                        }
                        else
                        {
                            g.games_holdem++;
                            g.hands_holdem += r.hands;
                            g.jettons_holdem += detail.totalbuy;
                        }
                    }
                    res.info.Add(g);
                }
            }
            s.Send(res);
        }

        static int Month(int time)
        {
            DateTime t = DateTimeOffset.FromUnixTimeSeconds(time).ToOffset(TimeSpan.FromHours(8)).DateTime;
            return t.Year * 100 + t.Month;
        }

        void OnGetClubAchievement(Session s, GetClubAchievement_Req req)
        {
            Club c = ClubById(req.club_id);
            GetClubAchievement_Res res = new GetClubAchievement_Res { club_id = req.club_id };
            if (c == null || (c.Member(s.RoleId) == null && c.Info.achi_switch != 1)) res.code = c == null ? CODE_NO_CLUB : CODE_BAD_REQUEST;
            else res.infos.AddRange(c.Achievements.Values);
            s.Send(res);
        }

        /// <summary>Members see the rules; outsiders only when the founder shows the board (achi_switch).</summary>
        void OnGetClubAchievementCalcFormula(Session s, GetClubAchievementCalcFormula_Req req)
        {
            Club c = ClubById(req.club_id);
            GetClubAchievementCalcFormula_Res res = new GetClubAchievementCalcFormula_Res { club_id = req.club_id };
            if (c == null || (c.Member(s.RoleId) == null && c.Info.achi_switch != 1)) res.code = c == null ? CODE_NO_CLUB : CODE_BAD_REQUEST;
            else
            {
                res.infos.AddRange(c.Formula);
                res.intro = c.FormulaIntro;
            }
            s.Send(res);
        }

        void OnModifyClubAchievementCalcFormula(Session s, ModifyClubAchievementCalcFormula_Req req)
        {
            Club c = ClubById(req.club_id);
            int code = c == null ? CODE_NO_CLUB : c.IsFounder(s.RoleId) ? 0 : CODE_BAD_REQUEST;
            s.Send(new ModifyClubAchievementCalcFormula_Res { code = code });
            if (code != 0) return;
            c.Formula = req.infos;
            c.FormulaIntro = req.intro ?? string.Empty;
            ToMembers(c, MemChange(c, MemChangeType.leve_change_honor, s.RoleId));
        }

        /// <summary>The founder's correction of a member's points (negative: points taken off), kept as an event.</summary>
        void OnModifyClubRoleAchievement(Session s, ModifyClubRoleAchievement_Req req)
        {
            Club c = ClubById(req.club_id);
            ClubAchievementInfo a = c == null ? null : AchievementOf(c, req.role_id);
            int code = c == null ? CODE_NO_CLUB : !c.IsFounder(s.RoleId) || a == null || req.modifys == 0 || a.achievements + req.modifys < 0 ? CODE_BAD_REQUEST : 0;
            if (code == 0)
            {
                a.achievements += req.modifys;
                a.modify_achievements += req.modifys;
                if (a.modifyInfo == null) a.modifyInfo = new ClubAchievementModifyInfo();
                a.modifyInfo.events.Add(new ClubAchievementModifyEventInfo { modify_count = req.modifys, modify_time = Now });
            }
            s.Send(new ModifyClubRoleAchievement_Res { code = code, club_id = req.club_id, role_id = req.role_id, infos = code == 0 ? a : null });
        }

        void OnClubAchievementEmpty(Session s, ClubAchievementEmpty_Req req)
        {
            Club c = ClubById(req.club_id);
            int code = c == null ? CODE_NO_CLUB : c.IsFounder(s.RoleId) ? 0 : CODE_BAD_REQUEST;
            s.Send(new ClubAchievementEmpty_Res { code = code, club_id = req.club_id });
            if (code != 0) return;
            foreach (RoleInfoInClub m in c.Members)
            {
                ClubAchievementModifyInfo events = c.Achievements[m.role_id].modifyInfo ?? new ClubAchievementModifyInfo();
                events.events.Add(new ClubAchievementModifyEventInfo { is_empty_time = 1, modify_time = Now });     // 1: a clear, not a correction
                c.Achievements[m.role_id] = new ClubAchievementInfo { role_id = m.role_id, start_time = Now, modifyInfo = events };
            }
            ToMembers(c, MemChange(c, MemChangeType.dump_honor, s.RoleId));
        }

        // ---- sharing and the star level ----

        /// <summary>A member shows his club to another player: a line in that player's inbox.</summary>
        void OnShareClub(Session s, ShareClub_Req req)
        {
            Club c = ClubById(req.club_id);
            RoleInfo to = RoleById(req.role_id);
            int code = c == null ? CODE_NO_CLUB : c.Member(s.RoleId) == null || to == null ? CODE_BAD_REQUEST : c.Member(req.role_id) != null ? CODE_ALREADY_MEMBER : 0;
            s.Send(new ShareClub_Res { code = code });
            if (code != 0) return;
            ClubNoticeMsg shared = Notice(c, ClubNoticeType.ntc_type_share_club, 0);
            shared.notification = string.Format("{0}向你分享了俱乐部{1}（ID:{2}）", RoleById(s.RoleId).rolebaseinfo.name, c.Info.club_name, c.Info.club_id);
            PushNotification push = new PushNotification();
            push.club_msg.Add(shared);
            Tell(req.role_id, push, shared);
        }

        /// <summary>
        /// The founder buys a star level (Store.json type 3) with diamonds: the level for its days, the days
        /// left of the old level credited at their worth as UIClub_StarMember shows them.
        /// </summary>
        void OnBuyClubLevel(Session s, StoreBuyGoods_Req req)
        {
            CFG_Shop goods = StoreItem(req.goods_id, 3);
            Club c = ClubById(req.club_id);
            RoleTreasure treasure = RoleById(s.RoleId).roletreasure;
            int code = goods == null ? CODE_NO_GOODS : c == null ? CODE_NO_CLUB : !c.IsFounder(s.RoleId) || goods.m_ID < c.Info.club_lvl ? CODE_BAD_REQUEST
                : treasure.diamond < (int)goods.m_Cost ? CODE_NO_DIAMOND : 0;
            StoreBuyGoods_Res res = new StoreBuyGoods_Res { code = code, goods_id = req.goods_id, club_id = req.club_id };
            if (code == 0)
            {
                CFG_Shop old = StoreItem(c.Info.club_lvl, 3);
                int daysLeft = c.Info.expire_date > Now ? (c.Info.expire_date - Now) / 86400 : 0;
                int credit = old != null && old.m_Time > 0 && goods.m_Cost > 0 ? (int)((float)old.m_Cost / old.m_Time * daysLeft / ((float)goods.m_Cost / goods.m_Time)) + 1 : 0;
                treasure.diamond -= (int)goods.m_Cost;
                c.Info.club_lvl = goods.m_ID;
                c.Info.expire_date = Now + (goods.m_Time + credit) * 86400;
                res.club_lvl = c.Info.club_lvl;
                res.club_lvl_date = c.Info.expire_date;
                s.Send(new PropsChange { type = PropsType.EN_DIAMOND, newnum = treasure.diamond });
            }
            s.Send(res);
        }
    }
}
