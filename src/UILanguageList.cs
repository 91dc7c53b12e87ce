/*
 * A language picker: it builds one clickable row per configured language and reports the chosen
 * index back to a caller-supplied GameObject method. ShowUI stores the list, current index and
 * callback target on the form, then shows it modally. On show, SetListInfo rebuilds the rows and
 * records which language index each row stands for. A row click, a background click or the Android
 * back key all end in Choose, which closes the form and sends the index.
 */
using System.Collections.Generic;
using UnityEngine;
using CfgDef;

/// <summary>
/// 语言选择窗口: one row per language (a copy of lbItem); tapping a row closes the list and sends
/// the language's m_idx to the caller's method. Tapping outside closes it with the current one.
/// </summary>
public class UILanguageList : UIForm
{
	public UILabel lbTitle;		// 标题
	public UILabel lbItem;		// 行模板
	public UIGrid grItems;
	public GameObject goBackGround;	// 窗体以外的区域

	// 当前语言行的颜色
	static readonly Color s_cCurrent = new Color(0.29411766f, 0.7254902f, 0.8f);

	private List<CFG_Language> m_lstLanguage = new List<CFG_Language>();
	private List<GameObject> m_lstRows = new List<GameObject>();
	private Dictionary<GameObject, int> m_dicRowIdx = new Dictionary<GameObject, int>();
	private int m_iCurChoose = -1;
	private GameObject m_goEvent;
	private string m_strCallBack;
	private string m_strTitle = string.Empty;

	/// <summary>
	/// Any open instance is closed first, so the new call always starts from a fresh form with the
	/// new list and callback.
	/// </summary>
	public static void ShowUI(List<CFG_Language> lstLanguage, int iCurChoose, GameObject goEventObj, string strFunc, string strTitle)
	{
		// 已打开时先关掉再打开
		if (UIFormManager.IsActive<UILanguageList>())
		{
			UIFormManager.CloseForm<UILanguageList>();
		}
		UILanguageList form = UIFormManager.OpenForm<UILanguageList>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none,
			UIAnchorType.CENTER_UP, false, "UILanguageList", true);
		if (form == null)
		{
			return;
		}
		// SetListInfo, run from _OnShow, reads these fields, so they are set before the form is
		// shown modally; a null list becomes empty and yields no rows.
		form.m_lstLanguage = lstLanguage ?? new List<CFG_Language>();
		form.m_iCurChoose = iCurChoose;
		form.m_goEvent = goEventObj;
		form.m_strCallBack = strFunc;
		form.m_strTitle = strTitle;
		// 模态窗口
		Singleton<UIFormManager>.Instance.ShowUIFormModal(form);
	}

	void Awake()
	{
		if (goBackGround != null)
		{
			UIEventListener.Get(goBackGround).onClick = OnClickBackGround;
		}
	}

	protected override void _OnShow()
	{
		SetListInfo();
		base._OnShow();
	}

	private void SetListInfo()
	{
		if (lbTitle != null)
		{
			lbTitle.text = m_strTitle;
		}
		// Rows from a previous showing are deactivated before Destroy, because Destroy only takes
		// effect at the end of the frame and they would otherwise stay visible until then.
		foreach (GameObject row in m_lstRows)
		{
			if (row != null)
			{
				row.SetActive(false);
				Destroy(row);
			}
		}
		m_lstRows.Clear();
		m_dicRowIdx.Clear();
		if (lbItem == null)
		{
			return;
		}
		// The template itself stays hidden; only its copies are shown.
		lbItem.gameObject.SetActive(false);

		foreach (CFG_Language language in m_lstLanguage)
		{
			GameObject row = Instantiate(lbItem.gameObject);
			row.name = "Language" + language.m_idx;
			// Setting transform.parent keeps the world transform, so local position and scale are
			// reset to fit the new parent.
			row.transform.parent = grItems != null ? grItems.transform : lbItem.transform.parent;
			row.transform.localPosition = Vector3.zero;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);
			UILabel label = row.GetComponent<UILabel>();
			label.text = language.m_strName;
			// Only the row whose m_idx equals m_iCurChoose gets the highlight colour. For example,
			// with indices 1, 2 and 3 and m_iCurChoose 2, only "Language2" is tinted, and the
			// others keep the template's colour.
			if (language.m_idx == m_iCurChoose)
			{
				label.color = s_cCurrent;
			}
			UIEventListener.Get(row).onClick = OnClickRow;
			m_dicRowIdx[row] = language.m_idx;
			m_lstRows.Add(row);
		}
		if (grItems != null)
		{
			grItems.Reposition();
		}
	}

	public void OnClickRow(GameObject row)
	{
		int idx;
		// A row missing from the map leaves the previous choice unchanged, so the caller still
		// gets a valid answer.
		if (m_dicRowIdx.TryGetValue(row, out idx))
		{
			m_iCurChoose = idx;
		}
		Choose();
	}

	public void OnClickBackGround(GameObject go)
	{
		Choose();
	}

	// 关闭窗体并回传选择
	private void Choose()
	{
		// The form is closed before the callback, so the receiver can open another form straight
		// away.
		UIFormManager.CloseForm<UILanguageList>();
		if (m_goEvent != null && !string.IsNullOrEmpty(m_strCallBack))
		{
			// If the user never picked a row, this sends the index passed to ShowUI, which may be
			// -1.
			m_goEvent.SendMessage(m_strCallBack, m_iCurChoose);
		}
	}

	void Update()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			Choose();
		}
	}
}
