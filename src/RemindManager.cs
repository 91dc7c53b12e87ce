/*
 * Fans a refresh out to every PlayerMain listener, reporting a change in both the game and club
 * task categories.
 */
using CfgDef;

// 红点提醒：牌局、俱乐部消息的红点都来自 PlayerMain 的待办，刷新即让每个监听的界面重画
public class RemindManager : Singleton<RemindManager>
{
	public void RefreshAll()
	{
		PlayerMain main = Singleton<PlayerMain>.Instance;
		// Iterating a copy lets listeners register or unregister during the callbacks.
		foreach (PlayerMain.Listener lsn in main.lstListener.ToArray())
		{
			if (lsn == null)
			{
				continue;
			}
			lsn.OnTaskChange(enumPokerNewType.Game);
			lsn.OnTaskChange(enumPokerNewType.Club);
		}
	}
}
