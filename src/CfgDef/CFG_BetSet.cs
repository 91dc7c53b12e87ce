namespace CfgDef
{
    // 盲注级别（BlindSet.json）；房间的 para_id 即 m_idx
    public class CFG_BetSet
    {
        public int m_idx;
        public int m_SmallBlind;
        public int m_BigBlind;
    }
}
