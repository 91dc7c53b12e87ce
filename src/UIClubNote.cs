/*
 * Form for pushing a short notice to a club, opened by ShowPushNoteUI, which then fills it through
 * RushInfo. Up to four quick templates sit in slots 1 to 4: slot 1 is built from the room name and
 * empty seats, slot 2 holds a default unless the player removed it, and slots 3 and 4 come from
 * PlayerPrefs. Clicking a slot copies its text into the input, holding slot 2, 3 or 4 for a second
 * reveals its remove button, and the add view appends a checked template. Sending checks cost,
 * length and word filter; OnSendNoteSuccess starts a cooldown, and OnClose saves the templates.
 */
using UnityEngine;

public class UIClubNote : UIForm
{
    public GameObject goSendNote;
	public GameObject goAddNote;
    public Camera cmGUI = null;

	private bool bShowAddNote = false;
	
	public UIInput ipNoteContent = null;
	public clubNoteSelectItem Item1 = null;
	public clubNoteSelectItem Item2 = null;
	public clubNoteSelectItem Item3 = null;
	public clubNoteSelectItem Item4 = null;
	
	public UIButton btnSend;
	public UILabel lbSend;
	public UISprite spCost;
	public UILabel lbCostNum;
	public UILabel lbTime;
	
	public UIInput ipTitle;
	public UIInput ipDetail;

    /// <summary>
    /// Number of filled template slots, 1 to 4; slot 1 is always shown and RushFastSetInfo puts the
    /// add button on the last filled slot while this is below 4.
    /// </summary>
    private int iCurNum = 1;
	/// <summary>
	/// Set once the player removes slot 2; kept in PlayerPrefs so the default slot 2 template is
	/// not restored on the next open.
	/// </summary>
	private bool bDeleteTwo = false;
	private bool bShowDelete = false;
	/// <summary>
	/// Tick deadline for a long press; 10,000,000 ticks is one second.
	/// </summary>
	private long lTime = 0;
	private string strDetail1 = string.Empty;
	private string strTitle2 = string.Empty;
	private string strDetail2 = string.Empty;
	private string strTitle3 = string.Empty;
	private string strDetail3 = string.Empty;
	private string strTitle4 = string.Empty;
	private string strDetail4 = string.Empty;
	/// <summary>
	/// Server time of the last successful send, in the unit of ServerTime.CurServerTime; the
	/// cooldown is measured from it.
	/// </summary>
	private int iLastSendTime = 0;
	private clubNoteSelectItem CurChoose = null;
	private bool bGold = false;
	private int iSendInterval = 0;
	private string strClubName = string.Empty;
	private int iCulbID = 0;
	
	private bool bEnoughMoney = true;
	
	public void RushInfo(string strName, int iClubId, string strRoomName = "  ", int iEmptyNum = -1)
	{
        goSendNote.SetActive(true);
		goAddNote.SetActive(false);
		bShowAddNote = false;
        iCurNum = 1;

		strClubName = strName;
		iCulbID = iClubId;

		int deleteTwo = PlayerPrefs.GetInt ("SY_ClubNoteBDeleteTwo", 0);
		iLastSendTime = PlayerPrefs.GetInt ("SY_ClubNoteLastSendTime", 0);
		bDeleteTwo = (deleteTwo == 1);
		bShowDelete = false;
		lTime = 0;

		strDetail1 = StringUtility.Localize(20000346, "房间：{0}，有空位{1}");		// Room: {0}, has {1} empty seats.
		// -1 means the seat count is unknown, so a blank fills the second placeholder and no
		// suffix text is appended.
		if (iEmptyNum != -1)
		    strDetail1 = string.Format(strDetail1, strRoomName, iEmptyNum.ToString()) + StringUtility.Localize(20000347, "个");
		else strDetail1 = string.Format(strDetail1, strRoomName, " ");
		
		// After slot 2 was removed it comes only from PlayerPrefs and counts only when a saved
		// title exists; otherwise the default template with XX placeholders fills it.
		if (bDeleteTwo)
		{
		    strTitle2 = PlayerPrefs.GetString ("SY_ClubNoteTitle2", string.Empty);
			if (strTitle2 != string.Empty)
			{
				strDetail2 = PlayerPrefs.GetString ("SY_ClubNoteDetail2", string.Empty);
				iCurNum++;
			}
		}
		else
		{
			strTitle2 = StringUtility.Localize(20000348, "牌局预告");	// Game Prediction
			strDetail2 = StringUtility.Localize(20000349, "将于{0}时{1}分建立牌局");	// Game will be played at {0}:{1}
			strDetail2 = string.Format(strDetail2, "XX", "XX");
			iCurNum++;
		}
		
		strTitle3 = PlayerPrefs.GetString("SY_ClubNoteTitle3",string.Empty);
		if (strTitle3 != string.Empty)
		{
			strDetail3 = PlayerPrefs.GetString("SY_ClubNoteDetail3",string.Empty);
			iCurNum++;
		}
		
		strTitle4 = PlayerPrefs.GetString("SY_ClubNoteTitle4",string.Empty);
		if (strTitle4 != string.Empty)
		{
			strDetail4 = PlayerPrefs.GetString("SY_ClubNoteDetail4",string.Empty);
			iCurNum++;
		}
		

		// Affordability is checked once here against fee entry 1; OnClickSendMessage relies on
		// this stored result.
		bEnoughMoney = true;				
		CfgDef.CFG_Fee cfg = ConfFee.Instance.GetCfgByID(1);
		// The cost type shown with the gold sprite is compared with the player's gold, the other
		// with jewels; bGold later picks the error message.
		if (cfg.iCostType == 100001)
		{
		    spCost.spriteName = "gold";
		    if (cfg.iNum > AvatarUtility.GetPlayerGold())
		    {
		        bEnoughMoney = false;
		    }
	
			bGold = true;
		}
		else if (cfg.iCostType == 100002)
		{
		    spCost.spriteName = "diamond";
		    if (cfg.iNum > AvatarUtility.GetPlayerJewel())
		    {
		        bEnoughMoney = false;
		    }

			bGold = false;
		}

		// cfg.iCount serves as the cooldown between sends, in server time units.
		iSendInterval = cfg.iCount;
		
		lbCostNum.text = StringUtility.ToCurrency(cfg.iNum);
		
		RushFastSetInfo();
		RushBtns();
    }

	/// <summary>
	/// Rebuilds the four slot rows from iCurNum: each is reset with Init, then slots up to iCurNum
	/// are shown with their titles, and slot 1 has its remove button hidden.
	/// </summary>
	private void RushFastSetInfo()
	{
		Item1.gameObject.SetActive(true);
		Item1.Init(1);
		Item2.gameObject.SetActive(false);
		Item2.Init(2);
		Item3.gameObject.SetActive(false);
		Item3.Init(3);
		Item4.gameObject.SetActive(false);
		Item4.Init(4);
		Item1.goRemove.SetActive(false);
		
		// The add button goes on the last filled slot, e.g. iCurNum 3 shows it on slot 3; with all
		// four filled none appears.
		if (iCurNum == 1)
		{
	        Item1.ShowAdd(true);
		}
		else if (iCurNum == 2)
		{
			Item2.gameObject.SetActive(true);
			Item2.ShowAdd(true);
			Item2.lbTitle.text = strTitle2;
		}
		else if (iCurNum == 3)
		{
			Item2.gameObject.SetActive(true);
			Item2.lbTitle.text = strTitle2;
			Item3.gameObject.SetActive(true);
			Item3.ShowAdd(true);
			Item3.lbTitle.text = strTitle3;
		}
		else if (iCurNum == 4)
		{
			Item2.gameObject.SetActive(true);
			Item2.lbTitle.text = strTitle2;
			Item3.gameObject.SetActive(true);
			Item3.lbTitle.text = strTitle3;		
			Item4.gameObject.SetActive(true);
			Item4.lbTitle.text = strTitle4;	
		}
	}

	public void OnClickBtn1()
	{
		ipNoteContent.value = strDetail1;
	}
	
	public void OnClickBtn2()
	{
		ipNoteContent.value = strDetail2;
	}
	
	public void OnClickBtn3()
	{
		ipNoteContent.value = strDetail3;
	}
	
	public void OnClickBtn4()
	{
		ipNoteContent.value = strDetail4;
	}

	/// <summary>
	/// Starts a long press on slot 2; a press already in progress is ignored.
	/// </summary>
	public void OnPressBtn2()
	{
		if (bShowDelete)
		    return;
		bShowDelete = true;
		lTime = System.DateTime.Now.Ticks + 10000000;
		CurChoose = Item2;
	}
	
	public void OnReleaseBtn2()
	{
		bShowDelete = false;
		CurChoose = null;
	}
	
	public void OnPressBtn3()
	{
		if (bShowDelete)
		    return;
		bShowDelete = true;	
		lTime = System.DateTime.Now.Ticks + 10000000;		
		CurChoose = Item3;
	}
	
	public void OnPressBtn4()
	{
		if (bShowDelete)
		    return;
		bShowDelete = true;		
		lTime = System.DateTime.Now.Ticks + 10000000;
		CurChoose = Item4;
	}
	
	private void ShowRemove()
	{
	    CurChoose.ShowRemove(true);
	}
	
	/// <summary>
	/// While a long press is pending, reveals the remove button once the deadline passes, and
	/// cancels the press as soon as a raycast from the GUI camera at the pointer no longer hits a
	/// collider whose parent is the chosen slot.
	/// </summary>
	void Update()
    {
		if (bShowDelete && CurChoose != null)
		{
		    if (System.DateTime.Now.Ticks >= lTime)
			{
			    bShowDelete = false;
				ShowRemove();
				return;
			}
    
            // The camera is found by name once and then cached.
            if (cmGUI == null)
                cmGUI = GameObject.Find("CameraUp").GetComponent<Camera>();
            Ray ray = cmGUI.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hitinfo = Physics.RaycastAll(ray, 1000);
            
            if (hitinfo.Length != 0)
            {
                bool bStillOnItem = false;
                for (int i = 0; i < hitinfo.Length; i++)
                {
                    GameObject goHit = hitinfo[i].collider.gameObject;  
                    if (goHit.transform.parent != null && goHit.transform.parent.gameObject == CurChoose.gameObject)
                    {
                        bStillOnItem = true;
                        break;
                    }
                }
                bShowDelete = bStillOnItem;
            }
            else 
            {
                bShowDelete = false;
            }			
		}
		
    }
    
    /// <summary>
    /// Removes slot idx (2 to 4) and shifts later slots up, e.g. with slots 2, 3 and 4 filled,
    /// removing 2 moves 3 into 2 and 4 into 3 and clears 4; slot 1 and out-of-range indexes are
    /// ignored.
    /// </summary>
    public void OnSureRemove(int idx)
    {
        if (idx <= 1 || idx > 4)
            return;

        iCurNum --;
        switch (idx)
        {
            case 2:
                if (!bDeleteTwo)
                {
                    bDeleteTwo = true;
                    PlayerPrefs.SetInt("SY_ClubNoteBDeleteTwo", 1);
                }
                strTitle2 = string.Empty;
                strDetail2 = string.Empty;
                if (strTitle3 != string.Empty)
                {
                    strTitle2 = strTitle3;
                    strDetail2 = strDetail3;
                    strTitle3 = string.Empty;
                    strDetail3 = string.Empty;
                }
                if (strTitle4 != string.Empty)
                {
                    strTitle3 = strTitle4;
                    strDetail3 = strDetail4;
                    strTitle4 = string.Empty;
                    strDetail4 = string.Empty;
                }
                break;
            case 3:
                strTitle3 = string.Empty;
                strDetail3 = string.Empty;
                if (strTitle4 != string.Empty)
                {
                    strTitle3 = strTitle4;
                    strDetail3 = strDetail4;
                    strTitle4 = string.Empty;
                    strDetail4 = string.Empty;
                }
                break;
            case 4:
                strTitle4 = string.Empty;
                strDetail4 = string.Empty;
                break;
        }
        
        RushFastSetInfo();
    }
    
    /// <summary>
    /// Switches to the add view only while fewer than four slots are filled.
    /// </summary>
    public void OnClickAddTemplate()
    {
        if (iCurNum >= 4)
            return;
        
        goSendNote.SetActive(false);
        goAddNote.SetActive(true);
        
        ipTitle.value = string.Empty;
        ipDetail.value = string.Empty;
        
        bShowAddNote = true;
    }
    
    /// <summary>
    /// Closing first backs out of the add view; only a close from the send view saves templates and
    /// the last send time and closes the form, so template changes persist only this way.
    /// </summary>
    public override void OnClose()
    {
		if (bShowAddNote)
		{
		    bShowAddNote = false;
			goSendNote.SetActive(true);
			goAddNote.SetActive(false);
		}
		else
		{
			PlayerPrefs.SetString("SY_ClubNoteTitle2", strTitle2);
			PlayerPrefs.SetString("SY_ClubNoteDetail2", strDetail2);
			
			PlayerPrefs.SetString("SY_ClubNoteTitle3", strTitle3);
			PlayerPrefs.SetString("SY_ClubNoteDetail3", strDetail3);
			
			PlayerPrefs.SetString("SY_ClubNoteTitle4", strTitle4);
			PlayerPrefs.SetString("SY_ClubNoteDetail4", strDetail4);
			
			PlayerPrefs.SetInt("SY_ClubNoteLastSendTime", iLastSendTime);
			PlayerPrefs.Save();
		    base.OnClose();
		}
    }
    
    public void OnClickSureAddTemplate()
    {
    
        string strTitle = ipTitle.value;
        string strDetail = ipDetail.value;
        
		if (strTitle.Length == 0)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000350, "请输入模板标题"));
			return;
		}
		
		// Byte length as measured by StringUtility.LengthOfByte: at most 8 for a title and 60 for
		// the detail.
		int lenth = StringUtility.LengthOfByte(strTitle);
		if (lenth > 8)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000351, "模板标题过长"));
			return;	
		}
		
        if (WordFilterMgr.Instance.IsFilted(strTitle))
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000352, "模板标题中有非法字符,请检查后重新输入"));
            return;
        }
		
		if (strDetail.Length == 0)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000353, "请输入模板内容"));
			return;
		}
		
		lenth = StringUtility.LengthOfByte(strDetail);
		if (lenth > 60)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000354, "模板内容过长"));
			return;	
		}
		
        if (WordFilterMgr.Instance.IsFilted(strDetail))
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000355, "模板内容中有非法字符,请检查后重新输入"));
            return;
        }
		
		OnAddTemplateSuccess(strTitle, strDetail);
    }
    
    /// <summary>
    /// Appends to the next free slot, e.g. iCurNum 2 becomes 3 and the template fills slot 3; the
    /// guard repeats the limit of four.
    /// </summary>
    private void OnAddTemplateSuccess(string strTitle, string strDetail)
    {
        if (iCurNum >= 4)
            return;
        
        iCurNum ++;
        switch (iCurNum)
        {
            case 2:
                strTitle2 = strTitle;
                strDetail2 = strDetail;
                break;
            case 3:
                strTitle3 = strTitle;
                strDetail3 = strDetail;                
                break;
            case 4:
                strTitle4 = strTitle;
                strDetail4 = strDetail;                
                break;
        }

        RushFastSetInfo();

        bShowAddNote = false;
        goSendNote.SetActive(true);
        goAddNote.SetActive(false);
    }
    
    public void OnClickCloseNote()
    {
        bShowAddNote = false;
        goSendNote.SetActive(true);
        goAddNote.SetActive(false);
    }
	
	/// <summary>
	/// Checks cost, content length (at most 60 by LengthOfByte) and word filter, then shows a wait
	/// block and sends the content prefixed with the club name; iLastSendTime is updated in
	/// OnSendNoteSuccess, not here.
	/// </summary>
	public void OnClickSendMessage()
	{
		if (!bEnoughMoney)
		{
			if (bGold)
			{
				HUDInfo.ShowErrorMsg(StringUtility.Localize(50090012, "金币不足"));
			}
			else
			{
				HUDInfo.ShowErrorMsg(StringUtility.Localize(50090013, "钻石不足"));
			}
			return;	
		}

		string strContent = ipNoteContent.value;
				
		if (strContent.Length == 0)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000356, "请输入推送内容"));
			return;
		}
		
		int len = StringUtility.LengthOfByte(strContent);
		if (len > 60)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000357, "推送内容过长"));
			return;	
		}

        if (WordFilterMgr.Instance.IsFilted(strContent))
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000322, "有非法字符,请检查后重新输入"));
            return;
        }
		
		GameProtocol.ClubNoticSelfHelp_Req req = new GameProtocol.ClubNoticSelfHelp_Req();
        UIWaitBlock.ShowUI(StringUtility.Localize(20000359, "推送消息发送中..."), 8f, true, false, true);

		req.club_id = iCulbID;
		req.info =  string.Format(StringUtility.Localize(20000361, "[{0}]俱乐部推送:"), strClubName) + strContent;

        NetUtility.Send<GameProtocol.ClubNoticSelfHelp_Req>(req, -1, 2, string.Empty);
	}
	
	/// <summary>
	/// Enables sending once the cooldown since iLastSendTime has passed, otherwise hides the send
	/// label and cost and counts down each second through ChangeDis, e.g. last send 1000, interval
	/// 60, now 1030 shows 30s.
	/// </summary>
	private void RushBtns()
	{
	    if (Singleton<ServerTime>.Instance.CurServerTime - iSendInterval >= iLastSendTime)
		{
			btnSend.enabled = true;
			lbSend.gameObject.SetActive(true);
			spCost.gameObject.SetActive(true);
			lbCostNum.gameObject.SetActive(true);
		    lbTime.gameObject.SetActive(false);		
		    CancelInvoke("ChangeDis");
		}
		else
		{
		    btnSend.enabled = false;
		    lbSend.gameObject.SetActive(false);
			spCost.gameObject.SetActive(false);
			lbCostNum.gameObject.SetActive(false);
		    lbTime.gameObject.SetActive(true);
            // Cancelling before InvokeRepeating keeps repeated calls from stacking countdown
            // timers.
            CancelInvoke("ChangeDis");
            InvokeRepeating("ChangeDis", 1f, 1f);
			lbTime.text = StringUtility.Localize(20000345, "倒计时:") + " " + (iLastSendTime + iSendInterval - Singleton<ServerTime>.Instance.CurServerTime) + "s"; // "CD:"
		}
	    
	}
	
	/// <summary>
	/// Recomputes the remaining seconds each tick, and at zero restores the send button and stops
	/// the repeat.
	/// </summary>
	public void ChangeDis()
	{
	    int iDis = iLastSendTime + iSendInterval - Singleton<ServerTime>.Instance.CurServerTime;
		
		if (iDis <= 0)
		{
		    CancelInvoke("ChangeDis");			
			btnSend.enabled = true;
			lbSend.gameObject.SetActive(true);
			spCost.gameObject.SetActive(true);
			lbCostNum.gameObject.SetActive(true);
		    lbTime.gameObject.SetActive(false);				
		}
		else
		    lbTime.text = StringUtility.Localize(20000345, "倒计时:") + " " + iDis + "s";
	}
	
	public void OnSendNoteSuccess()
	{
		iLastSendTime = Singleton<ServerTime>.Instance.CurServerTime;
		RushBtns();
	}
	
    /// <summary>
    /// Any open instance is closed first, so each call opens a fresh form and fills it through
    /// RushInfo.
    /// </summary>
    static public void ShowPushNoteUI(string strParentName, string strClubName, int iClubID, string strRoomName = "  ", int iEmptyNum = -1)
    {
        if (UIFormManager.IsActive<UIClubNote>())
        {
            UIFormManager.CloseForm<UIClubNote>();
        }
        UIClubNote fm = UIFormManager.OpenForm<UIClubNote>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER_UP, true, "UIClubNote", false, strParentName);
        if (fm)
        {
            fm.RushInfo(strClubName, iClubID, strRoomName, iEmptyNum);
        }
    }
}
