/// <summary>
/// The panels of UIClub; UIClub._ReShowClubUI shows the one named.
/// </summary>
public enum UITypeEnum
{
	Invalid,
	Create_Have,	// 创建俱乐部
	Create_None,	// 没有可创建的名额
	Club_Join,		// 加入俱乐部（搜索）
	Search,			// 搜索结果列表
	Club_Search,	// 搜索到的俱乐部详情
	Club_Add,		// 申请加入
	Club_chat,		// 俱乐部首页：聊天和牌局
	Club_Admin,		// 俱乐部资料
	Club_info,		// 修改俱乐部资料
	Club_Member,	// 成员
	Club_Apply,		// 入会申请
	Club_Star,		// 星级
}
