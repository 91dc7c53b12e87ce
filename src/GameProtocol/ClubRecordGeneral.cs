/*
 * One month of club statistics. It splits games, hands and jettons counts across the holdem, nlo
 * and plo variants, and year and month identify the period.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubRecordGeneral
    {
        public int games_holdem;
        public int games_nlo;
        public int games_plo;
        public int hands_holdem;
        public int hands_nlo;
        public int hands_plo;
        public int jettons_holdem;
        public int jettons_nlo;
        public int jettons_plo;
        public int month;
        public int year;
    }
}
