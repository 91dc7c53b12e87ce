using GameProtocol;
using UnityEngine;

/// <summary>
/// A row of the club's application list (UIClub_Apply): a join request with agree and refuse, or
/// the answer an admin already gave. A tap on the applicant opens his card (UIMember_info type 3,
/// with the clubs he is in).
/// </summary>
public class UIClub_ApplyInfo : MonoBehaviour
{
	public UILabel ul_Name;
	public UILabel ul_Msg;			// 申请附言
	public UILabel ul_Result;		// 处理结果
	public GameObject goAgree;
	public GameObject goRefuse;
	public UIPortraitComponent Portrait;

	private UIClub_Apply m_Apply;
	private ApplyerInfo m_Info;

	public void init(UIClub_Apply apply, ApplyerInfo info, UIGrid grid)
	{
		m_Apply = apply;
		m_Info = info;
		ul_Name.text = info.applyer_name;
		ul_Msg.text = info.verify_msg;
		if (Portrait)
		{
			Portrait.SetPortrait(info.applyer_icon, true);
		}

		bool isApply = info.msgType == ClubOptMsgType.msgType_addMember;
		goAgree.SetActive(isApply);
		goRefuse.SetActive(isApply);
		ul_Result.gameObject.SetActive(!isApply);
		if (!isApply)
		{
			string strResult = info.result == (int)ClubOptErrorCode.CLUBOPT_RETURN_OK
				? StringUtility.Localize(20000194, "已同意") : StringUtility.Localize(20000091, "已拒绝");
			RoleInfoInClub admin = ClubManager.Instance.GetClubMember(info.club_id, info.opt_role_id);
			ul_Result.text = admin != null ? admin.role_name + " " + strResult : strResult;
		}
		UIEventListener.Get(goAgree).onClick = OnClickAgree;
		UIEventListener.Get(goRefuse).onClick = OnClickRefuse;
	}

	public void btnApplyerInfo()
	{
		// 名片的资料由 GetOtherInfo 的回复补上（UIMember_info.OnShowOtherRoleInfo）
		ClubUtility.SelectClubRoleInfo = null;
		UIMember_info ui = UIFormManager.OpenForm<UIMember_info>(UILayerType.LATER_UP);
		if (ui)
		{
			ui._Show(3);
			FriendMgr.Instance.AddListener(ui);	// 回复可能先于名片的 Start 到达
		}
		UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f, true, true, true);
		NetUtility.Send(new GetOtherInfo_Req { roleid = m_Info.applyer_id }, -1, 10, string.Empty);
	}

	void OnClickAgree(GameObject go)
	{
		ApplyerInfo info = m_Info;
		m_Apply.ApplerReturn((int)ClubOptErrorCode.CLUBOPT_RETURN_OK, info);
		// 从任务界面移除该申请：1 已同意
		Singleton<PlayerMain>.Instance.RemoveClubTask(info.club_id, info.applyer_id, 1);
	}

	void OnClickRefuse(GameObject go)
	{
		m_Apply.OpenRefuse(m_Info);
	}
}
