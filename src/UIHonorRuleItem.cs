/*
 * A row of a rule list that shows one HonorRule's icon, rule text and honor value, and lets the
 * user change the hand count in steps of 100 and the honor value in steps of 1 with press-and-hold
 * buttons. A press changes the value once, then starts a coroutine that waits 0.3 s and keeps
 * stepping every 0.05 s until release or the limit. Each change is written into m_Rule and copied
 * into sc_HonorRule.TempCalcFormula, so the parent sees it. init must run first, since every other
 * method reads m_Rule.
 */
using System.Collections;
using UnityEngine;
using CfgDef;

public class UIHonorRuleItem : MonoBehaviour
{
    public UIHonorRule sc_HonorRule;
    public UISprite us_Icon;
    public UILabel ul_Rule;
    public UILabel ul_HonorNum;
    //玩法规则牌局数量 和 荣誉值加减按钮
    public GameObject goHandP_R;
    //荣誉值加减按钮
    public GameObject goNumP_R;


    public HonorRule m_Rule;

    #region 初始
    public void init(HonorRule rule)
    {
        m_Rule = rule;

        us_Icon.spriteName = rule.strIconName;
        us_Icon.MakePixelPerfect();

        // Only rule 0 places its hand count into its text through string.Format; other rules show
        // their text unchanged.
        ul_Rule.text = m_Rule.rule_id == 0 ? string.Format(rule.strRule, rule.Hand_Num) : rule.strRule;
        ul_HonorNum.text = rule.Honor_Num.ToString();

        // Only rule 7 gets a fixed label width of 220.
        if (m_Rule.rule_id == 7)
        {
            ul_Rule.width = 220;
        }
    }

    #endregion

    #region 显示打开
    /// <summary>
    /// The hand-count buttons can only be shown for rule 0; the honor buttons follow isOpen for
    /// every rule.
    /// </summary>
    public void SetIsOpen(bool isOpen)
    {
        if (m_Rule.rule_id == 0)
        {
            goHandP_R.SetActive(isOpen ? true : false);
        }
        else
        {
            goHandP_R.SetActive(false);
        }

        goNumP_R.SetActive(isOpen ? true : false);
    }
    #endregion

    /// <summary>
    /// Cleared on every press and set by btnNumSetOff on release; this and the next press are what
    /// stop a repeating coroutine before it reaches its limit.
    /// </summary>
    bool isRelease = false;
    /// <summary>
    /// Also called by the coroutines when they reach their limit; the next press clears the flag
    /// again, so this does not block later presses.
    /// </summary>
    public void btnNumSetOff()
    {
        isRelease = true;
    }
    #region 玩法规则牌局数量
    /// <summary>
    /// 加
    /// </summary>
    public void btnHandSetPlusOn()
    {
        isRelease = false;
        // The first step happens at once on press; repeating only begins after the coroutine's 0.3
        // s delay.
        if (m_Rule.Hand_Num < 10000)
        {
            m_Rule.Hand_Num += 100;
        }
        ul_Rule.text = m_Rule.rule_id == 0 ? string.Format(m_Rule.strRule, m_Rule.Hand_Num) : m_Rule.strRule;
        if (m_Rule.rule_id == 0)
        {
            // Only rule 0 feeds its hand count into the shared formula.
            sc_HonorRule.TempCalcFormula.hands = m_Rule.Hand_Num;
        }

        // Every press stops the older loops before it starts its own, so only one steps the value.
        StopAllCoroutines();
        StartCoroutine(HandSetPlus(10000));
    }

    /// <summary>
    /// Steps of 100 can pass limit when Hand_Num is not a multiple of 100, for example 9950
    /// becomes 10050, and the loop then ends because the value is no longer below the limit.
    /// </summary>
    IEnumerator HandSetPlus(int limit)
    {
        yield return new WaitForSeconds(0.3f);
        while (m_Rule.Hand_Num < limit)
        {
            // The flag is read before the wait, so a release during the 0.05 s wait still lets one
            // more step through.
            if (isRelease) yield break;
            yield return new WaitForSeconds(0.05f);
            if (m_Rule.Hand_Num < limit)
            {
                m_Rule.Hand_Num += 100;
            }
            ul_Rule.text = m_Rule.rule_id == 0 ? string.Format(m_Rule.strRule, m_Rule.Hand_Num) : m_Rule.strRule;
            if (m_Rule.rule_id == 0)
            {
                sc_HonorRule.TempCalcFormula.hands = m_Rule.Hand_Num;
            }
        }

        // Reached only when the loop ends on the limit, since a release leaves through yield
        // break.
        if (m_Rule.Hand_Num >= limit)
        {
            btnNumSetOff();
        }

        yield return 0;
    }



    /// <summary>
    /// 减
    /// </summary>
    public void btnHandSetROn()
    {
        isRelease = false;
        // Values just above 100 can drop below it, for example 150 becomes 50, and HandSetR(100)
        // then ends at once because 50 is not above 100.
        if (m_Rule.Hand_Num > 100)
        {
            m_Rule.Hand_Num -= 100;
        }
        ul_Rule.text = m_Rule.rule_id == 0 ? string.Format(m_Rule.strRule, m_Rule.Hand_Num) : m_Rule.strRule;
        if (m_Rule.rule_id == 0)
        {
            sc_HonorRule.TempCalcFormula.hands = m_Rule.Hand_Num;
        }

        StopAllCoroutines();
        StartCoroutine(HandSetR(100));
    }

    /// <summary>
    /// Works like HandSetPlus in the other direction, stepping down by 100 while the value is above
    /// limit.
    /// </summary>
    IEnumerator HandSetR(int limit)
    {
        yield return new WaitForSeconds(0.3f);
        while (m_Rule.Hand_Num > limit)
        {
            if (isRelease) yield break;
            yield return new WaitForSeconds(0.05f);
            if (m_Rule.Hand_Num > limit)
            {
                m_Rule.Hand_Num -= 100;
            }
            ul_Rule.text = m_Rule.rule_id == 0 ? string.Format(m_Rule.strRule, m_Rule.Hand_Num) : m_Rule.strRule;
            if (m_Rule.rule_id == 0)
            {
                sc_HonorRule.TempCalcFormula.hands = m_Rule.Hand_Num;
            }
        }

        if (m_Rule.Hand_Num <= limit)
        {
            btnNumSetOff();
        }

        yield return 0;
    }
    #endregion


    #region 荣誉值数量 
    public void btnNumSetPlusOn()
    {
        isRelease = false;
        // With steps of 1 the value stops exactly at 100 when it starts in range; a value already
        // above 100 is left unchanged.
        if (m_Rule.Honor_Num < 100)
        {
            m_Rule.Honor_Num++;
        }
        ul_HonorNum.text = m_Rule.Honor_Num.ToString();
        // Keeps the formula field for this rule in step with the label after each change.
        NumSet();

        StopAllCoroutines();
        StartCoroutine(SetPlus(100));
    }

    IEnumerator SetPlus(int limit)
    {
        yield return new WaitForSeconds(0.3f);
        while (m_Rule.Honor_Num < limit)
        {
            if (isRelease) yield break;
            yield return new WaitForSeconds(0.05f);
            if (m_Rule.Honor_Num < limit)
            {
                m_Rule.Honor_Num++;
            }
            ul_HonorNum.text = m_Rule.Honor_Num.ToString();
            NumSet();
        }

        if (m_Rule.Honor_Num >= limit)
        {
            btnNumSetOff();
        }

        yield return 0;
    }



    public void btnNumSetROn()
    {
        isRelease = false;
        // The honor value does not go below 0 here, and SetR(0) stops at the same bound.
        if (m_Rule.Honor_Num > 0)
        {
            m_Rule.Honor_Num--;
        }
        ul_HonorNum.text = m_Rule.Honor_Num.ToString();
        NumSet();

        StopAllCoroutines();
        StartCoroutine(SetR(0));
    }

    IEnumerator SetR(int limit)
    {
        yield return new WaitForSeconds(0.3f);
        while (m_Rule.Honor_Num > limit)
        {
            if (isRelease) yield break;
            yield return new WaitForSeconds(0.05f);

            if (m_Rule.Honor_Num > limit)
            {
                m_Rule.Honor_Num--;
            }
            ul_HonorNum.text = m_Rule.Honor_Num.ToString();
            NumSet();
        }

        if (m_Rule.Honor_Num <= limit)
        {
            btnNumSetOff();
        }

        yield return 0;
    }

    /// <summary>
    /// Maps rule ids 0 to 7 to their fields in the shared formula; any other id writes nothing,
    /// though the label still updates.
    /// </summary>
    void NumSet()
    {
        switch (m_Rule.rule_id)
        {
            case 0:
                sc_HonorRule.TempCalcFormula.hand_achievements = m_Rule.Honor_Num;
                break;
            case 1:
                sc_HonorRule.TempCalcFormula.tyrant_achievements = m_Rule.Honor_Num;
                break;
            case 2:
                sc_HonorRule.TempCalcFormula.bigfish_achievements = m_Rule.Honor_Num;
                break;
            case 3:
                sc_HonorRule.TempCalcFormula.shark_achievements = m_Rule.Honor_Num;
                break;
            case 4:
                sc_HonorRule.TempCalcFormula.worker_achievements = m_Rule.Honor_Num;
                break;
            case 5:
                sc_HonorRule.TempCalcFormula.four_kind_achievements = m_Rule.Honor_Num;
                break;
            case 6:
                sc_HonorRule.TempCalcFormula.straight_achievements = m_Rule.Honor_Num;
                break;
            case 7:
                sc_HonorRule.TempCalcFormula.royal_achievements = m_Rule.Honor_Num;
                break;
        }
    }
    #endregion
}
