/*
 * Two-level city picker. Level 0 (the fields ending in 0) lists first-level areas, each as its own
 * item under "hot" and "other" section titles. Level 1 (Init) lists the subentries of ConfCity's
 * selected mother entry, three per row under section titles. Every created object is tracked in
 * listObj0 or listObj so Reset0 or Reset can destroy it before a rebuild.
 * ConfCity.Instance.CurLevel, which is shared with other code, decides whether btnBack returns to
 * level 0 or closes the form.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProtocol;

public class UICity : UIForm
{
    /// <summary>
    /// The clones created for level 1 and level 0 respectively; they are destroyed on each rebuild.
    /// </summary>
    public List<GameObject> listObj = new List<GameObject>();
    public List<GameObject> listObj0 = new List<GameObject>();
    public GameObject goDragPanel0;                 //定位
    public GameObject goDragPanel;                  //非定位

    public GameObject AreaObjectList;        //关联的List
    public GameObject AreaTitle;             //标题
    public GameObject AreaInfo;              //区域节点
    public GameObject CityInfo;              //内容
    public GameObject NoneInfo;             //空节点组
    public UIGrid AreaGrid;

    public GameObject AreaObjectList0;        //关联的List
    public GameObject AreaTitle0;             //标题
    public GameObject AreaInfo0;              //区域节点
    public GameObject NoneInfo0;             //空节点组
    public UIGrid AreaGrid0;

    public GameObject goCityPanel;        //动画需要GameObject


    /// <summary>
    /// All templates are hidden first so that only the clones appear.
    /// </summary>
    protected override void _OnShow()
    {

        if (goDragPanel0)
        {
            goDragPanel0.SetActive(false);
        }
        if (goDragPanel)
        {
            goDragPanel.SetActive(false);
        }

        if (AreaTitle0)
        {
            AreaTitle0.SetActive(false);
        }
        if (AreaInfo0)
        {
            AreaInfo0.SetActive(false);
        }

        if (AreaTitle)
        {
            AreaTitle.SetActive(false);
        }
        if (AreaInfo)
        {
            AreaInfo.SetActive(false);
        }
        if (CityInfo)
        {
            CityInfo.SetActive(false);
        }


        ConfCity.Instance.CurLevel = 0;
        Init0();

        base._OnShow();
    }
    public void Init0()
    {
        Reset0();
        // i counts every created row, both titles and items, for name prefixes and for
        // UpdateNoneObj. Example: types 1, 1, 2 give title 0, items 1 and 2, title 3 and item 4,
        // so i ends at 5.
        int i = 0;//自定义序号
        //画分隔标题
        bool hot = true;
        bool other = true;



        if (goDragPanel0)
        {
            goDragPanel0.SetActive(true);
        }
        if (goDragPanel)
        {
            goDragPanel.SetActive(true);
        }

        //首层，分为，热门区域， 其他区域
        Dictionary<int, CfgDef.CFG_City> dicCity = ConfCity.Instance.GetFirstList();
        if (dicCity == null)
            return;

        foreach (KeyValuePair<int, CfgDef.CFG_City> pair in dicCity)
        {
            // A title is drawn only before the first entry of type 1 and the first of type 2.
            if (hot && pair.Value.m_Type == 1)
            {
                hot = false;
                DrawHotTitle0(StringUtility.Localize(30000011, "热门区域"), i);
                i++;
            }
            else if (other && pair.Value.m_Type == 2)
            {
                other = false;
                DrawHotTitle0(StringUtility.Localize(30000012, "其他区域"), i);
                i++;
            }

            DrawAreaInfo0(i, pair.Value);
            i++;

        }
        GameObject framework = GameObject.Find("GameFramework");
        UIAnim anim = framework.GetComponent<UIAnim>();
        anim.UpdateNoneObj(i, AreaGrid0, NoneInfo0, 0);
        AreaGrid0.Reposition();

    }
    public void Init()
    {
        Reset();
        int i = 0;//自定义序号
        //画分隔标题
        bool hot = true;
        bool city = true;
        bool other = true;
        // cur is the number of free slots left in the current row.
        int cur = 0;


        if (goDragPanel0)
        {
            goDragPanel0.SetActive(true);
        }
        if (goDragPanel)
        {
            goDragPanel.SetActive(true);
        }

        //因为切换了 子菜单，需将Pane 滚动条恢复至0
        UIScrollView svPanel = goDragPanel.GetComponent<UIScrollView>();
        if (svPanel)
        {
            svPanel.verticalScrollBar.value = 0;
        }

        UnityEngine.GameObject goArea = null;
        Dictionary<int, CfgDef.CFG_City> dicCity = ConfCity.Instance.GetSecoudSubList(ConfCity.Instance.SelectMotherID);
        if (dicCity == null)
            return;

        foreach (KeyValuePair<int, CfgDef.CFG_City> pair in dicCity)
        {
            // Each section start (type 0 titled with the selected mother's name, type 1 or type 2)
            // draws a title, opens a new row and leaves two slots after the entry placed now.
            if (hot && pair.Value.m_Type == 0)
            {
                hot = false;
                DrawHotTitle(ConfCity.Instance.SelectMotherName, i);
                i++;
                goArea = DrawAreaInfo(i);
                i++;
                cur = 2;
            }
            else if (city && pair.Value.m_Type == 1)
            {
                city = false;
                DrawHotTitle(StringUtility.Localize(30000008, "热门城市"), i);
                i++;
                goArea = DrawAreaInfo(i);
                i++;
                cur = 2;
            }
            else if (other && pair.Value.m_Type == 2)
            {
                other = false;
                DrawHotTitle(StringUtility.Localize(30000009, "热门省份"), i);
                i++;
                goArea = DrawAreaInfo(i);
                i++;
                cur = 2;
            }
            else if (cur == 0)
            {
                cur = 2;
                goArea = DrawAreaInfo(i);
                i++;
            }
            else
            {
                cur--;
            }

            // Each entry is cloned into the current row.
            GameObject cityItem = GameObject.Instantiate(CityInfo);
            cityItem.transform.parent = goArea.transform;
            cityItem.transform.localPosition = Vector3.zero;
            cityItem.transform.localRotation = Quaternion.identity;
            cityItem.transform.localScale = Vector3.one;
            cityItem.SetActive(true);

            Area area = cityItem.GetComponent<Area>();
            if (area)
            {
                area.mName.text = pair.Value.m_Name;
                area.m_City = pair.Value;
            }
        }
        GameObject framework = GameObject.Find("GameFramework");
        UIAnim anim = framework.GetComponent<UIAnim>();
        anim.UpdateNoneObj(i,AreaGrid,NoneInfo,0);
        AreaGrid.Reposition();
    }
    public void Reset0()
    {
        foreach (GameObject go in listObj0)
        {
            // Destroy takes effect only after the current frame's update, so the objects are
            // deactivated first to hide them at once.
            go.SetActive(false);
            Destroy(go);
        }
        listObj0.Clear();
    }
    public void Reset()
    {
        foreach (GameObject go in listObj)
        {
            go.SetActive(false);
            Destroy(go); 
        }
        listObj.Clear();
    }
    public void DrawHotTitle0( string HotName, int i)
    {
        GameObject title = GameObject.Instantiate(AreaTitle0);
        title.name = string.Format("{0:D4}", i) + title.name;
        title.transform.parent = AreaObjectList0.transform;
        title.transform.localPosition = Vector3.zero;
        title.transform.localRotation = Quaternion.identity;
        title.transform.localScale = Vector3.one;
        title.SetActive(true);

        // A missing Label child is tolerated.
        Transform t = title.gameObject.transform.FindChild("Label");
        if (t)
        {
            UILabel lb = t.GetComponent<UILabel>();
            lb.text = HotName;
        }

        listObj0.Add(title);

    }
    public void DrawHotTitle(string HotName, int i)
    {
        GameObject title = GameObject.Instantiate(AreaTitle);
        title.name = string.Format("{0:D4}", i) + title.name;
        title.transform.parent = AreaObjectList.transform;
        title.transform.localPosition = Vector3.zero;
        title.transform.localRotation = Quaternion.identity;
        title.transform.localScale = Vector3.one;
        title.SetActive(true);

        Transform t = title.gameObject.transform.FindChild("Label");
        if (t)
        {
            UILabel lb = t.GetComponent<UILabel>();
            lb.text = HotName;
        }

        listObj.Add(title);

    }

    /// <summary>
    /// The Area component is filled before activation so the item is complete when it appears.
    /// </summary>
    public GameObject DrawAreaInfo0(int i, CfgDef.CFG_City cCity)
    {
        GameObject areaItem = GameObject.Instantiate(AreaInfo0);
        areaItem.name = string.Format("{0:D4}", i) + areaItem.name;
        areaItem.transform.parent = AreaObjectList0.transform;
        areaItem.transform.localPosition = Vector3.zero;
        areaItem.transform.localRotation = Quaternion.identity;
        areaItem.transform.localScale = Vector3.one;
        Area area = areaItem.GetComponent<Area>();
        if (area)
        {
            area.mName.text = cCity.m_Name;
            area.m_City = cCity;
        }
        areaItem.SetActive(true);

        listObj0.Add(areaItem);
        return areaItem;
    }
    /// <summary>
    /// Returns an empty row that Init fills with up to three city entries.
    /// </summary>
    public GameObject DrawAreaInfo(int i)
    {
        GameObject row = GameObject.Instantiate(AreaInfo);
        row.name = string.Format("{0:D4}", i) + row.name;
        row.transform.parent = AreaObjectList.transform;
        row.transform.localPosition = Vector3.zero;
        row.transform.localRotation = Quaternion.identity;
        row.transform.localScale = Vector3.one;
        row.SetActive(true);


        listObj.Add(row);
        return row;
    }



    protected override void _OnHide()
    {
        base._OnHide();
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    #region 消息函数
    public void btnBack()
    {
        if (UIFormManager.IsActive<UIMessageBox>() ||
            UIWaitBlock.IsShowed())
        {
            return;
        }
        // From level 1, back returns to level 0 and rebuilds it instead of closing.
        if (ConfCity.Instance.CurLevel == 1)
        {
            ConfCity.Instance.CurLevel = 0;
            if (goCityPanel)
            {
                Animation amt = goCityPanel.GetComponent<Animation>();
                if (amt)
                {
                    amt.Play("Anim_ClubJoin1");
                }
            }
            Init0();
        }
        else
        {
            OnClose();
        }
    }

    void Update()
    {
        // Polled every frame. The gesture flag is cleared so that one gesture triggers one back
        // step.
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
    #endregion
}
