/*
 * A slider lets the player choose a new total buy-in limit in whole buy-in steps. ShowSlider opens
 * the form, stores the task, target and method, and derives the range and the slider's starting
 * position from the task. Awake wires the buttons, and it ties the slider's onChange to ShowValue
 * so that the label follows the slider. CurValue maps the slider's position back to a limit. OK
 * either hands the task to the caller's method by SendMessage or sends the change to the server
 * itself.
 */
using UnityEngine;
using CfgDef;

/// <summary>
/// 修改总带入: a slider for a player's new buy-in limit, in steps of one buy-in (iMinValue), from
/// what the player has already bought up to ten buy-ins above the current limit. OK sends the
/// caller's method the task with m_iApplyMax set to the chosen limit, or, with no caller, the
/// owner's change (HOSetRoleMaxBuy_Req) for a TASK_TYPE_CHANGE_ROLEMAXBUY task.
/// </summary>
public class UIMessageSlider : UIForm
{
	// 当前上限以上还能加几手
	const int EXTRA_STEPS = 10;

	public UILabel lbTitle;
	public UILabel lbValue;
	public UISlider sdValue;
	public GameObject btnOK;
	public GameObject btnCancel;

	private CreaterTask m_Task;
	private GameObject m_goTarget;
	private string m_strMethod;
	private int m_iLow;
	private int m_iStep;
	private int m_iSteps;

	public static void ShowSlider(CreaterTask task, GameObject goTarget, string strMethod, int iMinValue)
	{
		if (task == null)
		{
			return;
		}
		UIMessageSlider form = UIFormManager.OpenForm<UIMessageSlider>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none,
			UIAnchorType.CENTER_UP, false);
		if (form == null)
		{
			return;
		}
		form.m_Task = task;
		form.m_goTarget = goTarget;
		form.m_strMethod = strMethod;
		// The step is at least 1, so the divisions below never divide by zero.
		form.m_iStep = Mathf.Max(1, iMinValue);
		// 不能低于已带入的
		int iLow = Mathf.Max(task.m_iCurBuy, form.m_iStep);
		// Rounds up to a multiple of the step: with step 200 and 500 already bought,
		// (500+199)/200*200 = 600.
		form.m_iLow = (iLow + form.m_iStep - 1) / form.m_iStep * form.m_iStep;
		// With a current limit of 1000, the top is 1000 + 10*200 = 3000, so there are
		// (3000-600)/200 = 12 steps.
		int iHigh = Mathf.Max(task.m_iCurMax, form.m_iLow) + EXTRA_STEPS * form.m_iStep;
		form.m_iSteps = (iHigh - form.m_iLow) / form.m_iStep;
		if (form.lbTitle != null)
		{
			form.lbTitle.text = string.IsNullOrEmpty(task.m_strRoleName) ? StringUtility.Localize(20000155, "修改总带入") : string.Format(StringUtility.Localize(20000156, "修改 {0} 的总带入"), task.m_strRoleName);
		}
		if (form.sdValue != null)
		{
			// The slider has one more position than there are steps, because both ends count: 13
			// positions here.
			form.sdValue.numberOfSteps = form.m_iSteps + 1;
			int iCur = Mathf.Clamp(task.m_iCurMax, form.m_iLow, iHigh);
			// A limit of 1000 starts at (1000-600)/2400 ≈ 0.167, and CurValue maps that back to
			// 600 + round(0.167*12)*200 = 1000.
			form.sdValue.value = (float)(iCur - form.m_iLow) / (iHigh - form.m_iLow);
		}
		form.ShowValue();
		form.Show();
	}

	void Awake()
	{
		if (btnOK != null)
		{
			UIEventListener.Get(btnOK).onClick = OnClickOK;
		}
		if (btnCancel != null)
		{
			UIEventListener.Get(btnCancel).onClick = OnClickCancel;
		}
		if (sdValue != null)
		{
			EventDelegate.Add(sdValue.onChange, ShowValue);
		}
	}

	// 滑动条所选的总带入
	private int CurValue()
	{
		// Without a slider the position is 0, which gives the lowest limit.
		float v = sdValue != null ? sdValue.value : 0f;
		return m_iLow + Mathf.RoundToInt(v * m_iSteps) * m_iStep;
	}

	private void ShowValue()
	{
		if (lbValue != null)
		{
			lbValue.text = StringUtility.Localize(20000158, "总带入上限：") + StringUtility.ToCurrency(CurValue());
		}
	}

	public void OnClickOK(GameObject go)
	{
		int iValue = CurValue();
		CreaterTask task = m_Task;
		OnClose();
		if (task == null)
		{
			return;
		}
		// With a target and a method, only the caller acts on the chosen limit, and no request is
		// sent here.
		if (m_goTarget != null && !string.IsNullOrEmpty(m_strMethod))
		{
			task.m_iApplyMax = iValue;
			m_goTarget.SendMessage(m_strMethod, task);
			return;
		}
		if (task.m_iTaskType == (int)TaskType.TASK_TYPE_CHANGE_ROLEMAXBUY)
		{
			GameProtocol.HOSetRoleMaxBuy_Req req = new GameProtocol.HOSetRoleMaxBuy_Req();
			req.role_id = task.m_iRoleID;
			req.new_maxbuy = iValue;
			// An 8-second wait block covers the request sent to the task's room.
			UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
			NetUtility.Send(req, task.m_iRoomID, 1, string.Empty);
		}
	}

	public void OnClickCancel(GameObject go)
	{
		OnClose();
	}
}
