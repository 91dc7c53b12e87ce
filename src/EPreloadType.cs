// 特效预加载方式
public enum EPreloadType
{
	NONE,
}
