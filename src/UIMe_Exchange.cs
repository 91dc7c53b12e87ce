/// <summary>
/// Exchange a gift-bag code. OnGetGiftBagByCodeRes runs when the server accepted the code: the
/// typed code is cleared and the page says so.
/// </summary>
public class UIMe_Exchange : UIForm
{
	public UIInput inCode;
	public UILabel lbResult;

	public void OnGetGiftBagByCodeRes(GameProtocol.GetGiftBagByCode_Res res)
	{
		inCode.value = string.Empty;
		lbResult.text = StringUtility.Localize(30000007, "兑换成功，礼包已发放");
	}
}
