/*
 * Broadcast with a winner id, a list of player ids, and jackpot and player pay amounts; the list
 * starts empty, never null, after construction.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BCDeuceSeven
    {
        public int jackpot_pay;
        public List<int> lst_player_id = new List<int>();
        public int player_pay;
        public int winer_id;
    }
}
