/*
 * Shown when the player has no club to manage. It hands off to the create form when creations
 * remain, offers the shop unless the player already founded the maximum, and returns to the lobby.
 */
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

public class UICreate_None : MonoBehaviour
{
    public GameObject Target, goBuy;    
    void Start()
    {
        
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        UISystem uiS = MonoBehaviour.FindObjectOfType<UISystem>();
        if (uiS != null && uiS.isGesture)
        {
            uiS.isGesture = false;
            btnBack();
        }
    }
    
    public void _Show()
    {
		// With creations left, the club UI switches straight to the create form.
		if (ClubManager.Instance.SureCreateNum() > 0)
		{
			UIClub uiClub = Target.GetComponent<UIClub>();
			uiClub._ReShowClubUI(UITypeEnum.Create_Have);
		}

		if (goBuy) 
		{
			goBuy.SetActive (true);
		}

		if (goBuy) 
		{
			goBuy.SetActive (IsCreateNumFull() ? false : true);
		}
    }

	/// <summary>
	/// Counts clubs whose founder is this player and compares that with m_C2_A of the shop entry
	/// whose key comes last in the dictionary's key order; for example, 3 founded against a limit
	/// of 3 returns true. A missing or empty shop config returns false.
	/// </summary>
	public bool IsCreateNumFull()
	{
		int createCount = 0;
		var list = ClubManager.Instance.GetClubList ();
		foreach (var v in list)
		{
			if (v.Value.founder_id == AvatarUtility.GetPlayerID ())
			{
				createCount++;
			}
		}
		Dictionary<int, CfgDef.CFG_Shop> maxNumList = Singleton<ConfStore>.Instance.GetShopConf ();
		if (null != maxNumList)
		{
            List<int> radomKeys = new List<int>(maxNumList.Keys);
            if(radomKeys.Count > 0)
            {
                int keys = radomKeys[radomKeys.Count - 1];
                if (maxNumList.ContainsKey(keys) && createCount >= maxNumList[keys].m_C2_A)
                    return true;
            }
		}
		return false;
	}

	public void btnGoBuy()
	{
		UIFormManager.OpenForm<UIShop>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);
	}

    public void btnBack()
    {
		if(UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed())
			return;
		
		UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.right_out, UIAnchorType.CENTER, true, null, true);
        // The lobby's club tab mode follows the list size: zero clubs gives Club_None, any other
        // count Club_Have.
        ClubManager.Instance.curLobbyClubType = (ClubManager.Instance.GetClubList ().Count == 0) ? ClubManager.Lobby_ClubType.Club_None : ClubManager.Lobby_ClubType.Club_Have;
        UILobby uiLobby = FindObjectOfType<UILobby>();
        uiLobby._ReShowLobbyUI(UILobby.ChooseType.CLUB);
    }
}
