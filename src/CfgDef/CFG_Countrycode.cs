/*
 * One calling-code row; ConfCountrycode replaces m_strName with the localized name.
 */
namespace CfgDef
{
    // 国家或地区的电话区号（Countrycode.json）
    public class CFG_Countrycode
    {
        public int m_idx;
        public string m_strName;
        public string m_strCode;    // 区号，不带 "+"
    }
}
