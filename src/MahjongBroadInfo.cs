/*
 * Slides a background sprite to mark a round's outcome. Each call resets bksprtie to y 100 and
 * then tweens it with DOTween over 0.3 seconds: to y 160 for a banker win, to y 40 for a player
 * win, or in place at y 100 for a tie.
 */
using UnityEngine;
using DG.Tweening;
using GameProtocol;

public class MahjongBroadInfo : MonoBehaviour {
	public UISprite bksprtie;
	public UISprite spWinIcon;//结算时玩家胜利图标
	public UISprite playerLine;//家闲线
	public UISprite playerWinBG;
	public UISprite playerWinPotBg;
	public UISprite playerGoldBG;
	public UISprite bankerLine;//庄闲线
	public UISprite bankerWinBG;
	public UISprite bankerWinPotBg;
	public UISprite bankerGoldBG;

	public void PlayAnim(JIN_E_TYPE type)
	{
		// Any other JIN_E_TYPE value matches no case and leaves the sprite where it is.
		switch (type) 
		{
		case GameProtocol.JIN_E_TYPE.BANKER_WIN:
			{
				bksprtie.transform.localPosition = new Vector3(0, 100);
				bksprtie.transform.DOLocalMoveY(160, 0.3f);
				break;
			}
		case GameProtocol.JIN_E_TYPE.PLAYER_WIN:
			{
				bksprtie.transform.localPosition = new Vector3(0, 100);
				bksprtie.transform.DOLocalMoveY(40, 0.3f);
				break;
			}
		case GameProtocol.JIN_E_TYPE.TIE:
			{
				bksprtie.transform.localPosition = new Vector3(0, 100);
				bksprtie.transform.DOLocalMoveY(100, 0.3f);
				break;
			}
		}
    }
}
