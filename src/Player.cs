/*
 * Field-only holder for one player's name, seat, bets, two card values, dealer flag and counts,
 * with no behaviour.
 */
using UnityEngine;

public class Player
{
    public string PlayerName;
    public int PlayerBetNum;
    public string PlayerHead;
    public int PlayerSeadID;
    public int PlayerBetInDesk;
    public int PlayerId;
    public int PlayerCard1;
    public int PlayerCard2;
    public bool isDealer;
    public int Entrynum;
    public int WinRate;
    public int GoldNum;
}
