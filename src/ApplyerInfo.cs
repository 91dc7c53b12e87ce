using GameProtocol;

/// <summary>
/// One line of a club's application list: a join request, or the result an admin gave one.
/// </summary>
public class ApplyerInfo
{
	public ClubOptMsgType msgType;
	public int club_id;
	public int applyer_id;
	public string applyer_name;
	public int applyer_icon;
	public string verify_msg;	// 申请附言，或拒绝理由
	public int time;
	public bool isRemind;		// 未读，计入红点
	public int opt_role_id;		// 处理的管理员
	public int result;			// 处理结果，0 同意
}
