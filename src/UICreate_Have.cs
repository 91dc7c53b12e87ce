/*
 * Drives the club-creation screen: it collects a name, a city and an optional icon, checks them,
 * and sends the create request. A picked picture is saved to the club portrait file and kept in
 * static fields. btnCreate can then upload it first and let c_PortraitMsg send the request with
 * the returned resource id; without a picture the request goes out directly with id 0.
 * isCreateAction blocks repeat submissions until _Show clears it. Escape, swipe gestures and OnGUI
 * all go through btnBack, which requests the club list rather than closing the form here.
 */
using UnityEngine;
using System.IO;
using GameProtocol;

public class UICreate_Have : MonoBehaviour
{
    /// <summary>
    /// Static, so the selection and its bytes in b_SelectPhoto_data are shared by every instance
    /// and outlive the form; btnCreate consumes the flag.
    /// </summary>
    public static bool isSelectPhoto = false;
    private int HeadImgID; 
	public UIInput uIn_ClubName;
	public UILabel ClubName;  
    public UILabel ClubArea;
	public UILabel SurplusText;
	public UIPortraitComponent Portrait;
	public static byte[] b_SelectPhoto_data;
	private int sureCreateNum;
	public bool isCreateAction;
           
    void Start()
    {
        
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        // Gestures are ignored while the name field is pressed, so touching the field does not
        // leave the screen; the flag is cleared first so one gesture causes one back.
        if(!UICamera.IsPressed(uIn_ClubName.gameObject))
        {
            UISystem uiS = MonoBehaviour.FindObjectOfType<UISystem>();
            if (uiS != null && uiS.isGesture)
            {
                uiS.isGesture = false;
                btnBack();
            }
        }
    }

	public void _Show()
	{
		isCreateAction = false;
		if (SurplusText) {
			SurplusText.text = string.Format (StringUtility.Localize (30030030, "剩余可建立的俱乐部数：{0}"), ClubManager.Instance.SureCreateNum ());
		}
	}

	/// <summary>
	/// Saves the picked picture under the club portrait path for index 1. Only once the file exists
	/// and a Portrait is wired is it recorded as the pending icon; if no data comes back, nothing
	/// changes.
	/// </summary>
	public void Create_Club_Icon(string accessId, string path)
	{
		Debug.Log(accessId + ", " + path);
		
		byte[] data = Singleton<PortraitManager>.Instance.GetPortraitData(path);
		if (null == data)
		{
			return;
		}

		string filePath = PortraitManager.Instance.GetPortraitFullPath(PortraitType.Club, 1);
		FileStream fs = File.Create(filePath);
		fs.Write(data, 0, data.Length);
		fs.Flush();
		fs.Close();

		if (File.Exists(filePath) && Portrait)
		{
			Portrait.Bytes = data;
			UICreate_Have.b_SelectPhoto_data = Portrait.Bytes;
			UICreate_Have.isSelectPhoto = true;
			Portrait.SetPortrait(1, false);
		}
	}

	public void Create_Club_Icon(string path)
	{
		byte[] data = Singleton<PortraitManager>.Instance.GetPortraitData(path);
		if (null == data)
		{
			return;
		}

		string filePath = PortraitManager.Instance.GetPortraitFullPath(PortraitType.Club, 1);
		FileStream fs = File.Create(filePath);
		fs.Write(data, 0, data.Length);
		fs.Flush();
		fs.Close();

		if (File.Exists(filePath) && Portrait)
		{
			Portrait.Bytes = data;
			UICreate_Have.b_SelectPhoto_data = Portrait.Bytes;
			UICreate_Have.isSelectPhoto = true;
			Portrait.SetPortrait(1, false);
		}
	}

	public void SetCity(CfgDef.CFG_City tCity)
	{
		if (ClubArea) 
		{
			ClubArea.text = tCity.m_Name; 
		}
	}

    public void btnCreate()
    {
		// Set just before a request is sent and reset only in _Show, so further taps do nothing
		// until the form is shown again.
		if(isCreateAction)
			return;
		
		if (ClubManager.Instance.SureCreateNum() <= 0)
		{
			// The box calls GoBuy on this object with the user's answer.
			UIMessageBox.ShowMessage( StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030098, "剩余可建立俱乐部数量为0\n是否前往商城购买？"), gameObject, "GoBuy");
			return;
		}

		if (ClubName.text != "" && ClubName.text != null && uIn_ClubName.value != "" && uIn_ClubName.value != null)
		{ 			
			if (Singleton<WordFilterMgr>.Instance.IsFilted (ClubName.text))
			{
				HUDInfo.ShowErrorMsg(StringUtility.Localize(20000128, "有非法字符,请检查后重新输入"));
				return;
			}
			// Length is measured by StringUtility.LengthOfByte rather than by characters; anything
			// above 16 is rejected.
			if (StringUtility.LengthOfByte(ClubName.text) > 16)
			{
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030005, "名字超长"));
				return;
			}
			// The city is looked up by the label text that SetCity wrote, so an unset or unknown
			// label fails here; a found city with id 0 is rejected too.
			if (Singleton<ConfCity>.Instance.GetCityItem (ClubArea.text) == null) 
			{
				UIMessageBox.ShowMessageOk (StringUtility.Localize (20000020, "提示"), StringUtility.Localize (30030007, "请选择一个地区"));
				return;
			}
			int cityid = Singleton<ConfCity>.Instance.GetCityItem (ClubArea.text).m_ID;
			if (cityid == 0) 
			{
				UIMessageBox.ShowMessageOk (StringUtility.Localize (20000020, "提示"), StringUtility.Localize (30030007, "请选择一个地区"));
				return;
			}				
			isCreateAction = true;
			#region Handle_CreateClubIcon
			/**
			 * step 1 上传头像文件到服务器
			 */  
			if (UICreate_Have.isSelectPhoto)
			{
				// Cleared before uploading, so a later attempt without picking again sends no
				// icon.
				UICreate_Have.isSelectPhoto = false;
				byte[] data = UICreate_Have.b_SelectPhoto_data;
				if (null != data)
				{
					PortraitManager.Instance.UploadPortrait(PortraitType.Club, 0, data, this.c_PortraitMsg);
				}
			}
			else
			{
				ClubProtocol.SendCreateClub(ClubName.text, 0, cityid);
			}
			/**End for Step 1 */
			#endregion
		} 
		else 
		{
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030092, "请为您的俱乐部取个名！"));
		}
    }
	/// <summary>
	/// Upload callback: the name and city are read from the labels again when the reply arrives, so
	/// edits made during the upload go into the request.
	/// </summary>
	public void c_PortraitMsg(PortraitType mUploadType, int mUploadOwnerId, int ResourceId)
	{
		ClubProtocol.SendCreateClub(ClubName.text, ResourceId, Singleton<ConfCity>.Instance.GetCityItem (ClubArea.text).m_ID);
	}

	public void GoBuy(UIMessageBox.Message msg)
	{
		if (msg.result == UIMessageBox.eResult.ok) 
		{
			UIFormManager.OpenForm<UIShop>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);

			if (Portrait)
			{
				Portrait._OnDisable();
			}

			if (Portrait)
			{
				Portrait.setDefault();
			}
		}
	}

	public void btnGoIcon()
	{
		// The flag is set only when the picker returns a picture (Create_Club_Icon), so cancelling
		// the picker leaves it as it was.
		NativeTools.GetTools().GetPicture(128, 128, Create_Club_Icon);
	}

	public void btnArea()
	{
		UIFormManager.OpenForm<UICity>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);

		if (Portrait)
		{
			Portrait._OnDisable();
		}
	}

    public void btnBack()
    {
		if(UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed())
			return;
		
		ClubManager.Instance.isSwitchUI_GetClubList = true;
        ClubProtocol.SendGetClubList();
    }

	public void OnBack()
	{
		if (Portrait)
		{
			Portrait._OnDisable();
		}

		if (Portrait)
		{
			Portrait.setDefault();
		}
	}
    void OnGUI()
    {
        UISystem uiS = MonoBehaviour.FindObjectOfType<UISystem>();
        if (uiS != null && uiS.IsGesture())
        {
            btnBack();
        }
    }
}
