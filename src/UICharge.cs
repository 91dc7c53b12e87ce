/*
 * Builds the recharge list by cloning a hidden template once per charge configuration entry, then
 * lays out the grid. While shown, the form is registered as a PlayerMain listener so OnMoneyChange
 * keeps the diamond balance label current. It is unregistered on hide, and closes through the back
 * key, a gesture or btnBack.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICharge : UIForm, PlayerMain.Listener
{

    /// <summary>
    /// 充值实例
    /// </summary>
    public GameObject uiChargeItemList;
    public GameObject uiChargeItem;
    /// <summary>
    /// 充值空列
    /// </summary>
    public GameObject NoneItem;
    public UIGrid ChargeGrid;
    public UILabel lbDiamondMine;
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        UISystem uis = GameObject.FindObjectOfType<UISystem>();
        if (uis != null && uis.isGesture)
        {
            uis.isGesture = false;
            btnBack();
        }
    }

    public void Start()
    {
        // Without both the template and its parent, no list is built.
        if (uiChargeItem == null || uiChargeItemList == null)
            return;

        int i = 0;
        // The template stays inactive so that only the clones show.
        uiChargeItem.SetActive(false);
        foreach (KeyValuePair<int, CfgDef.CFG_Charge> pair in ConfCharge.Instance.GetChargeConf())
        {
            GameObject chargeItem = GameObject.Instantiate(uiChargeItem);
            // A zero-padded index prefix such as 0000 or 0001 makes name order match creation
            // order.
            chargeItem.name = string.Format("{0:D4}", i) + chargeItem.name;
            chargeItem.transform.parent = uiChargeItemList.transform;
            chargeItem.transform.localPosition = Vector3.zero;
            chargeItem.transform.localRotation = Quaternion.identity;
            chargeItem.transform.localScale = Vector3.one;
            chargeItem.SetActive(true);

            UICharge_Member chargeMember = chargeItem.GetComponent<UICharge_Member>();
            if (chargeMember != null)
            {
                chargeMember.m_ID = pair.Value.m_ID;
                chargeMember.init();
                // m_ID must be set before init, which looks up the configuration by it.
                chargeMember.bInGameShop = false;
            }
            i++;
        }
        GameObject framework = GameObject.Find("GameFramework");
        UIAnim anim = framework.GetComponent<UIAnim>();
        // Receives the entry count, the grid and the empty placeholder; Reposition then lays out
        // the new children.
        anim.UpdateNoneObj(ConfCharge.Instance.GetChargeConf().Count, ChargeGrid, NoneItem, 0);
        ChargeGrid.Reposition();
    }
    protected override void _OnShow()
    {
        base._OnShow();

        PlayerMain.Instance.AddListener(this);

        lbDiamondMine.text = StringUtility.ToCurrency(AvatarUtility.GetPlayerJewel());
    }

    protected override void _OnHide()
    {
        // Listener removal mirrors AddListener in _OnShow, so no money callbacks arrive while the
        // form is hidden.
        PlayerMain.Instance.RemoveListener(this);
        base._OnHide();
    }
    public override void OnClose()
    {
        mDirection = ShowHideDirection.right_out;
        isDestroy = true;
        base.OnClose();
    }
    #region 消息函数
    public void btnBack() 
    {
        // Back is ignored while a message box or wait block is up.
        if (UIFormManager.IsActive<UIMessageBox>() ||
            UIWaitBlock.IsShowed())
        {
            return;
        }
        OnClose();
    }
    #endregion

    /// <summary>
    /// Empty bodies that satisfy the PlayerMain.Listener interface.
    /// </summary>
    public void OnGetRoomOption(int iSmallBuy)
    {
    }
    public void OnTaskChange(CfgDef.enumPokerNewType type)
    {
    }
    public void OnMoneyChange()
    {
        lbDiamondMine.text = StringUtility.ToCurrency(AvatarUtility.GetPlayerJewel());
    }
}
