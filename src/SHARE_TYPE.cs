// 分享内容：ST_TEXT 文字，ST_PIC 图片，ST_PIC_LINK 带图的链接
public enum SHARE_TYPE
{
	ST_NONE = 0,
	ST_TEXT = 1,
	ST_PIC = 2,
	ST_PIC_LINK = 3,
}
