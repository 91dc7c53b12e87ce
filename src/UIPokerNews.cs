/*
 * Shows a popup list of pending tasks and note messages taken from PlayerMain, with one tab for
 * game messages and one for club messages. ShowTips opens the form and calls InitInfo, which
 * destroys the previous items, fetches and sorts both lists for the chosen type, and clones
 * goPrefab into grInfo once per entry, keeping tasks first and messages after in arInfo. While
 * shown, the form is registered as a PlayerMain listener, so OnTaskChange can rebuild the list
 * when the type on screen changes. SetTempRoomid with OnGetRoomOption, and OpenRefuse with
 * btnRefuse, pass a room-option result or a refusal text to one chosen item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
///提示信息界面
/// </summary>

public class UIPokerNews : UIForm, PlayerMain.Listener
{
    #region 成员变量
    public UILabel lbTitle;//标题
    public GameObject goPrefab;//具体信息预制

    public GameObject NoneInfo;

    public UIGrid grInfo;//列表

    /// <summary>
    /// Slot i holds the item for task i, and slot task count + i holds the item for message i;
    /// slots of tasks skipped for a non-zero result stay null.
    /// </summary>
    public NewTipsItem[] arInfo;//信息

    public GameObject goRefuse;

    public UIInput extInfo;

    public UIScrollBar sbar;
    #endregion
    #region 页面输入参数



    #endregion
    #region 私有成员

    //当俱乐部大厅界面信息改变时的返回函数所需参数
    public int iTempRoomid = -1;

    //当前页面选中标签
    private CfgDef.enumPokerNewType crtChooseType;


    public GameObject goTab1;

    public UILabel lbTab1;

    public GameObject goTab2;

    public UILabel lbTab2;

    /// <summary>
    /// Cleared only while InitInfo runs OnOpenUi, and checked by OnTaskChange.
    /// </summary>
    private bool canRebuild = true;

    /// <summary>
    /// The item stored by OpenRefuse, which btnRefuse later hands the refusal text to.
    /// </summary>
    private NewTipsItem m_NewTipsItem = null;

    private Color mNotChoose = new Color(0.36078432f, 0.46666667f, 0.60784316f);

    private Color mChoose = new Color(0.29411766f, 0.7254902f, 0.8f);
    #endregion
    #region 功能函数
    //界面显示
    public static void ShowTips(string strParentName, CfgDef.enumPokerNewType type = CfgDef.enumPokerNewType.Game)
    {
        // OpenForm can return null, so InitInfo runs only when a form came back.
        UIPokerNews pForm = UIFormManager.OpenForm<UIPokerNews>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none,
            UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, "UIPokerNews", false, strParentName);
        if (pForm != null)
        {
            pForm.InitInfo(type);
        }
    }

    protected override void _OnShow()
    {
        CloseRefuse();
        // Paired with RemoveListener in _OnHide, so the PlayerMain callbacks reach this form only
        // while it is shown.
        Singleton<PlayerMain>.Instance.AddListener(this);
        // Resetting here keeps a room index stored during an earlier showing from being used by
        // OnGetRoomOption.
        iTempRoomid = -1;
        base._OnShow();
    }

    protected override void _OnHide()
    {
        Singleton<PlayerMain>.Instance.RemoveListener(this);
        iTempRoomid = -1;
        base._OnHide();
    }
    #endregion
    #region 界面功能函数

    //初始化界面
    public void InitInfo(CfgDef.enumPokerNewType eumtype, bool isInit = true)
    {
        // ShowTips uses the default true; tab clicks and OnTaskChange pass false, so OnOpenUi runs
        // once per opening.
        if (isInit)
        {
            // canRebuild is cleared while OnOpenUi runs so that any OnTaskChange it raises does not
            // rebuild the list before InitInfo finishes this pass.
            canRebuild = false;
            Singleton<PlayerMain>.Instance.OnOpenUi();
            canRebuild = true;
        }

        //设置标题
        crtChooseType = eumtype;

        // For the SNG type neither branch runs, and the tabs and their colours keep their previous
        // state.
        if (crtChooseType == CfgDef.enumPokerNewType.Game)
        {
            goTab1.SetActive(true);
            goTab2.SetActive(false);
            lbTab1.color = mChoose;
            lbTab2.color = mNotChoose;
        }
        else if (crtChooseType == CfgDef.enumPokerNewType.Club)
        {
            goTab1.SetActive(false);
            goTab2.SetActive(true);
            lbTab1.color = mNotChoose;
            lbTab2.color = mChoose;
        }

        // Without a prefab or grid the tabs are still updated, but the old items and arInfo stay
        // as they are.
        if (goPrefab == null || grInfo == null)
        {
            return;
        }

        if (arInfo != null)
        {
            for (int i = 0; i < arInfo.Length; i++)
            {
                if (arInfo[i] != null)
                {
                    arInfo[i].gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(arInfo[i].gameObject);
                }
            }
        }
        // The template is hidden so only its clones, which are activated one by one, appear in the
        // grid.
        goPrefab.SetActive(false);

        //传入的信息
        List<CfgDef.CreaterTask> lstDoingTask = Singleton<PlayerMain>.Instance.GetDoingTaskByType(eumtype);
        List<CfgDef.RoomNoteMessage> lstNotMessage = Singleton<PlayerMain>.Instance.GetNotMessageByType(eumtype);
        // Messages are sorted newest first and tasks oldest first; with times 5 and 9, messages
        // come out as 9, 5 and tasks as 5, 9.
        lstNotMessage.Sort(delegate(CfgDef.RoomNoteMessage t1, CfgDef.RoomNoteMessage t2) { return t2.m_iMsgTime.CompareTo(t1.m_iMsgTime); });
        lstDoingTask.Sort(delegate (CfgDef.CreaterTask t1, CfgDef.CreaterTask t2) { return t1.m_iMsgTime.CompareTo(t2.m_iMsgTime); }); 

        // Sized for every entry, even though skipped tasks leave their slots empty.
        arInfo = new NewTipsItem[lstDoingTask.Count + lstNotMessage.Count];

        // The per-type counts use the overall total, and the type not fetched is found by
        // subtraction: a total of 7 with 3 Game and 2 Club tasks leaves 2 for SNG. With a total of
        // 0 all counts stay -1.
        int iAllTaskNum = Singleton<PlayerMain>.Instance.GetDoingTaskNum;
        int gameCount = -1;
        int clubCount = -1;
        int sngCount = -1;
        if (iAllTaskNum > 0)
        {
            if(crtChooseType == CfgDef.enumPokerNewType.Game)
            {
                gameCount = lstDoingTask.Count;
                clubCount = Singleton<PlayerMain>.Instance.GetDoingTaskByType(CfgDef.enumPokerNewType.Club).Count;
                sngCount = iAllTaskNum - gameCount - clubCount;
            }
            else if (crtChooseType == CfgDef.enumPokerNewType.Club)
            {
                clubCount = lstDoingTask.Count;
                gameCount = Singleton<PlayerMain>.Instance.GetDoingTaskByType(CfgDef.enumPokerNewType.Game).Count;
                sngCount = iAllTaskNum - gameCount - clubCount;
            }
            else if (crtChooseType == CfgDef.enumPokerNewType.SNG)
            {
                sngCount = lstDoingTask.Count;
                gameCount = Singleton<PlayerMain>.Instance.GetDoingTaskByType(CfgDef.enumPokerNewType.Game).Count;
                clubCount = iAllTaskNum - gameCount - sngCount;
            }
        }

        lbTab1.text = StringUtility.Localize(10000256, "牌局消息");
        lbTab2.text = StringUtility.Localize(10000257, "俱乐部消息");
        // Only positive counts are appended, so a tab reads its localized name plus "(3)", or just
        // the name.
        if (gameCount > 0)
            lbTab1.text = lbTab1.text + "(" + gameCount + ")";
        if (clubCount > 0)
            lbTab2.text = lbTab2.text + "(" + clubCount + ")";

        for (int i = 0; i < lstDoingTask.Count; i++)
        {
            // Only tasks with a result of 0 get an item; i is still used for the name and slot, so
            // gaps stay where tasks were skipped.
            if (lstDoingTask[i].m_iResult != 0)
            {
                continue;
            }

            GameObject goDoing = GameObject.Instantiate(goPrefab);
            goDoing.transform.parent = grInfo.transform;
            goDoing.transform.localPosition = Vector3.zero;
            goDoing.transform.localRotation = Quaternion.identity;
            goDoing.transform.localScale = Vector3.one;
            goDoing.SetActive(true);
            // The "0" and "1" prefixes with two-digit indexes make task names sort before message
            // names as strings, e.g. 0DoingItem03 before 1NoteMessage00.
            goDoing.name = string.Format("0DoingItem{0:D2}", i);
            NewTipsItem taskInfo = goDoing.GetComponent<NewTipsItem>();

            if (taskInfo == null)
            {
                taskInfo = goDoing.AddComponent<NewTipsItem>();
            }

            // The index handed to the item equals its slot in arInfo.
            taskInfo.InitInfo(lstDoingTask[i], i);
            arInfo[i] = taskInfo;
        }
        for (int i = 0; i < lstNotMessage.Count; i++)
        {
            GameObject goNote = GameObject.Instantiate(goPrefab);
            goNote.transform.parent = grInfo.transform;
            goNote.transform.localPosition = Vector3.zero;
            goNote.transform.localRotation = Quaternion.identity;
            goNote.transform.localScale = Vector3.one;
            goNote.SetActive(true);
            goNote.name = string.Format("1NoteMessage{0:D2}", i);
            NewTipsItem noteInfo = goNote.GetComponent<NewTipsItem>();
            if (noteInfo == null)
            {
                noteInfo = goNote.AddComponent<NewTipsItem>();
            }
            noteInfo.SetNotMessage(lstNotMessage[i]);
            // Messages are stored after all task slots, skipped ones included.
            arInfo[lstDoingTask.Count + i] = noteInfo;
        }

        //无消息显示无消息
        // The empty-state view is decided from the items made; the array length counts skipped task
        // slots too.
        GameObject.Find("GameFramework").GetComponent<UIAnim>().UpdateNoneObj(Array.FindAll(arInfo, t => t != null).Length, grInfo, NoneInfo);

        grInfo.Reposition();
        // After the grid is laid out, ReSetPos moves the scroll bar back to 0 after 0.3 seconds.
        Invoke("ReSetPos", 0.3f);
    }

    public void ReSetPos()
    {
        sbar.value = 0;
    }

    public void OnClickBackGround()
    {
        UIFormManager.CloseForm<UIPokerNews>();
    }

    //当前选中的房间信息返回
    public void OnGetRoomOption(int iSmallBuy)
    {
        // The stored index must fall inside arInfo. It is cleared after use, so a result reaches
        // an item only once.
        if (iTempRoomid != -1 && iTempRoomid >= 0 && iTempRoomid < arInfo.Length)
        {
            NewTipsItem tempInfo = arInfo[iTempRoomid];

            if (tempInfo != null)
            {
                tempInfo.OnGetRoomInfo(iSmallBuy);
            }
            iTempRoomid = -1;
        }
    }

    public void SetTempRoomid(int idx)
    {
        iTempRoomid = idx;
    }

    public void OnTaskChange(CfgDef.enumPokerNewType type)
    {
        // The list is rebuilt only when the changed type is the one on screen, and never while
        // InitInfo is running OnOpenUi.
        if (canRebuild == true)
        {
            if (crtChooseType == type)
            {
                InitInfo(type, false);
            }
        }
    }

    public void OnMoneyChange()
    {
    }

    public void OpenRefuse(NewTipsItem t_NewTipsItem)
    {
        if (goRefuse)
        {
            goRefuse.SetActive(true);
        }

        m_NewTipsItem = t_NewTipsItem;
    }

    public void btnRefuse()
    {
        //检测非法字符
        if (Singleton<WordFilterMgr>.Instance.IsFilted(this.extInfo.value))
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000322, "有非法字符,请检查后重新输入"));
            return;
        }
        // Relies on OpenRefuse having stored the item first.
        m_NewTipsItem.ClubRefuse(this.extInfo.value);
        CloseRefuse();
        extInfo.value = string.Empty;
    }

    public void CloseRefuse()
    {
        if (goRefuse)
        {
            goRefuse.SetActive(false);
        }
    }

    public void OnClickGameMsg()
    {
        // Clicking the tab already shown does nothing; otherwise the list is rebuilt without
        // calling OnOpenUi.
        if (crtChooseType == CfgDef.enumPokerNewType.Game)
            return;
        InitInfo(CfgDef.enumPokerNewType.Game, false);
        goTab1.SetActive(true);
        goTab2.SetActive(false);
        lbTab1.color = mChoose;
        lbTab2.color = mNotChoose;
    }

    public void OnClickClubMsg()
    {
        if (crtChooseType == CfgDef.enumPokerNewType.Club)
            return;
        InitInfo(CfgDef.enumPokerNewType.Club, false);
        goTab1.SetActive(false);
        goTab2.SetActive(true);
        lbTab1.color = mNotChoose;
        lbTab2.color = mChoose;
    }

    #endregion
}
