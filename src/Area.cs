using UnityEngine;

/// <summary>
/// A row of UICity. In the area list a tap opens the area's cities; a city (or an area without
/// cities) is the choice: it goes to the screen that opened UICity and the list closes.
/// </summary>
public class Area : MonoBehaviour
{
	public UILabel mName;
	public CfgDef.CFG_City m_City;

	void OnClick()
	{
		if (m_City == null)
		{
			return;
		}
		UICity ui = UIFormManager.GetForm<UICity>();
		ConfCity conf = Singleton<ConfCity>.Instance;
		if (conf.GetSecoudSubList(m_City.m_ID).Count > 0)
		{
			conf.SelectMotherID = m_City.m_ID;
			conf.CurLevel = 1;
			if (ui)
			{
				ui.Init();
			}
			return;
		}

		// 全屏的城市列表先关掉，它盖住的界面才显示出来
		if (ui)
		{
			ui.OnClose();
		}
		CityMgr.SelectCity = m_City;
		UICreate_Have create = FindObjectOfType<UICreate_Have>();
		if (create)
		{
			create.SetCity(m_City);
		}
		UIClub_InfoEdit edit = FindObjectOfType<UIClub_InfoEdit>();
		if (edit)
		{
			edit.SetCity(m_City);
		}
	}
}
