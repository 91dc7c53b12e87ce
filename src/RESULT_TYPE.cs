// 百家乐一局的输赢方，与 GameProtocol.JIN_E_TYPE 同值
public enum RESULT_TYPE
{
	BANKER_WIN = 0,     // 庄赢
	PLAYER_WIN = 1,     // 闲赢
	TIE = 2,            // 和
}
