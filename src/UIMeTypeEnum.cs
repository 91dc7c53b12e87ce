/// <summary>
/// The page UIMe opens on.
/// </summary>
public enum UIMeTypeEnum
{
	News,	// 消息：俱乐部通知
}
