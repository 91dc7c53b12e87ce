using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// The player's inbox: club notices (joined, promoted, removed, dismissed) and rewards, newest
/// first, shown by UIMe's news page.
/// </summary>
public class MeManager : Singleton<MeManager>
{
	public UIMeTypeEnum CurMeType = UIMeTypeEnum.News;	// UIMe 打开时显示的页

	private List<ClubNoticeMsg> m_lstMineMsg = new List<ClubNoticeMsg>();

	public List<ClubNoticeMsg> GetMineMsgs()
	{
		return m_lstMineMsg;
	}

	public void AddMineMsg(ClubNoticeMsg msg)
	{
		m_lstMineMsg.Insert(0, msg);
		UIMe ui = UIFormManager.GetForm<UIMe>();
		if (ui != null && ui.IsShowed())
		{
			ui.UpdateNews();
		}
	}
}
