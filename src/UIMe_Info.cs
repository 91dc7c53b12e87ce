using UnityEngine;

/// <summary>
/// The main role's own data page. ConfirmSave runs when the server has taken the edited role info
/// (SetRoleInfo_Res): the page shows the role again and says so.
/// </summary>
public class UIMe_Info : UIForm
{
	public UILabel lbName;
	public UILabel lbID;

	protected override void _OnShow()
	{
		base._OnShow();
		ShowRole();
	}

	public void ConfirmSave()
	{
		ShowRole();
		HUDInfo.ShowErrorMsg(StringUtility.Localize(30030175, "保存成功"));
	}

	private void ShowRole()
	{
		GameProtocol.RoleInfo role = Singleton<PlayerMain>.Instance.MainRole;
		if (role == null || role.rolebaseinfo == null)
		{
			return;
		}
		lbName.text = role.rolebaseinfo.name;
		lbID.text = "ID:" + role.roleid;
	}
}
