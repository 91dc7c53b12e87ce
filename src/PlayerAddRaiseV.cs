/*
 * Implements a raise control where the player presses the raise button and drags the pointer
 * upward to pick an amount, which is submitted on release. OnPressBtnRaise records the starting
 * pointer height and opens the goAddGold panel. While the press lasts, Update maps the drag
 * distance onto the slider and refreshes the labels. OnReleaseBtnRaise closes the panel and
 * confirms the raise only if the drag produced a positive amount. ShowCtrlGroup resets the drag
 * state and sets the check/call label.
 */
using UnityEngine;

using CC;

public class PlayerAddRaiseV : BasePlayerControl
{
    public UILabel lbRaiseNum;
    public UISprite spRaiseNum;
    public GameObject goFastBtnGroup;


    private bool m_bPressed = false;
    private float m_fStartPosY;
    /// <summary>
    /// Upward drag distance in pixels. It is reset in ShowCtrlGroup so a stale drag cannot confirm
    /// a raise on release.
    /// </summary>
    private float m_fSize = 0;

    private float m_fSliderHeight;

    public void ShowFastBtn(bool b)
    {
        goFastBtnGroup.SetActive(b);
    }

    public void ShowCtrlGroup(bool isLimitRaise)
    {
        bool isShow = true;
        ShowCtrlGroup(out isShow, isLimitRaise, false);
        {
            // Amount still needed to call: m_HeightBlind minus what the player has already put in.
            // Zero or less means there is nothing to call, so the button reads as a check.
            int iCheckOrCallNum = Singleton<RoomMgr>.Instance.m_HeightBlind - AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);


            if (iCheckOrCallNum <= 0)
            {
                lbCheckOrCall.text = StringUtility.Localize(21000026, "看牌\n");
            }
            else
            {
                // Chips left after calling, equal to remaining minus the call amount. Example: 500
                // remaining, m_HeightBlind 200, 50 already in gives a call of 150 and 350 left, so
                // the call label shows 150.
                int iLeftAfterCall =  AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) - Singleton<RoomMgr>.Instance.m_HeightBlind + AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
                if (iLeftAfterCall > 0)
                {
                    lbCheckOrCall.text = StringUtility.Localize(21000027, "跟注\n") + StringUtility.ToCurrency(iCheckOrCallNum);
                }
                else
                {
                    lbCheckOrCall.text = StringUtility.Localize(21000028, "All In\n");
                }
            }

        }

        ShowFastBtn(isShow);
        m_bPressed = false;
        m_fSize = 0;
    }

    public override void ShowCheckGroup()
    {
        base.ShowCheckGroup();

        ShowFastBtn(false);
        goAduoCheckAny.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!goAddGold.activeInHierarchy)
        {
            return;
        }

        if (m_bPressed)
        {
            // The full slider range is a quarter of the screen height, using integer division: a
            // 1080-pixel screen gives 270.
            m_fSliderHeight = Screen.height / 4;

            m_fSize = Input.mousePosition.y - m_fStartPosY;

            if (m_fSize < 0)
            {
                m_fSize = 0;
            }

            // The fraction is clamped to 0..1. Example: a 135-pixel drag on a 270-pixel range
            // gives 0.5.
            float fpress = m_fSize / m_fSliderHeight;

            if (fpress > 1)
            {
                fpress = 1;
            }

            sdSelectRaiseNum.value = fpress;

            CountRasieNum(fpress, true);

            UpdateRaiseNumLabel();
            lbRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
            // Keeps the floating label on the sprite's x and y while keeping the label's own z.
            lbRaiseNum.transform.localPosition = new Vector3(spRaiseNum.transform.localPosition.x, spRaiseNum.transform.localPosition.y, lbRaiseNum.transform.localPosition.z);

            if (fpress >= 1)
            {
                lbAddRaiseNum.text = string.Empty;

                int iCurPlayerRaise = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
                if (mAddRaiseNum >= AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) + iCurPlayerRaise)
                {
                    lbRaiseNum.text = StringUtility.Localize(20000028, "All-in");
                }
            }
        }
    }

    public override void OnClickBtnRaise()
    {
        // A click only acts in all-in mode, where it sends all remaining chips. Normal raises go
        // through press and release instead.
        if (isBtnAddIsAllIn)
        {
            SendMessage(GameProtocol.OperType.AddRaise, AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid));
            return;
        }
    }

    public void OnPressBtnRaise()
    {
        if (isBtnAddIsAllIn)
        {
            return;
        }

        m_bPressed = true;
        ShowFastBtn(false);
        goAddGold.SetActive(true);
        UpdateSliderCount();

        m_fStartPosY = Input.mousePosition.y;
    }

    public void OnReleaseBtnRaise()
    {
        if (isBtnAddIsAllIn)
        {
            return;
        }

        m_bPressed = false;
        ShowFastBtn(true);
        goAddGold.SetActive(false);
        // A tap without upward movement, or one that yields a zero amount, closes the panel
        // without raising.
        if (m_fSize > 0 && mAddRaiseNum > 0)
        {
            OnClickSureAddRaise();
        }
    }

    public override void UpdateRaiseNumLabel()
    {
        int iCurPlayerRaise = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
        lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
        // The raise-to amount counts as all-in once it reaches the remaining chips plus what the
        // player has already put in.
        if (mAddRaiseNum >= AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) + iCurPlayerRaise)
        {
            lbAddTo.text = StringUtility.Localize(20000028, "All-in");
            lbAddRaiseNum.text = string.Empty;
        }
        else
        {
            lbAddTo.text = StringUtility.Localize(10000060, "加注到");
        }
    }
}
