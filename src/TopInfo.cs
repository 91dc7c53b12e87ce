// 百家乐大玩家：名字与赢的金额
public class TopInfo
{
	public string nickename;
	/// <summary>
	/// A long, unlike the int scores of the result rows, so larger sums fit.
	/// </summary>
	public long win;
}
