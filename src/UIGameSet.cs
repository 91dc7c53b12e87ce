/*
 * Settings form with two tabs: a game tab of toggles that write straight through to GameAudio and
 * the UIGame screen lock, and a table tab handed to tbSet. The game tab also edits five quick
 * buttons, each stored in TableStyleMgr as a 1-based type (-1 unset, 9 custom) plus a custom pot
 * percentage. Clicking a button face sets iCurOpenCustomSet, RushQuickSet paints the nine-option
 * list with the current choice, and picking an option saves type = index + 1 and refreshes the
 * face through GetLableDis. _OnShow must run first to build the string tables and bounds all of
 * this reads.
 */
using UnityEngine;

public class UIGameSet : UIForm
{
    /// <summary>
    /// 桌面设置界面
    /// </summary>
    /// 
    public Tableset tbSet = null;


    /// <summary>
    /// GameSetUI
    /// 游戏界面
    /// tgScreenRotate--默认关闭
    /// tgShake--默认开启
    /// tgGameVoice--默认开启
    /// tgOpenVoice--默认开启
    /// </summary>
    /// 
    public GameObject goGameSet = null;
    /// <summary>
    /// Active only while the game tab is open, goTab2 only while the table tab is; lbTab1 and
    /// lbTab2 swap between mChoose and mNotChoose in step.
    /// </summary>
    public GameObject goTab1 = null;
    public UILabel lbTab1 = null;
    public GameObject goTab2 = null;
    public UILabel lbTab2 = null;
    /// <summary>
    /// Mirrors GameAudio.bSoundEffOn when the tab is first built and writes back through
    /// OnVoiceChange.
    /// </summary>
    public UIToggle tgOpenVoice = null;
    /// <summary>
    /// Inverted screen lock: on means UIGame reports the screen as not locked.
    /// </summary>
    public UIToggle tgScreenRotate = null;
    public UIToggle tgGameVoice = null;
    public UIToggle tgShake = null;


    /// <summary>
    /// 快捷按钮设置
    /// goCustomSet--自定义
    /// lbFastBtn1~lbFastBtn5快捷按钮
    /// 快捷操作
    /// arLables--共9个选项
    /// goNotSelect--未选择
    /// </summary>
    /// 
    public GameObject goNotSelect = null;
    public GameObject goQuickSet = null;
    public GameObject goCustomSet = null;
    public UILabel lbFastBtn1 = null;
    public UILabel lbFastBtn2 = null;
    public UILabel lbFastBtn3 = null;
    public UILabel lbFastBtn4 = null;
    /// <summary>
    /// Exactly one of goFastBtn4Get and goFastBtn4Not is active, chosen by whether button 4 is
    /// assigned; the button 5 pair below works the same way.
    /// </summary>
    public GameObject goFastBtn4Get = null;
    public GameObject goFastBtn4Not = null;
    public UILabel lbFastBtn5 = null;
    public GameObject goFastBtn5Get = null;
    public GameObject goFastBtn5Not = null;
    /// <summary>
    /// Option labels for the quick list; _OnShow closes the form unless there is one per
    /// arStrQuickSet entry, and label i stands for stored type i + 1.
    /// </summary>
    public UILabel[] arLables = null;

    /// 自定义底池
    /// Input输入
    /// SliderShow 滑块显示设置
    /// lbMin lbMax--长度10~200
    /// 
    public UIInput ipSetPots = null;
    /// <summary>
    /// Runs 0 to 1 and maps linearly onto iMinValue..iMaxValue percent; kept in step with
    /// ipSetPots.
    /// </summary>
    public UISlider sdSetPots = null;

    public UILabel lbMin = null;
    public UILabel lbMax = null;

    private string[] arStrQuickSet = null;      // 快捷按钮选项描述
    /// <summary>
    /// Eight face texts in the same order as arStrQuickSet, indexed by type - 1 for types 1 to 8;
    /// custom type 9 is built from the stored percentage instead.
    /// </summary>
    private string[] arStrFastBtn = null;       // 快捷按钮描述

    private int iCurOpen = 0;                   // 当前打开标签，0无选择，游戏为1，桌子设置为2
    private int iCurOpenCustomSet = 0;          // 当前打开快捷按钮编辑面板，0无开启，1-5按钮

    private bool bInitGameSet = false;          // 是否初始化过游戏设置
    private bool bInitTableSet = false;         // 是否初始化过桌面设置

    private Color mNotChoose = new Color(92.0f / 255.0f, 119.0f / 255.0f, 155.0f / 255.0f);
    private Color mChoose = new Color(75.0f / 255.0f, 185.0f / 255.0f, 204.0f / 255.0f);

    /// <summary>
    /// Option indexes marked as default; buttons 4 and 5 reuse iBtn1DefultIDX, whose option 0 is
    /// relabelled "无" for them.
    /// </summary>
    private int iBtn1DefultIDX = 0;             // 快捷按钮默认描述是1/2底池，默认选中
    private int iBtn2DefultIDX = 4;             // 快捷按钮默认描述是2/3底池，默认选中
    private int iBtn3DefultIDX = 6;             // 快捷按钮默认描述是1倍底池，默认选中

    /// <summary>
    /// Zero-based index of the highlighted option in arLables; the stored type is this plus 1, 8
    /// means custom and -1 means none.
    /// </summary>
    private int iCurChoose = -1;                // 当前选中项

    private int iCustomSetValue = -1;           // 用户自定义百分比，10~200

    /// <summary>
    /// Fallback bounds; _OnShow overwrites both from localized strings, and a string that does not
    /// parse leaves 0 because int.TryParse zeroes its output on failure.
    /// </summary>
    private int iMinValue = 10;
    private int iMaxValue = 200;

    /// <summary>
    /// When false, the next OnSliderValueChange call is swallowed and resets the flag, so a slider
    /// move made by code is not turned back into a value.
    /// </summary>
    private bool bChangeSDValue = true;

    /// <summary>
    /// open UI
    /// </summary>
    public static void OpenGameSetUI()
    {
        UIFormManager.OpenForm<UIGameSet>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, "UIGameSet", false, "UIGame");
    }

    /// <summary>
    /// Close UI
    /// </summary>
    public static void CloseGameSetUI()
    {
        UIFormManager.CloseForm<UIGameSet>();
    }

    protected override void _OnShow()
    {
        // Entry i is the option for stored type i + 1: 1/2, minimum raise, All In, 1/3, 2/3, 3/4,
        // one pot, 1.5 pots, then custom as type 9. Rebuilt on each show.
        arStrQuickSet = new string[] { "1/2", StringUtility.Localize(10000247, "最小加注"), "All In",
                            "1/3", "2/3", "3/4",
                            StringUtility.Localize(10000248, "一倍底池"), StringUtility.Localize(10000249, "1.5倍底池"), StringUtility.Localize(10000210, "自定义") };

        arStrFastBtn = new string[] { "1/2\n" + StringUtility.Localize(20000040, "底池"), StringUtility.Localize(10000250, "最小\n加注"), "All In",
                            "1/3\n" + StringUtility.Localize(20000040, "底池"), "2/3\n" + StringUtility.Localize(20000040, "底池"), "3/4\n" + StringUtility.Localize(20000040, "底池"),
                            StringUtility.Localize(20000332, "一倍") + "\n" + StringUtility.Localize(20000040, "底池"), StringUtility.Localize(10000251, "1.5倍\n底池") };


        // Bail out before touching any state if the label count disagrees with the option table,
        // since RushQuickSet indexes both with one loop variable.
        if (arLables.Length != arStrQuickSet.Length)
        {
            Debug.Log("arr date is wrong");
            OnClose();

            return;
        }


        // Percent bounds come from localized text with "10" and "200" as fallback strings; the
        // input clamp and both slider conversions use these two values.
        int.TryParse(StringUtility.Localize(10000254, "10"), out iMinValue);
        int.TryParse(StringUtility.Localize(10000255, "200"), out iMaxValue);

        lbMin.text = iMinValue.ToString() + "%";
        lbMax.text = iMaxValue.ToString() + "%";

        // Resetting both trackers lets OnClickGameSet pass its already-open guard and leaves no
        // button selected for editing.
        iCurOpen = 0;
        iCurOpenCustomSet = 0;

        OnClickGameSet();


    }

    #region GameSetUI

    public void OnClickGameSet()
    {
        // Re-clicking the open tab does nothing.
        if (iCurOpen == 1)
        {
            return;
        }

        iCurOpen = 1;

        goTab1.SetActive(true);
        goTab2.SetActive(false);

        lbTab1.color = mChoose;
        lbTab2.color = mNotChoose;

        goGameSet.SetActive(true);
        tbSet.gameObject.SetActive(false);

        // bInitGameSet is never cleared in this class, so SetGameSetInfo fills the tab only on its
        // first opening for this instance; later opens keep what is on screen.
        if (!bInitGameSet)
        {
            bInitGameSet = true;
            SetGameSetInfo();
        }
    }

    public void OnClickTableSet()
    {
        if (iCurOpen == 2)
        {
            return;
        }

        iCurOpen = 2;

        goTab1.SetActive(false);
        goTab2.SetActive(true);

        lbTab1.color = mNotChoose;
        lbTab2.color = mChoose;

        goGameSet.SetActive(false);
        tbSet.gameObject.SetActive(true);

        // Same one-time fill for the table tab, delegated to tbSet.SetUIInfo.
        if (!bInitTableSet)
        {
            bInitTableSet = true;
            tbSet.SetUIInfo();
        }
    }

    private void SetGameSetInfo()
    {
        tgOpenVoice.value = GameAudio.Instance.bSoundEffOn;
        tgGameVoice.value = GameAudio.Instance.bGameVoiceOn;
        tgShake.value = GameAudio.Instance.bShakeOn;

        UIGame uigm = UIFormManager.GetForm<UIGame>();

        if (uigm != null)
        {
            // A missing UIGame form leaves the toggle as it was.
            tgScreenRotate.value = !uigm.GetScreenLocked();
        }

        if (lbFastBtn1)
        {
            lbFastBtn1.text = GetLableDis(1, true);
        }

        if (lbFastBtn2)
        {
            lbFastBtn2.text = GetLableDis(2, true);
        }

        if (lbFastBtn3)
        {
            lbFastBtn3.text = GetLableDis(3, true);
        }

        if (lbFastBtn4)
        {
            // bInit true makes an unset or "none" choice on buttons 4 and 5 return empty text,
            // which the check below turns into the Not object being shown.
            lbFastBtn4.text = GetLableDis(4, true);

            if (lbFastBtn4.text != string.Empty)
            {
                goFastBtn4Get.SetActive(true);
                goFastBtn4Not.SetActive(false);
            }
            else
            {
                goFastBtn4Get.SetActive(false);
                goFastBtn4Not.SetActive(true);
            }
        }

        if (lbFastBtn5)
        {
            lbFastBtn5.text = GetLableDis(5, true);

            if (lbFastBtn5.text != string.Empty)
            {
                goFastBtn5Get.SetActive(true);
                goFastBtn5Not.SetActive(false);
            }
            else
            {
                goFastBtn5Get.SetActive(false);
                goFastBtn5Not.SetActive(true);
            }
        }

        // The option panels are hidden only when no button is being edited; an edit in progress
        // keeps its panel.
        if (iCurOpenCustomSet == 0)
        {
            goNotSelect.SetActive(true);
            goQuickSet.SetActive(false);
            goCustomSet.SetActive(false);
        }
    }

    public void OnVoiceChange()
    {
        GameAudio.Instance.SetSoundOn(tgOpenVoice.value);
    }

    public void OnGameVoice()
    {
        GameAudio.Instance.SetGameVoiceOn(tgGameVoice.value);

        UIGame ui = UIFormManager.GetForm<UIGame>();

        // The game form's sound button is refreshed only while that form is shown.
        if (ui != null && ui.IsShowed())
        {
            ui.RushBtnSoundStatus();
        }
    }

    public void OnScreenRotateChange()
    {
        bool bValue = tgScreenRotate.value;

        UIGame uigm = UIFormManager.GetForm<UIGame>();

        if (uigm != null && uigm.IsShowed())
        {
            // Toggle on unlocks the screen; nothing is applied if the game form is not shown.
            uigm.SetScreenLocked(!bValue);
        }
    }

    public void OnCheckShake()
    {
        GameAudio.Instance.SetShakeOn(tgShake.value);
    }

    public void OnClickFastBtn1()
    {
        // Clicking the button already being edited is ignored; otherwise it becomes the edited
        // button before RushQuickSet reads it.
        if (iCurOpenCustomSet == 1)
        {
            return;
        }

        iCurOpenCustomSet = 1;

        RushQuickSet();

        // If button 4 or 5 ended up unassigned, clear the "无" text it may still show from being
        // edited, since RushQuickSet and GetLableDis with bInit false write "无" there.
        if (goFastBtn4Not.activeInHierarchy)
        {
            lbFastBtn4.text = string.Empty;
        }

        if (goFastBtn5Not.activeInHierarchy)
        {
            lbFastBtn5.text = string.Empty;
        }
    }

    public void OnClickFastBtn2()
    {
        if (iCurOpenCustomSet == 2)
        {
            return;
        }

        iCurOpenCustomSet = 2;

        RushQuickSet();

        // Same clearing of buttons 4 and 5 as in OnClickFastBtn1.
        if (goFastBtn4Not.activeInHierarchy)
        {
            lbFastBtn4.text = string.Empty;
        }

        if (goFastBtn5Not.activeInHierarchy)
        {
            lbFastBtn5.text = string.Empty;
        }
    }

    public void OnClickFastBtn3()
    {
        if (iCurOpenCustomSet == 3)
        {
            return;
        }

        iCurOpenCustomSet = 3;

        RushQuickSet();

        if (goFastBtn4Not.activeInHierarchy)
        {
            lbFastBtn4.text = string.Empty;
        }

        if (goFastBtn5Not.activeInHierarchy)
        {
            lbFastBtn5.text = string.Empty;
        }
    }

    public void OnClickFastBtn4()
    {
        if (iCurOpenCustomSet == 4)
        {
            return;
        }

        iCurOpenCustomSet = 4;

        RushQuickSet();

        // Only button 5 is cleared: button 4 is now being edited, and RushQuickSet may just have
        // set its text to "无".
        if (goFastBtn5Not.activeInHierarchy)
        {
            lbFastBtn5.text = string.Empty;
        }
    }

    public void OnClickFastBtn5()
    {
        if (iCurOpenCustomSet == 5)
        {
            return;
        }

        iCurOpenCustomSet = 5;

        RushQuickSet();

        // Mirror of OnClickFastBtn4: only the other optional button is cleared.
        if (goFastBtn4Not.activeInHierarchy)
        {
            lbFastBtn4.text = string.Empty;
        }
    }

    private void RushQuickSet()
    {
        goNotSelect.SetActive(false);
        goQuickSet.SetActive(true);
        goCustomSet.SetActive(false);

        // iDefultV is the option index marked "(默认)"; iCurChoose becomes the stored choice
        // converted to an index.
        int iDefultV = -1;
        iCurChoose = -1;

        if (iCurOpenCustomSet == 1)
        {
            iDefultV = iBtn1DefultIDX;
            iCurChoose = TableStyleMgr.Instance.iFastBtn1Type;

            // Stored types are 1-based with -1 for unset: unset falls back to the default index,
            // anything else shifts down by one, e.g. stored 5 becomes index 4, the 2/3 option.
            if (iCurChoose == -1)
            {
                iCurChoose = iDefultV;
            }
            else
            {
                iCurChoose -= 1;
            }
        }
        else if (iCurOpenCustomSet == 2)
        {
            iDefultV = iBtn2DefultIDX;
            iCurChoose = TableStyleMgr.Instance.iFastBtn2Type;

            if (iCurChoose == -1)
            {
                iCurChoose = iDefultV;
            }
            else
            {
                iCurChoose -= 1;
            }
        }
        else if (iCurOpenCustomSet == 3)
        {
            iDefultV = iBtn3DefultIDX;
            iCurChoose = TableStyleMgr.Instance.iFastBtn3Type;

            if (iCurChoose == -1)
            {
                iCurChoose = iDefultV;
            }
            else
            {
                iCurChoose -= 1;
            }
        }
        else if (iCurOpenCustomSet == 4)
        {
            // Buttons 4 and 5 default to index 0, which the loop below relabels "无".
            iDefultV = iBtn1DefultIDX;
            iCurChoose = TableStyleMgr.Instance.iFastBtn4Type;

            if (iCurChoose == -1)
            {
                iCurChoose = iDefultV;
            }
            else
            {
                iCurChoose -= 1;
            }
        }
        else if (iCurOpenCustomSet == 5)
        {
            iDefultV = iBtn1DefultIDX;
            iCurChoose = TableStyleMgr.Instance.iFastBtn5Type;

            if (iCurChoose == -1)
            {
                iCurChoose = iDefultV;
            }
            else
            {
                iCurChoose -= 1;
            }
        }
        else
        {
            // Any other value shows no option list.
            goQuickSet.SetActive(false);
            return;
        }

        // Every label is reset to its plain text and unselected colour first, so marks from the
        // previously edited button do not carry over.
        for (int i = 0; i < arLables.Length; i++)
        {
            arLables[i].text = arStrQuickSet[i];
            arLables[i].color = mNotChoose;

            if (i == 0)
            {
                // For buttons 4 and 5 option 0 (type 1) means none: its label reads "无", and if it
                // is the current choice the button face shows "无" too.
                if (iCurOpenCustomSet == 4 || iCurOpenCustomSet == 5)
                {
                    arLables[i].text = StringUtility.Localize(20000290, "无");

                    if (iCurChoose == 0)
                    {
                        if (iCurOpenCustomSet == 4)
                        {
                            lbFastBtn4.text = StringUtility.Localize(20000290, "无");
                        }
                        else
                        {
                            lbFastBtn5.text = StringUtility.Localize(20000290, "无");
                        }
                    }
                }
            }

            // The default marker is appended after any relabelling, so buttons 4 and 5 list
            // "无(默认)".
            if (iDefultV == i)
            {
                arLables[i].text += StringUtility.Localize(10000252, "(默认)");
            }

            if (iCurChoose == i)
            {
                arLables[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// Builds the face text of button iNum (1 to 5) from its stored type and value; other iNum
    /// return empty. Unset (-1) gives built-in defaults for buttons 1 to 3 matching their default
    /// indexes, type 9 gives the percentage, e.g. value 80 gives "80%" over the pot word, and types
    /// 1 to 8 index arStrFastBtn. Types outside -1 and 1 to 9 give empty. bInit true returns empty
    /// instead of "无" for buttons 4 and 5, which SetGameSetInfo relies on to pick the Not object.
    /// </summary>
    private string GetLableDis(int iNum, bool bInit = false)
    {
        string strDis = string.Empty;

        int iType = -1;
        int iValue = -1;

        if (iNum == 1)
        {
            iType = TableStyleMgr.Instance.iFastBtn1Type;
            iValue = TableStyleMgr.Instance.iFastBtn1Value;
        }
        else if (iNum == 2)
        {
            iType = TableStyleMgr.Instance.iFastBtn2Type;
            iValue = TableStyleMgr.Instance.iFastBtn2Value;
        }
        else if (iNum == 3)
        {
            iType = TableStyleMgr.Instance.iFastBtn3Type;
            iValue = TableStyleMgr.Instance.iFastBtn3Value;
        }
        else if (iNum == 4)
        {
            iType = TableStyleMgr.Instance.iFastBtn4Type;
            iValue = TableStyleMgr.Instance.iFastBtn4Value;
        }
        else if (iNum == 5)
        {
            iType = TableStyleMgr.Instance.iFastBtn5Type;
            iValue = TableStyleMgr.Instance.iFastBtn5Value;
        }
        else
        {
            return strDis;
        }

        if (iType == -1)
        {
            if (iNum == 1)
            {
                strDis = "1/2\n" + StringUtility.Localize(20000040, "底池");
            }
            else if (iNum == 2)
            {
                strDis = "2/3\n" + StringUtility.Localize(20000040, "底池");
            }
            else if (iNum == 3)
            {
                strDis = StringUtility.Localize(20000041, "一倍\n") + StringUtility.Localize(20000040, "底池");
            }
            else if (!bInit)
            {
                strDis = StringUtility.Localize(20000290, "无");
            }
        }
        else if (iType == 9)
        {
            // A custom type with no stored percentage yet shows nothing.
            if (iValue != -1)
            {
                strDis = iValue.ToString() + "%" + "\n" + StringUtility.Localize(20000040, "底池");
            }
        }
        else if (iType >= 1 && iType <= 8)
        {
            // Type 1 on buttons 4 and 5 means none rather than 1/2.
            if (iNum == 4 || iNum == 5)
            {
                if (iType == 1)
                {
                    if (!bInit)
                    {
                        strDis = StringUtility.Localize(20000290, "无");
                    }
                    else
                    {
                        strDis = string.Empty;
                    }
                }
                else
                {
                    strDis = arStrFastBtn[iType - 1];
                }
            }
            else
            {
                strDis = arStrFastBtn[iType - 1];
            }
        }

        return strDis;
    }

    public void OnClickQucikSetBtn1()
    {
        if (iCurChoose == 0)
        {
            return;
        }

        iCurChoose = 0;

        // Store the option as type = index + 1 (here 1, which on buttons 4 and 5 means none); the
        // face text is refreshed before the list colours.
        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn2()
    {
        if (iCurChoose == 1)
        {
            return;
        }

        iCurChoose = 1;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn3()
    {
        if (iCurChoose == 2)
        {
            return;
        }

        iCurChoose = 2;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn4()
    {
        if (iCurChoose == 3)
        {
            return;
        }

        iCurChoose = 3;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn5()
    {
        if (iCurChoose == 4)
        {
            return;
        }

        iCurChoose = 4;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn6()
    {
        if (iCurChoose == 5)
        {
            return;
        }

        iCurChoose = 5;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn7()
    {
        if (iCurChoose == 6)
        {
            return;
        }

        iCurChoose = 6;

        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn8()
    {
        if (iCurChoose == 7)
        {
            return;
        }

        iCurChoose = 7;

        // Option index 7 stores type 8, the 1.5 pot entry; the custom option is handled by
        // OnClickQucikSetBtn9 and stored only on confirm.
        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        ChangeCurFastBtnDis();

        ChangeCurQuickChoose();
    }

    public void OnClickQucikSetBtn9()
    {
        // Opens the percentage editor without changing the selection; the custom type is stored
        // only by OnClickSureCustomSet.
        if (iCurOpenCustomSet != 0)
        {
            goNotSelect.SetActive(false);
            goQuickSet.SetActive(false);
            goCustomSet.SetActive(true);

            InitCustomSetInfo();
        }
    }

    //设置文字颜色
    private void ChangeCurQuickChoose()
    {
        // Only colours change; texts and default markers set by RushQuickSet stay.
        for (int i = 0; i < arLables.Length; i++)
        {
            arLables[i].color = mNotChoose;

            if (iCurChoose == i)
            {
                arLables[i].color = Color.white;
            }
        }
    }

    // 更改文字显示
    private void ChangeCurFastBtnDis()
    {
        if (iCurOpenCustomSet == 1)
        {
            lbFastBtn1.text = GetLableDis(1, false);
        }
        else if (iCurOpenCustomSet == 2)
        {
            lbFastBtn2.text = GetLableDis(2, false);
        }
        else if (iCurOpenCustomSet == 3)
        {
            lbFastBtn3.text = GetLableDis(3, false);
        }
        else if (iCurOpenCustomSet == 4)
        {
            lbFastBtn4.text = GetLableDis(4, false);

            // For buttons 4 and 5 option 0 means none, so the Not object is shown.
            if (iCurChoose == 0)
            {
                goFastBtn4Get.SetActive(false);
                goFastBtn4Not.SetActive(true);
            }
            else
            {
                goFastBtn4Get.SetActive(true);
                goFastBtn4Not.SetActive(false);
            }
        }
        else if (iCurOpenCustomSet == 5)
        {
            lbFastBtn5.text = GetLableDis(5, false);

            if (iCurChoose == 0)
            {
                goFastBtn5Get.SetActive(false);
                goFastBtn5Not.SetActive(true);
            }
            else
            {
                goFastBtn5Get.SetActive(true);
                goFastBtn5Not.SetActive(false);
            }
        }
    }

    public void OnClickCancelCustomSet()
    {
        // Returns to the option list without storing anything; InitCustomSetInfo reloads the
        // stored value next time, dropping the unsaved edit.
        goNotSelect.SetActive(false);
        goQuickSet.SetActive(true);
        goCustomSet.SetActive(false);
    }

    public void OnClickSureCustomSet()
    {
        if (iCurOpenCustomSet == 0)
        {
            return;
        }

        OnClickCancelCustomSet();

        // Confirming selects the custom option, index 8, i.e. stored type 9.
        if (iCurChoose != 8)
        {
            iCurChoose = 8;
            ChangeCurQuickChoose();
        }

        // Type is stored before the value, and ChangeCurFastBtnDis runs last so GetLableDis reads
        // both; e.g. confirming 80 shows "80%" over the pot word.
        TableStyleMgr.Instance.ChangeFastBtnValue(iCurOpenCustomSet, iCurChoose + 1);

        //设置Value
        TableStyleMgr.Instance.ChangeCustomValue(iCurOpenCustomSet, iCustomSetValue);

        ChangeCurFastBtnDis();
    }

    private void InitCustomSetInfo()
    {
        iCustomSetValue = -1;
        // Each button loads its stored custom value; an unset one starts from the default 50.
        if (iCurOpenCustomSet == 1)
        {
            iCustomSetValue = TableStyleMgr.Instance.iFastBtn1Value;
        }
        else if (iCurOpenCustomSet == 2)
        {
            iCustomSetValue = TableStyleMgr.Instance.iFastBtn2Value;
        }
        else if (iCurOpenCustomSet == 3)
        {
            iCustomSetValue = TableStyleMgr.Instance.iFastBtn3Value;
        }
        else if (iCurOpenCustomSet == 4)
        {
            iCustomSetValue = TableStyleMgr.Instance.iFastBtn4Value;
        }
        else if (iCurOpenCustomSet == 5)
        {
            iCustomSetValue = TableStyleMgr.Instance.iFastBtn5Value;
        }

        if (iCustomSetValue == -1)
        {
            iCustomSetValue = 50;
        }

        ipSetPots.value = iCustomSetValue.ToString();

        // Position on the slider: e.g. 50 with bounds 10 and 200 gives 40 / 190 ≈ 0.21.
        float fDV = ((iCustomSetValue - iMinValue) * 1.0f) / (iMaxValue - iMinValue) * 1.0f;
        // A slider already there fires no change, so the next drag must not be skipped.
        bChangeSDValue = sdSetPots.value == fDV;
        sdSetPots.value = fDV;
    }

    public void OnIpValueChange()
    {
        int iDValue = -1;
        // Text that does not parse leaves 0, not -1, because int.TryParse zeroes its output on
        // failure; the clamp below then raises it to iMinValue and rewrites the field. Only a
        // literal -1 returns early.
        int.TryParse(ipSetPots.value, out iDValue);

        if (iDValue == -1)
        {
            return;
        }

        // Out-of-range input is clamped and written back, e.g. 250 becomes 200.
        if (iDValue < iMinValue)
        {
            iDValue = iMinValue;
            ipSetPots.value = iMinValue.ToString();
        }
        else if (iDValue > iMaxValue)
        {
            iDValue = iMaxValue;
            ipSetPots.value = iMaxValue.ToString();
        }

        // Unchanged value: skip so the slider is not moved.
        if (iCustomSetValue == iDValue)
        {
            return;
        }

        iCustomSetValue = iDValue;

        // The slider change this write triggers is skipped via the flag, so the typed number is
        // kept rather than recomputed from the truncating slider formula.
        bChangeSDValue = false;
        sdSetPots.value = ((iDValue - iMinValue) * 1.0f) / (iMaxValue - iMinValue) * 1.0f;
    }

    public void OnSliderValueChange()
    {
        if (!bChangeSDValue)
        {
            bChangeSDValue = true;

            return;
        }

        // Slider to percent truncates toward zero, e.g. 0.5 with bounds 10 and 200 gives 10 + 95 =
        // 105.
        int iDV = iMinValue + (int)(sdSetPots.value * (iMaxValue - iMinValue));

        // Unchanged: leave the input field alone.
        if (iCustomSetValue == iDV)
        {
            return;
        }

        iCustomSetValue = iDV;

        ipSetPots.value = iCustomSetValue.ToString();
    }
    #endregion

    public override void OnClose()
    {
        base.OnClose();
    }
}
