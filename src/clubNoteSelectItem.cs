using UnityEngine;

/// <summary>
/// A template slot of UIClubNote (1 to 4): a tap puts its text in the notice; the last filled slot
/// shows the add button, and a slot asked to shows its remove button.
/// </summary>
public class clubNoteSelectItem : MonoBehaviour
{
	public UILabel lbTitle;
	public GameObject goAdd;		// 添加模板
	public GameObject goRemove;		// 删除模板

	private int m_iIndex;

	public void Init(int idx)
	{
		m_iIndex = idx;
		ShowAdd(false);
		ShowRemove(false);
		UIEventListener.Get(goAdd).onClick = OnClickAdd;
		UIEventListener.Get(goRemove).onClick = OnClickRemove;
	}

	public void ShowAdd(bool bShow)
	{
		goAdd.SetActive(bShow);
	}

	public void ShowRemove(bool bShow)
	{
		goRemove.SetActive(bShow);
	}

	private UIClubNote Note
	{
		get { return UIFormManager.GetForm<UIClubNote>(); }
	}

	void OnClick()
	{
		UIClubNote note = Note;
		if (note == null)
		{
			return;
		}
		switch (m_iIndex)
		{
			case 1: note.OnClickBtn1(); break;
			case 2: note.OnClickBtn2(); break;
			case 3: note.OnClickBtn3(); break;
			case 4: note.OnClickBtn4(); break;
		}
	}

	void OnClickAdd(GameObject go)
	{
		if (Note)
		{
			Note.OnClickAddTemplate();
		}
	}

	void OnClickRemove(GameObject go)
	{
		ShowRemove(false);
		if (Note)
		{
			Note.OnSureRemove(m_iIndex);
		}
	}
}
