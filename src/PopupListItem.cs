/*
 * One row of a country-code popup: SetInfo shows the name and the code with a leading plus and
 * keeps its index, which a click passes to plunity.OnChoose.
 */
using UnityEngine;

public class PopupListItem : MonoBehaviour 
{
    public UILabel lbName = null;
    public UILabel lbCode = null;
    public UIPopupListUnity plunity;
    int index = -1;

    public void SetInfo(CfgDef.CFG_Countrycode countryCode)
    {
        index = countryCode.m_idx;
        if (lbName != null)
        {
            lbName.text = countryCode.m_strName;
        }
        if (lbCode != null)
        {
            lbCode.text = "+" + countryCode.m_strCode;
        }
    }

    public void OnClickSelf()
    {
        plunity.OnChoose(index);
    }
}
