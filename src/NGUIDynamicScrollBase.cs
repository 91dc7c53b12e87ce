using UnityEngine;

/// <summary>
/// A long list drawn with a few recycled rows: at most one screen of rows (plus one) made from
/// prefab under grid, as many as there are data (m_cellList holds only filled rows); as panel
/// scrolls, BaseUpdate moves them and ResetItemData fills each with the data at its index.
/// Setting DataListCount gives the list its length and refills it.
/// </summary>
public abstract class NGUIDynamicScrollBase : MonoBehaviour
{
	public GameObject prefab;		// 行模板
	public UIGrid grid;				// 行的父节点
	public UIPanel panel;			// 裁剪面板，拖动时移动
	public int cellHeight = 100;	// 行高

	protected GameObject[] m_cellList;		// 复用的行，null 时由 BaseOnEnable 重建
	protected int m_maxLine;				// 一屏的行数加一
	protected int ListNoneNoneHeight;		// 列表末尾"无"占位的高度（真机上计入拖动范围）

	private int m_iDataCount;
	private int m_iFirstIndex;

	// 数据条数：设了就从头重填
	protected int DataListCount
	{
		get { return m_iDataCount; }
		set
		{
			m_iDataCount = value;
			m_iFirstIndex = FirstIndex();
			Refill();
		}
	}

	protected abstract void ResetItemData(GameObject go, int index);

	protected void BaseOnEnable()
	{
		m_maxLine = Mathf.CeilToInt(panel.finalClipRegion.w / cellHeight) + 1;
		m_cellList = new GameObject[0];	// 行随数据条数由 Refill 增减
		prefab.SetActive(false);	// 模板本身不显示
		m_iFirstIndex = 0;
	}

	protected void BaseUpdate()
	{
		if (m_cellList == null)
		{
			return;
		}
		int first = FirstIndex();
		if (first != m_iFirstIndex)
		{
			m_iFirstIndex = first;
			Refill();
		}
	}

	// 面板往上拖了几行
	private int FirstIndex()
	{
		if (panel == null)
		{
			return 0;
		}
		int first = (int)(panel.transform.localPosition.y / cellHeight);
		return Mathf.Clamp(first, 0, Mathf.Max(0, m_iDataCount - m_maxLine));
	}

	private void Refill()
	{
		if (m_cellList == null)
		{
			return;
		}
		// 行数跟数据走：多的删掉，不够一屏时补上
		int rows = Mathf.Min(m_maxLine, m_iDataCount);
		for (int i = rows; i < m_cellList.Length; i++)
		{
			Destroy(m_cellList[i]);
		}
		int made = m_cellList.Length;
		System.Array.Resize(ref m_cellList, rows);
		for (int i = made; i < rows; i++)
		{
			m_cellList[i] = NGUITools.AddChild(grid.gameObject, prefab);
		}
		for (int i = 0; i < m_cellList.Length; i++)
		{
			GameObject go = m_cellList[i];
			int index = m_iFirstIndex + i;
			go.SetActive(true);
			go.transform.localPosition = new Vector3(0f, -index * cellHeight, 0f);
			ResetItemData(go, index);
		}
	}
}
