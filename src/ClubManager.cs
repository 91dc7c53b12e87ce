/*
 * Keeps the client-side state for the player's clubs in dictionaries keyed by club id: club
 * records, member rosters, join applications, unread counters, running games, per-club sound
 * switches and achievement entries. Server responses and broadcasts reach handlers such as
 * OnGetClubList, OnApplyerInfo and OnBroadcastMemChange. These change the maps, send follow-up
 * requests through ClubProtocol and add system lines to club chat through ChatManager. They then
 * notify the registered Listener and ItemListener objects or UI forms found in the scene. AddClub
 * and DelClub keep the parallel per-club maps in step, so clubs should enter and leave through
 * them. The one shared instance is reached through Instance after CreateClubManager has run.
 */
using System;
using System.Collections.Generic;
using Common;
using CfgDef;
using GameProtocol;
using System.IO;

/// <summary>
/// Several handlers call back through ClubManager.Instance rather than this, so those calls always
/// act on the shared instance.
/// </summary>
public class ClubManager
{

    #region public variable definition
    public const long SPACE_TIME = 50000000;
    public UITypeEnum OldClubType = UITypeEnum.Invalid;
    public UITypeEnum CurClubType = UITypeEnum.Invalid;
    public int CanCreateClubNum = 0;
    /// <summary>
    /// When true, the next OnGetClubList opens or refreshes the lobby on its club tab and resets
    /// the selected club id. GetClubListOnce, OnExitClubRes and the dismiss and removal branches of
    /// OnBroadcastMemChange set it before they request the list.
    /// </summary>
    public bool isSwitchUI_GetClubList = false;
    /// <summary>
    /// When true, the next OnGetClubList first wipes all per-club state and the club list widget,
    /// then reloads the saved sound switches. OnGetClubList clears the flag, so only that first
    /// reply does the wipe.
    /// </summary>
    public bool isLoginIn_GetClubList=false;
    /// <summary>
    /// GetClubListOnce sends no request while this is true, and AddApplyer settles pending join
    /// requests and club tasks only while it is true.
    /// </summary>
    public bool isAlreadyGetClubData = false;//是否已获取过重连前的俱乐部数据标志
    public bool isReLogin_Apply = false;
    public bool isClubCreateGame = false;
    public long s_nLastRefeash;
    /// <summary>
    /// Set by a member_join broadcast and kept true while whoJoin still holds ids that no returned
    /// roster has listed yet.
    /// </summary>
    private bool isNewJoin;
    #endregion
    #region data
    /// <summary>
    /// Club records keyed by club_id; the per-club maps below are created and removed together with
    /// an entry here, through AddClub and DelClub.
    /// </summary>
    private Dictionary<int, ClubBaseInfo> ClubList = new Dictionary<int, ClubBaseInfo>();
    /// <summary>
    /// Member rosters, mapping club id to role id to member record; UpdateClubMemberListsData
    /// replaces a club's roster as a whole.
    /// </summary>
    private Dictionary<int, Dictionary<int, RoleInfoInClub>> ClubMemberLists = new Dictionary<int, Dictionary<int, RoleInfoInClub>>();
    /// <summary>
    /// Join applications and other club operation messages for each club, with pending join
    /// requests kept at the front of each list (see AddApplyer).
    /// </summary>
    private Dictionary<int, List<ApplyerInfo>> ApplyerInfoLists = new Dictionary<int, List<ApplyerInfo>>();
    /// <summary>
    /// Unread counters per club: chat_num counts chat lines and Admin_num counts join requests
    /// still flagged for reminder.
    /// </summary>
    public Dictionary<int, NewsMsg> ClubNewsList = new Dictionary<int, NewsMsg>();
    /// <summary>
    /// Games running in the club being viewed, keyed by room_id.
    /// </summary>
    public Dictionary<int, Discover_Runing> DiscoverRunList = new Dictionary<int, Discover_Runing>();
    public List<ClubHonorInfo> ClubMemHonorList = new List<ClubHonorInfo>();
    public static ClubManager Instance { private set; get; }
    /// <summary>
    /// Per-club sound switch. The value 1 lets a new message play a sound while the game screen is
    /// not open. A club with no entry plays the sound in every case while the global tips option is
    /// on.
    /// </summary>
    public Dictionary<int, int> Club_MsgSwitch = new Dictionary<int, int>();
    /// <summary>
    /// Achievement entries per club and role. They are rebuilt as blank entries whenever the roster
    /// is replaced and filled in by OnGetClubAchievement.
    /// </summary>
    private Dictionary<int, Dictionary<int, ClubAchievementInfo>> ClubMemberHonorLists = new Dictionary<int, Dictionary<int, ClubAchievementInfo>>();

    public bool isUpdateClubTop = true;
    /// <summary>
    /// Role ids from member_join broadcasts still waiting for a roster that lists them; one list is
    /// shared by all clubs.
    /// </summary>
    private List<int> whoJoin = new List<int>();
    /// <summary>
    /// For each club, the server time in seconds of the last time-stamp line ShowChatTime inserted;
    /// AddClub starts it at 0.
    /// </summary>
    private Dictionary<int, int> lastChatTimeList = new Dictionary<int, int>();
    #endregion
    /// <summary>
    /// Creates the shared instance only once; later calls keep the existing one, so its state
    /// survives repeated calls.
    /// </summary>
    public static void CreateClubManager()
    {
        if (ClubManager.Instance == null)
        {
            ClubManager.Instance = new ClubManager();
        }
    }
    #region get/set function
    /// <summary>
    /// Returns the live dictionary itself, so a caller that changes it bypasses the bookkeeping of
    /// AddClub and DelClub.
    /// </summary>
    public Dictionary<int, ClubBaseInfo> GetClubList()
    {
        return ClubList;
    }
    public Dictionary<int, NewsMsg> GetClubNewsList()
    {
        return ClubNewsList;
    }
    /// <summary>
    /// Returns null for a club with no counter entry, so callers test the result before they change
    /// the counts.
    /// </summary>
    public NewsMsg GetClubNews(int club_id)
    {
        NewsMsg news = null;
        ClubNewsList.TryGetValue(club_id, out news);
        return news;
    }
    public Dictionary<int, Discover_Runing> GetDiscoverRunList()
    {
        return DiscoverRunList;
    }
    /// <summary>
    /// Registers a new club and creates its companion state: zeroed news counters, a chat list
    /// loaded from the local chat record, a sound switch defaulting to 1, an empty applyer list and
    /// a last time stamp of 0. A club id already present is ignored entirely, so an existing record
    /// is not replaced here; UpdateClubData does that.
    /// </summary>
    public void AddClub(ClubBaseInfo ClubInfo)
    {
        if (!ClubList.ContainsKey(ClubInfo.club_id))
        {
            ClubList.Add(ClubInfo.club_id, ClubInfo);
            NewsMsg news = new NewsMsg();
            news.chat_num = 0;
            news.Admin_num = 0;
            if (!ClubNewsList.ContainsKey(ClubInfo.club_id))
            {
                ClubNewsList.Add(ClubInfo.club_id, news);
            }
            // The chat list reads its saved record before it is handed to ChatManager, so earlier
            // messages are present as soon as the club appears.
            ChatManager.ChatMsgList ChatList = new ChatManager.ChatMsgList();
            ChatList.Club_ID = ClubInfo.club_id;
            ChatList.ReadChatRec();
            ChatManager.Instance().AddClubChatList(ClubInfo.club_id, ChatList);
            // An existing switch is kept, so values that Club_MsgSwitch_Data_Read loaded before
            // the clubs were added are not overwritten with the default 1.
            if (!Club_MsgSwitch.ContainsKey(ClubInfo.club_id))
            {
                Club_MsgSwitch.Add(ClubInfo.club_id, 1);
            }
            AddApplyerInfoList(ClubInfo.club_id);
            if (!lastChatTimeList.ContainsKey(ClubInfo.club_id))
            {
                lastChatTimeList.Add(ClubInfo.club_id, 0);
            }
        }
    }
    /// <summary>
    /// Replaces the stored record only for a known club; an unknown id is ignored, not added.
    /// </summary>
    public void UpdateClubData(ClubBaseInfo ClubInfo)
    {
        if (ClubList.ContainsKey(ClubInfo.club_id))
        {
            ClubList[ClubInfo.club_id] = ClubInfo;
        }
    }
    /// <summary>
    /// Returns null when the id is unknown.
    /// </summary>
    public ClubBaseInfo GetCurClubInfo(int _id)
    {
        ClubBaseInfo ClubData = null;
        ClubList.TryGetValue(_id, out ClubData);
        return ClubData;
    }
    /// <summary>
    /// Removes a club together with the state AddClub created for it: counters, chat list, sound
    /// switch, last time stamp and applyer list. Member rosters and achievement entries stay in
    /// their own maps. Unknown ids are ignored.
    /// </summary>
    public void DelClub(int _id)
    {
        if (ClubList.ContainsKey(_id))
        {
            ClubList.Remove(_id);
            if (ClubNewsList.ContainsKey(_id))
            {
                ClubNewsList.Remove(_id);
            }
            ChatManager.Instance().RemoveClubChatList(_id);
            if (Club_MsgSwitch.ContainsKey(_id))
            {
                Club_MsgSwitch.Remove(_id);
            }
            if (lastChatTimeList.ContainsKey(_id))
            {
                lastChatTimeList.Remove(_id);
            }
            DelApplyerInfoList(_id);
        }
    }
    /// <summary>
    /// Drops all per-club state, emptying each chat list before ChatManager's dictionary is
    /// cleared. Rosters, achievement entries, running games and pending join ids are not cleared
    /// here.
    /// </summary>
    public void ClearAllClubData()
    {
        ClubList.Clear();
        ClubNewsList.Clear();
        foreach (KeyValuePair<int, ChatManager.ChatMsgList> kp in ChatManager.Instance().GetClubChatLists())
        {
            kp.Value.Clean_AllList();
        }
        ChatManager.Instance().GetClubChatLists().Clear();
        Club_MsgSwitch.Clear();
        ApplyerInfoLists.Clear();
        lastChatTimeList.Clear();
    }
    /// <summary>
    /// Clears only the club records; counters, chat lists, switches and applyer lists stay in
    /// place.
    /// </summary>
    public void ClearClubData()
    {
        ClubList.Clear();
    }
    /// <summary>
    /// Maps a level value to a displayed level: values below 301 become 1, and 300 is subtracted
    /// from the others. For example, 305 gives 5, 301 gives 1 and 120 gives 1.
    /// </summary>
    public int ClubLvlChange(int oldLvl)
    {
        int newLvl = 0;
        if (oldLvl < 301)
        {
            newLvl = 1;
        }
        else
        {
            newLvl = oldLvl - 300;
        }
        return newLvl;
    }
   
    #region 俱乐部成员数据获取
    public Dictionary<int, Dictionary<int, RoleInfoInClub>> GetClubMemberLists()
    {
        return ClubMemberLists;
    }
    /// <summary>
    /// Returns null while no roster has arrived for the club.
    /// </summary>
    public Dictionary<int, RoleInfoInClub> GetClubMemberList(int ClubID)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = null;
        ClubMemberLists.TryGetValue(ClubID, out ClubMemberList);
        return ClubMemberList;
    }
    /// <summary>
    /// Returns 0 both for an empty roster and for a club whose roster has not arrived.
    /// </summary>
    public int GetClubMemberNum(int clubId)
    {
        int num = 0;
        Dictionary<int, RoleInfoInClub> memberList = null;
        ClubMemberLists.TryGetValue(clubId, out memberList);
        if (memberList != null)
        {
            num = memberList.Count;
        }
        return num;
    }
    /// <summary>
    /// Returns null when the club has no roster or the role is not in it.
    /// </summary>
    public RoleInfoInClub GetClubMember(int club_id, int RoleId)
    {
        RoleInfoInClub roleInfo = null;
        Dictionary<int, RoleInfoInClub> ClubMemberList = null;
        ClubMemberLists.TryGetValue(club_id, out ClubMemberList);
        if (ClubMemberList != null)
        {
            if (ClubMemberList.ContainsKey(RoleId))
            {
                roleInfo = ClubMemberList[RoleId];
            }
        }
        return roleInfo;
    }

    /// <summary>
    /// Adds or overwrites a member, but only in a club whose roster already exists; with no roster
    /// the call does nothing.
    /// </summary>
    public void AddClubMember(int ClubID, RoleInfoInClub rolrInfo)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = null;
        ClubMemberLists.TryGetValue(ClubID, out ClubMemberList);
        if(ClubMemberList!=null)
        {
            if (!ClubMemberList.ContainsKey(rolrInfo.role_id))
            {
                ClubMemberList.Add(rolrInfo.role_id, rolrInfo);
            }
            else
            {
                ClubMemberList[rolrInfo.role_id] = rolrInfo;
            }
        }
    }
    /// <summary>
    /// Overwrites an existing member only; unknown clubs and roles are ignored.
    /// </summary>
    public void UpdateMemberDataInClub(int club_id, RoleInfoInClub RoleInfo)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = null;
        ClubMemberLists.TryGetValue(club_id, out ClubMemberList);
        if(ClubMemberList != null)
        {
            if(ClubMemberList.ContainsKey(RoleInfo.role_id))
            {
                ClubMemberList[RoleInfo.role_id] = RoleInfo;
            }
        }
    }
    public void DelClubMember(int ClubID, int RoleId)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = null;
        ClubMemberLists.TryGetValue(ClubID, out ClubMemberList);
        if (ClubMemberList != null)
        {
            if (ClubMemberList.ContainsKey(RoleId))
            {
                ClubMemberList.Remove(RoleId);
            }
        }
    }

    /// <summary>
    /// Counts members whose character is member_vice; the founder is not counted.
    /// </summary>
    public int GetCurClubManagerNum(int club_id)
    {
        int num = 0;
        Dictionary<int, RoleInfoInClub> ClubMemberList = GetClubMemberList(club_id);
        if(ClubMemberList != null)
        {
            foreach(KeyValuePair<int,RoleInfoInClub> kp in ClubMemberList)
            {
                if(kp.Value.character == MemberCharacter.member_vice)
                {
                    num++;
                }
            }
        }
        return num;
    }
    /// <summary>
    /// Both IsClubFounder and IsClubManager return false when the roster or the role is missing, so
    /// a roster that has not loaded reads as no rank.
    /// </summary>
    public bool IsClubFounder(int club_id,int role_id)
    {
        bool isFounder = false;
        Dictionary<int, RoleInfoInClub> ClubMemberList = GetClubMemberList(club_id);
        if (ClubMemberList != null)
        {
            if(ClubMemberList.ContainsKey(role_id))
            {
                if (ClubMemberList[role_id].character == MemberCharacter.member_founder)
                {
                    isFounder = true;
                }
            }
        }
        return isFounder;
    }
    public bool IsClubManager(int club_id, int role_id)
    {
        bool isManager = false;
        Dictionary<int, RoleInfoInClub> ClubMemberList = GetClubMemberList(club_id);
        if (ClubMemberList != null)
        {
            if (ClubMemberList.ContainsKey(role_id))
            {
                if (ClubMemberList[role_id].character == MemberCharacter.member_vice)
                {
                    isManager = true;
                }
            }
        }
        return isManager;
    }
    #endregion
    #region 申请俱乐部数据获取

    /// <summary>
    /// Creates an empty applyer list if none exists; AddClub calls this so that AddApplyer has a
    /// list to write to.
    /// </summary>
    public void AddApplyerInfoList(int club_id)
    {
        if (!ApplyerInfoLists.ContainsKey(club_id))
        {
            ApplyerInfoLists.Add(club_id, new List<ApplyerInfo>());
        }
    }
    public void DelApplyerInfoList(int club_id)
    {
        if (ApplyerInfoLists.ContainsKey(club_id))
        {
            ApplyerInfoLists.Remove(club_id);
        }
    }

    /// <summary>
    /// Returns the live list, or null for an unknown club.
    /// </summary>
    public List<ApplyerInfo> GetApplyerInfoList(int club_id)
    {
        List<ApplyerInfo> LstApplyInfo = null;
        if (this.ApplyerInfoLists.ContainsKey(club_id))
        {
            LstApplyInfo = ApplyerInfoLists[club_id];
        }
        return LstApplyInfo;
    }
    /// <summary>
    /// Files an application message for a known club; messages for clubs with no list are dropped.
    /// Join requests go to index 0, and any other type is inserted in front of the first entry that
    /// is not a join request. The list therefore holds join requests newest first, followed by the
    /// other messages newest first. For [J1, J2, R1], a new result R lands at index 2, giving [J1,
    /// J2, R, R1].
    /// </summary>
    public void AddApplyer(int club_id,ApplyerInfo ApplyerInfo)
    {
        if (ApplyerInfoLists.ContainsKey(club_id))
        {
            List<ApplyerInfo> LstApplyInfo = ApplyerInfoLists[club_id];
            if (ApplyerInfo.msgType == ClubOptMsgType.msgType_addMember)
            {
                LstApplyInfo.Insert(0, ApplyerInfo);
            }
            else
            {
                // Once club data has been fetched, a later message settles the pending work. An
                // operation result removes the club task for that applyer, passing 2 for result 0
                // and 1 for any other result. The first pending join request from the same applyer
                // is removed.
                if(Instance.isAlreadyGetClubData)
                {
                    if(ApplyerInfo.msgType== ClubOptMsgType.msgType_operatResult)
                    {
                        Singleton<PlayerMain>.Instance.RemoveClubTask(club_id, ApplyerInfo.applyer_id, ApplyerInfo.result==0 ? 2:1 );
                    }
                    foreach (ApplyerInfo applyInfo in LstApplyInfo)
                    {
                        if (applyInfo.applyer_id == ApplyerInfo.applyer_id && applyInfo.msgType == ClubOptMsgType.msgType_addMember)
                        {
                            // The loop breaks right after the removal because the list being
                            // enumerated has just changed.
                            DelApplyerInfo(club_id, applyInfo);
                            break;
                        }
                    }
                }
                bool isAdd = false;
                for (int i = 0; i < LstApplyInfo.Count; ++i)
                {
                    if (LstApplyInfo[i].msgType != ClubOptMsgType.msgType_addMember)
                    {
                        LstApplyInfo.Insert(i, ApplyerInfo);
                        isAdd = true;
                        break;
                    }
                }
                if (!isAdd)
                {
                    LstApplyInfo.Add(ApplyerInfo);
                }
                // Only messages that are not join requests refresh the open application panel
                // here; OnApplyerInfo announces join requests through the listeners.
                UIClub_Apply uiApply = UIClub_Apply.FindObjectOfType<UIClub_Apply>();
                if (uiApply)
                {
                    uiApply.UpdAppler(club_id);
                }
            }
        }
    }
    /// <summary>
    /// Finds the first pending join request from the same applyer in the club, whatever the message
    /// type of applyInfo. Returns null when the club or the request is absent.
    /// </summary>
    public ApplyerInfo GetCurApplyerInfo(ApplyerInfo applyInfo,int Club_id)
    {
        ApplyerInfo CurApplyerInfo = null;
        if (ApplyerInfoLists.ContainsKey(Club_id))
        {
            foreach(ApplyerInfo item in ApplyerInfoLists[Club_id])
            {
                if (item.applyer_id == applyInfo.applyer_id && item.msgType == ClubOptMsgType.msgType_addMember)
                {
                    CurApplyerInfo = item;
                    break;
                }
            }
        }
        return CurApplyerInfo;
    }
    /// <summary>
    /// Removes that exact object; a null or absent entry changes nothing.
    /// </summary>
    public void DelApplyerInfo(int club_id, ApplyerInfo apply_info)
    {
        if (ApplyerInfoLists.ContainsKey(club_id))
        {
            if (apply_info != null)
            {
                ApplyerInfoLists[club_id].Remove(apply_info);
            }
        }
    }
    /// <summary>
    /// Copies the name, icon, verification text and reminder flag into every entry from the same
    /// applyer, whatever its message type.
    /// </summary>
    public void UpdApplyerInfo(int club_id, ApplyerInfo apply_info)
    {
        if (ApplyerInfoLists.ContainsKey(club_id))
        {
            foreach (ApplyerInfo applyInfo in ApplyerInfoLists[club_id])
            {
                if (apply_info!=null && applyInfo.applyer_id == apply_info.applyer_id)
                {
                    applyInfo.applyer_name = apply_info.applyer_name;
                    applyInfo.applyer_icon = apply_info.applyer_icon;
                    applyInfo.verify_msg = apply_info.verify_msg;
                    applyInfo.isRemind = apply_info.isRemind;
                }
            }
        }
    }
    /// <summary>
    /// Removes the last entry in the list whose applyer id matches, whatever its type. If that
    /// entry was still flagged for reminder, the club's Admin_num is decremented and the badges are
    /// refreshed first. This keeps the counter in step with the reminded entries.
    /// </summary>
    public void DelApplyerInfo(int club_id,int apply_id)
    {
        if (ApplyerInfoLists.ContainsKey(club_id))
        {
            ApplyerInfo CurApplyerInfo = null;
            foreach (ApplyerInfo applyInfo in ApplyerInfoLists[club_id])
            {
                if (applyInfo.applyer_id == apply_id)
                {
                    CurApplyerInfo = applyInfo;
                }
            }
            if(CurApplyerInfo!=null)
            {
                if(CurApplyerInfo.isRemind)
                {
                    NewsMsg msg = GetClubNews(club_id);
                    if (msg != null)
                    {
                        msg.Admin_num--;
                    }
                    UpdateNews();
                    OnUpdateClubItemNews();
                }
                ApplyerInfoLists[club_id].Remove(CurApplyerInfo);
            }
        }
    }
    #endregion

    #region 俱乐部成员荣誉数据
    /// <summary>
    /// Returns null when no roster has built the club's achievement map.
    /// </summary>
    public Dictionary<int,ClubAchievementInfo> GetClubMemberHonorLists(int club_id)
    {
        Dictionary<int, ClubAchievementInfo> infos = null;
        ClubMemberHonorLists.TryGetValue(club_id,out infos);
        return infos;
    }
    /// <summary>
    /// Rebuilds the achievement map as one blank entry per current member, discarding any fetched
    /// values; does nothing when there is no roster.
    /// </summary>
    public void UpdateClubMemberHonorLists(int club_id)
    {
        Dictionary<int,RoleInfoInClub> infos = GetClubMemberList(club_id);
        if (infos == null)
            return;
        Dictionary<int, ClubAchievementInfo> temp = new Dictionary<int, ClubAchievementInfo>();
        foreach(KeyValuePair<int, RoleInfoInClub> k in infos)
        {
            ClubAchievementInfo sinInfos = new ClubAchievementInfo();
            sinInfos.role_id = k.Value.role_id;
            temp.Add(sinInfos.role_id, sinInfos);
        }
        if (ClubMemberHonorLists.ContainsKey(club_id))
        {
            ClubMemberHonorLists[club_id]=temp;
        }
        else
        {
            ClubMemberHonorLists.Add(club_id, temp);
        }
    }
    public ClubAchievementInfo GetClubMemberHonor(int club_id, int role_id)
    {
        ClubAchievementInfo info = null;
        Dictionary<int, ClubAchievementInfo>infos = null;
        ClubMemberHonorLists.TryGetValue(club_id,out infos);
        if(infos !=null)
        {
            infos.TryGetValue(role_id,out info);
        }
        return info;
    }
    /// <summary>
    /// Stores info only for a club and role already in the map; null info is ignored.
    /// </summary>
    public void UpdateClubMemberHonor(int club_id, int role_id ,ClubAchievementInfo info)
    {
        if (info != null && ClubMemberHonorLists.ContainsKey(club_id)
            && ClubMemberHonorLists[club_id].ContainsKey(role_id))
        {
            ClubMemberHonorLists[club_id][role_id] = info;
        }
    }
    #endregion
    #endregion

    #region data update
    #region 获取俱乐部列表
    // 邀请码登录没取过俱乐部列表：取一次，回来时切换大厅
    public void GetClubListOnce()
    {
        // Sets both flags, so the reply first clears leftover club state and then switches the
        // lobby. It also makes sure the local club folder exists before the switch file inside it
        // is read.
        if (!isAlreadyGetClubData)
        {
            isSwitchUI_GetClubList = true;
            isLoginIn_GetClubList = true;
            DataDirectory();
            ClubProtocol.SendGetClubList();
        }
    }
    /// <summary>
    /// Handles the full club list from the server. On the first reply after login it wipes per-club
    /// state and reloads the saved sound switches. It then adds and announces new clubs, updates
    /// known ones and requests each club's roster. Clubs the server no longer lists are removed,
    /// and on request the lobby switches to the club tab.
    /// </summary>
    public void OnGetClubList(List<ClubBaseInfo> clubInfo)
    {

        if(isLoginIn_GetClubList)
        {
            ClearAllClubData();
            UIClub_Have uiClubHave = UIClub_Have.FindObjectOfType<UIClub_Have>();
            if (uiClubHave != null)
            {
                uiClubHave.CleanClub_List();
            }
            isLoginIn_GetClubList = false;
            Club_MsgSwitch_Data_Read();
        }
        // Each club's sort key is 10000000000 minus its newest chat time, or minus its creation
        // time when its chat list is empty, so more recent activity gives a smaller key. A club
        // whose chat list or message list is null keeps the key 0 and sorts first.
        List<tempdata> list = new List<tempdata>();
        for (int i = 0; i < clubInfo.Count; i++)
        {
            if (!ClubList.ContainsKey(clubInfo[i].club_id))
            {
                AddClub(clubInfo[i]);
                foreach (Listener lsn in lstListener)
                {
                    lsn.OnAddClubItemObject(clubInfo[i].club_id);
                }
            }
            else
            {
                UpdateClubData(clubInfo[i]);
            }
            ChatManager.ChatMsgList chatList = ChatManager.Instance().GetClubChatData(clubInfo[i].club_id);
            long time = 0;
            if (chatList != null)
            {
                List<ChatMsg> val = chatList.GetChatAllList();
                if (val != null)
                {
                    if (val.Count > 0)
                    {
                        // For last chats at 1700000100 and 1700000000 the keys are 8299999900 and
                        // 8300000000, so the first club's roster is requested first.
                        time = 10000000000 - val[val.Count - 1].time;
                    }
                    else
                    {
                        time = 10000000000 - clubInfo[i].create_time;
                    }
                }
            }
            tempdata  data = new tempdata();
            data.clubid = clubInfo[i].club_id;
            data.time = time;
            list.Add(data);
        }

        // Sorting in ascending order with tempCompareTo sends the roster requests for the most
        // recently active clubs first.
        if (list.Count > 0)
        {
            list.Sort(tempCompareTo);
            foreach (tempdata data in list)
            {
                ClubProtocol.SendGetClubMember(data.clubid);
            }
        }

        // By now every id in the reply is in ClubList, so a larger ClubList means some stored
        // clubs were missing from the reply. Their ids are collected first and deleted after the
        // loop, because List and Dictionary enumeration throws if DelClub changes ClubList during
        // the loop.
        if (ClubList.Count > clubInfo.Count)
        {
            List<int> tempIds = new List<int>();
            foreach (KeyValuePair<int, ClubBaseInfo> club in ClubList)
            {
                bool isAlreadyHave = false;
                for (int i = 0; i < clubInfo.Count; ++i)
                {
                    if (club.Value.club_id == clubInfo[i].club_id)
                    {
                        isAlreadyHave = true;
                    }
                }
                if (!isAlreadyHave)
                {
                    tempIds.Add(club.Value.club_id);
                }
            }
            if (tempIds.Count > 0)
            {
                for (int i = 0; i < tempIds.Count; ++i)
                {
                    DelClub(tempIds[i]);
                }
            }
        }
        //end 新消除已经删除的俱乐部

        #region switch ui
        if (isSwitchUI_GetClubList)
        {
            if(!UIFormManager.IsActive<UILobby>())
                UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.right_out, UIAnchorType.CENTER, true,null,true);
            // An empty reply sets the lobby to Club_None and any other reply to Club_Have; the
            // selected club is then reset to 0.
            curLobbyClubType = clubInfo.Count == 0 ? ClubManager.Lobby_ClubType.Club_None : ClubManager.Lobby_ClubType.Club_Have;
            UILobby ui = UIFormManager.GetForm<UILobby>();

            if (ui)
            { 
                ui._ReShowLobbyUI(UILobby.ChooseType.CLUB);
            } 
            ClubUtility.SelectClubID = 0;
        }
        #endregion
    }
    /// <summary>
    /// Ascending comparison on time for List.Sort. It returns -1, 0 or 1 by comparing rather than
    /// subtracting, so large long keys cannot overflow the int result.
    /// </summary>
    public int tempCompareTo(tempdata data , tempdata data1)
    {
        int value = 0;
        if (data.time == data1.time)
        {
            value = 0;
        }
        else if (data.time > data1.time)
        {
            value = 1;
        }
        else if (data.time < data1.time)
        {
            value = -1;
        }
        return value;
    }
    #endregion
    #region 创建关闭俱乐部刷新列表
    /// <summary>
    /// After the player creates a club: registers it and requests its roster. It clears the name
    /// and area inputs of the create panel if that panel is present, then opens the lobby in
    /// Club_Have state.
    /// </summary>
    public void OnCreateClubRes(ClubBaseInfo club_info)
    {
        AddClub(club_info);
        ClubProtocol.SendGetClubMember(club_info.club_id);

        UICreate_Have uiCreate_Have = UICreate_Have.FindObjectOfType<UICreate_Have>();
        if(uiCreate_Have)
        {
            uiCreate_Have.ClubName.text = string.Empty;
            uiCreate_Have.ClubArea.text = string.Empty;
        }
        UILobby ui = UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.right_out, UIAnchorType.CENTER, true, null, true);
        curLobbyClubType = ClubManager.Lobby_ClubType.Club_Have;
        if (ui)
        {
            ui.InitClubInfo(curLobbyClubType);
        }
        

    }
    #endregion
    #region 申请俱乐部刷新列表
    /// <summary>
    /// Adds a club the player has been accepted into unless it is already known; listeners are told
    /// and the roster is requested only for a new club.
    /// </summary>
    public void OnApplyClubRes(ClubBaseInfo clubinfo)
    {
        if (!ClubList.ContainsKey(clubinfo.club_id))
        {
            ClubManager.Instance.AddClub(clubinfo);
            ClubManager.Instance.OnAddClubObject(clubinfo.club_id);
            ClubProtocol.SendGetClubMember(clubinfo.club_id);
        }
    }
    #endregion
    #region 添加已申请俱乐部的列表对象
    /// <summary>
    /// Tells each Listener to create a club item for club_id.
    /// </summary>
    public void OnAddClubObject(int club_id)
    {
        foreach (Listener lsn in lstListener)
        {
            lsn.OnAddClubItemObject(club_id);
        }
    }
    #endregion
    #region 更新已申请俱乐部的数据信息
    /// <summary>
    /// Refreshes every ItemListener, then repositions the given club in the club list panel if one
    /// is open.
    /// </summary>
    public void OnUpdateClubItem(int club_id)
    {
        foreach (ItemListener lsn in lstItemListener)
        {
            lsn.OnUpdateClubItemObject();
        }
        UIClub_Have uiClubHave = UIClub_Have.FindObjectOfType<UIClub_Have>();
        if (uiClubHave)
        {
            uiClubHave.OnRepositionNow(club_id);
        }
    }
    public void OnUpdatePlayerTag()
    {
        foreach (ItemListener lsn in lstItemListener)
        {
            lsn.UpdatePlayerTag();
        }
    }
    public void OnUpdateClubItemNews()
    {
        foreach (ItemListener lsn in lstItemListener)
        {
            lsn.UpdateNews();
        }
    }
    #endregion
    #region 搜索俱乐部
    /// <summary>
    /// Shows search results with equally ranked neighbours shuffled by RandomSort; an empty result
    /// shows a not-found message instead.
    /// </summary>
    public void OnSearchClub(List<ClubBaseInfo> clubList)
    {
        if (clubList.Count > 0)
        {
            clubList = RandomSort(clubList);
            UIClub uiClub = UIClub.FindObjectOfType<UIClub>();
            if (uiClub)
            {
                uiClub._ReShowClubUI(UITypeEnum.Search);
                if (uiClub.uiSearch)
                {
                    UISearch uiSearch = uiClub.uiSearch.GetComponent<UISearch>();
                    if (uiSearch)
                    {
                        uiSearch._Show();
                        uiSearch.UpdateDraw(clubList);
                    }
                }
            }
        }
        else
        {
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030097, "没有找到相关俱乐部，请更换搜索条件再试"));
        }
    }
    /// <summary>
    /// Shuffles each run of adjacent clubs that share both club_lvl and num, keeping the runs in
    /// their original order. Only neighbours are grouped, so equal clubs that are not adjacent fall
    /// into separate runs. For levels [5, 5, 3] with equal num, the first two come out in random
    /// order, followed by the third. Empty input returns an empty list.
    /// </summary>
    public List<ClubBaseInfo> RandomSort(List<ClubBaseInfo> clubList)
    {
        List<ClubBaseInfo> retValue = new List<ClubBaseInfo>();
        List<ClubBaseInfo> tempList = new List<ClubBaseInfo>();
        bool isExecSort = false;
        for (int i = 0; i < clubList.Count; ++i)
        {
            if (tempList.Count <= 0 )
            {
                tempList.Add(clubList[i]);
                isExecSort = false;
            }
            else if (clubList[i - 1].club_lvl == clubList[i].club_lvl && clubList[i - 1].num == clubList[i].num)
            {
                tempList.Add(clubList[i]);
                isExecSort = false;
            }
            else
            {
                // On a club that differs from the current run, the index steps back so the same
                // club is read again after the run is flushed, where it starts the next run.
                isExecSort = true;
                i--;
            }
            if (isExecSort || i == clubList.Count - 1)
            {
                //执行随机插入
                int num = tempList.Count;
                // Draws random indices and discards repeats until each member of the run has been
                // placed once, which yields a random order of the run.
                List<int> recordSort = new List<int>();
                while (recordSort.Count < num)
                {
                    // Range with int arguments excludes the upper bound, so temp lies between 0
                    // and num - 1.
                    int temp = UnityEngine.Random.Range(0, num);
                    if (!recordSort.Contains(temp))
                    {
                        recordSort.Add(temp);
                        retValue.Add(tempList[temp]);
                    }
                }
                tempList.Clear();
                isExecSort = false;
            }
        }
        return retValue;
    }
    #endregion
    #region 申请俱乐部列表

    /// <summary>
    /// Handles an application message from the server. A join request from an applyer who already
    /// has one pending counts as a repeat: the reminder count rises only if the old entry was not
    /// already reminded, and the stored entry is refreshed in place. Anything else is new: a join
    /// request raises Admin_num and may play a sound. The message is then filed by AddApplyer and
    /// announced to the listeners.
    /// </summary>
    public void OnApplyerInfo(ApplyerInfo applyInfo)
    {
        ApplyerInfo getCurApplyerInfo = GetCurApplyerInfo(applyInfo, applyInfo.club_id);
        if (getCurApplyerInfo != null && getCurApplyerInfo.msgType == ClubOptMsgType.msgType_addMember && applyInfo.msgType == ClubOptMsgType.msgType_addMember)
        {
            #region handle repeat info
            if (!getCurApplyerInfo.isRemind && applyInfo.msgType == ClubOptMsgType.msgType_addMember)
            {
                NewsMsg msg = GetClubNews(applyInfo.club_id);
                if (msg != null)
                {
                    msg.Admin_num++;
                }
                // The sound plays when the global tips option is on and either the club has no
                // switch entry, or its switch is 1 and the game screen is not active.
                if (Singleton<GameAudio>.Instance.bMsgTipsOn)
                {
                    if (ClubManager.Instance.Club_MsgSwitch.ContainsKey(applyInfo.club_id))
                    {
                        if (ClubManager.Instance.Club_MsgSwitch[applyInfo.club_id] == 1
                            && !UIFormManager.IsActive<UIGame>())
                        {
                            PubAudioPlayer.SoundPlay("infos", PubAudioPlayer.ePubAudioType.ui2);
                        }
                    }
                    else
                    {
                        PubAudioPlayer.SoundPlay("infos", PubAudioPlayer.ePubAudioType.ui2);
                    }
                }
                UpdateNews();
                OnUpdateClubItemNews();
            }
            // Copies the incoming fields, isRemind included, into the stored entry, so a later
            // repeat is compared against the newest flag.
            UpdApplyerInfo(applyInfo.club_id, applyInfo);
            UIClub_Apply uiApply = UIClub_Apply.FindObjectOfType<UIClub_Apply>();
            if (uiApply)
            {
                uiApply.UpdAppler(applyInfo.club_id);
            }
            #endregion
        }
        else
        {
            #region handle new info
            if (applyInfo.msgType == ClubOptMsgType.msgType_addMember)
            {
                NewsMsg msg = GetClubNews(applyInfo.club_id);
                if (msg != null)
                {
                    msg.Admin_num++;
                }
                if (Singleton<GameAudio>.Instance.bMsgTipsOn)
                {
                    if (ClubManager.Instance.Club_MsgSwitch.ContainsKey(applyInfo.club_id))
                    {
                        if (ClubManager.Instance.Club_MsgSwitch[applyInfo.club_id] == 1
                            && !UIFormManager.IsActive<UIGame>())
                        {
                            PubAudioPlayer.SoundPlay("infos", PubAudioPlayer.ePubAudioType.ui2);
                        }
                    }
                    else
                    {
                        PubAudioPlayer.SoundPlay("infos", PubAudioPlayer.ePubAudioType.ui2);
                    }
                }
                UpdateNews();
                OnUpdateClubItemNews();
            }
            // AddApplyer drops the message when the club has no applyer list, but the listeners
            // are still told about it.
            AddApplyer(applyInfo.club_id, applyInfo);
            foreach (Listener lsn in lstListener)
            {
                lsn.OnAddApplyerInfoObject(applyInfo);
            }
            #endregion
        }

    }
    #endregion
    #region 俱乐部通知
    /// <summary>
    /// Turns the server's answer to the player's join application into a notice in the player's own
    /// message list. Code 301004 gives result 0 and any other code gives result 1. A reply without
    /// club info produces no notice.
    /// </summary>
    public void OnApplyClub(ApplyClub_Res res)
    {
        if (res.clubinfo != null)
        {
            ClubNoticeMsg msg = new ClubNoticeMsg();
            msg.club_id = res.clubinfo.club_id;
            msg.club_name = res.clubinfo.club_name;
            msg.type = ClubNoticeType.ntc_type_join_club;
            msg.result = res.code == 301004 ? 0 : 1;
            msg.extinfo = res.extinfo;
            msg.time = res.time;
            MeManager.Instance.AddMineMsg(msg);
        }
       
    }
    #endregion
    #region 是否超过俱乐部人数
    /// <summary>
    /// Compares the club's member count with the m_C1_A limit in the level config for its club_lvl.
    /// Returns false when the club or its config is missing. For a limit of 50, num 50 gives true
    /// and 49 gives false.
    /// </summary>
    public bool isClubMemNumFull(int Club_ID)
    {
        ClubBaseInfo ClubData = GetCurClubInfo(Club_ID);
        if (ClubData != null)
        {
            int max_member = 0;
            CFG_Shop Config = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubData.club_lvl);
            if (Config != null)
            {
                max_member = Config.m_C1_A;
                if (ClubData.num >= max_member)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region 更新俱乐部成员列表
    /// <summary>
    /// Replaces a club's roster. Members are sorted by most recent login, then inserted in three
    /// passes: founders, vices, then normals, so each rank keeps login order within itself. Members
    /// with any other character are left out. A duplicate role id makes Add throw.
    /// </summary>
    public void UpdateClubMemberListsData(int ClubID, List<RoleInfoInClub> ClubMemberList)
    {
        ClubMemberList.Sort(CompareTo);
        Dictionary<int, RoleInfoInClub> temp = new Dictionary<int, RoleInfoInClub>();
        // Walks the integer values from member_founder to member_normal; inside the loop only the
        // three named characters are matched.
        for (int i = (int)MemberCharacter.member_founder; i <= (int)MemberCharacter.member_normal; ++i)
        {
            foreach (RoleInfoInClub item in ClubMemberList)
            {
                if (i == (int)MemberCharacter.member_founder && item.character == MemberCharacter.member_founder)
                {
                    temp.Add(item.role_id,item);
                }
                else if (i == (int)MemberCharacter.member_vice && item.character == MemberCharacter.member_vice)
                {
                    temp.Add(item.role_id, item);
                }
                else if (i == (int)MemberCharacter.member_normal && item.character == MemberCharacter.member_normal)
                {
                    temp.Add(item.role_id, item);
                }
                
            }
        }
        if(!ClubMemberLists.ContainsKey(ClubID))
        {
            ClubMemberLists.Add(ClubID, temp);
        }
        else
        {
            ClubMemberLists[ClubID]=temp;
        }
        // The achievement map is rebuilt as blank entries for every member in the reply, so values
        // from an earlier OnGetClubAchievement are lost until fetched again.
        Dictionary<int, ClubAchievementInfo> list = new Dictionary<int, ClubAchievementInfo>();
        foreach(RoleInfoInClub k in ClubMemberList)
        {
            ClubAchievementInfo val = new ClubAchievementInfo();
            val.role_id = k.role_id;
            list.Add(val.role_id , val);
        }
        if(ClubMemberHonorLists.ContainsKey(ClubID))
        {
            ClubMemberHonorLists[ClubID] = list;
        }
        else
        {
            ClubMemberHonorLists.Add(ClubID, list);
        }
        // Player tags are refreshed, and pending join notices for this club are shown now that the
        // roster lists the new members.
        OnUpdatePlayerTag();
        NewJoinClubMsg(ClubID);
    }
    /// <summary>
    /// Descending order on last_login_t, so the later login comes first. For logins 200 and 100 the
    /// call returns -1, placing 200 ahead.
    /// </summary>
    public int CompareTo(RoleInfoInClub roleInfo, RoleInfoInClub roleInfo1)
    {
        int value = 0;
        if (roleInfo.last_login_t == roleInfo1.last_login_t)
        {
            value = 0;
        }
        else if (roleInfo.last_login_t < roleInfo1.last_login_t)
        {
            value = 1;
        }
        else if (roleInfo.last_login_t > roleInfo1.last_login_t)
        {
            value = -1;
        }
        return value;
    }
    #endregion

    #region 修改俱乐部信息响应
    /// <summary>
    /// Applies the player's own edit: stores the record, tells the listeners and refreshes the
    /// club's list item.
    /// </summary>
    public void OnModifyClubInfoRes(ClubBaseInfo club_info)
    {
        UpdateClubData(club_info);
        foreach (Listener lsn in lstListener)
        {
            lsn.ModifyClubInfo(club_info);
        }
        ClubManager.Instance.OnUpdateClubItem(club_info.club_id);
    }
    #endregion

    #region 修改俱乐部信息
    /// <summary>
    /// Applies an edit broadcast to a known club; a create_switch of -1 leaves the stored switch
    /// unchanged. Listeners hear of the change only when it concerns the club being viewed. Unknown
    /// clubs are ignored.
    /// </summary>
    public void OnModifyClubInfo(ModifyClubInfo res)
    {
        ClubBaseInfo info = ClubManager.Instance.GetCurClubInfo(res.club_id);
        if(info!=null)
        {
            info.club_icon = res.club_icon;
            info.club_city = res.club_city;
            info.club_name = res.club_name;
            info.intro = res.intro;
            if (res.create_switch != -1)
            {
                info.create_switch = res.create_switch;
            }
            ClubManager.Instance.OnUpdateClubItem(res.club_id);
            if(res.club_id == ClubUtility.SelectClubID)
            {
                foreach (Listener lsn in lstListener)
                {
                    lsn.ModifyClubInfo(info);
                }
            }
        }
    }
    #endregion

    #region 踢出俱乐部响应
    /// <summary>
    /// Only forwards the kicked role to the member detail and member list panels that are open; the
    /// roster itself is not changed here.
    /// </summary>
    public void OnKickCLubRes(int club_id, int role_id)
    {
        UIMember_info ui_info = UIMember_info.FindObjectOfType<UIMember_info>();
        if(ui_info)
        {
            ui_info.OnKickClubRes(role_id);
        }
        UIClub_Member uiClub_Member = UIClub_Member.FindObjectOfType<UIClub_Member>();
        if(uiClub_Member)
        {
            uiClub_Member.OnKickClubRes(role_id);
        }
    }
    #endregion

    #region 晋升俱乐部成员响应
    /// <summary>
    /// Sets the target member to member_vice for type 0 and to member_normal for any other type,
    /// then refreshes the member panel if the club window is open.
    /// </summary>
    public void OnAdvancementClubMemRes(AdvancementClubMem_Res res)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = Instance.GetClubMemberList(res.club_id);
        if (ClubMemberList != null)
        {
            if (ClubMemberList.ContainsKey(res.role_id))
            {
                ClubMemberList[res.role_id].character = res.type == 0 ? MemberCharacter.member_vice : MemberCharacter.member_normal;
            }
        }
        if (UIFormManager.IsActive<UIClub>())
        {
            UIClub_Member uiClub_Member = UIClub_Member.FindObjectOfType<UIClub_Member>();
            if (uiClub_Member)
            {
                uiClub_Member.OnAdvancementClubMemRes(res);
            }
        }
    }
    #endregion

    #region 晋升被移除俱乐部成员
    /// <summary>
    /// Makes the same rank change as the response, but for the local player, whose id is looked up.
    /// Listeners are told, and a member_upgrade notice is added with result 0 for type 0 and 1
    /// otherwise. The club name stays unset when the club is unknown.
    /// </summary>
    public void OnAdvancementClubMem(AdvancementClubMem res)
    {
        Dictionary<int, RoleInfoInClub> ClubMemberList = Instance.GetClubMemberList(res.club_id);
        if (ClubMemberList != null)
        {
            if (ClubMemberList.ContainsKey(AvatarUtility.GetPlayerID()))
            {
                ClubMemberList[AvatarUtility.GetPlayerID()].character = res.type == 0 ? MemberCharacter.member_vice : MemberCharacter.member_normal;
            }
        }
        foreach (Listener lsn in lstListener)
        {
            lsn.AdvancementClubMem(res);
        }

        ClubNoticeMsg msg = new ClubNoticeMsg();
        msg.club_id = res.club_id;
        if (GetCurClubInfo(res.club_id) != null)
        {
            msg.club_name = GetCurClubInfo(res.club_id).club_name;
        }
        msg.type = ClubNoticeType.ntc_type_member_upgrade;
        msg.result = res.type == 0 ? 0 : 1;
        msg.time = res.time;
        MeManager.Instance.AddMineMsg(msg);
    }
    #endregion

    #region 主动离开俱乐部响应
    /// <summary>
    /// Listeners drop the list item before DelClub removes the data. The club's tasks are then
    /// cleared, and a fresh list is requested with the lobby switch flag set.
    /// </summary>
    public void OnExitClubRes(int club_id)
    {
        foreach (Listener lsn in lstListener)
        {
            lsn.OnRemoveClubItemObject(club_id);
        }
        DelClub(club_id);
        Singleton<PlayerMain>.Instance.RemoveClubTask(club_id);
        Instance.isSwitchUI_GetClubList = true;
        ClubProtocol.SendGetClubList();
    }
    #endregion

    /// <summary>
    /// Asks every Listener to redraw its unread badges.
    /// </summary>
    public void UpdateNews()
    {
        foreach (Listener lsn in lstListener)
        {
            lsn.UpdateNews();
        }
    }
    #region 俱乐部权限变更广播
    /// <summary>
    /// Dispatches a member change broadcast by res.type. A dismissal or the player's own removal
    /// tears the club down. Another member's removal, departure or join refreshes the record and
    /// requests the roster. The remaining types only add a system line to the club chat.
    /// </summary>
    public void OnBroadcastMemChange(BroadcastMemChange res)
    {
        if (res.type == MemChangeType.founder_dismiss)
        {
            foreach (Listener lsn in lstListener)
            {
                lsn.OnRemoveClubItemObject(res.info.club_id);
            }
            if (UIFormManager.IsActive<UIClub>() && ClubUtility.SelectClubID == res.info.club_id)
            {
                UIClub uiClub = UIFormManager.GetForm<UIClub>();
                if (uiClub)
                {
                    uiClub.OnKickClubMsg(StringUtility.Localize(30030082, "俱乐部创始人解散了该俱乐部！"));
                }
                if (UIFormManager.IsActive<UIClubNote>())
                {
                    UIFormManager.CloseForm<UIClubNote>();
                }
            }
            if (UIFormManager.IsActive<UIMember_info>() && ClubUtility.SelectClubID == res.info.club_id)
            {
                UIMember_info ui = UIMember_info.FindObjectOfType<UIMember_info>();
                if (ui)
                {
                    ui.OnKickClubMsg(StringUtility.Localize(30030082, "俱乐部创始人解散了该俱乐部！"));
                }
               

            }
            #region 创建者解散俱乐部通知
            // The notice is built before DelClub because it reads the club name from the stored
            // record; a club that is already unknown gets no notice.
            if (GetCurClubInfo(res.info.club_id) != null)
            {
                ClubNoticeMsg msg = new ClubNoticeMsg();
                msg.club_id = res.info.club_id;
                msg.club_name = GetCurClubInfo(res.info.club_id).club_name;
                msg.type = ClubNoticeType.ntc_type_founder_dismiss;
                msg.result = 0;
                msg.time = res.time;
                MeManager.Instance.AddMineMsg(msg);
            }
            #endregion
            DelClub(res.info.club_id);
            #region 更新大厅的俱乐部列表
            // A fresh list is requested only while the lobby shows the club tab; badges are
            // redrawn whenever the lobby is open.
            if (UIFormManager.IsActive<UILobby>())
            {
                UILobby ui = UIFormManager.GetForm<UILobby>();
                if (ui && ui.GetCurrentLobbyChoose() == UILobby.ChooseType.CLUB)
                {
                    Instance.isSwitchUI_GetClubList = true;
                    ClubProtocol.SendGetClubList();
                }
                UpdateNews();
            }
            #endregion
        }
        else if (res.type == MemChangeType.remove_member)
        {
            // The player's own removal. Unlike a dismissal, the notice is added even when the club
            // is unknown, with the name left unset.
            if (res.who == AvatarUtility.GetPlayerID())
            {
                foreach (Listener lsn in lstListener)
                {
                    lsn.OnRemoveClubItemObject(res.info.club_id);
                }
                #region 创建者创建被移除俱乐部通知
                ClubNoticeMsg msg = new ClubNoticeMsg();
                msg.club_id = res.info.club_id;
                if(GetCurClubInfo(res.info.club_id)!=null)
                {
                    msg.club_name = GetCurClubInfo(res.info.club_id).club_name;
                }
                msg.type = ClubNoticeType.ntc_type_be_removed;
                msg.result = 0;
                msg.time = res.time;
                MeManager.Instance.AddMineMsg(msg);
                #endregion
                DelClub(res.info.club_id);

                if (UIFormManager.IsActive<UIClub>() && ClubUtility.SelectClubID == res.info.club_id)
                {
                    UIClub uiClub = UIFormManager.GetForm<UIClub>();
                    if (uiClub)
                    {
                        uiClub.OnKickClubMsg(StringUtility.Localize(30030083, "您被移除了俱乐部！"));
                    }
                    if (UIFormManager.IsActive<UIClubNote>())
                    {
                        UIFormManager.CloseForm<UIClubNote>();
                    }
                }
                if (UIFormManager.IsActive<UIMember_info>() && ClubUtility.SelectClubID == res.info.club_id)
                {
                    UIMember_info ui = UIMember_info.FindObjectOfType<UIMember_info>();
                    if (ui)
                    {
                        ui.OnKickClubMsg(StringUtility.Localize(30030083, "您被移除了俱乐部！"));
                    }
                }
                #region 更新大厅的俱乐部列表
                if (UIFormManager.IsActive<UILobby>())
                {
                    UILobby ui = UIFormManager.GetForm<UILobby>();
                    if (ui && ui.GetCurrentLobbyChoose() == UILobby.ChooseType.CLUB)
                    {
                        Instance.isSwitchUI_GetClubList = true;
                        ClubProtocol.SendGetClubList();
                    }
                    UpdateNews();
                }
                #endregion
            }
            else
            {
                #region 其他管理看到有人被移除通知
                // The chat line is written before the roster is requested again, while the old
                // roster still holds the member's name. A friend remark name takes precedence over
                // the role name.
                if (GetClubMember(res.info.club_id, res.who) != null)
                {
                    string temp = string.Empty;
                    string FriendMemoName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(res.who);
                    if (!string.IsNullOrEmpty(FriendMemoName))
                    {
                        temp = FriendMemoName;
                    }
                    else
                    {
                        temp = GetClubMember(res.info.club_id, res.who).role_name;
                    }
                    ShowChatMsg(res.info.club_id, string.Format(StringUtility.Localize(30030094, "{0}被移除了俱乐部！"), temp));
                }
                #endregion
                Instance.UpdateClubData(res.info);
                ClubProtocol.SendGetClubMember(res.info.club_id);

                foreach (Listener lsn in lstListener)
                {
                    lsn.BroadcastAdminChange();
                }
            }
        }
        else if (res.type == MemChangeType.member_outof)
        {
            #region 其他管理看到有人主动离开通知
            if (GetClubMember(res.info.club_id, res.who) != null)
            {
                string temp = string.Empty;
                string FriendMemoName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(res.who);
                if (!string.IsNullOrEmpty(FriendMemoName))
                {
                    temp = FriendMemoName;
                }
                else
                {
                    temp = GetClubMember(res.info.club_id, res.who).role_name;
                }
                ShowChatMsg(res.info.club_id, string.Format(StringUtility.Localize(30030095, "{0}退出了俱乐部！"), temp));
            }
            #endregion
            Instance.UpdateClubData(res.info);
            ClubProtocol.SendGetClubMember(res.info.club_id);

            foreach (Listener lsn in lstListener)
            {
                lsn.BroadcastAdminChange();
            }

        }
        else if (res.type == MemChangeType.member_join)
        {
            #region 其他人看到有人加入俱乐部
            // The new member is not in the current roster, so the id waits in whoJoin.
            // NewJoinClubMsg announces it once the roster requested here comes back.
            isNewJoin = true;
            whoJoin.Add(res.who);
            #endregion
            #region 更新大厅的俱乐部列表
            Instance.UpdateClubData(res.info);
            ClubProtocol.SendGetClubMember(res.info.club_id);
            foreach (Listener lsn in lstListener)
            {
                lsn.BroadcastAdminChange();
            }
            #endregion
        }
        else if (res.type == MemChangeType.change_message)
        {
            ShowChatMsg(res.info.club_id, res.message_content);
        }
        else if (res.type == MemChangeType.leve_change_honor)
        {
            // The broadcast time is converted to a date and formatted with the localized date
            // pattern before it goes into the chat line.
            System.DateTime time = Singleton<ServerTime>.Instance.GetDateTimeByTime32(res.time);
            string dataStr = string.Format(StringUtility.Localize(30030090, "{0:yyyy年MM月dd日}"), time);
            string msg = string.Format(StringUtility.Localize(30040048, "{0}创始人已修改了成就点计算方式"), dataStr);
            ShowChatMsg(res.info.club_id, msg);
        }
        else if (res.type == MemChangeType.dump_honor)
        {
            System.DateTime time = Singleton<ServerTime>.Instance.GetDateTimeByTime32(res.time);
            string dataStr = string.Format(StringUtility.Localize(30030090, "{0:yyyy年MM月dd日}"), time);
            string msg = string.Format(StringUtility.Localize(30040049, "{0}创始人已清空所有成就点"), dataStr);
            ShowChatMsg(res.info.club_id, msg);
        }
    }

    public void NewJoinClubMsg(int clubid)
    {
        if (isNewJoin)
        {
            // whoJoin is shared by all clubs: a club whose member list comes back shows and takes
            // out only the joins it now lists; the others wait for their own club's list.
            foreach (int id in whoJoin)
            {
                if (GetClubMember(clubid, id) != null)
                {
                    string temp = string.Empty;
                    string FriendMemoName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(id);
                    if (!string.IsNullOrEmpty(FriendMemoName))
                    {
                        temp = FriendMemoName;
                    }
                    else
                    {
                        temp = GetClubMember(clubid, id).role_name;
                    }
                    ShowChatMsg(clubid, string.Format(StringUtility.Localize(30030096, "{0}加了俱乐部"), temp));
                }
            }
            whoJoin.RemoveAll(id => GetClubMember(clubid, id) != null);
            // The flag stays set while joins for other clubs are still waiting.
            isNewJoin = whoJoin.Count > 0;
        }
        
    }
    #endregion
    #region 获取俱乐部中正在进行的牌局列表
    /// <summary>
    /// Replaces the running-game list with the reply. On code 0 each game is added by room_id, and
    /// the club id passed to listeners is the last game's. A failed reply, or one with no games,
    /// passes 0 and leaves the list empty. A repeated room_id makes Add throw.
    /// </summary>
    public void OnGetGameInClubRuningList(GetGameInClubRuning_Res res)
    {
        DiscoverRunList.Clear();
        int club_id = 0;
        if (res.code == 0)
        {
            foreach (Discover_Runing info in res.info_runing)
            {
                DiscoverRunList.Add(info.room_id, info);
                club_id = info.club_id;
            }
        }
        foreach (Listener lsn in lstListener)
        {
            lsn.UpdateClubGames(club_id);
        }
    }
    #endregion

    #region 俱乐部打通道相关数据和响应
    /// <summary>
    /// Returns how many more clubs the player may found: the VIP tier's m_C2_A allowance minus the
    /// clubs the player founded, never below 0. With an allowance of 3 and one founded club the
    /// result is 2; without a config it is 0.
    /// </summary>
    public int SureCreateNum()
    {
        int num = 0;
        foreach (KeyValuePair<int, ClubBaseInfo> item in Instance.GetClubList())
        {
            if (item.Value.founder_id == AvatarUtility.GetPlayerID())
            {
                num++;
            }
        }
        int val = 0;
        CFG_Shop ShopData = Singleton<ConfStore>.Instance.GetShopItem(AvatarUtility.GetPlayerVip());
        if (ShopData != null)
        {
            val = ShopData.m_C2_A - num;
        }
        if (val < 0)
        {
            val = 0;
        }
        return val;
    }

    /// <summary>
    /// Keeps the first record for a room; a repeated room_id is ignored.
    /// </summary>
    public void OnAddDiscoverRun(Discover_Runing run)
    {
        if (!DiscoverRunList.ContainsKey(run.room_id))
        {
            DiscoverRunList.Add(run.room_id, run);
        }
    }
    /// <summary>
    /// Removes the game from the list and from the games panel if one is open; the panel call
    /// happens even for an unknown room.
    /// </summary>
    public void RemoveDiscoverRun(int room_id)
    {
        if (DiscoverRunList.ContainsKey(room_id))
        {
            DiscoverRunList.Remove(room_id);
        }
        UIClub_Games game = UIClub_Games.FindObjectOfType<UIClub_Games>();
        if (game)
        {
            game.RemoveClubGameObject(room_id);
        }
    }
    /// <summary>
    /// A room created in the viewed club is recorded and shown, but the chat line is written for
    /// any club. The creator's name is the friend remark if one is set, otherwise the roster name,
    /// otherwise builder_name from the broadcast.
    /// </summary>
    public void OnBroadCreateRoom(BroadCreateRoom res)
    {
        if (res.info.club_id == ClubUtility.SelectClubID)
        {
            OnAddDiscoverRun(res.info);
            if (UIFormManager.IsActive<UIClub>())
            {
                UIClub_Games games = UIClub_Games.FindObjectOfType<UIClub_Games>();
                if (games)
                {
                    games.UpdateClubGame(res.info);
                }

                UIClub_Chat chat = UIClub_Chat.FindObjectOfType<UIClub_Chat>();
                if (chat)
                {
                    chat.UpdateClubGames(res.info.club_id);
                }
            }
        }
        string name = string.Empty;
        string memoName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(res.info.builder_id);
        if(!string.IsNullOrEmpty(memoName))
        {
            name = memoName;
        }
        else
        {
            RoleInfoInClub role = GetClubMember(res.info.club_id, res.info.builder_id);
            if (role == null)
            {
                name = res.info.builder_name;
            }
            else
            {
                name = role.role_name;
            }
        }
        ShowChatMsg(res.clubid, string.Format(StringUtility.Localize(30030100, "{0}创建了牌局"), name));
    }

    /// <summary>
    /// For each club that is still known, adds the pushed unread count to chat_num, requests that
    /// club's chat history and refreshes badges. Entries for unknown clubs are skipped.
    /// </summary>
    public void OnPushClubChatHistory(PushClubChatHistory res)
    {
        foreach (ClubChatHistoryR cn in res.history)
        {
            if (GetCurClubInfo(cn.club_id) != null)
            {
                NewsMsg msg = GetClubNews(cn.club_id);
                if (msg != null)
                {
                    msg.chat_num += cn.num;
                }
                ClubProtocol.SendGetHistoryChatInClub(cn.club_id);
                UpdateNews();
                OnUpdateClubItemNews();
            }
        }
    }
    #endregion

    /// <summary>
    /// Overwrites only roles already in the achievement map, so entries for players outside the
    /// current roster are dropped. The honor panel is redrawn even when the club has no map.
    /// </summary>
    public void OnGetClubAchievement(GetClubAchievement_Res res)
    {
        Dictionary<int, ClubAchievementInfo> infos;
        infos = GetClubMemberHonorLists(res.club_id);
        if (infos != null)
        {
            foreach (ClubAchievementInfo v in res.infos)
            {
                if (infos.ContainsKey(v.role_id))
                {
                    infos[v.role_id] = v;
                }
            }
        }
        UIHonor uiHonor = UIHonor.FindObjectOfType<UIHonor>();
        if(uiHonor)
        {
            uiHonor.OnShowAchievementData();
        }
    }
    #region 俱乐部聊天记录本地缓存
    /// <summary>
    /// Creates the club data folder if it is missing; the switch file is opened inside it.
    /// </summary>
    public void DataDirectory()
    {
        if (!Directory.Exists(AvatarUtility.GetClubRootPath()))
        {
            Directory.CreateDirectory(AvatarUtility.GetClubRootPath());
        }
    }
    /// <summary>
    /// Reads the saved sound switches, one club per line, as club id and switch separated by '^'.
    /// OpenOrCreate makes an empty file when none exists. Lines with fewer than two fields are
    /// skipped, and a club already in the map keeps its current value. int.Parse throws on a field
    /// that is not an integer.
    /// </summary>
    public void Club_MsgSwitch_Data_Read()
    {
        FileStream fs = new FileStream(AvatarUtility.GetClubRootPath() + "/ClubMsgSwitch.txt", FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader sr = new StreamReader(fs);
        string readLine = sr.ReadLine();
        while (readLine != null)
        {
            string[] readArr = readLine.Split('^');
            if (readArr.Length >= 2)
            {
                int club_id = int.Parse(readArr[0]);
                int Switch = int.Parse(readArr[1]);
                if (!Club_MsgSwitch.ContainsKey(club_id))
                {
                    Club_MsgSwitch.Add(club_id, Switch);
                }
            }
            readLine = sr.ReadLine();
        }
        sr.Close();
    }
    /// <summary>
    /// Rewrites the whole switch file from Club_MsgSwitch, truncating the old contents, in the same
    /// id^switch line format the reader parses.
    /// </summary>
    public void Club_MsgSwitch_Data_Write()
    {

        FileStream fs = new FileStream(AvatarUtility.GetClubRootPath() + "/ClubMsgSwitch.txt", FileMode.Create, FileAccess.Write);
        if (fs != null)
        {
            StreamWriter sw = new StreamWriter(fs);
            foreach (KeyValuePair<int, int> data in Club_MsgSwitch)
            {
                sw.WriteLine(string.Format("{0}^{1}", data.Key, data.Value));
            }
            sw.Flush();
            sw.Close();
            sw.Dispose();
            fs.Close();
            fs.Dispose();
        }
    }
    /// <summary>
    /// Inserts a time-stamp line (type 2) into a club's chat when more than 180 seconds of server
    /// time have passed since the last stamp. Clubs not registered through AddClub are skipped. The
    /// stamp's time and sort_time are one less than the message's, so it sorts just ahead of it.
    /// AddClub starts the last stamp at 0, so the first message of a session always gets one.
    /// </summary>
    public void ShowChatTime(ChatMsg chat)
    {
        int last_time = 0;
        if (lastChatTimeList.ContainsKey(chat.club_id))
        {
            last_time = lastChatTimeList[chat.club_id];
        }
        else
        {
            return;
        }
        int time = Singleton<ServerTime>.Instance.CurServerTime;
        if (time - last_time > 180)
        {
            ChatMsg msg = new ChatMsg();
            msg.type = 2;
            // A message with time 0 takes its stamp time from the current server time instead.
            if (chat.time == 0)
            {
                msg.time = time - 1;
            }
            else
            {
                msg.time = chat.time - 1;
            }
            msg.role_id = chat.role_id;
            msg.club_id = chat.club_id;
            msg.sort_time = chat.sort_time - 1;
            ChatManager.Instance().AddChat(msg.club_id, msg);
            ChatManager.Instance().OnChatUpdate(msg, true);
            // With a last stamp at 1000, a current time of 1181 adds a stamp and stores 1181; at
            // 1180 no stamp is added.
            lastChatTimeList[chat.club_id] = time;
            if (ChatManager.Instance().GetClubChatLists().ContainsKey(chat.club_id))
            {
                ChatManager.Instance().GetClubChatLists()[chat.club_id].WriteChatRec(msg);
            }
        }
    }
    /// <summary>
    /// Adds a system line (type 3) to a club's chat and raises its unread chat count. The message
    /// sound may play under the same switch rules as for join requests. Badges and the club's list
    /// item are then refreshed.
    /// </summary>
    public void ShowChatMsg(int club_id, string t_msg)
    {
        int time = Singleton<ServerTime>.Instance.CurServerTime;
        ChatMsg msg = new ChatMsg();
        msg.type = 3;
        msg.time = time;
        // Builds the sort key by appending the current millisecond to the server seconds; e.g.
        // time 1700000000 and millisecond 45 give 1700000000045. The millisecond is padded to
        // three digits, so a later line always gets a larger key.
        msg.sort_time = long.Parse(string.Format("{0}{1:D3}" , msg.time , System.DateTime.Now.Millisecond));
        msg.club_id = club_id;
        msg.msg = t_msg;
        ChatManager.Instance().AddChat(msg.club_id, msg);
        ChatManager.Instance().OnChatUpdate(msg, true);
        NewsMsg nmsg = GetClubNews(club_id); 
        if (nmsg != null)
        {
            nmsg.chat_num++;
        }
        if (Singleton<GameAudio>.Instance.bMsgTipsOn)
        {
            if (Club_MsgSwitch.ContainsKey(club_id))
            {
                if (Club_MsgSwitch[club_id] == 1
                    && !UIFormManager.IsActive<UIGame>())
                {
                    PubAudioPlayer.SoundPlay("message", PubAudioPlayer.ePubAudioType.ui2);
                }
            }
            else
            {
                PubAudioPlayer.SoundPlay("message", PubAudioPlayer.ePubAudioType.ui2);
            }
        }
        UpdateNews();
        OnUpdateClubItemNews();
        ClubManager.Instance.OnUpdateClubItem(club_id);
    }
    #endregion
    #endregion

    #region 监听器列表数据
    /// <summary>
    /// Pairs a club id with the sort key computed in OnGetClubList.
    /// </summary>
    public class tempdata
    {
        public int clubid;
        public long time;

    }
    /// <summary>
    /// Implemented by per-club list items, which are notified to refresh the item, its badges and
    /// player tags.
    /// </summary>
    public interface ItemListener
    {
        void OnUpdateClubItemObject();
        void UpdateNews();
        void UpdatePlayerTag();
    }
    /// <summary>
    /// Implemented by club screens, which add and remove club items, applicant entries, badges and
    /// game lists when this manager reports changes.
    /// </summary>
    public interface Listener
    {
        void OnAddClubItemObject(int club_id);
        void OnRemoveClubItemObject(int club_id);
        void OnAddApplyerInfoObject(ApplyerInfo applyInfo);
        void UpdateNews();
        void ModifyClubInfo(ClubBaseInfo club_info);
        void BroadcastAdminChange();
        void BroadcastMemberChange(int club_id);
        void AdvancementClubMem(AdvancementClubMem res);
        void UpdateClubGames(int club_id);
    }
    /// <summary>
    /// Registering the same listener twice has no effect; the Listener and ItemListener overloads
    /// keep separate lists.
    /// </summary>
    public void AddListener(Listener lsn)
    {
        if (!lstListener.Contains(lsn))
        {
            lstListener.Add(lsn);
        }
    }
    public void RemoveListener(Listener lsn)
    {
        lstListener.Remove(lsn);
    }
    public void AddListener(ItemListener lsn)
    {
        if (!lstItemListener.Contains(lsn))
        {
            lstItemListener.Add(lsn);
        }
    }
    public void RemoveListener(ItemListener lsn)
    {
        lstItemListener.Remove(lsn);
    }
    /// <summary>
    /// Handlers walk these lists with foreach, and List enumeration throws if the list changes, so
    /// a listener must not add or remove listeners from inside a callback.
    /// </summary>
    public List<Listener> lstListener = new List<Listener>();
    public List<ItemListener> lstItemListener = new List<ItemListener>();
    #endregion //监听器列表数据

    /// <summary>
    /// Lobby state chosen by whether the player has any club; OnGetClubList and OnCreateClubRes set
    /// it.
    /// </summary>
    public enum Lobby_ClubType
    {
        Club_None = 0,
        Club_Have = 1,
    }
    public Lobby_ClubType curLobbyClubType;
}
