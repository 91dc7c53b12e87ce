/*
 * Spawns the effect prefab named by sEffectPath as a child of this object, then drives its
 * EfObject each frame with EffectUpdate and deactivates it once IsEnded reports true. PlayEffect
 * creates the instance on first use and reactivates and restarts it later; ClearEffect destroys it
 * so the next PlayEffect spawns anew.
 */
using UnityEngine;

[AddComponentMenu("GameUI/UIEffectObjSpawn")]
public class UIEffectObjSpawn : MonoBehaviour
{
    // 用于生成GameObject的prefab名称
    public string sEffectPath;
    private EfObject mEfObj = null;
    public bool bAutoStartEffect = true;

    void Start()
    {
        // The prefab is requested here whether or not the effect auto-starts; the result is
        // discarded and _SpawnEffect requests it again.
        EffectResourceMgr.Instance().GetEffectPrefab(sEffectPath, EPreloadType.NONE);
        if (bAutoStartEffect && !string.IsNullOrEmpty(sEffectPath))
        {
            PlayEffect();
        }
    }

    public void ClearEffect()
    {
        if (mEfObj)
        {
            Destroy(mEfObj.gameObject);
            mEfObj = null;
        }
    }


    public bool IsPlaying
    {
        get
        {
            if (mEfObj == null)
            {
                return false;
            }
            return mEfObj.gameObject.activeSelf;
        }
    }

    public void PlayEffect()
    {
        if (mEfObj == null)
        {
            _SpawnEffect();
        }
        if (mEfObj)
        {
            mEfObj.gameObject.SetActive(true);
            mEfObj.EffectStart();
        }
    }

    void _SpawnEffect()
    {
        if (string.IsNullOrEmpty(sEffectPath))
        {
            return;
        }
        GameObject prefab = EffectResourceMgr.Instance().GetEffectPrefab(sEffectPath, EPreloadType.NONE);

        if (prefab != null)
        {
            GameObject newObj = GameObject.Instantiate(prefab);
            if (newObj != null)
            {
                newObj.name = sEffectPath;
                newObj.transform.parent = transform;
                newObj.transform.localPosition = Vector3.zero;
                // The copy takes this object's layer across its whole hierarchy.
                GameUtils.SetLayerRecursive(newObj.transform, gameObject.layer);

                // Stays null when the prefab has no EfObject, and PlayEffect then does nothing.
                mEfObj = newObj.GetComponent<EfObject>();
            }
        }
    }
    
    void Update()
    {
        if (mEfObj == null || !mEfObj.gameObject.activeInHierarchy)
        {
            return;
        }
        mEfObj.EffectUpdate(Time.deltaTime);

        if (mEfObj.IsEnded())
        {
            mEfObj.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
    }
}
