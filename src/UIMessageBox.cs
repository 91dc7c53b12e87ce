/*
 * A queued modal message box. ShowMessageOk and ShowMessage each wrap their arguments in a Box and
 * hand it to the single form through Open and Push. Push drops duplicates and queues the rest.
 * ShowNext fills the labels from the head of the queue only while no box is current. A button or
 * the back key goes through Close, which clears the current box, hides the form when nothing
 * waits, sends the result to the box's target and then shows the next box. m_Cur and m_Queue
 * together are the state every path reads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message box (under Anchor_Center_Up): a title, a text, OK and, for ShowMessage, cancel.
/// A button closes it and sends the target's method a Message with the result and the caller's
/// data. Boxes asked for while one is open wait in line and show one after another; a box the
/// same as one shown or waiting is not added again.
/// </summary>
public class UIMessageBox : UIForm
{
	public enum eResult
	{
		ok,
		cancel,
	}

	// 回调参数
	public class Message
	{
		public eResult result;
		public object data;
	}

	public UILabel lbTitle;
	public UILabel lbContent;
	public GameObject btnOK;
	public GameObject btnCancel;

	// 一个待显示的提示框
	private class Box
	{
		public string strTitle;
		public string strMsg;
		public GameObject goTarget;
		public string strMethod;
		public object data;
		public bool bCancel;
		public string strOk;

		/// <summary>
		/// Equality ignores data and strOk, so two boxes that differ only in payload or button text
		/// count as the same and the second is dropped.
		/// </summary>
		public bool SameAs(Box other)
		{
			return other != null && strTitle == other.strTitle && strMsg == other.strMsg
				&& goTarget == other.goTarget && strMethod == other.strMethod && bCancel == other.bCancel;
		}
	}

	private Box m_Cur = null;
	private Queue<Box> m_Queue = new Queue<Box>();
	private string m_strDefaultOk = null;

	// 只有确定按钮；strOk 为确定按钮上的文字，null 时不改
	public static void ShowMessageOk(string strTitle, string strMsg, GameObject goTarget = null, string strMethod = null, object data = null, string strOk = null)
	{
		Open(new Box { strTitle = strTitle, strMsg = strMsg, goTarget = goTarget, strMethod = strMethod, data = data, bCancel = false, strOk = strOk });
	}

	// 确定和取消
	public static void ShowMessage(string strTitle, string strMsg, GameObject goTarget, string strMethod, object data = null)
	{
		Open(new Box { strTitle = strTitle, strMsg = strMsg, goTarget = goTarget, strMethod = strMethod, data = data, bCancel = true });
	}

	static void Open(Box box)
	{
		// Every call goes through OpenForm and pushes onto the returned form's queue. If no form
		// comes back, the message is only logged and no callback ever fires.
		UIMessageBox form = UIFormManager.OpenForm<UIMessageBox>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none, UIAnchorType.CENTER_UP, false);
		if (form == null)
		{
			Debug.Log("UIMessageBox: " + box.strTitle + " " + box.strMsg);
			return;
		}
		form.Push(box);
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
	}

	private void Push(Box box)
	{
		if (box.SameAs(m_Cur))
		{
			return;
		}
		foreach (Box waiting in m_Queue)
		{
			if (box.SameAs(waiting))
			{
				return;
			}
		}
		m_Queue.Enqueue(box);
		ShowNext();
	}

	private void ShowNext()
	{
		// Only one box is current at a time. Later ones wait until Close clears m_Cur.
		if (m_Cur != null || m_Queue.Count == 0)
		{
			return;
		}
		m_Cur = m_Queue.Dequeue();
		if (lbTitle != null)
		{
			lbTitle.text = m_Cur.strTitle;
		}
		if (lbContent != null)
		{
			lbContent.text = m_Cur.strMsg;
		}
		if (btnCancel != null)
		{
			btnCancel.SetActive(m_Cur.bCancel);
		}
		SetOkText(m_Cur.strOk);
		// The box is moved to last among its siblings.
		transform.SetAsLastSibling();
		if (!IsShowed())
		{
			Show();
		}
	}

	private void SetOkText(string strOk)
	{
		// The OK label's original text is captured on first use, so a box with a null strOk puts
		// it back after a box with custom text.
		UILabel lbOk = btnOK != null ? btnOK.GetComponentInChildren<UILabel>(true) : null;
		if (lbOk == null)
		{
			return;
		}
		if (m_strDefaultOk == null)
		{
			m_strDefaultOk = lbOk.text;
		}
		lbOk.text = strOk ?? m_strDefaultOk;
	}

	public void OnClickOK(GameObject go)
	{
		Close(eResult.ok);
	}

	public void OnClickCancel(GameObject go)
	{
		Close(eResult.cancel);
	}

	// 返回键：有取消按钮算取消，否则算确定
	public override void OnClose()
	{
		if (m_Cur == null)
		{
			base.OnClose();
			return;
		}
		// A box that has a cancel button answers the back key with cancel, and a box with only OK
		// answers ok.
		Close(m_Cur.bCancel ? eResult.cancel : eResult.ok);
	}

	private void Close(eResult result)
	{
		Box box = m_Cur;
		if (box == null)
		{
			return;
		}
		// m_Cur is cleared before Hide, so _OnHide, if Hide reaches it, sees no current box and
		// keeps the queue. For example, with A shown and B waiting, OK on A skips Hide, calls A's
		// target, then shows B.
		m_Cur = null;
		if (m_Queue.Count == 0)
		{
			Hide();
		}
		// 先关闭再回调，回调里可以再弹提示框
		if (box.goTarget != null && !string.IsNullOrEmpty(box.strMethod))
		{
			box.goTarget.SendMessage(box.strMethod, new Message { result = result, data = box.data });
		}
		// If the callback pushed a new box, that box is already shown, and this call returns at
		// once because m_Cur is set.
		ShowNext();
	}

	// 被其他地方关掉（如 HideAllForms）时，排队的也不再显示
	protected override void _OnHide()
	{
		// The queue is dropped only when a box was still current, which means the form was hidden
		// from outside Close.
		if (m_Cur != null)
		{
			m_Cur = null;
			m_Queue.Clear();
		}
		base._OnHide();
	}
}
