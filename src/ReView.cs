using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GameProtocol;

public class ReView : MonoBehaviour 
{
	public UILabel lbMyPokerList;
	public UILabel lbCollect;
	public GameObject goPrefab;
	public UIGrid grItems;
	public GameObject NoneInfo;
	public ReViewItem[] arItems;
	public CommunityPockers mComPokerItem;

	private int mCurrentChosse = 0 ;
	private int mTotal = 0;
	public UILabel lbTitle;
	public UILabel lbTotalBet;
	public UIToggle tgCollect;
	public bool isOpenUI = false;
	public UILabel lbCurrOrTotal;
	public UIButton btnLeft;
	public UIButton btnRight;
	public UIButton btnBegin;
	public UIButton btnEnd;
	public UISlider sdSteps;
	public GameObject goUIGame;
	public UITexture spBG;
	public UIPanel plInfo;
	public GameObject goReviewBtnGroup;	
	public GameObject play;

	private bool bCollect = false;
	private bool bSng = false;
	private string colorWin = "[ff5f5f]";
	private string colorLoss = "[58d68d]";
	private string colorPot = "[53bfe2]";

	private long lGameID = -1;
	private int iTableID = -1;
	private int iHandNum = -1;
	private long lTime = -1;
	private string strClubName = string.Empty;
  
	// Use this for initialization
	void Start () {
		if( lbMyPokerList ) {
			lbMyPokerList.gameObject.SetActive( false );
		}
		
		if( lbCollect ) {
			lbCollect.gameObject.SetActive( false );
		}
		
		if( goPrefab ) {
			goPrefab.SetActive( false );
		}
	
		if( lbTotalBet ) {
			lbTotalBet.text = string.Empty;
		}
		
		if( tgCollect ) {
			tgCollect.gameObject.SetActive ( false );
		}
		
		if( lbCurrOrTotal ) {
			lbCurrOrTotal.text = "0/0";
		}

		btnLeft.isEnabled = false;
		btnRight.isEnabled = false;
		btnBegin.isEnabled = false;
		btnEnd.isEnabled = false;

		InitReviewInfo();
		sdSteps.value = 1;
	}

	public void Update() {
			#if( UNITY_ANDROID )
		if(Application.platform == RuntimePlatform.Android){ 
			if(Input.GetKeyDown(KeyCode.Escape)) {
				if(play) {
					play.SendMessage("OnClick");
				}
			}
		}
		#endif
 	}
	
	public void InitReviewInfo() {
		mComPokerItem.gameObject.SetActive ( false );

		mTotal = Singleton< RoomMgr >.Instance.GetReviewCount();
		if( mTotal > 0) {
			mComPokerItem.gameObject.SetActive( true );
		}else {
			mComPokerItem.gameObject.SetActive( false );
		}
		mCurrentChosse = mTotal;
		
		CfgDef.CFG_ReView mView = Singleton< RoomMgr>.Instance.GetRevireInfo(mTotal - 1);
		UpDateReviewUi ( mView );

		isOpenUI = true;
	}

    public void UpdateReviewInfo(List<SettltNode> result, int iPotNums, int insurance_result, int iHandNum)
    {
        if (result == null || result.Count == 0)
        {
            return;
        }

        RoomOptions mRoomOptions = Singleton<RoomMgr>.Instance.GetCurrentRoomOptions();
        if (mRoomOptions == null)
        {
            return;
        }

        List<PosInfo> lstAllPos = Singleton<RoomMgr>.Instance.GetAllPlayerWhoHaveBet();
        CfgDef.CFG_ReView mSaveView = new CfgDef.CFG_ReView();
        PotInfo curpotinfo = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID(-1).potinfo;
        if (curpotinfo != null && curpotinfo.card.Count >= 3)
        {
            mSaveView.m_CommunityPockers = new List<int>(curpotinfo.card);
        }

        BCDeuceSeven mDeuceSeven = Singleton<RoomMgr>.Instance.GetCurDeuceSevenInfo();

        mSaveView.m_ServerTime = Singleton<ServerTime>.Instance.CurServerTime;
        mSaveView.m_TotalBet = iPotNums;
        mSaveView.m_Insurance = insurance_result;
        mSaveView.m_GameID = Singleton<RoomMgr>.Instance.GrtCurSoleID;
        mSaveView.m_HandNum = iHandNum;
        int iClubID = Singleton<RoomMgr>.Instance.GetClubIDInRoom();
        if (iClubID != 0)
        {
            GameProtocol.ClubBaseInfo info = ClubManager.Instance.GetCurClubInfo(iClubID);
            if (info != null)
            {
                mSaveView.strClubName = info.club_name;
            }
        }

        if (mDeuceSeven != null)
        {
            mSaveView.m_JackPot = 0 - mDeuceSeven.jackpot_pay;
        }
        else
        {
            mSaveView.m_JackPot = 0;
        }

        if (mRoomOptions.game_type != GameType.Texas)
        {
            mSaveView.m_IsOmhaGame = 1;
        }

        mSaveView.m_lstAllRoleInfo.Clear();
        for (int i = 0; i < lstAllPos.Count; i++)
        {
            bool isShowPoker = false;
            bool isBetInDeak = false;
            bool isFold = false;

            CfgDef.CFG_ReRoleInfo info = new CfgDef.CFG_ReRoleInfo();
            SettltNode settleInfo = new SettltNode();
            for (int m = 0; m < result.Count; m++)
            {
                if (result[m].posnum == lstAllPos[i].posid)
                {
                    if (result[m].hand1 != 0 && result[m].hand2 != 0)
                    {
                        isShowPoker = true;
                    }
                    else if (result[m].hand1 == 0 && result[m].hand2 == 0 && result.Count > 1 
                        && Singleton<RoomMgr>.Instance.PosIsShowPoker(result[m].posnum) == false)
                    {
                        isFold = true;
                    }
                    settleInfo = result[m];
                    isBetInDeak = true;
                    break;
                }
            }

            RoleInfoInRoom role_info = null;
            if (lstAllPos[i].roleid_pre == 0)
            {
                //新玩家或者自己
                role_info = Singleton<RoomMgr>.Instance.GetRoleInfoByRoleID(lstAllPos[i].roleid_cur);
            }
            else
            {
                //新自己或者旧玩家
                role_info = Singleton<RoomMgr>.Instance.GetRoleInfoByRoleID(lstAllPos[i].roleid_pre);
            }

            if (role_info == null)
            {
                continue;
            }

            info.m_isShowPoker = isShowPoker ? 1 : 0;
            info.m_RoleName = role_info.name;
            info.m_Head = role_info.icon;
            info.m_RoleId = role_info.id;
            info.m_lstCard.Clear();
            if (isBetInDeak == false)
            {
                info.m_WinNum = 0 - lstAllPos[i].bet;
                info.m_lstCard.Add(lstAllPos[i].hand1);
                info.m_lstCard.Add(lstAllPos[i].hand2);
                if (mRoomOptions.game_type != GameType.Texas)
                {
                    info.m_lstCard.Add(lstAllPos[i].hand3);
                    info.m_lstCard.Add(lstAllPos[i].hand4);
                }
                info.m_isFold = 1;
                info.m_CardType = string.Empty;
            }
            else
            {
                info.m_WinNum = settleInfo.grade - lstAllPos[i].bet + settleInfo.insurance_payment - settleInfo.insurance_buy;
                info.m_iBuyInsurance = settleInfo.insurance_buy;
                info.m_iPayNum = settleInfo.insurance_payment;
                if (isFold)
                {
                    info.m_isFold = 2;
                }

                if ( lstAllPos[i].hand1 > 0 )
                {
                    info.m_lstCard.Add(lstAllPos[i].hand1);
                }
                else
                {
                     info.m_lstCard.Add( settleInfo.hand1);
                }
                
                if (lstAllPos[i].hand2 > 0)
                {
                    info.m_lstCard.Add(lstAllPos[i].hand2);
                }
                else
                {
                    info.m_lstCard.Add(settleInfo.hand2);
                }

                if (mRoomOptions.game_type != GameType.Texas)
                {
                    if (lstAllPos[i].hand3 > 0)
                    {
                        info.m_lstCard.Add(lstAllPos[i].hand3);
                    }
                    else
                    {
                        info.m_lstCard.Add(settleInfo.hand3);
                    }

                    if (lstAllPos[i].hand4 > 0)
                    {
                        info.m_lstCard.Add(lstAllPos[i].hand4);
                    }
                    else
                    {
                        info.m_lstCard.Add(settleInfo.hand4);
                    }
                }

                int iCanUseNum = 0;
                if (info.m_lstCard[0] > 0)
                {
                    iCanUseNum++;
                }

                if (info.m_lstCard[1] > 0)
                {
                    iCanUseNum++;
                }

                if (mRoomOptions.game_type != GameType.Texas && info.m_lstCard.Count >= 4)
                {
                    if (info.m_lstCard[2] > 0)
                    {
                        iCanUseNum++;
                    }

                    if (info.m_lstCard[3] > 0)
                    {
                        iCanUseNum++;
                    }
                }

                if (curpotinfo != null && curpotinfo.card != null && curpotinfo.card.Count >= 3)
                {
                    if(iCanUseNum >= 2)
                    {
                        List<int> lstCardNum = new List<int>();
                        lstCardNum.Clear();

                        List<Poker> lstResultPoker = new List<Poker>();
                        CfgDef.CardTypeTips result_type = null;
                        lstCardNum.Add(info.m_lstCard[0]);
                        lstCardNum.Add(info.m_lstCard[1]);
                        if ( mRoomOptions.game_type != GameType.Texas)
                        {
                            lstCardNum.Add(info.m_lstCard[2]);
                            lstCardNum.Add(info.m_lstCard[3]);

                            for (int k = 0; k < curpotinfo.card.Count; k++)
                            {
                                lstCardNum.Add(curpotinfo.card[k]);
                            }
                            result_type = CardUtility.GetPokerType(lstCardNum, true);
                            if(result_type != null)
                            {
                                info.m_CardType = result_type.m_strTypeName;
                            }
                        }
                        else
                        {
                            for (int k = 0; k < curpotinfo.card.Count; k++)
                            {
                                lstCardNum.Add(curpotinfo.card[k]);
                            }
                            result_type = CardUtility.GetPokerType(lstCardNum, false);
                            if (result_type != null)
                            {
                                info.m_CardType = result_type.m_strTypeName;
                            }
                        }

                        if (result_type != null)
                        {
                            lstResultPoker = result_type.m_lstChooseCard;
                        }

                        if (lstResultPoker != null && lstResultPoker.Count != 0)
                        {
                            foreach (Poker p in lstResultPoker)
                            {
                                int v = p.getNum() * 10 + int.Parse(p.getTag());
                                info.m_lstCard.Add(v);
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < curpotinfo.card.Count; k++) 
                        {
                            info.m_lstCard.Add(curpotinfo.card[k]);
                        }
                        info.m_CardType = string.Empty;
                    }

                    
                }
            }

            if (mDeuceSeven != null)
            {
                if (info.m_RoleId == mDeuceSeven.winer_id)
                {
                    info.m_iDeuceSevenNum = mDeuceSeven.lst_player_id.Count * mDeuceSeven.player_pay + mDeuceSeven.jackpot_pay;
                    info.m_WinNum += info.m_iDeuceSevenNum;
                }
                else
                {
                    foreach (int itemID in mDeuceSeven.lst_player_id)
                    {
                        if (itemID == info.m_RoleId)
                        {
                            info.m_WinNum -= mDeuceSeven.player_pay;
                            break;
                        }
                    }
                }
            }

            mSaveView.m_lstAllRoleInfo.Add(info);
        }
        Singleton<RoomMgr>.Instance.AddTempViewInfo(mSaveView);

    }

    private void RushComPokers(List<int> lstCards)
    {
        mComPokerItem.gameObject.SetActive(false);
        mComPokerItem.InitInfoReview(lstCards);
    }

	public static void WiteFile(CfgDef.CFG_ReView minfo) {
		if (!Directory.Exists( UnityPlatformUtils.GetPersistPath() + TagDef.m_LocalFoldName)) {
			Directory.CreateDirectory(UnityPlatformUtils.GetPersistPath() + TagDef.m_LocalFoldName);
		}
		
		string sPath=  Singleton< RoomMgr >.Instance.GetLocalFileName();
		FileStream fs=new FileStream(sPath, FileMode.Append,FileAccess.Write);
		StreamWriter m_streamWriter = new StreamWriter(fs);
		m_streamWriter.WriteLine("///start");
        m_streamWriter.WriteLine(minfo.m_ServerTime.ToString() + "\t" + minfo.m_TotalBet.ToString() + "\t" + minfo.m_Insurance.ToString()
            + "\t" + minfo.m_IsOmhaGame.ToString() + "\t" + minfo.m_JackPot.ToString() + "\t" + minfo.m_GameID.ToString()
            + "\t" + minfo.m_iTableID.ToString() + "\t" + minfo.m_HandNum.ToString() + "\t" + minfo.strClubName);

		string strPockerNums = "CommuityPokers" + "\t";
		if(minfo.m_CommunityPockers.Count>=3) {
			for(int i=0; i< minfo.m_CommunityPockers.Count-1;i++) {
				strPockerNums = strPockerNums + minfo.m_CommunityPockers[i] + "\t";
			}
			strPockerNums = strPockerNums + minfo.m_CommunityPockers[minfo.m_CommunityPockers.Count-1];
		}
		m_streamWriter.WriteLine(strPockerNums);
		
		for(int i=0; i< minfo.m_lstAllRoleInfo.Count;i++) {
			CfgDef.CFG_ReRoleInfo tmpRoleInfo = minfo.m_lstAllRoleInfo[i];
			string strRoleInfo = string.Empty;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_RoleName + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_CardType + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_WinNum + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_RoleId + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_Head + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_isFold + "\t" ;
			strRoleInfo = strRoleInfo + tmpRoleInfo.m_isShowPoker + "\t";
            strRoleInfo = strRoleInfo + tmpRoleInfo.m_iBuyInsurance + "\t";
            strRoleInfo = strRoleInfo + tmpRoleInfo.m_iPayNum + "\t";
            strRoleInfo = strRoleInfo + tmpRoleInfo.m_iDeuceSevenNum + "\t";

			string strCardList = string.Empty;
			for(int j=0; j< tmpRoleInfo.m_lstCard.Count -1; j++) {
				strCardList = strCardList + tmpRoleInfo.m_lstCard[j].ToString() + "&";
			}
			strCardList = strCardList + tmpRoleInfo.m_lstCard[tmpRoleInfo.m_lstCard.Count -1];

            strRoleInfo += strCardList;
			m_streamWriter.WriteLine(strRoleInfo);	
		}
		
		m_streamWriter.WriteLine("///end");
		m_streamWriter.Flush();
		m_streamWriter.Close();
		m_streamWriter.Dispose();
		fs.Close();
		fs.Dispose();

		m_streamWriter = null;
		fs = null;
	}

	void UpDateReviewUi(CfgDef.CFG_ReView minfo){
		if (grItems == null || goPrefab == null || minfo == null)
			return;
		goPrefab.SetActive (false);

        UIGame game_uf = UIFormManager.GetForm<UIGame>();
        if (game_uf == null)
            return;
        UIAtlas card_atlas = game_uf.GetCurPokersAtls();
		//Date;
		if (lbTitle) {
			DateTime mDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32 (minfo.m_ServerTime);
			lbTitle.text = string.Format (StringUtility.Localize (20000055, "{0:D2}月{1:D2}日 {2:D2}:{3:D2}"),
			                               mDate.Month , mDate.Day, mDate.Hour , mDate.Minute );	
		}

		bCollect = false;
        bSng = false;
		//tgCollect;
		if (tgCollect) {
			if(minfo.m_GameID != -1 && minfo.m_HandNum != -1)
			{
				lGameID = minfo.m_GameID;
				iHandNum = minfo.m_HandNum;
				lTime = minfo.m_ServerTime;
				strClubName = minfo.strClubName;
				tgCollect.gameObject.SetActive(true);
				string key = lGameID + "_" + iHandNum;
				
                if (minfo.m_iTableID != -1)
                {
                    bSng = true;
                    iTableID = minfo.m_iTableID;
                    key = key + "_" + iTableID;
                }
				int iOldCollect = PlayerPrefs.GetInt(key, 0); 
				if( iOldCollect == 1)
				{
					bCollect = true;
				}
				tgCollect.value = bCollect;
			}else
			{
				tgCollect.gameObject.SetActive(false);
			}
		}
       
		//总注;
		if (lbTotalBet) {
            lbTotalBet.text = colorPot + StringUtility.Localize(20000040, "底池") + ":" + StringUtility.ToCurrency(minfo.m_TotalBet) + "[-]";

            bool isShowWrap = true;
            if (minfo.m_Insurance != 0)
            {
                string strIsurance = StringUtility.ToCurrency(Math.Abs(minfo.m_Insurance));
                lbTotalBet.text += "\n" + ((minfo.m_Insurance > 0) ? colorWin : colorLoss) + StringUtility.Localize(20000266, "保险池") + ":" + ((minfo.m_Insurance > 0) ? "+" + strIsurance : "-" + strIsurance) + "[-]";
                isShowWrap = false;
            }

            if (minfo.m_JackPot != 0)
            {
                if (isShowWrap == true)
                {
                    lbTotalBet.text += "\n";
                }
                lbTotalBet.text += " " + colorLoss + StringUtility.Localize(20000313, "JackPot") + ":" + StringUtility.ToCurrency(minfo.m_JackPot) + "[-]"; ; 
            }
		}
		
		for(int i=0; i < arItems.Length; i ++) {
			if(arItems[i]!= null) {
				arItems[i].gameObject.SetActive(false);
				GameObject.Destroy(arItems[i].gameObject);
			}
		}
		arItems = new ReViewItem[minfo.m_lstAllRoleInfo.Count];
		for (int i = 0; i < minfo.m_lstAllRoleInfo.Count; i++) {
			GameObject newitem = GameObject.Instantiate (goPrefab);
			newitem.transform.parent = grItems.transform;
			newitem.transform.localPosition = Vector3.zero;
			newitem.transform.localRotation = Quaternion.identity;
			newitem.transform.localScale = Vector3.one;
			newitem.SetActive (true);
			newitem.name = string.Format ("ReItem{0:D2}", i);
			ReViewItem reviewItem = newitem.GetComponent<ReViewItem> ();
			if (reviewItem == null) {
				reviewItem = newitem.AddComponent<ReViewItem> ();
			}
			CfgDef.CFG_ReRoleInfo CurrentRoleInfo = minfo.m_lstAllRoleInfo[i];
			arItems[i] = reviewItem;
			if (CurrentRoleInfo.m_lstCard.Count < 2)
			{
				newitem.SetActive(false);
			}
			else
			{
				reviewItem.SetReviewInfo(CurrentRoleInfo, minfo.m_IsOmhaGame == 1, minfo.m_CommunityPockers,card_atlas);
			}
		}

		RushComPokers (minfo.m_CommunityPockers);

		GameObject.Find ("GameFramework").GetComponent<UIAnim> ().UpdateNoneObj (arItems.Length, grItems, NoneInfo, 0);

		sdSteps.numberOfSteps = mTotal;
		grItems.Reposition ();
		UpdateStepsButton ();
	}

	private void UpdateStepsButton()
	{
		if( lbCurrOrTotal )
		{
			lbCurrOrTotal.text = mCurrentChosse.ToString() + "/" + mTotal.ToString();
		}
		if( mCurrentChosse <= 1 )
		{
			btnLeft.isEnabled = false;
			btnBegin.isEnabled = false;
		}
		else
		{
			btnLeft.isEnabled = true;
			btnBegin.isEnabled = true;
		}
		
		if( mCurrentChosse >= mTotal )
		{
			btnRight.isEnabled = false;
			btnEnd.isEnabled = false;
		}
		else
		{
			btnRight.isEnabled = true;	
			btnEnd.isEnabled = true;
		}
	}

	#region callbackTep
	public void OnStepValueChange()
	{
		float fValue = sdSteps.value;
       
		mCurrentChosse = (int)( mTotal * fValue ) + 1;
       
		if( mCurrentChosse > mTotal )
		{
			mCurrentChosse = mTotal;
		}
		CfgDef.CFG_ReView mView = Singleton< RoomMgr >.Instance.GetRevireInfo( mCurrentChosse - 1 );
		UpDateReviewUi( mView );

	}
	
	public void UpdateSliderValue()
	{
		float fValue = (float)( mCurrentChosse - 1 ) / (float)( mTotal - 1 );
		sdSteps.value = fValue;
	}

	public void OnClickBtnLeft()
	{
		mCurrentChosse--;
		UpdateSliderValue();
	}

	public void OnClickBtnRight()
	{
		mCurrentChosse++;
		UpdateSliderValue();
	}

	public void OnClickBtnBegin()
	{
		mCurrentChosse = 1;
		UpdateSliderValue();
	}

	public void OnClickBtnEnd()
	{
		mCurrentChosse = mTotal;
		UpdateSliderValue();
	}

	public void OnReviewDateSuccess()
	{
		// 数据接收完成且当前显示为最新数据时刷新当前界面 
		
		mTotal = Singleton< RoomMgr >.Instance.GetReviewCount();
		if( mCurrentChosse == mTotal - 1)
		{
		   mCurrentChosse = mTotal;
		   sdSteps.value = 1;
		}
		CfgDef.CFG_ReView mView = Singleton< RoomMgr >.Instance.GetRevireInfo( mCurrentChosse - 1);
		UpDateReviewUi ( mView );
		
	}
	
	public void RushReview()
	{
		CfgDef.CFG_ReView mView = Singleton< RoomMgr >.Instance.GetRevireInfo( mCurrentChosse - 1);
		UpDateReviewUi ( mView );
	}


	#endregion	

	public void OnClickTgCollect ()
	{
		if( bCollect == tgCollect.value )
		{
			return;
		}
		
		bCollect = tgCollect.value;
		
		string key = lGameID + "_" + iHandNum;
        string strAPI = TagDef.GetPokerRecordCollectUrl();
        string strUrl;
        if (bSng)
        {
            key = key + "_" + iTableID;

            strUrl = strAPI + "/match" + ((bCollect == true) ? "/save" : "/cancel") + "/" + lTime.ToString() + "/" + lGameID.ToString() +
        "/" + iTableID.ToString() + "/" + iHandNum.ToString() + "/" + AvatarUtility.GetPlayerID();
        }
        else
        {
            strUrl = strAPI + "/game" + ((bCollect == true) ? "/save" : "/cancel") + "/" + lTime.ToString() + "/" + lGameID.ToString() +
                "/" + iHandNum.ToString() + "/" + AvatarUtility.GetPlayerID();
        }

        if (strClubName != string.Empty)
        {
            strUrl = strUrl + "/" + Uri.EscapeDataString(strClubName);
        }
        SendMsgToWebServer(strUrl, bCollect);
		PlayerPrefs.SetInt(key, bCollect ? 1:0);
	}

    public static void SendMsgToWebServer(string strUrl, bool bCollect)
    {
        WWW ww = new WWW(strUrl);

        string strToast = string.Empty;
        if (bCollect)
        {
            strToast = StringUtility.Localize(20000362, "收藏成功");
        }
        else
        {
            strToast = StringUtility.Localize(20000363, "取消收藏");
        }

        HUDInfo.ShowErrorMsg(strToast);


    }
}
