/*
 * Shows a full-screen capture overlay through one static instance. ShowUI loads the prefab if
 * needed and starts the capture coroutine, which plays an out animation; the object is then
 * destroyed either by that animation's end callback or by a one-second timer started in Start,
 * whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class UICaptureScreenshot : MonoBehaviour
{
    static UICaptureScreenshot Instance;

    public UITexture texCaptureScreenshot;
    // The capture ReadPixels made, destroyed with the overlay.
    Texture2D screenShot;

    void Start()
    {
        // A fallback self-destruct in case OnOutAnimationEnd is never called.
        Invoke("DesotrySelf", 1.0f);
    }

    public static void ShowUI()
    {
        _MakeSureUIExist();

        if (null != Instance)
        {
            Instance.gameObject.SetActive(true);
            Instance.CaptureScreenshot(new Rect(0, 0, Screen.width, Screen.height));
        }
    }

    public void OnOutAnimationEnd()
    {
        DesotrySelf();
    }

    public void DesotrySelf()
    {
        // The early return stops teardown when the static instance was never set.
        if (null == Instance)
        {
            return;
        }

        gameObject.SetActive(false);
        Destroy(screenShot);
        Destroy(gameObject);
    }

    static void _MakeSureUIExist()
    {
        if (null == Instance)
        {
            GameObject goUi = UIFormRes.GetUIForm("UICaptureScreenshot", "Prefab/UICaptureScreenshot", "Anchor_Center_Up");
            if (null != goUi)
            {
                Instance = goUi.GetComponent<UICaptureScreenshot>();
            }
        }
    }

    public void CaptureScreenshot(Rect rect)
    {
        Instance.StartCoroutine(Instance.ReadPixels(rect));
    }

    IEnumerator ReadPixels(Rect rect)
    {
        // In Unity, ReadPixels must wait until rendering for the frame is done, or it reads an
        // incomplete buffer.
        yield return new WaitForEndOfFrame();

        screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        // Apply uploads the read pixels so the UITexture can draw them.
        screenShot.Apply();

        if (Instance.texCaptureScreenshot)
        {
            Instance.texCaptureScreenshot.mainTexture = screenShot;
        }

        Instance.GetComponent<Animation>().Play("UIRollInR_Out");
    }

    public static bool IsShowed()
    {
        bool bShow = false;
        if (null != Instance)
        {
            bShow = Instance.gameObject.activeInHierarchy;
        }
        return bShow;
    }
}
