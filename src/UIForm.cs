using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen opened through UIFormManager. _OnShow runs each time it is shown and _OnHide each
/// time it is hidden; a form with isDestroy set is destroyed when hidden instead of kept. A
/// full-screen form shows the forms it covered (m_coveredForms) again when it is hidden; a covered
/// form still counts as shown.
/// </summary>
public class UIForm : MonoBehaviour
{
	public enum ShowHideDirection
	{
		none,
		right_in,
		right_out,
	}

	// 横屏
	public static bool s_bScreenH = false;

	public ShowHideDirection mShowDirection = ShowHideDirection.none;
	public ShowHideDirection mDirection = ShowHideDirection.none;
	public bool isDestroy = false;
	public UILayerType mLayer = UILayerType.LATER_UP;
	public UIAnchorType mAnchor = UIAnchorType.CENTER;

	private bool m_bShowed = false;
	internal List<UIForm> m_coveredForms = new List<UIForm>();	// 全屏显示时藏起的下层界面
	internal bool m_bCovered = false;	// 被全屏界面藏起的仍算显示着

	public virtual bool isBlockRoleController
	{
		get { return false; }
	}

	public bool IsShowed()
	{
		return m_bShowed && this != null && (gameObject.activeInHierarchy || m_bCovered);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		m_bShowed = true;
		_OnShow();
	}

	public void Hide()
	{
		if (!m_bShowed)
			return;
		m_bShowed = false;
		_OnHide();
		foreach (UIForm covered in m_coveredForms)
		{
			if (covered != null)
			{
				covered.m_bCovered = false;
				if (covered.m_bShowed)
				{
					covered.gameObject.SetActive(true);
				}
			}
		}
		m_coveredForms.Clear();
		if (isDestroy)
		{
			UIFormManager.Forget(this);
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void _OnShow()
	{
	}

	protected virtual void _OnHide()
	{
	}

	public virtual void OnClose()
	{
		Hide();
	}

	// 返回键
	public virtual void OnBack()
	{
		_OnBack();
	}

	public virtual void _OnBack()
	{
		OnClose();
	}
}
