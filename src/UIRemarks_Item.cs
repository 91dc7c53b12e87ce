/*
 * Shows one friend-remark row: the role ID, the remark text, a coloured tag placed after the
 * remark, a portrait and a delete button. Init fills the row from a FrendRemarks record. Later
 * edits go through OnRevise and OnDelete, which rewrite that record, FriendMgr's local list and
 * the server in one step. LoadIcon either draws the stored icon or requests the role's info, and
 * OnShowOtherRoleInfo applies such info when it is handed in. Start registers the row as a
 * FriendMgr listener, and RemoveLis is the only code here that undoes it.
 */
using System;
using UnityEngine;

public class UIRemarks_Item : MonoBehaviour, FriendMgr.Listener
{
    //注入窗口
    [HideInInspector]
    public UIRemarks remarksList;
    /// <summary>
    /// The record this row was built from. OnRevise, OnDelete and OnShowOtherRoleInfo overwrite its
    /// fields, so later actions use the new remark, tag and icon.
    /// </summary>
    public FrendRemarks mFrend;
    public UILabel ul_Name;
    public UILabel ul_Remarks;
    public UISprite us_Tag;
    public GameObject us_DeleteBtn;
    public UIPortraitComponent Portrait;

    /// <summary>
    /// Set by the first LoadIcon call whichever branch it takes, so every later call does nothing.
    /// If that first call sent a request, the portrait then changes only through
    /// OnShowOtherRoleInfo.
    /// </summary>
    private bool isLoadIcon = false;

    public void Init(FrendRemarks mfrend)
    {
        mFrend = mfrend;
        ul_Name.text = "ID：" + mfrend.mRole_Id.ToString();
        DrawRemark(mfrend.mRemark, mfrend.mTag);
    }
    private void Start()
    {

        Singleton<FriendMgr>.Instance.AddListener(this);
    }
    public void RemoveLis()
    {
        Singleton<FriendMgr>.Instance.RemoveListener(this);
    }
    public void LoadIcon()
    {
        if (!isLoadIcon)
        {
            //加载头像
            if (mFrend.mIcon == 0)
	        {
                //本地找不到该玩家信息
                GameProtocol.GetOtherInfo_Req pGetOtherInfoReq = new GameProtocol.GetOtherInfo_Req();
                // An icon of 0 means no portrait is known locally, so the role's info is requested
                // instead of drawing anything. OnShowOtherRoleInfo is the method here that takes
                // such role info and draws the portrait.
                pGetOtherInfoReq.roleid = mFrend.mRole_Id;
                NetUtility.Send<GameProtocol.GetOtherInfo_Req>(pGetOtherInfoReq, -1, 2, string.Empty);
	        }
            else
            {
                if (Portrait)
                {
                    Portrait.SetPortrait(mFrend.mIcon, true);
                }
            }
        }
        isLoadIcon = true;
    }
    //刷新备注
    public void DrawRemark(string tRemark, CfgDef.RemarkTagType tTag)
    {
        //备注
        if ( !string.IsNullOrEmpty(tRemark) )
        {
            // A null or empty remark shows the localized "none" text. Otherwise the remark fills
            // {0} of the localized format.
            ul_Remarks.text = String.Format(StringUtility.Localize(30030099, "备注：{0}"), tRemark);
        }
        else
        {
            ul_Remarks.text = StringUtility.Localize(50010006, "备注：无");
        }

        //标签
        CfgDef.CFG_RemarkTag cCfg = Singleton<ConfTagColor>.Instance.GetRemarkTag(tTag);
        // The tag colour comes from config keyed by tag type.
        if (cCfg != null)
        {
            // Config channels run from 0 to 255 while Color takes 0 to 1, so 255, 128, 0 gives 1,
            // about 0.502, 0. With no config entry the tag keeps whatever colour it had before.
            us_Tag.color = new Color(cCfg.m_R / 255.0f, cCfg.m_G / 255.0f, cCfg.m_B / 255.0f);
        }

        // Shown for any tag except NONE, even when no colour config was found.
        us_Tag.gameObject.SetActive(tTag != CfgDef.RemarkTagType.NONE);

        //计算备注长度
        float mWidth = ul_Remarks.width;
        // Places the tag just right of the remark: label x plus label width plus two thirds of the
        // tag width, so 10 + 120 + 30 × 2/3 = 150. The width is read after the text is set above,
        // so this step must stay after the text update.
        us_Tag.transform.localPosition = new Vector3(ul_Remarks.transform.localPosition.x + mWidth + us_Tag.width * 2 / 3f,
            us_Tag.transform.localPosition.y,
            us_Tag.transform.localPosition.z);

}
    //查看信息
    public void btnSee()
    {
        // Opens the member info form and a wait block with an 8 second limit before sending the
        // role info request for this row's role.
        UIMember_info mMemberinfo = UIFormManager.OpenForm<UIMember_info>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none,
            UIAnchorType.CENTER, true, null, true, null);
        if (mMemberinfo)
        {
            mMemberinfo._Show(2);
        }
        UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f, true, true, true);

        //发送Item信息
        GameProtocol.GetOtherInfo_Req pGetOtherInfoReq = new GameProtocol.GetOtherInfo_Req();
        pGetOtherInfoReq.roleid = mFrend.mRole_Id;
        NetUtility.Send<GameProtocol.GetOtherInfo_Req>(pGetOtherInfoReq, -1, 10, string.Empty);

    }
        //修改备注
    public void btnReviseRemark()
    {
        //发送好友设置备注

       UIMessageInput.ShowInput(gameObject, "OnRevise", mFrend.mTag,mFrend.mRemark);

    }
    /// <summary>
    /// Its name is passed as the string "OnRevise" to UIMessageInput.ShowInput in btnReviseRemark,
    /// so a rename must change that string too.
    /// </summary>
    public void OnRevise(GameProtocol.Remarks tRemark)
    {
        mFrend.mRemark = tRemark.remarks;
        mFrend.mTag = (CfgDef.RemarkTagType)tRemark.tag_id;
        UIWaitBlock.ShowUI(StringUtility.Localize(20000129, "修改备注名..."), 8.0f, true, false, true);
        GameProtocol.Remarks tFriend = new GameProtocol.Remarks();
        tFriend.role_id = mFrend.mRole_Id;
        tFriend.remarks = tRemark.remarks;
        tFriend.tag_id = tRemark.tag_id;
        // Stores the new remark in FriendMgr's local list before the server request is sent, so
        // the local copy changes regardless of what the server later answers.
        Singleton<FriendMgr>.Instance.AddLocalList(tFriend);

        //添加/重设备注名
        GameProtocol.SetRemarks_Req pSetRemarksReq = new GameProtocol.SetRemarks_Req();
        pSetRemarksReq.role_id = mFrend.mRole_Id;
        pSetRemarksReq.remarks = tRemark.remarks;
        pSetRemarksReq.tag_id = tRemark.tag_id;
        NetUtility.Send<GameProtocol.SetRemarks_Req>(pSetRemarksReq, -1, 2, string.Empty);

        //修改显示的备注

        //备注
        if ( !string.IsNullOrEmpty(tRemark.remarks) )
        {
            ul_Remarks.text = String.Format(StringUtility.Localize(30030099, "备注：{0}"), tRemark.remarks);
        }
        else
        {
            ul_Remarks.text = StringUtility.Localize(50010006, "备注：无");
        }

        // The delete button is shown once a remark or a tag is set. This method never hides it;
        // only OnDelete does.
        if (!string.IsNullOrEmpty(tRemark.remarks) || tRemark.tag_id != 0)
        {
            us_DeleteBtn.SetActive(true);
        }

        //标签
        CfgDef.CFG_RemarkTag cCfg = Singleton<ConfTagColor>.Instance.GetRemarkTag((CfgDef.RemarkTagType)tRemark.tag_id);
        if (cCfg != null)
        {
            us_Tag.color = new Color(cCfg.m_R / 255.0f, cCfg.m_G / 255.0f, cCfg.m_B / 255.0f);
        }

        us_Tag.gameObject.SetActive(tRemark.tag_id != 0);

        //计算备注长度
        float mWidth = ul_Remarks.width;
        us_Tag.transform.localPosition = new Vector3(ul_Remarks.transform.localPosition.x + mWidth + us_Tag.width * 2 / 3f,
            us_Tag.transform.localPosition.y,
            us_Tag.transform.localPosition.z);

    }
    //显示其他玩家信息
    public void OnShowOtherRoleInfo(GameProtocol.RoleInfo mrole)
    {
        if (mrole != null)
        {
            // A null argument is ignored, and so is info for any other role, so a reply about
            // another player cannot change this row.
            if (mrole.roleid == mFrend.mRole_Id)
            {
                mFrend.mName = mrole.rolebaseinfo.name;
                mFrend.mIcon = mrole.rolebaseinfo.icon;

                //加载头像
                if (Portrait)
                {
                    Portrait.SetPortrait(mrole.rolebaseinfo.icon, true);
                }
            }
        }
    }
    //FriendMgr.Listener 修改好友备注
    public void ChanagePlayerRemark(int iPlayerID, string strRemark, CfgDef.RemarkTagType reTag = CfgDef.RemarkTagType.NONE)
    {

    }
    //FriendMgr.Listener 修改玩家标签
    public void OnUpdateTag()
    {
    }
    /// <summary>
    /// The confirm box calls back by the name "OnDelete", which must match the method below.
    /// </summary>
    public void btnDeletRemark()
    {
        UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(50090001, "是否删除备注？"), gameObject, "OnDelete");
    }

    public void OnDelete(UIMessageBox.Message msg)
    {
        // Any result other than ok leaves the remark untouched.
        if (msg.result == UIMessageBox.eResult.ok)
        {
            GameProtocol.Remarks tFriend = new GameProtocol.Remarks();
            tFriend.role_id = mFrend.mRole_Id;
            tFriend.remarks = string.Empty;
            tFriend.tag_id = 0;
            // A clear is sent as an empty remark with tag 0 through the same set-remark path as an
            // edit, with FriendMgr's local list updated first.
            Singleton<FriendMgr>.Instance.AddLocalList(tFriend);

            //添加/重设备注名
            GameProtocol.SetRemarks_Req pSetRemarksReq = new GameProtocol.SetRemarks_Req();
            pSetRemarksReq.role_id = mFrend.mRole_Id;
            pSetRemarksReq.remarks = string.Empty;
            pSetRemarksReq.tag_id = 0;
            NetUtility.Send<GameProtocol.SetRemarks_Req>(pSetRemarksReq, -1, 2, string.Empty);

            mFrend.mRemark = string.Empty;
            mFrend.mTag = CfgDef.RemarkTagType.NONE;

            us_DeleteBtn.SetActive(false);

            ul_Remarks.text = StringUtility.Localize(50010006, "备注：无");

            // mTag was set to NONE just above, so this always hides the tag.
            us_Tag.gameObject.SetActive(mFrend.mTag != CfgDef.RemarkTagType.NONE);
        }
    }

}
