/*
 * Modal dropdown that lists country-code entries and reports the chosen index to a caller. ShowUI
 * closes any open copy, opens the form, and stores the list, the starting index, the callback
 * object and method name, and the title. SetListInfo, run from _OnShow, clones one PopupListItem
 * per entry next to goPrefab, and PathUI sizes the background, collider and clip panel to the row
 * count. OnChoose records the index and closes the form through OnClickMax, which sends the index
 * to the stored object with SendMessage. Closing without a choice, by the background or Android
 * Escape, sends the starting index instead.
 */
using System.Collections.Generic;
using UnityEngine;
using CfgDef;

/// <summary>
/// 下拉窗口
/// </summary>
public class UIPopupListUnity : UIForm
{
    #region 成员变量
    public UILabel lbTitle;//标题
    public GameObject goPrefab;
    public UIGrid grPrefab;
    public List<GameObject> lstGo;
    #endregion
    #region 页面输入参数
    /// <summary>
    /// Name of the method SendMessage calls on goEvent; ShowUI replaces this default with its func
    /// argument.
    /// </summary>
    private string strCallBack = "SendChooseMsg";//回调函数名称
    #endregion
    #region 页面输出参数
    //选择的物品编号,-1 表示没有物品被选中
    private int iCurChosse = -1;

    private string strTitle = string.Empty;
    #endregion

    #region 私有成员
    private List<CFG_Countrycode> lstAllShowStr;

    private GameObject goEvent;
    #endregion

    #region 功能函数

    public UITexture spBackGround;
    public BoxCollider bxBackGround;
    public UIPanel panel;
    public UIScrollView dsView;

    //点击窗体以外处光闭
    public void OnClickMax()
    {
        // The form is closed before the callback is sent.
        UIFormManager.CloseForm<UIPopupListUnity>();

        if (goEvent != null && strCallBack != null)
        {
            // Sends either the index given to OnChoose or, if nothing was chosen, the index passed
            // to ShowUI.
            goEvent.SendMessage(strCallBack, iCurChosse);
        }
    }

    void Update()
    {
        // The Escape key is checked only when running on Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnClickMax();
            }
        }
    }

    #endregion

    #region 界面功能函数


    protected override void _OnShow()
    {
        SetListInfo();
        base._OnShow();
    }

    //设置List内容，实现内容显示
    private void SetListInfo()
    {
        if(goPrefab ==null || grPrefab == null)
        {
            return;
        }

        if(lbTitle)
        {
            lbTitle.text = strTitle;
        }

        // Earlier clones are destroyed and lstGo is cleared, so showing the form again does not
        // duplicate rows.
        goPrefab.SetActive(false);
        for (int i = 0; i < lstGo.Count; i++)
        {
            if (lstGo[i] != null)
            {
                lstGo[i].SetActive(false);
                Object.Destroy(lstGo[i]);
            }
        }
        lstGo.Clear();

        //根据显示字段生成相应按钮，显示字段
        for (int i = 0; i < lstAllShowStr.Count; i++)
        {
            GameObject goItem = GameObject.Instantiate(goPrefab);
            // Clones are parented to the prefab's own parent, which is where grPrefab.Reposition
            // lays them out.
            goItem.transform.parent = goPrefab.transform.parent;
            goItem.transform.localPosition = Vector3.zero;
            goItem.transform.localRotation = Quaternion.identity;
            goItem.transform.localScale = Vector3.one;
            goItem.SetActive(true);

            PopupListItem item = goItem.GetComponent<PopupListItem>();
            if (item == null)
            {
                item = goItem.AddComponent<PopupListItem>();
            }
            item.SetInfo(lstAllShowStr[i]);
            lstGo.Add(goItem);
        }

        //设置UI底板与Content根据个数动态改变布置
        PathUI(lstAllShowStr.Count);

        //设置表项的显示方式
        grPrefab.Reposition();
    }

    // 设置单消息界面背景图片和遮罩区域,在ScrollView里要保证4个定点是方向对其(右下)
    static float s_fSliderHeightDiffer = 0f;
    /// <summary>
    /// These are static, so the first PathUI call of any instance records the layout, and every
    /// later call reuses it.
    /// </summary>
    static bool s_bFirstRecordView = true;
    static Vector2 s_fSliderOffset = new Vector2();
    private void PathUI(int iNum)
    {
        if (s_bFirstRecordView)
        {
            s_bFirstRecordView = false;
            // Measured before this method resizes anything: the fixed gap between the background
            // height and the clip height.
            s_fSliderHeightDiffer = spBackGround.height - panel.baseClipRegion.w;
            s_fSliderOffset = panel.clipOffset;
        }


        bool bEnableScrollView = false;
        //最大显示8个
        if (iNum > 8)
        {
            // Beyond 8 rows, the height stops growing and the scroll view is turned on instead.
            iNum = 8;
            bEnableScrollView = true;
        }

        int removeland = 100; // 上方标题，下方删除
        int rowHeight = (int)grPrefab.cellHeight;
        int scrHeight = iNum * rowHeight;
        // For example, 12 entries with a cell height of 60 and a title height of 40 give 480 + 100
        // + 80 = 660, which puts the title at y = 330 - 80 = 250.
        int panelh = scrHeight + removeland + lbTitle.height * 2;
        lbTitle.gameObject.transform.localPosition = new Vector3(lbTitle.gameObject.transform.localPosition.x, panelh / 2 - 80, lbTitle.gameObject.transform.localPosition.z);
        spBackGround.height = panelh;
        // The collider is kept 100 units smaller than the background in both width and height.
        bxBackGround.size = new Vector3(spBackGround.width - 100, panelh - 100, 0);

        float cliprX = panel.baseClipRegion.x;
        float cliprz = panel.baseClipRegion.z;
        // The clip height keeps the gap recorded on the first call, so the list area grows exactly
        // as the background does.
        float ScrollViewHeight = panelh - s_fSliderHeightDiffer;
        panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, ScrollViewHeight / 2 - 50, panel.transform.localPosition.z);
        panel.baseClipRegion = new Vector4(cliprX, -ScrollViewHeight / 2 + 30, cliprz, ScrollViewHeight);
        // Restoring the recorded offset starts the list at its first-call scroll position.
        panel.clipOffset = s_fSliderOffset;
        dsView.enabled = bEnableScrollView;
    }

    //选中界面x回传函数
    public void OnChoose(int iChoose)
    {
        iCurChosse = iChoose;

        //关闭窗体
        OnClickMax();
    }

    /// <summary>
    /// 显示函数，需要显示的字符列表，当前选项序号，需要回调的GameObject，点击后回调函数名称，显示标题
    /// </summary>
    /// <param name="lstName">显示的字符列表</param>
    /// <param name="iCurrName">当前选项序号</param>
    /// <param name="goEventObj">需要回调的GameObject</param>
    /// <param name="func">点击后回调函数名称</param>
    public static void ShowUI(List<CFG_Countrycode> lstName, int iCurrName,GameObject goEventObj, string func, string strTitle)
    {
        //如果界面已存在，直接关闭界面，然后在此打开，避免按钮位置不对应
        if (UIFormManager.IsActive<UIPopupListUnity>())
        {
            UIFormManager.CloseForm<UIPopupListUnity>();
        }

        // OpenForm may return null, which the check below handles.
        UIPopupListUnity pFrom = UIFormManager.OpenForm<UIPopupListUnity>(UILayerType.LATER_UP,
                                                        UIForm.ShowHideDirection.none,
                                                        UIForm.ShowHideDirection.none
                                                        , UIAnchorType.CENTER_UP, false, "UIPopupListUnity", true);

        if (pFrom)
        {
            pFrom.goEvent = goEventObj;
            pFrom.strCallBack = func;
            pFrom.lstAllShowStr = lstName;
            pFrom.iCurChosse = iCurrName;
            pFrom.strTitle = strTitle;

            // 模态窗口
            Singleton<UIFormManager>.Instance.ShowUIFormModal(pFrom);
        }
    }
    #endregion
}
