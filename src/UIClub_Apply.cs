/*
 * Shows pending join requests for the club in ClubUtility.SelectClubID as a dynamic scroll list.
 * It builds on NGUIDynamicScrollBase, which calls ResetItemData for each visible row and uses
 * DataListCount for the length. _Show, AddApplyInfo, UpdAppler and DelAppler all follow the same
 * pattern: read the list from ClubManager, rebuild the cells when there are fewer rows than
 * m_maxLine, and set the count. Approving or refusing sends SendVerifyJoinClub and then removes
 * the entry locally. Refusal takes two steps, OpenRefuse and then btnRefuse, which share
 * iApplyInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// 创建UIClub_Apply,俱乐部入会申请审批界面
/// </summary>
public class UIClub_Apply : NGUIDynamicScrollBase
{ 
    //设置俱乐部UI
    public GameObject Target;
    public GameObject ApplyList;
    //俱乐部拒绝信息
    public GameObject ApplyInfo;
    //没有信息时，显示的“无”字样
    public GameObject NoneInfo;
    //俱乐部chat固定列
    public UIGrid ApplyGrid;
    public UICustomScrollView mdpChatList;
    //滚动条
    public UIScrollBar scrollBar;

    //审核拒绝
    public GameObject goRefuse;
    //拒绝理由
    public UIInput extInfo;

    //申请者信息
    private ApplyerInfo iApplyInfo;

    //动态列表数组
    private List<GameObject> ApplyObjList = new List<GameObject>(); 

    /// <summary>
    /// 刷新数量
    /// </summary>
    /// <param name="_count"></param>
    public void RefreshData(int _count)
    {
        // Setting DataListCount is what makes the base class lay out that many rows.
        DataListCount = _count;
    }

    /// <summary>
    /// 重置DynamicScrollBase所有的Item
    /// </summary>
    /// <param name="go"></param>
    /// <param name="index"></param>
    protected override void ResetItemData(GameObject go, int index)
    {
        if (go != null)
        {
            UIClub_ApplyInfo item = go.GetComponent<UIClub_ApplyInfo>();
            if (item != null)
            {
                List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(ClubUtility.SelectClubID);
                if (ApplyList != null)
                {
                    // The row index is used directly into ClubManager's current list, so the count
                    // set by RefreshData has to match that list.
                    item.init(this,ApplyList[index],ApplyGrid);
                }
            }
            // Names are padded to four digits, so row 7 becomes 0007.
            go.name = string.Format("{0:D4}", index);
        }
    }

    public void _Show()
    {
        // Old cells are destroyed before the base class is set up again through BaseOnEnable,
        // which runs only when m_cellList is null.
        ClearList();

        if (goRefuse)
        {
            goRefuse.SetActive(false);
        }

        if (ApplyInfo)
        {
            ApplyInfo.SetActive(false);
        }

        if (m_cellList == null)
        {
            BaseOnEnable();
        }

        //清除新消息提示
        NewsMsg tNewMsg = ClubManager.Instance.GetClubNews(ClubUtility.SelectClubID);
        if (tNewMsg != null)
        {
            // Opening the page counts as reading the requests, so the admin badge count is
            // cleared.
            tNewMsg.Admin_num = 0;
        }


        if (scrollBar)
        {
            scrollBar.value = 0;
        }

        if (mdpChatList)
        {
            Vector4 mdp = mdpChatList.gameObject.GetComponent<UIPanel>().finalClipRegion;
            mdp.x = 0;
            // Copies the current clip region with x set to 0 into baseClipRegion, together with
            // scrollBar at 0, so the list opens at its start.
            mdpChatList.gameObject.GetComponent<UIPanel>().baseClipRegion = mdp;
        }

        List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(ClubUtility.SelectClubID);
        if (ApplyList == null)
        {
            return;
        }

        //加载确定数据数量
        ListNoneNoneHeight = 0;
        //无提示时按钮布局和“无”布局一直
        if (ApplyList.Count < m_maxLine)
        {
            // With fewer rows than m_maxLine, UIAnim places NoneInfo after the rows and returns
            // the height used. When the view is full, NoneInfo is hidden.
            GameObject tAnimObj = GameObject.Find("GameFramework");
            UIAnim tAnim = tAnimObj.GetComponent<UIAnim>();
            if (tAnim)
            {
                ListNoneNoneHeight = tAnim.UpdateNoneObj(ApplyList.Count, ApplyGrid, NoneInfo);
            }
        }
        else 
        {
            NoneInfo.SetActive(false);
        }

        RefreshData(ApplyList.Count);

    }
    //清空俱乐部结构数据
    public void ClearList()
    {
        if (m_cellList != null)
        {
            foreach (GameObject go in m_cellList)
            {
                Destroy(go.gameObject);
            }
            m_cellList = null;
        }
    }
    void Update()
    {
        //安卓调用返回键
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }

        BaseUpdate();

        //点击UIGesture 面板自动返回
        UISystem mSystem = GameObject.FindObjectOfType<UISystem>();
        if (mSystem && mSystem.isGesture)
        {
            mSystem.isGesture = false;
            btnBack();
        }
    }

    public void AddApplyInfo(ApplyerInfo applyInfo)
    {
        int club_id = applyInfo.club_id;
        List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(club_id);
        if (ApplyList != null)
        {
            //加载确定数据数量
            ListNoneNoneHeight = 0;
            //无提示时按钮布局和“无”布局一直
            if (ApplyList.Count < m_maxLine)
            {
                // A short list is rebuilt from scratch so the placement of NoneInfo matches the
                // new count. A long list only gets a new count.
                ClearList();
                if (m_cellList == null)
                {
                    BaseOnEnable();
                }

                GameObject tAnimObj = GameObject.Find("GameFramework");
                UIAnim tAnim = tAnimObj.GetComponent<UIAnim>();
                if (tAnim)
                {
                    ListNoneNoneHeight = tAnim.UpdateNoneObj(ApplyList.Count, ApplyGrid, NoneInfo);
                }
            }
            else
            {
                NoneInfo.SetActive(false);
            }

            RefreshData(ApplyList.Count);
        }
    }

    public void btnBack()
    {
        if (UIFormManager.IsActive<UIMessageBox>()
           || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
        {
            return;
        }
        UICaptureScreenshot.ShowUI();
        StartCoroutine(LogicBack());
    }
    IEnumerator LogicBack()
    {
        yield return new WaitForEndOfFrame();
        
        NewsMsg tNewMsg = ClubManager.Instance.GetClubNews(ClubUtility.SelectClubID);
        if (tNewMsg != null)
        {
            tNewMsg.Admin_num = 0;
        }

        List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(ClubUtility.SelectClubID);
        if (ApplyList != null)
        {
            foreach (ApplyerInfo Apply in ApplyList)
            {
                // Leaving the page marks every request as seen, along with clearing the admin
                // count.
                Apply.isRemind = false;
            }
        }

        UIClub mClub = Target.GetComponent<UIClub>();
        mClub._ReShowClubUI(UITypeEnum.Club_Admin);
    }

    #region 处理申请人
    //返回处理申请人
    public void ApplerReturn(int code, ApplyerInfo applyInfo, string ext = "")
    {
        // The server is told first, and then the entry is removed from ClubManager and the list is
        // redrawn.
        ClubProtocol.SendVerifyJoinClub(code, applyInfo.club_id, applyInfo.applyer_id, ext);

        //修改数据及界面
        DelAppler(applyInfo);
    }

    /// <summary>
    /// 更新申请者数据，全刷新，不移除
    /// </summary>
    /// <param name="club_id"></param>
    public void UpdAppler(int club_id)
    {
        List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(club_id);
        if (ApplyList != null)
        {
            //加载确定数据数量
            ListNoneNoneHeight = 0;
            //无提示时按钮布局和“无”布局一直
            if (ApplyList.Count < m_maxLine)
            {
                ClearList();
                if (m_cellList == null)
                {
                    BaseOnEnable();
                }

                GameObject tAnimObj = GameObject.Find("GameFramework");
                UIAnim tAnim = tAnimObj.GetComponent<UIAnim>();
                if (tAnim)
                {
                    ListNoneNoneHeight = tAnim.UpdateNoneObj(ApplyList.Count, ApplyGrid, NoneInfo);
                }
            }
            else
            {
                NoneInfo.SetActive(false);
            }

            RefreshData(ApplyList.Count);
        }
    }
    //删除申请者信息
    public void DelAppler(ApplyerInfo applyInfo)
    {
        int club_id = applyInfo.club_id;
        int applyid = applyInfo.applyer_id;
        List<ApplyerInfo> ApplyList = ClubManager.Instance.GetApplyerInfoList(club_id);
        if (ApplyList != null)
        {
            for (int i = 0; i < ApplyList.Count; i++)
            {
                // Only the first join-club request from that applicant is removed; other message
                // types from the same ID stay.
                if (ApplyList[i].applyer_id == applyid && ApplyList[i].msgType == ClubOptMsgType.CLUB_OPT_MSG_JOINCLUB)
                {
                    ClubManager.Instance.DelApplyerInfo(club_id, ApplyList[i]);
                    break;
                }
            }

            //加载确定数据数量
            ListNoneNoneHeight = 0;
            //无提示时按钮布局和“无”布局一直
            if (ApplyList.Count < m_maxLine)
            {
                ClearList();
                if (m_cellList == null)
                {
                    BaseOnEnable();
                }

                GameObject tAnimObj = GameObject.Find("GameFramework");
                UIAnim tAnim = tAnimObj.GetComponent<UIAnim>();
                if (tAnim)
                {
                    ListNoneNoneHeight = tAnim.UpdateNoneObj(ApplyList.Count, ApplyGrid, NoneInfo);
                }
            }
            else
            {
                NoneInfo.SetActive(false);
            }

            RefreshData(ApplyList.Count);
        }
    }
    #endregion
    #region 操作申请者拒绝
    /// <summary>
    /// 处理拒绝按钮
    /// </summary>
    /// <param name="m_ApplyInfo"></param>
    public void OpenRefuse(ApplyerInfo m_ApplyInfo)
    {
        if (goRefuse)
        {
            goRefuse.SetActive(true);
        }
        
        // btnRefuse acts on this stored applicant, so OpenRefuse must run before it.
        iApplyInfo = m_ApplyInfo;
    }
    public void btnRefuse()
    {
        //过滤非法字符

        if (Singleton<WordFilterMgr>.Instance.IsFilted(extInfo.value))
        {
            // Filtered text stops the refusal: nothing is sent and the dialog stays open.
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000322, "有非法字符,请检查后重新输入"));
            return;
        }

        //发管理员拒绝理由
        ApplerReturn((int)ClubOptErrorCode.CLUBOPT_RETURN_ADMIN_DISAGREE, iApplyInfo, extInfo.value);

        //从任务界面移除该申请
        Singleton<PlayerMain>.Instance.RemoveClubTask(iApplyInfo.club_id, iApplyInfo.applyer_id, 2);

        CloseRefuse();

        // Cleared after closing so the next refusal starts empty.
        extInfo.value = string.Empty;
    }
    /// <summary>
    /// 关闭拒绝框
    /// </summary>
    public void CloseRefuse()
    {
        if (goRefuse)
        {
            goRefuse.SetActive(false);
        }
    }
    #endregion
}
