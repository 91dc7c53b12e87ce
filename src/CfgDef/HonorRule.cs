namespace CfgDef
{
    // 成就点规则：每 Hand_Num 手 / 每次称号得 Honor_Num 点
    public class HonorRule
    {
        public int rule_id;
        public string strIconName;
        public string strRule;
        public int Hand_Num;
        public int Honor_Num;
    }
}
