/// <summary>
/// A club's unread counts (the red dots): chat lines and applications waiting for an admin.
/// </summary>
public class NewsMsg
{
	public int chat_num;	// 未读聊天
	public int Admin_num;	// 待审批
}
