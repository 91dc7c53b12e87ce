using UnityEngine;
using GameProtocol;

/// <summary>
/// One row of a game's result list (UIStatistics): a player's rank, name, buy-in, hands and
/// result, or the insurance / jackpot total in the same columns.
/// </summary>
public class ResultRoleItem : MonoBehaviour
{
	public UILabel lbRank;
	public UILabel lbName;
	public UILabel lbBuy;
	public UILabel lbHand;
	public UILabel lbResult;
	public UIPortraitComponent Portrait;

	public void SetInfo(RoleRecordInRoom info, int iRank)
	{
		string strName = info.rolename;
		string strRemark = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(info.roleid);
		if (strRemark != null)
		{
			strName = strRemark;
		}
		Draw(iRank.ToString(), strName, StringUtility.ToCurrency(info.buy), info.hand.ToString(), info.result);
		if (Portrait != null)
		{
			Portrait.SetPortrait(info.icon, true);
		}
	}

	public void SetInsuranceInfo(int iScore)
	{
		Draw(string.Empty, StringUtility.Localize(20000265, "保险"), string.Empty, string.Empty, iScore);
	}

	public void SetJackPotInfo(int iJackPot)
	{
		Draw(string.Empty, "JackPot", string.Empty, string.Empty, iJackPot);
	}

	// 赢为红带“+”，输为绿
	private void Draw(string strRank, string strName, string strBuy, string strHand, int iResult)
	{
		lbRank.text = strRank;
		lbName.text = strName;
		lbBuy.text = strBuy;
		lbHand.text = strHand;
		lbResult.text = (iResult > 0 ? "+" : string.Empty) + StringUtility.ToCurrency(iResult);
		lbResult.color = UIAnalysis.GetScoreNumDisplayColor(iResult);
	}
}
