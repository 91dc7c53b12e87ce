/*
 * Rebuilds one label row per shop config entry each time the form shows, using the card id as the
 * row's name. A tap stores that id in m_iBuyID and asks for confirmation. On ok, OnBuy checks the
 * player's diamonds against the cost and sends the purchase, and ConfirmSave reports the server's
 * answer.
 */
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The shop: the VIP cards of ConfStore, a row each, bought with diamonds (StoreBuyGoods); a card
/// raises how many clubs the player can create. ConfirmSave shows the server's answer.
/// </summary>
public class UIShop : UIForm
{
	public UIGrid ShopGrid;
	public GameObject ShopItem;		// 商品行模板
	public UILabel ul_MoneyNum;		// 钻石
	public GameObject btnBack;

	private List<GameObject> m_lstItem = new List<GameObject>();
	/// <summary>
	/// Holds the card id of the last tapped row; OnBuy reads it once the player confirms.
	/// </summary>
	private int m_iBuyID;

	void Awake()
	{
		UIEventListener.Get(btnBack).onClick = go => OnClose();
	}

	protected override void _OnShow()
	{
		ShopItem.SetActive(false);
		foreach (GameObject go in m_lstItem)
		{
			go.SetActive(false);
			Destroy(go);
		}
		m_lstItem.Clear();
		foreach (CfgDef.CFG_Shop card in Singleton<ConfStore>.Instance.GetShopConf().Values)
		{
			GameObject go = NGUITools.AddChild(ShopGrid.gameObject, ShopItem);
			// OnClickItem parses this name back: card id 12 gives the row name "12", and int.Parse
			// returns 12.
			go.name = card.m_ID.ToString();
			go.SetActive(true);
			go.GetComponent<UILabel>().text = string.Format("{0}  {1}  {2}", card.m_Name, card.m_Brief, card.m_Cost);
			UIEventListener.Get(go).onClick = OnClickItem;
			m_lstItem.Add(go);
		}
		ShopGrid.Reposition();
		ul_MoneyNum.text = AvatarUtility.GetPlayerJewel().ToString();
	}

	private void OnClickItem(GameObject go)
	{
		m_iBuyID = int.Parse(go.name);
		CfgDef.CFG_Shop card = Singleton<ConfStore>.Instance.GetShopItem(m_iBuyID);
		// The box calls OnBuy by name on this gameObject, so that method must stay public and keep
		// its name.
		UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), string.Format("您正在购买 {0}", card.m_Name), gameObject, "OnBuy");
	}

	public void OnBuy(UIMessageBox.Message msg)
	{
		if (msg.result != UIMessageBox.eResult.ok)
		{
			return;
		}
		// This is only a local check; the server can still refuse, and ConfirmSave reports that.
		if (AvatarUtility.GetPlayerJewel() < Singleton<ConfStore>.Instance.GetShopItem(m_iBuyID).m_Cost)
		{
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000003, "购买失败，钻石不够，请购买钻石。"));
			return;
		}
		StoreBuyGoods_Req req = new StoreBuyGoods_Req();
		req.goods_id = m_iBuyID;
		NetUtility.Send(req);
	}

	// 购买结果（iType 为商品类型）
	public void ConfirmSave(StoreBuyGoods_Res res, int iType)
	{
		switch (res.code)
		{
			case 0:
				// Only a success refreshes the diamond count. Any code other than the three listed
				// gets the plain failure text.
				ul_MoneyNum.text = AvatarUtility.GetPlayerJewel().ToString();
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000006, "购买成功！"));
				break;
			case 402000:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000003, "购买失败，钻石不够，请购买钻石。"));
				break;
			case 402002:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000005, "购买失败，目前会员等级高于欲购买的会员等级，无法购买。"));
				break;
			default:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000001, "购买失败"));
				break;
		}
	}
}
