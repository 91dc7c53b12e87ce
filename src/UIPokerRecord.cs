/// <summary>
/// Shows a record item, calling Init when shown and CloseWeb before closing.
/// </summary>
public class UIPokerRecord : UIForm
{
	public PokerRocordItem recordItem;

	public void OnClickBackBtn()
	{
		recordItem.CloseWeb();
		OnClose();
	}

	protected override void _OnShow()
	{
		recordItem.Init();
	}
}
