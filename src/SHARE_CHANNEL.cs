// 分享渠道
public enum SHARE_CHANNEL
{
	SC_WEIXIN = 0,          // 微信好友
	SC_FRIEND_CIRCLE = 1,   // 朋友圈
	SC_QQ = 2,
	SC_QQ_ZONE = 3,         // QQ空间
	SC_FACEBOOK = 4,
}
