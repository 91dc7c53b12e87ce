using UnityEngine;

/// <summary>
/// The club form: it holds every club panel as a child and shows one at a time, the one of the
/// UITypeEnum given to _ReShowClubUI (ClubManager.CurClubType when the form opens). As a
/// ClubManager listener the open panel follows the club's changes: applicants, the club's data,
/// its news and members (after a member change the member list is asked again: UpdatePlayerTag).
/// </summary>
public class UIClub : UIForm, ClubManager.Listener, ClubManager.ItemListener
{
	public UICreate_Have uiCreate_Have;
	public UICreate_None uiCreate_None;
	public UIClub_Join uiClub_Join;
	public UISearch uiSearch;
	public UIClub_SearchInfo uiClub_SearchInfo;
	public UIClub_Add uiClub_Add;
	public UIClub_Chat uiClub_Chat;
	public UIClub_Admin uiClub_Admin;
	public UIClub_InfoEdit uiClub_info;
	public UIClub_Member uiClub_Member;
	public UIClub_Apply uiClub_Apply;
	public UIClub_Star uiClub_Star;

	void Awake()
	{
		ClubManager.CreateClubManager();
		// The casts choose which of the two listener roles each call registers; OnDestroy removes
		// both in the same way.
		ClubManager.Instance.AddListener((ClubManager.Listener)this);
		ClubManager.Instance.AddListener((ClubManager.ItemListener)this);
		// 面板的 Target 指回本界面（预制体里连好的）
		SetTarget(ref uiCreate_None.Target);
		// SetTarget writes through ref into each panel's own field, so after these calls every
		// panel's Target is this form's GameObject.
		SetTarget(ref uiSearch.Target);
		SetTarget(ref uiClub_SearchInfo.Target);
		SetTarget(ref uiClub_Add.Target);
		SetTarget(ref uiClub_Admin.Target);
		SetTarget(ref uiClub_Member.Target);
		SetTarget(ref uiClub_Apply.Target);
		SetTarget(ref uiClub_Star.Target);
		// 预制体的层次（占位体没有时补上）：资料页的星级图标在一个只给创始人点的按钮下，
		// 审批开关有碰撞体，拒绝理由的输入框在拒绝框里，成员行的操作按钮在操作栏里，成员列表与搜索结果各在其拖动区里，搜索详情的简介文字可选中复制
		if (uiClub_Admin.Star.transform.parent.GetComponent<UIButton>() == null)
		{
			// A button with a collider is created under the admin panel and the star icon is moved
			// into it, so taps on the icon go to that button.
			GameObject starButton = NGUITools.AddChild(uiClub_Admin.gameObject);
			starButton.name = "btnStar";
			starButton.AddComponent<BoxCollider>();
			starButton.AddComponent<UIButton>();
			uiClub_Admin.Star.transform.parent = starButton.transform;
		}
		if (uiClub_Admin.goSwitch.GetComponent<BoxCollider>() == null)
		{
			uiClub_Admin.goSwitch.AddComponent<BoxCollider>();
		}
		if (uiClub_Apply.extInfo.transform.parent != uiClub_Apply.goRefuse.transform)
		{
			uiClub_Apply.extInfo.transform.parent = uiClub_Apply.goRefuse.transform;	// 拒绝理由在拒绝框里
		}
		// The template row and the search row get the same move. Only goUpDownUs is tested, and
		// goKickUs is moved in the same step.
		foreach (GameObject row in new GameObject[] { uiClub_Member.prefab, uiClub_Member.SearchInfo })
		{
			UIClub_MemberInfo memberRow = row.GetComponent<UIClub_MemberInfo>();
			if (memberRow.goUpDownUs.transform.parent != memberRow.goOperation.transform)
			{
				memberRow.goUpDownUs.transform.parent = memberRow.goOperation.transform;	// 成员行、搜索行的升降、踢出在管理模式的操作栏里
				memberRow.goKickUs.transform.parent = memberRow.goOperation.transform;
			}
		}
		UIClub_Member member = uiClub_Member;
		// Only the grid's parent is tested; the other three objects are moved together with it.
		if (member.grid.transform.parent != member.Drag.transform)
		{
			// 成员列表在 Drag 里，搜索结果和它的行模板在 SearchDrag 里：搜索时只显示结果
			member.grid.transform.parent = member.Drag.transform;
			member.panel.transform.parent = member.Drag.transform;
			member.SearchPanel.transform.parent = member.SearchDrag.transform;
			member.SearchInfo.transform.parent = member.SearchDrag.transform;
		}
		// SelectLabel without a UILabel means the old layout: the two separate labels and both
		// handles are destroyed. ul_ClubAbout and ul_Introduce then refer to one new label, so
		// setting either one sets the same text.
		if (uiClub_SearchInfo.SelectLabel.GetComponent<UILabel>() == null)
		{
			// 简介文字就是可选中复制的那个标签，两个选择柄也是它的
			UIClub_SearchInfo info = uiClub_SearchInfo;
			Destroy(info.ul_ClubAbout.gameObject);
			Destroy(info.ul_Introduce.gameObject);
			Destroy(info.SelectLabel.testTexStart.gameObject);
			Destroy(info.SelectLabel.testTexEnd.gameObject);
			info.ul_ClubAbout = info.ul_Introduce = info.SelectLabel.gameObject.AddComponent<UILabel>();
			info.SelectLabel.testTexStart = info.ut_Start;
			info.SelectLabel.testTexEnd = info.ut_End;
		}
		// 创建页的名字标签就是名字输入框的文字
		UIInput nameInput = uiCreate_Have.uIn_ClubName;
		// The old input label object is destroyed before ClubName takes its place, so the input
		// never keeps two text labels.
		if (nameInput.label != uiCreate_Have.ClubName)
		{
			if (nameInput.label != null)
			{
				Destroy(nameInput.label.gameObject);
			}
			nameInput.label = uiCreate_Have.ClubName;
		}
	}

	void OnDestroy()
	{
		// Unregisters only when a ClubManager instance still exists at teardown.
		if (ClubManager.Instance != null)
		{
			ClubManager.Instance.RemoveListener((ClubManager.Listener)this);
			ClubManager.Instance.RemoveListener((ClubManager.ItemListener)this);
		}
	}

	private void SetTarget(ref GameObject target)
	{
		// The object the field held is destroyed unless it is already this form; afterwards the
		// field always refers to this form.
		if (target != null && target != gameObject)
		{
			Destroy(target);	// 没连上时的空占位
		}
		target = gameObject;
	}

	protected override void _OnShow()
	{
		_ReShowClubUI(ClubManager.Instance.CurClubType);
	}

	/// <summary>
	/// The steps run in this order: the type is downgraded first, then OldClubType takes the panel
	/// being left before CurClubType is overwritten. Example: on Club_chat, asking for Create_Have
	/// while SureCreateNum() is 0 stores Old = Club_chat and Cur = Create_None.
	/// </summary>
	public void _ReShowClubUI(UITypeEnum type)
	{
		// 没有可创建的名额时先到"购买名额"页
		if (type == UITypeEnum.Create_Have && ClubManager.Instance.SureCreateNum() <= 0)
		{
			type = UITypeEnum.Create_None;
		}
		ClubManager.Instance.OldClubType = ClubManager.Instance.CurClubType;
		ClubManager.Instance.CurClubType = type;

		// Every panel is set on each call, so at most one is active; a type not listed here leaves
		// them all hidden.
		uiCreate_Have.gameObject.SetActive(type == UITypeEnum.Create_Have);
		uiCreate_None.gameObject.SetActive(type == UITypeEnum.Create_None);
		uiClub_Join.gameObject.SetActive(type == UITypeEnum.Club_Join);
		uiSearch.gameObject.SetActive(type == UITypeEnum.Search);
		uiClub_SearchInfo.gameObject.SetActive(type == UITypeEnum.Club_Search);
		uiClub_Add.gameObject.SetActive(type == UITypeEnum.Club_Add);
		uiClub_Chat.gameObject.SetActive(type == UITypeEnum.Club_chat);
		uiClub_Admin.gameObject.SetActive(type == UITypeEnum.Club_Admin);
		uiClub_info.gameObject.SetActive(type == UITypeEnum.Club_info);
		uiClub_Member.gameObject.SetActive(type == UITypeEnum.Club_Member);
		uiClub_Apply.gameObject.SetActive(type == UITypeEnum.Club_Apply);
		uiClub_Star.gameObject.SetActive(type == UITypeEnum.Club_Star);

		// 搜索结果页不在这里 _Show：它会清掉结果，由发起搜索的一方在新结果到来前调用
		switch (type)
		{
			case UITypeEnum.Create_Have: uiCreate_Have._Show(); break;
			case UITypeEnum.Create_None: uiCreate_None._Show(); break;
			case UITypeEnum.Club_Join: uiClub_Join._Show(); break;
			case UITypeEnum.Club_Search: uiClub_SearchInfo._Show(); break;
			// Club_Add is reset through SetDefaultContent instead of _Show.
			case UITypeEnum.Club_Add: uiClub_Add.SetDefaultContent(); break;
			case UITypeEnum.Club_chat: uiClub_Chat._Show(); break;
			case UITypeEnum.Club_Admin: uiClub_Admin._Show(); break;
			case UITypeEnum.Club_info: uiClub_info._Show(); break;
			case UITypeEnum.Club_Member: uiClub_Member._Show(); break;
			case UITypeEnum.Club_Apply: uiClub_Apply._Show(); break;
			case UITypeEnum.Club_Star: uiClub_Star._Show(); break;
		}
	}

	// 被移出或俱乐部解散：提示后回大厅
	public void OnKickClubMsg(string strMsg)
	{
		// When OK is pressed, the message box calls OnKickClubOK on this GameObject by name, so
		// that method must keep its name.
		UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strMsg, gameObject, "OnKickClubOK");
	}

	public void OnKickClubOK(UIMessageBox.Message msg)
	{
		// The form is closed first; isSwitchUI_GetClubList is set before the request goes out, so
		// the flag is already set when the list arrives.
		OnClose();
		ClubManager.Instance.isSwitchUI_GetClubList = true;
		ClubProtocol.SendGetClubList();
	}

	// 申请列表开着时新申请者立刻出现
	public void OnAddApplyerInfoObject(ApplyerInfo applyInfo)
	{
		// Ignored unless the apply panel is visible and the applicant is for the selected club.
		if (uiClub_Apply.gameObject.activeInHierarchy && applyInfo.club_id == ClubUtility.SelectClubID)
		{
			uiClub_Apply.AddApplyInfo(applyInfo);
		}
	}

	public void ModifyClubInfo(GameProtocol.ClubBaseInfo club_info)
	{
		// Same guard: the admin panel is updated only while visible and only for the selected
		// club's info.
		if (uiClub_Admin.gameObject.activeInHierarchy && club_info.club_id == ClubUtility.SelectClubID)
		{
			uiClub_Admin.ModifyClubInfo(club_info);
		}
	}

	public void UpdateNews()
	{
		// There is no club id check here, unlike the other callbacks.
		if (uiClub_Admin.gameObject.activeInHierarchy)
		{
			uiClub_Admin.UpdateNewsNum();
		}
	}

	// 有人加入、退出、被移出，成员列表重新取到：资料页的人数、成员页跟着变
	public void BroadcastAdminChange()
	{
		if (uiClub_Admin.gameObject.activeInHierarchy)
		{
			uiClub_Admin.UpdateDataShow();
		}
		if (uiClub_Member.gameObject.activeInHierarchy)
		{
			// The member panel is redrawn in full through _Show, not patched row by row.
			uiClub_Member._Show();
		}
	}

	public void UpdatePlayerTag()
	{
		// Does the same work as BroadcastAdminChange.
		BroadcastAdminChange();
	}

	// 我被升降职：成员页里我的标记
	public void AdvancementClubMem(GameProtocol.AdvancementClubMem res)
	{
		// Passed on only while the member panel is visible.
		if (uiClub_Member.gameObject.activeInHierarchy)
		{
			uiClub_Member.AdvancementClubMem(res);
		}
	}

	// 俱乐部的增删由大厅处理
	public void OnAddClubItemObject(int club_id) { }
	/// <summary>
	/// These ItemListener events leave this form unchanged.
	/// </summary>
	public void OnRemoveClubItemObject(int club_id) { }
	public void BroadcastMemberChange(int club_id) { }
	public void UpdateClubGames(int club_id) { }
	public void OnUpdateClubItemObject() { }
}
