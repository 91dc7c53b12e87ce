/*
 * Fills the score screen of a banker/player/tie game. It shows the top player from a TopInfo list,
 * forwards history updates to m_mahJongBroad, and animates the outcome of the latest round.
 * UpdateMaJongLottoWinPICSprites reads the newest history entry from m_mahJongBroad's history
 * controller twice. It first places the win marker and side icon by lottery type, and then
 * schedules a number sprite by result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameProtocol;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIScore : UIForm
{
    public UILabel m_lblMaxUser;
    public UILabel m_lblMaxWin;
    public UILabel m_lblRecentLotto;
    public UILabel m_lblCurrRound;
    public MahJongBroad m_mahJongBroad;
    public UILabel m_lblPlayerTotal;
    public UILabel m_lblBankerTotal;
    public UILabel m_lblTotal;
    public UILabel m_lblGoldNum;
    public UIBetSelectController m_UIBetSelectController;//筹码选择控制器
    public MahjongBroadInfo bankerwinLine;
    public List<Sprite> m_playerIconSprite = new List<Sprite>();
    public List<Sprite> m_goldIconSprite = new List<Sprite>();
    public UnityEngine.GameObject m_win;
    public Image m_Icon;
    public Image m_number;

    public override bool isBlockRoleController
    {
        get
        {
            return true;
        }
    }

    //刷新大玩家信息
    public void OnUpdateBaccaratBroadInfo(List<TopInfo> collection)
    {
       
        // Only collection[0] is shown. An empty list puts the literal text "null" in both labels.
        if(collection.Count>0)
        {
            m_lblMaxUser.text = collection[0].nickename;
            m_lblMaxWin.text = StringUtility.ToCurrency(collection[0].win);
        }
        else
        {
            m_lblMaxUser.text = "null";
            m_lblMaxWin.text = "null";
        }
       
    }
    //更新主页面最新开奖情况
    public void UpdateSmallMahjongInfo(List<RESULT_TYPE> collection)
    {
        // Both history methods pass straight through to m_mahJongBroad.
        m_mahJongBroad.UpdateSmallMahjongInfo(collection);
    }

    //把最近列表显示到界面上
    public void UpdateRecentLotto()
    {
        m_mahJongBroad.UpdateRecentLotto();
    }

    //把开奖结果显示到界面上(某把动画结束，开始计算空闲时开始发送开奖消息，跑马灯然后延迟做动画或者直接做动画)
    public void UpdateMaJongLottoWinPICSprites()
    {

        switch( m_mahJongBroad.m_mahjongBroadHistoryDataController.GetCurerFirstData().GetLotteryType())
        {
            case RESULT_TYPE.BANKER_WIN:
                // Banker win: the marker starts at x 120, y 10, rises to y 60 over 0.5 seconds,
                // and after 1 second is reset and hidden. A player win mirrors this at x -120.
                m_win.transform.localPosition = new Vector3(120, 10, 0);
                m_win.transform.DOLocalMove(new Vector3(120, 60, 0),0.5f);
                m_win.transform.gameObject.SetActive(true);
                DOVirtual.DelayedCall(1, () => {
                    m_win.transform.localPosition = new Vector3(120, 10, 0);
                    m_win.transform.gameObject.SetActive(false);
                });
                // The side icon sits at y 140 with sprite 0 for a banker win and at y -40 with
                // sprite 1 for a player win. A tie uses y 50, a larger 6.5 scale and sprite 2, and
                // shows no marker. m_playerIconSprite needs at least three entries.
                m_Icon.transform.localPosition = new Vector3(-1.5f, 140, 0);
                m_Icon.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
                m_Icon.sprite = m_playerIconSprite[0];
                break;
            case RESULT_TYPE.PLAYER_WIN:
                m_win.transform.localPosition = new Vector3(-120, 10, 0);
                m_win.transform.DOLocalMove(new Vector3(-120, 60, 0), 0.5f);
                m_win.transform.gameObject.SetActive(true);
                DOVirtual.DelayedCall(1, () => {
                    m_win.transform.localPosition = new Vector3(-120, 10, 0);
                    m_win.transform.gameObject.SetActive(false);
                });
                m_Icon.transform.localPosition = new Vector3(-1.5f, -40, 0);
                m_Icon.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
                m_Icon.sprite = m_playerIconSprite[1];
                break;
            case RESULT_TYPE.TIE:
                m_Icon.transform.localPosition = new Vector3(-1.5f, 50, 0);
                m_Icon.transform.localScale = new Vector3(6.5f, 6.5f, 6.5f);
                m_Icon.sprite = m_playerIconSprite[2];
                break;
        }

        // The number sprite is swapped after a 1-second delay. BFINISH results use indices 0 and 9
        // to 14, and the other results use 1 to 8, so m_goldIconSprite needs at least 15 entries.
        // FINISH and any unlisted result keep the previous sprite.
        switch (m_mahJongBroad.m_mahjongBroadHistoryDataController.GetCurerFirstData().GetResult())
        {
            case RESULT.BFINISH:
                DOVirtual.DelayedCall(1.0f, () => { 
                     m_number.sprite = m_goldIconSprite[0];
                });
                break;
            case RESULT.BFINISH_THREE:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[9];
                });
                break;
            case RESULT.BFINISH_FOUR:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[10];
                });
                break;
            case RESULT.BFINISH_FIVE:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[11];
                });
                break;
            case RESULT.BFINISH_SIX:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[12];
                });
                break;
            case RESULT.BFINISH_SEVEN:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[13];
                });
                break;
            case RESULT.BFINISH_EIGHT:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[14];
                });
                break;
            case RESULT.FINISH:
                break;
            case RESULT.FINISH_THREE:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[1];
                });
                break;
            case RESULT.FINISH_FOUR:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[2];
                });
                break;
            case RESULT.FINISH_FIVE:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[3];
                });
                break;
            case RESULT.FINISH_SIX:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[4];
                });
                break;
            case RESULT.FINISH_SEVEN:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[5];
                });
                break;
            case RESULT.FINISH_EIGHT:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[6];
                });
                break;
            case RESULT.FINISH_NINE:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[7];
                });
                break;
            case RESULT.FINISH_ZERO:
                DOVirtual.DelayedCall(1.0f, () => {
                    m_number.sprite = m_goldIconSprite[8];
                });
                break;
            default:
                break;
        }

       
    }
}
