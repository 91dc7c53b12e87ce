/*
 * Rebuilds one label row per shop config entry on sale each time the form shows, and binds each
 * row's click to its card id. The click asks for confirmation and passes the id as the message
 * data; on ok, OnBuy sends the purchase behind a wait block. ConfirmSave reports the answer, and
 * for code 402000 it offers a recharge through OnBuyJewel.
 */
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

/// <summary>
/// The shop opened from a table: a row for each membership card on sale (ConfStore), a tap buys
/// it (StoreBuyGoods_Req) and ConfirmSave shows the server's answer.
/// </summary>
public class UIShopInGame : UIForm
{
	public UIGrid grItems;
	public GameObject goItem;	// 一行：名字、价格，点击购买
	public GameObject btnBack;

	private List<GameObject> m_lstItem = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(btnBack).onClick = go => OnClose();
	}

	protected override void _OnShow()
	{
		base._OnShow();
		goItem.SetActive(false);
		foreach (GameObject go in m_lstItem)
		{
			Destroy(go);
		}
		m_lstItem.Clear();
		foreach (CfgDef.CFG_Shop shop in Singleton<ConfStore>.Instance.GetShopConf().Values)
		{
			// 50 未开售
			if (shop.m_status == 50)
			{
				continue;
			}
			GameObject go = Instantiate(goItem);
			// The index comes first, zero-padded: the third row is "0002" plus the template name,
			// so names follow config order for up to 9999 rows.
			go.name = string.Format("{0:D4}", m_lstItem.Count) + goItem.name;
			go.transform.parent = grItems.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			go.GetComponent<UILabel>().text = shop.m_Name + "  " + shop.m_Cost + StringUtility.Localize(20000119, "钻石");
			// Each closure captures its own copy of the id rather than the loop variable.
			int id = shop.m_ID;
			UIEventListener.Get(go).onClick = g => OnClickBuy(id);
			m_lstItem.Add(go);
		}
		grItems.Reposition();
	}

	public void OnClickBuy(int id)
	{
		CfgDef.CFG_Shop shop = Singleton<ConfStore>.Instance.GetShopItem(id);
		if (shop == null)
		{
			return;
		}
		// The id travels as the message data and comes back in OnBuy as msg.data, so no field
		// needs to keep it.
		UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), "您正在购买 " + shop.m_Name, gameObject, "OnBuy", id);
	}

	public void OnBuy(UIMessageBox.Message msg)
	{
		if (msg.result != UIMessageBox.eResult.ok)
		{
			return;
		}
		// There is no local diamond check here; the server's answer decides.
		StoreBuyGoods_Req req = new StoreBuyGoods_Req();
		// Unboxes the int passed in by OnClickBuy.
		req.goods_id = (int)msg.data;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req);
	}

	public void ConfirmSave(StoreBuyGoods_Res res, int iType)
	{
		switch (res.code)
		{
			case 0:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000006, "购买成功！"));
				break;
			case 402000:
				// Unlike the other results, this box has a callback: OnBuyJewel handles the
				// player's choice.
				UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000003, "购买失败，钻石不够，请购买钻石。"), gameObject, "OnBuyJewel");
				break;
			case 402002:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000005, "购买失败，目前会员等级高于欲购买的会员等级，无法购买。"));
				break;
			default:
				UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000001, "购买失败"));
				break;
		}
	}

	// 钻石不够：充值开着时去充值
	public void OnBuyJewel(UIMessageBox.Message msg)
	{
		if (msg.result != UIMessageBox.eResult.ok)
		{
			return;
		}
		// The recharge form opens only while the CST_WECHAT_PAY switch is on; otherwise a
		// maintenance message shows.
		if (!ClientSwitchUtility.GetSwitch(ClientSwitchType.CST_WECHAT_PAY))
		{
			UIMessageBox.ShowMessageOk(string.Empty, StringUtility.Localize(20000279, "充值正在维护中，请稍后..."));
			return;
		}
		UIFormManager.OpenForm<UICharge>();
	}
}
