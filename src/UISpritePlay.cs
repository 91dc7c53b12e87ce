/*
 * Frame animation that sets a UISprite's name to NamePrefix plus 1, 2 and upward until it reaches
 * the atlas sprite count, driven by InvokeRepeating at Framerate. It plays Times rounds, or
 * endlessly when Times is 0 or less. Stop cancels the timer, destroys the objects in lstDestoty,
 * deactivates this object and, if isDestory is set, destroys it. PlayAndMove also stores an object
 * to move, so Stop first runs MoveGameobject, which moves and scales that object toward its end
 * point, destroys it and calls Stop again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 帧动画组件，图片名必须sprite_prex+1开始递增
public class UISpritePlay : MonoBehaviour
{
    public bool AutoPlay = false;
    public bool isDestory = false;
    //播放次数
    public int   Times = 1;
    //播放速率
    public int Framerate = 10;
    //播放连接前缀
    public string NamePrefix = "";
    //当前播放帧数
    int iAniIndex = 1;
    //播放总帧数，从1 开始
    int iAniAmount = 1;
    //播放次数索引
    int iCrrentTimes = 1;
    //是否在播放
    bool bPlaying = false;
    //动画的间隔
    float fInterval = 0.1f;
    //播放动画UI
    UISprite spTexture;
    //播放动画的物体
    public List<GameObject> lstDestoty = new List<GameObject>();
    //移动的对象
    GameObject mgoMove = null;

    //结束时的位置
    Vector3 mendpos;
    //移动时间
    float fMoveTime = 0f;
    //缩放到目标值
    Vector3 mFScale = Vector3.one;

    bool isPixelPerfect = true;
    public void Start()
    {
        if (AutoPlay)
        {
            Play();
        }
    }
    /// <summary>
    /// With AutoPlay set, both OnEnable and Start call Play on the first activation.
    /// </summary>
    public void OnEnable()
    {
        if(AutoPlay)
        {
            Play();
        }
    }


    /// <summary>
    /// Disabling the object stops the animation; because the object is then inactive, Stop cleans
    /// up at once instead of starting a coroutine.
    /// </summary>
    public void OnDisable()
    {
        Stop();
    }

    //调用动画
    public void Play(bool isPixelPerfect = true)
    {
        spTexture = gameObject.GetComponent<UISprite>();
        if (spTexture != null && spTexture.atlas != null)
        {
            iAniIndex = 1;
            iCrrentTimes = 1;
            // A Framerate below 1 counts as 1; a rate of 10 gives ticks every 0.1 seconds.
            fInterval = 1.0f / Mathf.Max(1, Framerate);
            iAniAmount = spTexture.atlas.spriteList.Count;
            // The frame count is the number of sprites in the whole atlas; with none, nothing
            // plays and the sprite is released.
            bPlaying = iAniAmount > 0;
            this.isPixelPerfect = isPixelPerfect;
            //列表有问题，动画就不进行了
            if (!bPlaying)
            {
                spTexture = null;
                return;
            }

            // OnEnable and Start both play on the first activation: one ChangeFrame runs at a time.
            CancelInvoke("ChangeFrame");
            InvokeRepeating("ChangeFrame", fInterval, fInterval);
        }
    }

    //停止播放
    public void Stop()
    {
        // Once bPlaying is false, further calls return here.
        if (!bPlaying)
        {
            return;
        }
       
        CancelInvoke("ChangeFrame");

        // With a move target set on an active object, clean-up is left to MoveGameobject, which
        // calls Stop again after clearing mgoMove. An inactive one runs no coroutine, so it cleans
        // up here and destroys mgoMove.
        if(mgoMove != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(MoveGameobject());
            return;
        }

        // Cleared before SetActive(false) below, so the OnDisable call it triggers returns early
        // from Stop.
        bPlaying = false;
        if (lstDestoty != null)
        {
            foreach (GameObject goDestory in lstDestoty)
            {
                if (goDestory != null)
                {
                    goDestory.SetActive(false);
                    Object.Destroy(goDestory);
                }
            }
        }

        if (mgoMove != null)
        {
            Object.Destroy(mgoMove);
            mgoMove = null;
        }

        spTexture = null;
        gameObject.SetActive(false);

        if (isDestory && gameObject != null)
        {
            gameObject.SetActive(false);
            Object.Destroy(gameObject);
        }
    }

    public bool IsPlaying()
    {
        return bPlaying;
    }

    //每frame时间循环刷新播放
    void ChangeFrame()
    {
        if (!bPlaying || spTexture == null)
        {
            return;
        }

        // With 4 sprites and Times 2, the names shown are 2, 3, 4, 1, 2, 3, 4, and the next tick
        // stops the animation.
        if (iAniIndex >= iAniAmount)
        {
            if (Times > 0 && iCrrentTimes >= Times)
            {
                Stop();
            }
            else
            {
                iAniIndex = 1;
                iCrrentTimes++;
            }
        }
        else
        {
            iAniIndex++;
        }

        // Stop may have run during this tick, in which case the name is left unchanged.
        if (bPlaying)
        {
            spTexture.spriteName = NamePrefix + iAniIndex.ToString();
            if(isPixelPerfect)
            {
                spTexture.MakePixelPerfect();
            }
        }
    }

    //动画播放到指定时间后结束(使用不能run)
    void OnTimeOut()
    {
        Stop();
    }

    /// <summary>
    /// 设置播放和移动物体
    /// </summary>
    /// <param name="endpos"></param>
    public void PlayAndMove(GameObject goMove, Vector3 endpos, float ftime,Vector3 fScale)
    {
        //横幅射出播放上
        mgoMove = goMove;

        //设置移动参数
        mendpos = endpos;
        fMoveTime = ftime;
        mFScale = fScale;


        // Plays without pixel-perfect resizing.
        Play(false);
    }

    //动画结束移动物体
    IEnumerator MoveGameobject()
    {
        //定制终止时间
        float AniEndTime = 2.0f * fMoveTime + Time.realtimeSinceStartup;

        //移动之间的距离
        float tDistance1 = Vector3.Distance(mgoMove.transform.localPosition, mendpos);
        int iRate = FunctionUtility.GetFrameRate();
        // Distance per step: 300 units over 0.5 seconds at 30 frames per second gives 20 per step,
        // and each step waits 1/30 of a second.
        float MoveSpeed1 = tDistance1 / fMoveTime / iRate;

        //终止的Scale值
        Vector3 oldScale = mgoMove.transform.localScale;
        float xChangeScale = 0f;
        float yChangeScale = 0f;
        //查看Scale是否相同，如果不同则进行变化
        if (mFScale != oldScale)
        {
            // Only x and y are scaled, by equal steps per frame toward the target scale.
            xChangeScale = (mFScale.x - oldScale.x) / fMoveTime / iRate;
            yChangeScale = (mFScale.y - oldScale.y) / fMoveTime / iRate;
        }


        //如果物体存在，继续计算直线路径，然后使用移动，若提前到达，则退出
        while(AniEndTime - Time.realtimeSinceStartup > 0)
        {
            //直线运动到目标位置
            if (mgoMove.transform.localPosition != mendpos)
            {
                // The loop ends when the object reaches the end point or the deadline passes.
                mgoMove.transform.localPosition = Vector3.MoveTowards(mgoMove.transform.localPosition, mendpos, MoveSpeed1);
                mgoMove.transform.localScale = new Vector3(mgoMove.transform.localScale.x + xChangeScale, mgoMove.transform.localScale.y + yChangeScale, mgoMove.transform.localScale.z);
            }
            else
            {
                break;
            }

            yield return new WaitForSeconds(1.0f / iRate);
        }

        //0.1秒后销毁UI
        yield return new WaitForSeconds(0.1f);

        //物体销毁
        if (mgoMove != null)
        {
            Object.Destroy(mgoMove);
            mgoMove = null;
        }
        // With mgoMove cleared and bPlaying still true, this Stop call takes the full cleanup
        // path.
        Stop();


        yield break;
    }
}
#endregion
