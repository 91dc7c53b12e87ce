/// <summary>
/// One line of a club's chat: a member's words (type 0), a time line (type 2) or a club notice
/// (type 3). time is server time in seconds; sort_time is the finer key the lines were made with.
/// </summary>
public class ChatMsg
{
	public int club_id;
	public int role_id;
	public int type;
	public string msg;
	public int time;
	public long sort_time;
}
