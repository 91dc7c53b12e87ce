/*
 * Plays a frame animation on the attached UISprite by setting its spriteName to NamePrefix plus an
 * index, stepping from iStart to iEnd through a repeating ChangeFrame call at Framerate ticks per
 * second. Play also sets an optional per-tick scale change and an optional move toward v3EndPos
 * driven by MoveSelf. Once the last pass ends, Stop cancels both repeats and destroys this object
 * and GoDestoty. AutoPlay starts playback from OnEnable.
 */
using UnityEngine;

public class PokerAction : MonoBehaviour
{
    /// <summary>
    /// Number of passes through the frame range; zero or less repeats until stopped.
    /// </summary>
    public int Times = 1;
    public int Framerate = 10;
    private int iAniIndex = 1;
    private int iAniAmount = 1;
    private int iCrrentTimes = 1;
    private float fInterval = 0.1f;
    private UISprite spTexture = null;
    public int iStart = 1;
    /// <summary>
    /// -1 means up to the atlas's last sprite; Play overwrites this field with the clamped value,
    /// so a later Play keeps that end.
    /// </summary>
    public int iEnd = -1;
    private bool bPlaying = false;
    public float fStartScale = 1f;
    public float fEndScale = 1f;
    private float fXchange = 0f;
    private float fYchange = 0f;
    public string NamePrefix = string.Empty;
    /// <summary>
    /// Delay in seconds before the first frame; when positive the sprite stays hidden (alpha 0)
    /// until the first tick shows it.
    /// </summary>
    public float fStart = 0f;
    private bool bMove = false;
    public Vector3 v3EndPos = Vector3.zero;
    private float MoveSpeed = 5f;
    public GameObject GoDestoty = null;
    public bool AutoPlay = false;

    public void OnEnable()
    {
        if (AutoPlay)
            Play();
    }

    public void OnDisable()
    {
        Stop();
    }

    public void Play(bool bmove = false)
    {
        bMove = bmove;
        spTexture = gameObject.GetComponent<UISprite>();
        if (spTexture != null && spTexture.atlas != null)
        {
            iAniIndex = iStart;
            iCrrentTimes = 1;
            fInterval = 1.0f / Mathf.Max(1, Framerate);
            iAniAmount = spTexture.atlas.spriteList.Count;
            spTexture.MakePixelPerfect();
            if (iEnd == -1)
                iEnd = iAniAmount;

            if (iEnd > iAniAmount)
                iEnd = iAniAmount;

            fXchange = 0f;
            fYchange = 0f;
            if (fStartScale > 0 && fEndScale > 0)
            {
                gameObject.transform.localScale = new Vector3(fStartScale, fStartScale, 1);
                if (fStartScale != fEndScale)
                {
                    int iAmount = iEnd - iStart;
                    float fTime = (iAmount + 1) * 1.0f / Framerate;
                    // Scale step added on each tick, e.g. iStart 1, iEnd 10, Framerate 10, scale
                    // 0.5 to 1.5: fTime is 1 s and the step is 1.0 / 1 / 10 = 0.1.
                    fYchange = fXchange = ((fEndScale - fStartScale) / fTime) / Mathf.Max(1, Framerate);
                }
            }
            float fTimeInterval = fInterval;
            if (fStart > 0)
            {
                spTexture.alpha = 0;
                fTimeInterval = fStart;
            }
            bPlaying = (iAniAmount > 0);
            if (!bPlaying)
                Stop();
            else
            {
                InvokeRepeating("ChangeFrame", fTimeInterval, fInterval);     // 不断调用改变函数
                if (bmove && iEnd > iStart)
                {
                    int iAmount = iEnd - iStart;
                    float fTime = iAmount * 1.0f / Framerate;
                    float fDistance = Vector3.Distance(gameObject.transform.localPosition, v3EndPos);
                    // The distance is split into per-update steps at the frame rate.
                    int iRate = FunctionUtility.GetFrameRate();
                    // Units moved per MoveSelf call, e.g. 100 units over 9 frames at Framerate 10
                    // takes 0.9 s, and at 30 updates per second the step is about 3.7.
                    MoveSpeed = (fDistance / fTime) / iRate;
                    // Cancelling first keeps a repeated Play from stacking a second MoveSelf
                    // repeat.
                    CancelInvoke("MoveSelf");
                    InvokeRepeating("MoveSelf", fTimeInterval, 1.0f / iRate);
                }
            }
        }
        else Stop();
    }

    public void Stop()
    {
        if (!bPlaying)
            return;
        CancelInvoke("ChangeFrame");
        CancelInvoke("MoveSelf");
        // bPlaying is cleared before SetActive(false), so the OnDisable this triggers finds it
        // false and Stop does not run twice.
        bPlaying = false;

        if (GoDestoty != null)
        {
            GoDestoty.SetActive(false);
            Destroy(GoDestoty);
        }

        spTexture = null;
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public bool IsPlaying()
    {
        return bPlaying;
    }

    private void ChangeFrame()
    {
        if (!bPlaying || spTexture == null)
            return;

        if (iAniIndex >= iEnd)
        {
            // iCrrentTimes counts the pass just finished, starting at 1, so Times 3 wraps twice
            // and stops at the end of the third pass.
            if (Times <= 0 || iCrrentTimes < Times)
            {
                iAniIndex = iStart;
                iCrrentTimes++;
                if (fStartScale > 0 && fEndScale > 0)
                    gameObject.transform.localScale = new Vector3(fStartScale, fStartScale, 1);
            }
            else
            {
                Stop();
            }
        }
        else
            iAniIndex++;

        if (bPlaying)
        {
            spTexture.spriteName = NamePrefix + iAniIndex.ToString();
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + fXchange, gameObject.transform.localScale.y + fYchange, gameObject.transform.localScale.z);
            spTexture.alpha = 1;
        }

    }

    private void MoveSelf()
    {
        // Vector3.MoveTowards never overshoots, so the target is reached and the repeat cancelled.
        if (gameObject.transform.localPosition == v3EndPos)
        {
            CancelInvoke("MoveSelf");
            return;
        }
        gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, v3EndPos, MoveSpeed);
    }
}
