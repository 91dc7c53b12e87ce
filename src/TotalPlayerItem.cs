/*
 * Fills one row of an in-room scoreboard: name (a friend remark overrides), total buy-in, and
 * signed net win, colored for the local player, seated players or audience. The same row can
 * instead show the insurance pool or JackPot.
 */
using UnityEngine;

public class TotalPlayerItem : MonoBehaviour
{
    public UILabel lbName;
    public UILabel lbTotal;
    public UILabel lbWin;
    public GameObject goMy;
    public GameObject goBG;

    public void SetInfo(GameProtocol.RoleInfoInRoom role, GameProtocol.GameStatus gs, bool isShowBg)
    {
        if (role == null)
            return;
        GameProtocol.PosInfo pos = null;
        goBG.SetActive(isShowBg);
        // Position -1 takes the seat record from GetPosInfoWherePre; otherwise it is looked up by
        // role id. With no record, the bet counts as 0.
        if (role.position == -1)
        {
            pos = RoomMgr.Instance.GetPosInfoWherePre(role.id);
        }
        else
        {
            pos = RoomMgr.Instance.GetPosInfoByRoleIDNoRoomInfo(role.id);
        }
        int bet = 0;
        if (pos != null)
        {
            bet = pos.bet;
        }

        lbName.text = role.name;
        var remark = FriendMgr.Instance.GetRemarkNameByPlayerID(role.id);
        if (remark != null)
        {
            lbName.text = remark;
        }

        lbTotal.text = StringUtility.ToCurrency(role.total);
        // Chips already bet in the current hand still count as the player's. Example: jetton 700,
        // bet 100 and total 1000 give -200.
        int netWin = role.jetton + bet - role.total;

        // In results or no-game status the bet is left out, so the net is chips minus total.
        if (gs == GameProtocol.GameStatus.STATUS_RESULTS ||
            gs == GameProtocol.GameStatus.STATUS_NONE)
        {
            netWin = role.jetton - role.total;
        }
        

        if (netWin == 0)
        {
            lbWin.text = "0";
        }
        else 
        {
            // The absolute value is formatted and the sign added by hand, so a loss of 300 shows
            // "-" followed by the formatted 300.
            string strWin = StringUtility.ToCurrency(System.Math.Abs(netWin));
            lbWin.text = netWin > 0 ? "+" + strWin : "-" + strWin;
        }

        // The local player always gets the highlight and background, overriding isShowBg.
        if (role.id == AvatarUtility.GetPlayerID())
        {
            lbName.color = RecordView.colorMe;
            lbTotal.color = RecordView.colorMe;
            lbWin.color = RecordView.colorMe;
            goMy.SetActive(true);
            goBG.SetActive(true);
        } 
        else
        {
            // Audience members and unseated players are greyed out. Other seated players share the
            // local player's color but get no marker.
            if (role.role_where == GameProtocol.RoleWhere.WHERE_AUDIENCE || role.position == -1)
            {
                lbName.color = Color.gray;
                lbTotal.color = Color.gray;
                lbWin.color = Color.gray;
            }
            else
            {
                lbName.color = RecordView.colorMe;
                lbTotal.color = RecordView.colorMe;
                lbWin.color = RecordView.colorMe;
            }
            goMy.SetActive(false);
        }
    }



    public void SetInsuranceInfo(int iInsurance)
    {
        lbName.text = StringUtility.Localize(20000266, "保险池");
        Color gold = new Color(191f / 255, 163f / 255, 84f / 255);
        lbName.color = gold;
        lbTotal.text = string.Empty;
        // Non-negative amounts get a "+" prefix; negative amounts are passed to ToCurrency
        // unchanged.
        if (iInsurance >= 0)
        {
            lbWin.text = "+" + StringUtility.ToCurrency(iInsurance);
        }
        else
        {
            lbWin.text =StringUtility.ToCurrency(iInsurance);
        }
        lbWin.color = gold;
        goMy.SetActive(false);
        goBG.SetActive(false);
    }

    public void SetJackPotInfo(int iJackPot)
    {
        lbName.text = StringUtility.Localize(20000313, "JackPot");
        Color clr = new Color(56f / 255f, 169f / 255f, 117f / 255f);
        lbName.color = clr;
        lbTotal.text = string.Empty;
        // The jackpot amount is shown without any added sign.
        lbWin.text = StringUtility.ToCurrency(iJackPot);
        lbWin.color = clr;
        goMy.SetActive(false);
        goBG.SetActive(false);
    }
}
