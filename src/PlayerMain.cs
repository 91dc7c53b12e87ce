/*
 * Holds the session state of the logged-in player. This covers the role info, pending requests
 * that wait on this player (room buy-in, room entry and club join), the record of handled requests
 * and incoming notices, and caches of each room's default buy-in and name by room id. Requests
 * come in through AddTask and leave through UpateTask, RemoveClubTask or the room and club removal
 * methods. Each change calls OnTaskChange on every registered listener with Game or Club, so the
 * UI can refresh. Room data that is not held locally is asked of the server, and OnGetRoomOption
 * fills the caches and releases notices parked by AddTempMessage. CreateMainRole and ClearData
 * reset all of this, including the listener list.
 */
using System.Collections.Generic;
using CfgDef;


public class PlayerMain : Singleton<PlayerMain>
{
    /// <summary>
    /// Callbacks pushed to the UI: OnGetRoomOption receives the computed default buy-in (50 times
    /// the big blind), OnTaskChange says which category (Game or Club) changed, and OnMoneyChange
    /// fires after a currency update.
    /// </summary>
    public interface Listener
    {
        void OnGetRoomOption(int iSmallBuy);
        void OnTaskChange(enumPokerNewType type);
        void OnMoneyChange();
    }

    /// 事务监听器
    public List<Listener> lstListener = new List<Listener>();

    public void AddListener(Listener lsn)
    {
        // The Contains check keeps each listener in the list once, so adding it twice still gives
        // one callback per event.
        if (!lstListener.Contains(lsn))
        {
            lstListener.Add(lsn);
        }
        
    }
    public void RemoveListener(Listener lsn)
    {
        lstListener.Remove(lsn);
    }
    //玩家信息
    private GameProtocol.RoleInfo mMainRole = null;
    public GameProtocol.RoleInfo MainRole {
        set {
            mMainRole = value;
        }
        get {
            return mMainRole;
        }
    }

    //未看通知个数
    private int iHaveNewNoteNum;
    //同一申请不再提示的时间间隔
    private int iNewTipsTime = 60;

    //没看的申请信息
    private List<CfgDef.CreaterTask> mlstDoingTask = new List<CfgDef.CreaterTask>();
    //没看的通知信息
    private List<CfgDef.RoomNoteMessage> mNoteMessage = new List<CfgDef.RoomNoteMessage>();

    //根据房间id查询默认带入
    private System.Collections.Hashtable m_MappingRoomIdMinBuy = new System.Collections.Hashtable();
    //根据房间id查房间名字
    private System.Collections.Hashtable m_MappingRoomIdRoomName = new System.Collections.Hashtable();
    //缓存数据
    private List<CfgDef.RoomNoteMessage> mTempMessage = new List<CfgDef.RoomNoteMessage>();
    //获取账变红点
    private Dictionary<int,int> mAllRoomTask = new Dictionary<int, int>();
    //根据type获取为看申请信息
    public List<CfgDef.CreaterTask> GetDoingTaskByType(CfgDef.enumPokerNewType iType)
    {
        // A new list is built on each call, so callers may change it without touching the pending
        // list. Game returns task types 1 and 2, Club returns type 3, and any other value gives an
        // empty list.
        List<CfgDef.CreaterTask> returnlist = new List<CreaterTask>();
        returnlist.Clear();
        if(iType == enumPokerNewType.Game)
        {
            foreach(CreaterTask task in mlstDoingTask)
            {
                if(task.m_iTaskType == 2 || task.m_iTaskType == 1)
                {
                    returnlist.Add(task);
                }
            }
        }else if(iType == enumPokerNewType.Club)
        {
            foreach (CreaterTask task in mlstDoingTask)
            {
                if (task.m_iTaskType == 3)
                {
                    returnlist.Add(task);
                }
            }
        }
        else
        { }
        return returnlist;
    }
    //获取未看申请个数
    public int GetDoingTaskNum
    {
        // Counts every pending task, room and club alike.
        get { return mlstDoingTask.Count; }
    }
    //获取未看通知个数
    public int GetNoteMessageNum
    {
        get { return mNoteMessage.Count; }
    }
    //根据type获取需要看信息
    public List<CfgDef.RoomNoteMessage> GetNotMessageByType(CfgDef.enumPokerNewType iType)
    {
        List<CfgDef.RoomNoteMessage> returnMessage = new List<RoomNoteMessage>();
        returnMessage.Clear();
        // Game covers message types 1 to 7 inclusive and Club only type 8. Any other value gives
        // an empty list.
        if ( iType == enumPokerNewType.Game)
        {
            foreach (RoomNoteMessage message in mNoteMessage)
            {
                if (message.m_iMessageType <= 7 && message.m_iMessageType >= 1)
                {
                    returnMessage.Add(message);
                }
            }
        }
        else if (iType == enumPokerNewType.Club)
        {
            foreach (RoomNoteMessage message in mNoteMessage)
            {
                if (message.m_iMessageType == 8)
                {
                    returnMessage.Add(message);
                }
            }
        }
        else
        { }
        return returnMessage;
    }
    //设置主角色信息
    public void CreateMainRole(GameProtocol.RoleInfo mMainRole)
    {
        // Listeners are cleared here too, so anything registered before the role is set must
        // register again afterwards.
        MainRole = mMainRole;
        mlstDoingTask.Clear();
        mAllRoomTask.Clear();
        m_MappingRoomIdMinBuy.Clear();
        m_MappingRoomIdRoomName.Clear();
        mNoteMessage.Clear();
        mTempMessage.Clear();
        lstListener.Clear();
        iHaveNewNoteNum = 0;
    }
    //退出清除数据
    public void ClearData()
    {
        // Same reset as CreateMainRole, except that the role itself is dropped.
        mMainRole = null;
        mlstDoingTask.Clear();
        mAllRoomTask.Clear();
        m_MappingRoomIdMinBuy.Clear();
        m_MappingRoomIdRoomName.Clear();
        mNoteMessage.Clear();
        mTempMessage.Clear();
        lstListener.Clear();
        iHaveNewNoteNum = 0;
    }
    //同意或者拒绝加入俱乐部
    public void RemoveClubTask(int iClubID, int iPlayerID, int iResult)
    {
        // Only club tasks (type 3) are searched, and the first one matching both player and club
        // is taken. If none matches, nothing changes and no listener is told.
        CreaterTask delTask = null;
        foreach (CreaterTask iTask in mlstDoingTask)
        {
            if (iTask.m_iTaskType != 3)
            {
                continue;
            }
            if (iTask.m_iRoleID == iPlayerID && iTask.m_iRoomID == iClubID)
            {
                delTask = iTask;
                break;
            }
        }
        if (delTask == null)
        {//没有找到申请请求
            return;
        }
        // The task leaves the pending list before iResult is checked, so a result other than 1 or
        // 2 removes it without adding a record or notifying listeners.
        mlstDoingTask.Remove(delTask);
        RoomNoteMessage notmessage = new RoomNoteMessage();
        notmessage.m_iMessageType = 8;
        string strname = delTask.m_strRoleName;
        // The friend remark name, when one exists, replaces the applicant's role name in the
        // record text.
        string strremarkname = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(delTask.m_iRoleID);
        if (strremarkname != null)
        {
            strname = strremarkname;
        }
        notmessage.m_strInfo = string.Format(StringUtility.Localize(20000233, "[6b8bb2]俱乐部：[-][4bb9cc]{0}[-]\n[6b8bb2]玩家：[-][4bb9cc]{1}[-][6b8bb2]请求加入\n附加消息{2}[-]"), delTask.m_strRoomName, strname, delTask.m_strApplyMsg);
        if (iResult == 1)
            notmessage.m_strResult = StringUtility.Localize(20000194, "已同意");
        else if (iResult == 2)
            notmessage.m_strResult = StringUtility.Localize(20000091, "已拒绝");
        else
            return;

        // Records are stamped with server time, not local time.
        notmessage.m_iMsgTime = ServerTime.Instance.CurServerTime;
        mNoteMessage.Add(notmessage);
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumPokerNewType.Club);
        }
    }
    //申请请求事件
    public void AddTask(CfgDef.CreaterTask task,bool isClubMsg =false)
    {
        // A null task is ignored and no listener is called.
        if (task == null)
        {
            return;
        }
        enumPokerNewType enumTypeMsg = enumPokerNewType.Game;
        if (isClubMsg)
        {
            enumTypeMsg = enumPokerNewType.Club;
            // A club request whose club info ClubManager does not return is dropped. Otherwise the
            // task's room name is overwritten with the club name.
            GameProtocol.ClubBaseInfo iInfo = ClubManager.Instance.GetCurClubInfo(task.m_iRoomID);
            if(iInfo == null )
            {
                return;
            }
            string strName = iInfo.club_name;
            task.m_strRoomName = strName;
            CfgDef.CreaterTask delTask = null;
            foreach (CreaterTask iTask in mlstDoingTask)
            {
                if (iTask.m_iTaskType != 3)
                {
                    continue;
                }
                if (iTask.m_iRoleID == task.m_iRoleID && iTask.m_iRoomID == task.m_iRoomID)
                {
                    // A repeat from the same player to the same club is ignored while the new time
                    // is within iNewTipsTime (60) of the stored one. Example: stored at 1000, new
                    // at 1050 gives 1060 >= 1050, so it is ignored; new at 1070 replaces the old
                    // task.
                    if (iTask.m_iMsgTime + iNewTipsTime >= task.m_iMsgTime)
                    {//同人 同房间 同时间 直接不在提示
                        return;
                    }
                    delTask = iTask;
                    // The replacement keeps the earlier timestamp, so later repeats are still
                    // measured from the first request's time.
                    task.m_iMsgTime = iTask.m_iMsgTime;
                    break;
                }
            }
            //删除重复添加显示
            if (delTask != null)
            {
                mlstDoingTask.Remove(delTask);
            }
            else //显示头顶提示
            {
			    // The popup appears only for a request with no earlier match; replacements happen
			    // silently.
			    UIMessagrNote.ShowNote(string.Format(StringUtility.Localize(20000232, "俱乐部:[00ccff]{0}[-]有新的申请。"), strName), CfgDef.enumPokerNewType.Club);
            }
        }
        else {
            CfgDef.CreaterTask delTask = null;
            foreach (CreaterTask iTask in mlstDoingTask)
            {
                if (iTask.m_iTaskType == 3)
                {
                    continue;
                }
                // Room requests match on player, room and task type, so a buy-in and an entry
                // request from the same player are kept apart.
                if (iTask.m_iRoleID == task.m_iRoleID && iTask.m_iRoomID == task.m_iRoomID && iTask.m_iTaskType == task.m_iTaskType)
                {
                    // Inside the window, entry requests (type 2) are always ignored. Other types
                    // are ignored only when m_iApplyMax is unchanged, so a buy-in with a new
                    // amount replaces the old one even within 60. Unlike the club branch, it keeps
                    // its own time.
                    if (iTask.m_iMsgTime + iNewTipsTime >= task.m_iMsgTime)
                    {//同人 同房间 同时间 直接不在提示
                        if (iTask.m_iTaskType == 2)
                        {
                            return;
                        }
                        else
                        {
                            if (iTask.m_iApplyMax == task.m_iApplyMax)
                            return;
                        }
                    }
                    delTask = iTask;
                    break;
                }
            }
            //删除重复添加显示
            if (delTask != null)
            {
                mlstDoingTask.Remove(delTask);
            }
            else //显示头顶提示
                UIMessagrNote.ShowNote(string.Format(StringUtility.Localize(20000136, "房间:[00ccff]{0}[-]有新的申请。"), task.m_strRoomName), CfgDef.enumPokerNewType.Game);
        }
        
        //显示红点
        if (mlstDoingTask != null)
            mlstDoingTask.Add(task);
        foreach (Listener iListener in lstListener)
        {
            if(iListener == null)
            {
                continue;
            }
            // Listeners get Club for club requests and Game for room requests.
            iListener.OnTaskChange(enumTypeMsg);//房间类型
        }
    }
    //对应申请的玩家处理事件
    public void UpateTask(CfgDef.CreaterTask iplayerTask, int iArgee,int iNewMax =0)
    {
        //注销申请
        if (mlstDoingTask.Contains(iplayerTask))
        {
            // The handled task is removed if it is still pending. The record below is built
            // whether or not it was found.
            mlstDoingTask.Remove(iplayerTask);
        }
        //自己的记录
        CfgDef.enumPokerNewType enumTypeMsg = CfgDef.enumPokerNewType.Game;
        RoomNoteMessage notmessage = new RoomNoteMessage();
        if (iplayerTask.m_iTaskType == 1)
        {
            notmessage.m_iMessageType = 7;
            // Amount added = requested total minus current buy-in. Example: m_iApplyMax 2000 and
            // m_iCurBuy 800 show 1200 added, with a new total of 2000.
            int iAddNum = iplayerTask.m_iApplyMax - iplayerTask.m_iCurBuy;
            string strName = iplayerTask.m_strRoleName;
            string strremarkname = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(iplayerTask.m_iRoleID);
            if (strremarkname != null)
            {
                strName = strremarkname;
            }
            notmessage.m_strInfo = string.Format(StringUtility.Localize(20000092, "房间:[00ccff]{0}[-]\n 玩家:[00ccff]{1}[-]\n申请再次带入[00ccff]{2}[-]记分牌，总带入提升为:[00ccff]{3}[-]"), iplayerTask.m_strRoomName, strName, StringUtility.ToCurrency(iAddNum), StringUtility.ToCurrency(iplayerTask.m_iApplyMax));
            // iArgee 1 means agreed, 2 refused, and 3 modified (which also stores iNewMax). Any
            // other value returns after the task was already removed, so nothing is recorded or
            // notified.
            if(iArgee == 1)
                notmessage.m_strResult = StringUtility.Localize(20000194, "已同意");
            else if(iArgee == 2)
                notmessage.m_strResult = StringUtility.Localize(20000091, "已拒绝");
            else if (iArgee == 3)
            {
                notmessage.m_strResult = StringUtility.Localize(20000090, "已修改");
                notmessage.m_iNewMax = iNewMax;
            }
            else
            {//其它不记录
                return;
            }
        }
        else if(iplayerTask.m_iTaskType == 2)
        {
            // Entry requests accept only results 1 and 2 and share message type 7 with buy-in
            // records.
            notmessage.m_iMessageType = 7;
            string strName = iplayerTask.m_strRoleName;
            string strremarkname = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(iplayerTask.m_iRoleID);
            if (strremarkname != null)
            {
                strName = strremarkname;
            }
            notmessage.m_strInfo = string.Format(StringUtility.Localize(20000193, "[6b8bb2]房间：[-][4bb9cc]{0}[-]\n[6b8bb2]玩家：[-][4bb9cc]{1}[-]\n[6b8bb2]请求进入房间。[-]"), iplayerTask.m_strRoomName, strName);
            if (iArgee == 1)
                notmessage.m_strResult = StringUtility.Localize(20000194, "已同意");
            else if (iArgee == 2)
                notmessage.m_strResult = StringUtility.Localize(20000091, "已拒绝");
            else
            {//其它不记录
                return;
            }
        }
        else if(iplayerTask.m_iTaskType == 3)
        {//俱乐部申请的结果
            enumTypeMsg = CfgDef.enumPokerNewType.Club;
            notmessage.m_iMessageType = 8;
            string strName = iplayerTask.m_strRoleName;
            string strremarkname = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(iplayerTask.m_iRoleID);
            if (strremarkname != null)
            {
                strName = strremarkname;
            }
            notmessage.m_strInfo = string.Format(StringUtility.Localize(20000233, "[6b8bb2]俱乐部：[-][4bb9cc]{0}[-]\n[6b8bb2]玩家：[-][4bb9cc]{1}[-][6b8bb2]请求加入\n附加消息{2}[-]"), iplayerTask.m_strRoomName, strName, iplayerTask.m_strApplyMsg);
            if (iArgee == 1)
                notmessage.m_strResult = StringUtility.Localize(20000194, "已同意");
            else if (iArgee == 2)
                notmessage.m_strResult = StringUtility.Localize(20000091, "已拒绝");
            else
            {//其它不记录
                return;
            }
            // Only after a recorded club result is the applicant also dropped from ClubManager's
            // applicant list.
            ClubManager.Instance.DelApplyerInfo(iplayerTask.m_iRoomID, iplayerTask.m_iRoleID);
        }
        notmessage.m_iMsgTime = ServerTime.Instance.CurServerTime;
        mNoteMessage.Add(notmessage);
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumTypeMsg);//房间类型
        }
    }
    //更新玩家信息
    public void UpDatePlayerMianInfo(GameProtocol.PropsType type, int iNum, GameProtocol.PropsChangeCause mType)
    {
        // Only gold and diamond are stored. Other PropsType values change nothing, but listeners
        // still get OnMoneyChange. MainRole must already be set.
        switch (type)
        {
            case GameProtocol.PropsType.EN_GOLD:
                MainRole.roletreasure.gold = iNum;
                break;
            case GameProtocol.PropsType.EN_DIAMOND:
                if (mType == GameProtocol.PropsChangeCause.EN_Astrict)
                {
                    // The gain is read before the diamond count is overwritten below. Example: 100
                    // going to 150 shows a recharge popup for 50, while a drop shows nothing.
                    int iAddDiamong = iNum - MainRole.roletreasure.diamond;
                    if (iAddDiamong > 0)
                    {
                        string strchongzhi = string.Format(StringUtility.Localize(20000234, "恭喜，[00ccff]{0}[-]钻石充值成功。"), iAddDiamong);
                        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strchongzhi, null, null);
                    }
                }
                MainRole.roletreasure.diamond = iNum;
                break;
        }
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnMoneyChange();
        }
    }

    //通过roomid房间默认小盲
    public int GetRoomMinBuyByRoomid(int iRoomID)
    {
        // Returns -1 for non-positive ids, and also whenever the value is not yet available.
        if (iRoomID <= 0)
        {
            return -1;
        }
        int iBuy = -1;
        int iSamllBuy = GetSmallBuyByRoomid(iRoomID);
		if (iSamllBuy == -1) {
			GameProtocol.RoomInfo roominfo = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID(iRoomID);
			if (roominfo != null) {
				CFG_BetSet conf = Singleton<ConfBlindSet>.Instance.GetConfByIDX(roominfo.option.para_id);
				if (conf != null) {
					// The default buy-in is 50 times the big blind from the room's blind config.
					// Example: big blind 4 gives 200, which is then cached. If the room is known
					// but the config is missing, -1 is returned and nothing is cached.
					iBuy = 50 * conf.m_BigBlind;
                    AddMinBuyMapping(iRoomID, iBuy);
				}
			} else {
			    // With no local room info, a GetRoomInfo_Req of type 4 is sent with a wait block
			    // shown, and -1 returned. The real value later reaches listeners through
			    // OnGetRoomOption once that method receives the room info.
			    GameProtocol.GetRoomInfo_Req quest = new GameProtocol.GetRoomInfo_Req();
			    quest.roomid = iRoomID;
			    quest.type = 4;
                UIWaitBlock.ShowUI(StringUtility.Localize(20000137, "获取房间数据..."));
			    NetUtility.Send<GameProtocol.GetRoomInfo_Req>(quest, iRoomID);
			    return iBuy;
			}
		} else {
			iBuy = iSamllBuy;
		}
        return iBuy;
    }
    //根据房间id获取缓存的默认带入
    private int GetSmallBuyByRoomid(int iRoomid) 
    {
        int iSamllBuy = -1;
        // The Hashtable indexer yields null for a missing key, so -1 here means not cached.
        object iname = this.m_MappingRoomIdMinBuy[iRoomid];
        if (iname != null)
        {
            iSamllBuy = (int)iname;
        }
        return iSamllBuy;
    }
    //保存默认小盲
    private void AddMinBuyMapping(int Roomid, int iSmallBuy)
    {
        // Hashtable.Add throws on an existing key, so the old entry is removed first, which makes
        // this an overwrite.
        if (this.m_MappingRoomIdMinBuy.ContainsKey(Roomid))
        {
            this.m_MappingRoomIdMinBuy.Remove(Roomid);
        }
        this.m_MappingRoomIdMinBuy.Add(Roomid, iSmallBuy);
    }
    //大盲带入回复
    public void OnGetRoomOption(GameProtocol.RoomInfo mroominfo)
    {
        if (mroominfo == null)
        {
            return;
        }
        if (mroominfo.option ==null )
        {
            return;
        }
        // The name is cached before parked messages are released, so GetRoomNameByRoomid finds it
        // from now on.
        AddRoomNameMapping(mroominfo.roomid, mroominfo.option.name);
        // Parked messages for this room get the name and go through AddNotMessage. The i-- after
        // removal re-checks the element shifted into the freed index. Example: with [A, B] both
        // for this room, A is removed at 0, B moves to 0, and i goes -1 then back to 0.
        for(int i = 0; i < mTempMessage.Count;i++)
        {
            if (mroominfo.roomid == mTempMessage[i].m_iRommid)
            {
                mTempMessage[i].m_strRoomName = mroominfo.option.name;
                AddNotMessage(mTempMessage[i]);
                mTempMessage.Remove(mTempMessage[i]);
                i--;
            }
        }
        // Parked messages are released even when the blind config is missing. In that case no
        // buy-in is cached and OnGetRoomOption is not called on listeners.
        CFG_BetSet conf = Singleton<ConfBlindSet>.Instance.GetConfByIDX(mroominfo.option.para_id);
        if (conf == null)
        {
            return;
        }
        int iBuy = 50 * conf.m_BigBlind;
        AddMinBuyMapping(mroominfo.roomid, iBuy);
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnGetRoomOption(iBuy);
        }
    }
    //进入该房间存在待定数量
    public int GetDoingTaskNumByRoomID(int iRoomid)
    {
        // Counts this room's pending room tasks (club tasks skipped) plus the notices for the room
        // counted by AddNotMessage since the last OnOpenUi. Example: 2 pending plus 3 notices
        // gives 5.
        int iDoingNum = 0;
        if (mlstDoingTask != null && mlstDoingTask.Count > 0)
        {
            foreach (CreaterTask task in mlstDoingTask)
            {
                if (task.m_iTaskType == 3)//俱乐部消息
                {
                    continue;
                }
                if (task.m_iRoomID == iRoomid)
                {
                    iDoingNum++;
                }
            }
        }
        if (mAllRoomTask.ContainsKey(iRoomid))
        {
            iDoingNum = iDoingNum + mAllRoomTask[iRoomid];
        }
        return iDoingNum;
    }
    /// 添加通知消息
    public void AddNotMessage(RoomNoteMessage mMessage)
    {
        CfgDef.enumPokerNewType enumTypeMsg = CfgDef.enumPokerNewType.Game;
        // Types 1 and 2 also flash HUD text saying the owner allowed or refused entry.
        if (mMessage.m_iMessageType == 1)
        {
            string strFormat = StringUtility.Localize(20000201, "[6b8bb2]房间：[-][4bb9cc]{0}[-][6b8bb2]房主已允许你进入房间。[-]");
            HUDInfo.ShowErrorMsg(string.Format(strFormat, mMessage.m_strRoomName));
        }
        else if (mMessage.m_iMessageType == 2)
        {
            string strFormat = StringUtility.Localize(20000202, "[6b8bb2]房间：[-][4bb9cc]{0}[-][6b8bb2]房主已拒绝你进入房间。[-]");
            HUDInfo.ShowErrorMsg(string.Format(strFormat, mMessage.m_strRoomName));
        }
        // Raises the overall new-notice count and the per-room count keyed by m_iRommid (club
        // notices included). Both are reset by OnOpenUi.
        iHaveNewNoteNum++;
        if (mAllRoomTask.ContainsKey(mMessage.m_iRommid))
        {
            mAllRoomTask[mMessage.m_iRommid]++;
        }else{
            mAllRoomTask.Add(mMessage.m_iRommid, 1);
        }
        if(mMessage.m_iMessageType == 8)
        {
            enumTypeMsg = CfgDef.enumPokerNewType.Club;
        }
        // The notice is stored after the counts so listeners see the updated numbers.
        mNoteMessage.Add(mMessage);
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumTypeMsg);//房间类型
        }
    }

	/// 打开窗口刷新列表
	public void OnOpenUi()
	{
        // Zeroes the new counts but keeps stored notices. Listeners are always told Game, even for
        // club notices.
        iHaveNewNoteNum = 0;
        mAllRoomTask.Clear();
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumPokerNewType.Game);//房间类型
        }
	}
    //获取新通知个数
    public int GetisHaveNewNote()
    {
        return iHaveNewNoteNum;
    }

    //账变需要获取房间名字
    public string GetRoomNameByRoomid(int iRoomid)
    {
        // Returns the empty string for non-positive ids.
        string strName = string.Empty;
        if (iRoomid <= 0)
        {
            return strName;
        }
        string iname = GetRoomNameByRoomidFoHash(iRoomid);
        // A cache miss arrives as the empty string, because GetRoomNameByRoomidFoHash never
        // returns null.
        if (iname == null || iname == "")
        {
            GameProtocol.RoomInfo roominfo = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID(iRoomid);
            if(roominfo != null)
            {
                // Assumes a room found locally has an option block.
                strName = roominfo.option.name;
                AddRoomNameMapping(iRoomid, strName);
            }else
            {
                // With nothing local, a request of type 4 is sent without a wait block and the
                // empty string is returned. The name is cached when OnGetRoomOption later receives
                // the room info.
                GameProtocol.GetRoomInfo_Req quest = new GameProtocol.GetRoomInfo_Req();
                quest.roomid = iRoomid;
                quest.type = 4;
                NetUtility.Send<GameProtocol.GetRoomInfo_Req>(quest, iRoomid);
                return strName;
            }
        }
        else
        {
            strName = iname;
        }
        return strName;
    }

    //根据roomid获取名字
    private string GetRoomNameByRoomidFoHash(int iRoomid)
    {
        string strRoomName = string.Empty;
        object iname = this.m_MappingRoomIdRoomName[iRoomid];
        if (iname != null)
        { 
            strRoomName = (string)iname;
        }
        return strRoomName;
    }

    /// <summary>
    /// Remove then Add, so an existing name is overwritten instead of throwing.
    /// </summary>
    private void AddRoomNameMapping(int iRoomid, string strName)
    {
        if (this.m_MappingRoomIdRoomName.ContainsKey(iRoomid))
        {
            this.m_MappingRoomIdRoomName.Remove(iRoomid);
        }
        this.m_MappingRoomIdRoomName.Add(iRoomid, strName);
    }


    /// <summary>
    /// Parks a notice whose room name is not known yet. It is not counted or shown to listeners
    /// until OnGetRoomOption runs for its m_iRommid.
    /// </summary>
    public void AddTempMessage(RoomNoteMessage mMessage)
    {
        mTempMessage.Add(mMessage);
    }

    //删除房间的
    public void RemoveRoomTask(int iRoomid)
    {
        // Matches are collected first and removed afterwards, because removing from mlstDoingTask
        // while enumerating it would throw. Club tasks are left untouched.
        List<CfgDef.CreaterTask> iDelTask = new List<CreaterTask>();
        iDelTask.Clear();
        foreach (CreaterTask task in mlstDoingTask)
        {
            if (task.m_iTaskType == 3)
            {
                continue;
            }
            if (task.m_iRoomID == iRoomid)
            {
                iDelTask.Add(task);
            }
        }
        if (iDelTask.Count != 0)
        {
            foreach (CreaterTask task in iDelTask)
            {
                if (task != null && mlstDoingTask.Contains(task))
                {
                    mlstDoingTask.Remove(task);
                }
            }
        }
        // Listeners are notified even when no task was removed.
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumPokerNewType.Game);//房间类型
        }
    }
    //删除俱乐部的
    public void RemoveClubTask(int iClubID)
    {
        // Mirror of RemoveRoomTask for club tasks (type 3) whose club id is stored in m_iRoomID.
        List<CfgDef.CreaterTask> iDelTask = new List<CreaterTask>();
        iDelTask.Clear();
        foreach (CreaterTask task in mlstDoingTask)
        {
            if (task.m_iTaskType != 3)
            {
                continue;
            }
            if (task.m_iRoomID == iClubID)
            {
                iDelTask.Add(task);
            }
        }
        if (iDelTask.Count != 0)
        {
            foreach (CreaterTask task in iDelTask)
            {
                if (task != null && mlstDoingTask.Contains(task))
                {
                    mlstDoingTask.Remove(task);
                }
            }
        }
        foreach (Listener iListener in lstListener)
        {
            if (iListener == null)
            {
                continue;
            }
            iListener.OnTaskChange(enumPokerNewType.Club);//房间类型
        }
    }

}
