/*
 * Init alone sets which buttons are visible, from the seat and owner state, so it must run each
 * time before the panel is shown; Awake wires the clicks only once.
 */
using UnityEngine;

/// <summary>
/// 牌桌菜单：补充筹码、站起、留座离桌、离开、牌桌设置；房主另有暂停/继续、锁房、禁言、解散。
/// 每个按钮调用 UIGame 上同名的方法，点完菜单收起。
/// </summary>
public class MeuaItem : MonoBehaviour
{
	public GameObject btnBuy;
	public GameObject btnStandUp;
	public GameObject btnKeepSeat;
	public GameObject btnLeave;
	public GameObject btnSet;
	public GameObject goCreater;		// 房主的按钮
	public GameObject btnPause;
	public GameObject btnLock;
	public GameObject btnBanChat;
	public GameObject btnDismiss;

	/// <summary>
	/// Reflects only this object's own active flag, not whether its parents are active.
	/// </summary>
	public bool isShow
	{
		get { return gameObject.activeSelf; }
	}

	void Awake()
	{
		Bind(btnBuy, "OnClickBuyJetton");
		Bind(btnStandUp, "OnClickStandUp");
		Bind(btnKeepSeat, "OnClickKeepSeat");
		Bind(btnLeave, "OnClickLeave");
		// Method names are matched as strings when clicked, so renaming one on UIGame breaks its
		// button without a compile error.
		Bind(btnSet, "OpenmTableSetUI");
		Bind(btnPause, "OnClickPause");
		Bind(btnLock, "OnClickLock");
		Bind(btnBanChat, "OnClickBanChat");
		Bind(btnDismiss, "OnClickDismiss");
	}

	private void Bind(GameObject btn, string strMethod)
	{
		UIEventListener.Get(btn).onClick = go =>
		{
			// The panel hides before the lookup, so the menu closes even when no UIGame form is
			// open.
			gameObject.SetActive(false);
			UIGame game = UIFormManager.GetForm<UIGame>();
			if (game != null)
			{
				// Unity calls every method of this name on the form's GameObject, and logs an
				// error if none exists.
				game.SendMessage(strMethod);
			}
		};
	}

	// 坐下才能补充筹码、站起、留座；房主按钮只给房主
	public void Init()
	{
		// PlayerMainIsSitDown returns -1 when the main player has no seat; any other value counts
		// as seated.
		bool isSit = Singleton<RoomMgr>.Instance.PlayerMainIsSitDown() != -1;
		btnBuy.SetActive(isSit);
		btnStandUp.SetActive(isSit);
		btnKeepSeat.SetActive(isSit);
		// goCreater and the four owner buttons all follow MainRoleIsCreater, so a non-owner sees
		// none of them.
		foreach (GameObject go in new GameObject[] { goCreater, btnPause, btnLock, btnBanChat, btnDismiss })
		{
			go.SetActive(AvatarUtility.MainRoleIsCreater());
		}
	}
}
