/*
 * References to one career milestone row's labels, progress sprite and tip object, which
 * UIAnalysis fills for each config entry.
 */
using UnityEngine;

//打牌小贴士Item
public class UIAnalysisCareer_Item : MonoBehaviour
{
    public UILabel lbTitle;
    public UILabel lbHands;
    public UILabel lbGold;
    public UILabel lbDiamond;
    public UILabel lbState;
    public GameObject goDoing;//进行中界面
    public UILabel lbDoing;
    public UISprite spDoing;
    public GameObject goTips;
}
