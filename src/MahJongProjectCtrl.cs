/*
 * Drives the amount labels of one betting area. OnRushPubChipAmount writes a formatted pot into
 * lblAmount. RushDebugPot adds up a list of role bets, adds the shared total for the area's bet
 * type from AllBetDataCtrl, and shows the result on lblAmount or lblAmountDebug, depending on
 * whether it exceeds AvatarUtility.RoomBet. SetDebugShow only switches the debug label on or off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using GameProtocol;

public class MahJongProjectCtrl : MonoBehaviour {
    public int serial;
    public UISprite spPai;
    public UISprite spPied;
    public UILabel lblSize;
    public UILabel lblPied;
    public UILabel lblOdd;
    public UISprite spType;
    public UILabel lblAmount;
    public UISprite spIcon;
    public UnityEngine.GameObject tweenObj;
    public UnityEngine.GameObject winRectao;
    public UnityEngine.GameObject coinParent;
    public UISprite winRectaoTable;
    public UnityEngine.GameObject winRectaoSuperSix;
    public UILabel lblAmountDebug;
    /// <summary>
    /// Holds the last total computed by RushDebugPot and is overwritten on every call.
    /// </summary>
    private int _debugPotNum = 1;

    public void SetDebugShow(bool b)
    {
        if (b)
        {
            lblAmountDebug.gameObject.SetActive(true);
        }
        else
        {
            lblAmountDebug.gameObject.SetActive(false);
        }
    }

    public void OnRushPubChipAmount(int potNum)
    {
        if (lblAmount == null)
        {
            return;
        }
      
        lblAmount.text = StringUtility.ToCurrency(potNum);

    }

    public void RushDebugPot(XIA_ZHU type,List<int> rolePot)
    {
        if (lblAmountDebug == null)
            return;
        int Pot = 0;
      
        // Example: rolePot {100, 250} gives 350 before the per-type total is added.
        for (int i =0;i< rolePot.Count;i++)
        {
            Pot += rolePot[i];
        }
        // The BPAIR and PPAIR cases pass the same constant as type, so they act like the first
        // three cases. SUPER_SIX and NONE fall to default and add nothing, which leaves only the
        // rolePot sum.
        switch (type)
        {
            case XIA_ZHU.BANKER:
            case XIA_ZHU.PLAYER:
            case XIA_ZHU.TIE:
                Pot = Pot + Singleton<AllBetDataCtrl>.Instance.GetBetByType(type);
                break;
            case XIA_ZHU.BPAIR:
                Pot = Pot + Singleton<AllBetDataCtrl>.Instance.GetBetByType(GameProtocol.XIA_ZHU.BPAIR);
                break;
            case XIA_ZHU.PPAIR:
                Pot = Pot + Singleton<AllBetDataCtrl>.Instance.GetBetByType(GameProtocol.XIA_ZHU.PPAIR);
                break;
            default:
                break;
        }

        _debugPotNum = Pot;

        // Totals up to and including RoomBet go on the normal label. Larger totals flip both
        // labels so that only lblAmountDebug shows. For example, with RoomBet 1000, a total of
        // 1000 shows on lblAmount and 1001 on lblAmountDebug.
        if (Pot <= AvatarUtility.RoomBet)
        {
            lblAmountDebug.gameObject.SetActive(false);
            lblAmount.gameObject.SetActive(true);
            lblAmount.text = StringUtility.ToCurrency(Pot);
        }
        else 
        {
            lblAmountDebug.gameObject.SetActive(true);
            lblAmount.gameObject.SetActive(false);
            lblAmountDebug.text = StringUtility.ToCurrency(Pot);
        }
    }
}
