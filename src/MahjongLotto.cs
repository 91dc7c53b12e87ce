// 百家乐一局的开奖：输赢方与点数
public class MahjongLotto
{
	private RESULT_TYPE m_Type;
	/// <summary>
	/// The history controller always passes RESULT.FINISH, so every entry it builds carries the
	/// same value here.
	/// </summary>
	private RESULT m_Result;

	public MahjongLotto(RESULT_TYPE type, RESULT result)
	{
		m_Type = type;
		m_Result = result;
	}

	public RESULT_TYPE GetLotteryType()
	{
		return m_Type;
	}

	public RESULT GetResult()
	{
		return m_Result;
	}
}
