namespace CfgDef
{
    // 可选语言（Language.json）；m_idx 即 LanguageID，1 中文，2 英文
    public class CFG_Language
    {
        public int m_idx;
        public string m_strName;
    }
}
