/*
 * Records one blind level for a cursor marker and tints the marker's sprite to show its state.
 */
using UnityEngine;

public class UIHonorRuleCursorItem : MonoBehaviour {
    public int m_BB;
    public void init(int tBB)
    {
        m_BB = tBB;
    }
    public void SetColor(Color tColor)
    {
        UISprite US = base.gameObject.GetComponent<UISprite>();
        if (US)
        {
            US.color = tColor;
        }
    }
}
