/*
 * Fills a player-style statistics panel from a RoleExploits record: SetAnalysisStyleData turns its
 * counters into VPIP, PFR, AF, 3-bet and c-bet figures, and the static Analysis methods sort each
 * figure into a category. Each category's numeric value indexes parallel arrays of label tints,
 * hex strings for NGUI inline color markup, and localized descriptions, so each group of arrays
 * must keep one entry per category in the same order. SetAnalysisStyleData leaves untouched any
 * label that a skipped branch does not write, so text from an earlier call stays unless ClearData
 * runs first. Update and OnBack close the form on the Android back key or on a UISystem gesture.
 */
using UnityEngine;
using GameProtocol;

/// <summary>
/// The numeric value of each member is used as an index into eVPIPColor, eVPIPColorStr and
/// eVPIPDesc, which hold five entries each, so members must not be reordered.
/// </summary>
public  enum ANALYSIS_VPIP_TYPE
{
    NONE,
    VERY_TIGHT, // 翻牌前玩的非常紧
    TIGHT, // 翻牌前玩的较紧
    LOOSE, // 翻牌前玩的较松
    VERY_LOSSE, // 翻牌前玩的非常松
};

/// <summary>
/// Values index ePFRColor, ePFRColorStr and ePFRDesc. AnalysisPFR picks TAG or TW when VPIP is
/// under 30 and LAG or LW otherwise, and picks the first of each pair when PFR is more than half of
/// VPIP. It never returns NONE.
/// </summary>
public enum ANALYSIS_PFR_TYPE
{
    NONE,
    TAG, // 紧凶型
    TW,  // 玩的太紧，且不够凶
    LAG,  // 松凶型
    LW,  // 玩的太松，且不够凶
};

/// <summary>
/// Values index eAFColor, eAFColorStr and eAFDesc (four entries each). AnalysisAF never returns
/// NONE, so entry 0 is used only while m_typeAF still holds its default.
/// </summary>
public enum ANALYSIS_AF_TYPE
{
    NONE,
    WEAK,  // 翻牌后玩的过于被动
    NORMAL,  // 翻牌后玩的相对平衡
    AGGRESSIVE,  // 翻牌后玩的过于激进
}

public class UIAnalysisStyle : UIForm
{
    /// <summary>
    /// Tints for the value labels, indexed by the category enums above; entry 0 is the gray used
    /// for NONE.
    /// </summary>
    public static Color[] eVPIPColor = new Color[] { Color.gray, new Color(0.0f, 0.8f, 1.0f), Color.green, new Color(1.0f, 0.6901961f, 0.29411766f), Color.red };
    public static Color[] ePFRColor = new Color[] { Color.gray, Color.green, new Color(0.0f, 0.4392157f, 0.5647059f), Color.red, new Color(0.0f, 0.8f, 1.0f) };
    public static Color[] eAFColor = new Color[] { Color.gray, new Color(0.0f, 0.8f, 1.0f), Color.green, Color.red };

    /// <summary>
    /// Indexed by the 0 to 3 result of Analysis3Bet and the 0 to 2 result of AnalysisCBet.
    /// </summary>
    public static Color[] ThreeBetColor = new Color[] { new Color(0.0f, 0.8f, 1.0f), Color.green, new Color(1.0f, 0.6901961f, 0.29411766f), Color.red };
    public static Color[] CBetColor = new Color[] { new Color(0.0f, 0.8f, 1.0f), Color.green, Color.red };

    /// <summary>
    /// Localization ids for the 3-bet and c-bet description labels, chosen with the same index as
    /// the matching color array.
    /// </summary>
    public static int[] ar3BetDis = new int[] { 30030176, 30030177, 30030178, 30030179 };
    public static int[] arCBetDis = new int[] { 30030180, 30030181, 30030182 };
    
    /// <summary>
    /// Built on each SetAnalysisStyleData call; null until the first call.
    /// </summary>
    string[] eVPIPDesc; 
    /// <summary>
    /// Hex strings mirroring the Color arrays entry for entry. They are placed inside NGUI
    /// [rrggbb]...[-] markup in the combined summary labels.
    /// </summary>
    string[] eVPIPColorStr = new string[] { "808080", "00ccff", "00ff00", "ffb04b", "ff0000" };

    string[] ePFRDesc;
    string[] ePFRColorStr = new string[] { "808080", "00ff00", "007090", "ff0000", "00ccff" };

    string[] eAFDesc;
    string[] eAFColorStr = new string[] { "808080", "00ccff", "00ff00", "ff0000"};

    string[] bit3BetColor = new string[] { "00ccff", "00ff00", "ffb04b", "ff0000" };
    string[] bitCBetColor = new string[] { "00ccff", "00ff00", "ff0000" };

    /// <summary>
    /// Categories from the latest call. They are kept as fields so the summary line can reuse them
    /// after each value is analysed.
    /// </summary>
    ANALYSIS_VPIP_TYPE m_typeVPIP;
    ANALYSIS_PFR_TYPE m_typePFR;
    ANALYSIS_AF_TYPE m_typeAF;

    public UIPortraitComponent Portrait;
    public UILabel lbCreater;
    public UILabel lbID;
    public UILabel lbVPIP_PFR_AF;
    public UILabel lbVPIP;
    public UILabel lbVPIPStyle;
    public UILabel lbPFR;
    public UILabel lbPFRStyle;
    public UILabel lbVPIP_PFR;
    public UILabel lbAF;
    public UILabel lbAFStyle;
    public UILabel lb3Bet;
    public UILabel lbCBet;
    public UILabel lb3BetDis;
    public UILabel lbCBetDis;
    public UILabel lbTotalStyle;

	void Start () 
    {
	}
    
    /// <summary>
    /// Value labels fall back to "-" and description labels to empty text, which matches what
    /// SetAnalysisStyleData shows when a statistic cannot be computed.
    /// </summary>
    public void ClearData()
    {
        lbCreater.text = string.Empty;
        lbID.text = string.Empty;
        lbVPIP_PFR_AF.text = string.Empty;
        lbVPIP.text = "-";
        lbVPIPStyle.text = string.Empty;
        lbPFR.text = "-";
        lbVPIP_PFR.text = string.Empty;
        lbPFRStyle.text = string.Empty;
        lbAF.text = "-";
        lbAFStyle.text = string.Empty;
        lb3Bet.text = "-";
        lbCBet.text = "-";
        lb3BetDis.text = string.Empty;
        lbCBetDis.text = string.Empty;
        lbTotalStyle.text = string.Empty;
    }
    /// <summary>
    /// 设置风格，名字，id，以及风格数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <param name="re"></param>
    public void SetAnalysisStyleData(string name, int id, int icon, RoleExploits re)
    {
        // Index 0 stays blank so that a NONE category shows no description.
        eVPIPDesc = null;
        eVPIPDesc = new string[5];
        eVPIPDesc[0] = string.Empty;
        eVPIPDesc[1] = StringUtility.Localize(30030124,"翻牌前玩的非常紧");
        eVPIPDesc[2] = StringUtility.Localize(30030125,"翻牌前玩的较紧");
        eVPIPDesc[3] = StringUtility.Localize(30030126,"翻牌前玩的较松");
        eVPIPDesc[4] = StringUtility.Localize(30030127,"翻牌前玩的非常松");

        ePFRDesc = null;
        ePFRDesc = new string[5];
        ePFRDesc[0] = string.Empty;
        ePFRDesc[1] = StringUtility.Localize(30030128,"紧凶型");
        ePFRDesc[2] = StringUtility.Localize(30030129,"玩的太紧，且不够凶");
        ePFRDesc[3] = StringUtility.Localize(30030130,"松凶型");
        ePFRDesc[4] = StringUtility.Localize(30030131,"玩的太松，且不够凶");

        eAFDesc = null;
        eAFDesc = new string[4];
        eAFDesc[0] = string.Empty;
        eAFDesc[1] = StringUtility.Localize(30030132,"翻牌后玩的过于被动");
        eAFDesc[2] = StringUtility.Localize(30030133,"翻牌后玩的相对平衡");
        eAFDesc[3] = StringUtility.Localize(30030134,"翻牌后玩的过于激进");

        lbCreater.text = name;
        lbID.text = "ID:" + id;
        // Portrait is optional, so the panel works without a portrait component.
        if (Portrait) {
            Portrait.SetPortrait(icon, true);
        }

        // With no record, only the name, ID and portrait are shown.
        if (re == null)
        {
            return;
        }
        // ****************************************************************
        // VPIP, 入金手100%
        int nVPIP = 0;
        // Integer VPIP percentage, guarded against a zero divisor. Example: vph 7, th 30 gives 700
        // / 30 = 23 after truncation, which is TIGHT.
        if (re.th > 0)
        {
            nVPIP = re.vph * 100 / re.th;
            m_typeVPIP = AnalysisVPIP(nVPIP);
            lbVPIP.text = string.Format("{0:d}%", nVPIP);
            lbVPIP.color = eVPIPColor[(int)m_typeVPIP];
            lbVPIPStyle.text = eVPIPDesc[(int)m_typeVPIP];
        }
        else
        {
            lbVPIP.color = Color.white;
        }
        // Every other statistic is computed only when GetPlayerVip returns more than 201;
        // otherwise those labels are only tinted white.
        int n = AvatarUtility.GetPlayerVip();
        if (n > 201)
        {
            int nPFR = 0;
            float fAF = 0.0f;
            // PFR needs a positive pbh. Example: pbh 4, th 30 gives 13. With VPIP 23 the ratio 13
            // / 23 is about 0.57, which gives TAG.
            if (re.th > 0 && re.pbh > 0)
            {
                nPFR = re.pbh * 100 / re.th;
                m_typePFR = AnalysisPFR(nPFR, nVPIP);
                lbPFR.text = string.Format("{0:d}%", nPFR);
                lbPFR.color = ePFRColor[(int)m_typePFR];
                lbVPIP_PFR.text = string.Format("VPIP/PFR   {0:d}/{1:d}", nVPIP, nPFR);
                lbVPIP_PFR.color = ePFRColor[(int)m_typePFR];
                lbPFRStyle.text = ePFRDesc[(int)m_typePFR];
            }
            else
            {
                lbPFR.color = Color.white;
            }

            // AF is (bn + rn) divided by cn as a float. Example: bn 5, rn 2, cn 4 gives 1.75,
            // which is NORMAL, shown with one decimal.
            if (re.cn > 0 && (re.bn + re.rn) > 0) {
                fAF = (float)(re.bn + re.rn) / (float)(re.cn);
                m_typeAF = AnalysisAF(fAF);
                lbAF.text = string.Format("{0:f1}", fAF);
                lbAF.color = eAFColor[(int)m_typeAF];
                lbAFStyle.text = eAFDesc[(int)m_typeAF];
            }
            else {
                lbAF.color = Color.white;
            }

            // Each positive value implies that its branch ran in this call, so the three m_type
            // fields used here are current.
            if (nVPIP > 0 && nPFR > 0 && fAF > 0) {
                lbVPIP_PFR_AF.text = string.Format("VPIP/PFR/AF ([{0}]{1}[-]/[{2}]{3}[-]/[{4}]{5:f1}[-])", eVPIPColorStr[(int)m_typeVPIP], nVPIP, ePFRColorStr[(int)m_typePFR], nPFR, eAFColorStr[(int)m_typeAF], fAF);
            }

            float f3Bet = 0.0f;
            float fCBet = 0.0f;
            // The 3-bet percentage is prbh * 100 / nth, rounded through GetFloatKeepOneDecimals; a
            // zero nth or a non-positive result shows "-". Example: prbh 5, nth 100 gives 5, which
            // is index 1.
            if (re.nth == 0)
            {
                lb3Bet.text = "-";
                lb3Bet.color = Color.white;
            }
            else
            {
                f3Bet = AvatarUtility.GetFloatKeepOneDecimals(((float)re.prbh * 100.0f) / (float)re.nth);
                if (f3Bet <= 0.0f)
                {
                    lb3Bet.text = "-";
                    lb3Bet.color = Color.white;
                }
                else 
                {
                    lb3Bet.text = f3Bet.ToString() + "%";
                    lb3Bet.color = ThreeBetColor[Analysis3Bet(f3Bet)];
                    lb3BetDis.text = StringUtility.Localize(ar3BetDis[Analysis3Bet(f3Bet)], string.Empty);
                }
            }
            // The c-bet percentage is fcbh * 100 / pfbh, handled the same way. Example: fcbh 30,
            // pfbh 50 gives 60, which is index 1.
            if (re.pfbh == 0)
            {
                lbCBet.text = "-";
                lbCBet.color = Color.white;
            }
            else
            {
                fCBet = AvatarUtility.GetFloatKeepOneDecimals(((float)re.fcbh * 100.0f) / (float)re.pfbh);
                if (fCBet <= 0.0f)
                {
                    lbCBet.text = "-";
                    lbCBet.color = Color.white;
                }
                else
                {
                    lbCBet.text = fCBet.ToString() + "%";
                    lbCBet.color = CBetColor[AnalysisCBet(fCBet)];
                    lbCBetDis.text = StringUtility.Localize(arCBetDis[AnalysisCBet(fCBet)], string.Empty);
                }
            }
            // The combined 3BET/CBET line appears only when both values are positive, because a
            // zero would otherwise be tinted with category 0.
            if (fCBet > 0.0f && f3Bet > 0.0f)
            {
                lbTotalStyle.text = string.Format("3BET/CBET ([{0}]{1}[-]/[{2}]{3}[-])", bit3BetColor[Analysis3Bet(f3Bet)], f3Bet, bitCBetColor[AnalysisCBet(fCBet)], fCBet);
            }
        }
        else
        {
            lbAF.color = Color.white;
            lbPFR.color = Color.white;
            lb3Bet.color = Color.white;
            lbCBet.color = Color.white;
        }
    }
    
    public static ANALYSIS_VPIP_TYPE AnalysisVPIP(int vpip)
    {
        // Thresholds: 0 gives NONE, 1 to 14 VERY_TIGHT, 15 to 29 TIGHT, 30 to 44 LOOSE, and 45 or
        // more VERY_LOSSE.
        if (vpip == 0)
        {
            return ANALYSIS_VPIP_TYPE.NONE;
        }
        if (vpip < 15)
        {
            return ANALYSIS_VPIP_TYPE.VERY_TIGHT;
        }
        else if (vpip < 30)
        {
            return ANALYSIS_VPIP_TYPE.TIGHT;
        }
        else if (vpip < 45)
        {
            return ANALYSIS_VPIP_TYPE.LOOSE;
        }
        else
        {
            return ANALYSIS_VPIP_TYPE.VERY_LOSSE;
        }
    }
    public static ANALYSIS_PFR_TYPE AnalysisPFR(int pfr, int vpip)
    {
        bool bVPIP = false;
        bool bPFR = false;
        // The ratio of PFR to VPIP sets the aggressive flag; VPIP under 30 sets the tight flag.
        // Example: vpip 40, pfr 10 gives 0.25 with a loose VPIP, which is LW.
        float pb = (float)pfr / (float)vpip;
        if (pb > 0.5f)
        {
            bPFR = true;
        }
        if (vpip < 30)
        {
            bVPIP = true;
        }
        if (bVPIP)
        {
            if (bPFR)
            {
                return ANALYSIS_PFR_TYPE.TAG;
            }
            else
            {
                return ANALYSIS_PFR_TYPE.TW;
            }
        }
        else
        {
            if (bPFR)
            {
                return ANALYSIS_PFR_TYPE.LAG;
            }
            else
            {
                return ANALYSIS_PFR_TYPE.LW;
            }
        }
    }
    public static ANALYSIS_AF_TYPE AnalysisAF(float af)
    {
        // Below 1.4 gives WEAK, from 1.4 up to but not including 4.0 gives NORMAL, and 4.0 or more
        // gives AGGRESSIVE.
        if (af < 1.4f)
        {
            return ANALYSIS_AF_TYPE.WEAK;
        }
        else if (af < 4.0f)
        {
            return ANALYSIS_AF_TYPE.NORMAL;
        }
        else
        {
            return ANALYSIS_AF_TYPE.AGGRESSIVE;
        }
    }

    void Update()
    {
        // Polled every frame. The gesture flag is reset before closing so that one gesture closes
        // only one form.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
        UISystem uis = GameObject.FindObjectOfType<UISystem>();
        if (uis != null && uis.isGesture)
        {
            uis.isGesture = false;
            OnBack();
        }
    }

    public override void OnBack()
    {
        // Sets the inherited exit direction and destroy flag before OnClose so the close uses
        // them.
        mDirection = ShowHideDirection.right_out;
        isDestroy = true;
        OnClose();
    }
    /// <summary>
    /// 分析3bet状态
    /// </summary>
    /// <param name="i3bet"></param>
    /// <returns></returns>
    public static int Analysis3Bet(float f3bet)
    {
        // The result indexes ThreeBetColor, bit3BetColor and ar3BetDis: below 3 gives 0, below 6
        // gives 1, below 9 gives 2, and anything higher gives 3.
        if (f3bet < 3)
        {
            return 0;
        }
        else if (f3bet < 6)
        {
            return 1;
        }
        else if (f3bet < 9)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
    /// <summary>
    /// 分析cbet状态
    /// </summary>
    /// <param name="fcbet"></param>
    /// <returns></returns>
    public static int AnalysisCBet(float fcbet)
    {
        // The result indexes CBetColor, bitCBetColor and arCBetDis: below 50 gives 0, below 80
        // gives 1, and anything higher gives 2.
        if (fcbet < 50)
        {
            return 0;
        }
        else if (fcbet < 80)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
}
