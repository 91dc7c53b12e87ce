// 房间状态（RoomInfo.room_status）
public enum RoomStatus
{
	RST_Waitting = 0,	// 等待房主开始
	RST_Ready = 1,		// 两局之间
	RST_Playing = 2,	// 牌局进行中
	RST_Pause = 3,		// 房主暂停
	RST_GameOver = 4,	// 牌局结束
}
