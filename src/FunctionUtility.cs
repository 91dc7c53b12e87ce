using System.Collections.Generic;
using UnityEngine;

public static class FunctionUtility
{
	// 是否向网页工具请求（版本、审核、公告）：配置了网页工具地址才请求
	public static bool IsBreakWWW()
	{
		return !string.IsNullOrEmpty(TagDef.WebUrl);
	}

	// 每秒帧数：targetFrameRate 为 -1（默认）或 0 时由平台决定，手机上是 30
	public static int GetFrameRate()
	{
		return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
	}

	/// <summary>
	/// Places goNone (the "no more" filler) as the cell after the list's last shown row and shows it.
	/// The rows counted are the live, active ones of lstItems, or iCount when there is no list.
	/// </summary>
	public static void PathPanel(int iCount, UIGrid grid, GameObject goNone, List<GameObject> lstItems)
	{
		if (goNone == null)
		{
			return;
		}
		int iRows = iCount;
		if (lstItems != null)
		{
			iRows = 0;
			foreach (GameObject go in lstItems)
			{
				if (go != null && go.activeSelf)
				{
					iRows++;
				}
			}
		}
		goNone.SetActive(true);
		if (grid == null)
		{
			return;
		}
		// 网格向下排列，第 iRows 格就在最后一行下面
		Vector3 offset = new Vector3(0f, -grid.cellHeight * iRows, 0f);
		if (goNone.transform.parent == grid.transform)
		{
			goNone.transform.localPosition = offset;
		}
		else
		{
			goNone.transform.localPosition = grid.transform.localPosition + offset;
		}
	}
}
