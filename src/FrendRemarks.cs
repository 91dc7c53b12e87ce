/*
 * Holds no logic; mTag is typed with RemarkTagType from CfgDef.
 */
using CfgDef;

// 备注列表的一个好友：id、名字、头像、备注与标签
public class FrendRemarks
{
	public int mRole_Id;
	public string mName;
	public int mIcon;
	public string mRemark;
	public RemarkTagType mTag;
}
