/*
 * Lets the player write a message and apply to join the club stored in
 * ClubUtility.SelectSearchClub, then sends that application to the server. init records which
 * screen opened the panel. Return reads that value to decide where back leads: the club search
 * view, the news tab of UIMe, or closing UIClub. Back can come from the Android Escape key, a
 * gesture flag on UISystem, or btnBack. It is ignored while a message box, wait block or
 * screenshot overlay is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// 创建UIClub_Add界面
/// </summary>
public class UIClub_Add :MonoBehaviour 
{
    //设置俱乐部UI
    public GameObject Target;
    //标签输入器
    public UIInput ul_Input;
    //设置是从哪个界面进入了创建俱乐部界面的【 1：主界面的俱乐部btn按钮进入，2：消息界面的搜索俱乐部btn按钮进入，3：搜索到俱乐部的点击按钮进入】
    private int type = 1;
	// Use this for initialization
	void Start () 
    {
	}

    // 打开界面时，传一个type参数过来，表示从哪个界面进入
    public void init(int mType)
    {
        // Return only handles 1, 2 and 3; any other value makes back do nothing.
        type = mType;
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }

        //点击UIGesture 面板自动返回
        if (!UICamera.IsPressed(ul_Input.gameObject))
        {
            // The gesture flag is only read while the input field is not being pressed, so a
            // gesture made while typing does not leave the panel. Clearing the flag first makes
            // one gesture trigger one back.
            UISystem mSystem = GameObject.FindObjectOfType<UISystem>();
            if (mSystem && mSystem.isGesture)
            {
                mSystem.isGesture = false;
                btnBack();
            }
        }
    }
    
   
    /// <summary>
    /// 设置默认的申请信息
    /// </summary>
    public void SetDefaultContent()
    {
        ul_Input.value = StringUtility.Localize(30030120, "Hi,我是") + Singleton<PlayerMain>.Instance.MainRole.rolebaseinfo.name;
    }
    /// <summary>
    /// 发送申请
    /// </summary>
    public void btnSendApply()
    {
        //过滤非法字符
        if (Singleton<WordFilterMgr>.Instance.IsFilted(ul_Input.value))
        {
            // The check runs before the send, so filtered text never reaches the server.
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000322, "有非法字符,请检查后重新输入"));
            return;
        }

        if (ClubUtility.SelectSearchClub != null)
        {
            // With no selected search club, nothing is sent and no message is shown.
            ClubProtocol.SendApplyClub(ClubUtility.SelectSearchClub.club_id, ul_Input.value);
            return;
        }
    }
    public void Return()
    {
        if(type == 1)
        {
            UICaptureScreenshot.ShowUI();
            StartCoroutine(LogicBack());
        }
        else if (type == 2)
        {
            MeManager.Instance.CurMeType = UIMeTypeEnum.News;
            UIFormManager.OpenForm<UIMe>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true, null);
        }
        else if (type == 3)
        {
            UIClub mUI = Target.GetComponent<UIClub>();
            if (mUI)
            {
                mUI.OnClose();
            }
        }
    }
    IEnumerator LogicBack()
    {
        yield return new WaitForEndOfFrame();
        UIClub mClub = Target.GetComponent<UIClub>();
        mClub._ReShowClubUI(UITypeEnum.Search);
    }
    public void btnBack()
    {
        if (UIFormManager.IsActive<UIMessageBox>()
           || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
        {
            return;
        }


        Return();
    }
}
