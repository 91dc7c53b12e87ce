// 头像的主人类型
public enum PortraitType
{
	Club,
}
