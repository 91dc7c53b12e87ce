using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Captures part of the screen as a JPG and hands the bytes to a callback at the end of the frame,
/// as a capture must wait until the frame is drawn.
/// </summary>
public static class ScreenShotUtility
{
	// 截取表格所在的区域，宽 fWidth，高为表格内容的高度
	public static void ScreenShotToBytes(UITable table, Action<byte[]> callback, float fWidth)
	{
		if (table == null)
		{
			return;
		}
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(table.transform);
		float fHeight = Mathf.Max(bounds.size.y, 1f);
		Rect rect = new Rect((Screen.width - fWidth) / 2f, (Screen.height - fHeight) / 2f, fWidth, fHeight);
		Capture(table, rect, callback);
	}

	// 以 go 为中心截取 fWidth x fHeight，fOffsetY 为中心的纵向偏移
	public static void ScreenShotToBytes1(GameObject go, Action<byte[]> callback, float fHeight, float fOffsetY, float fWidth)
	{
		if (go == null)
		{
			return;
		}
		Rect rect = new Rect((Screen.width - fWidth) / 2f, (Screen.height - fHeight) / 2f + fOffsetY, fWidth, fHeight);
		Capture(go.GetComponent<MonoBehaviour>(), rect, callback);
	}

	static void Capture(MonoBehaviour host, Rect rect, Action<byte[]> callback)
	{
		if (host != null && host.gameObject.activeInHierarchy)
		{
			host.StartCoroutine(crCapture(rect, callback));
			return;
		}
		// 没有可挂协程的对象时立即截取
		Finish(rect, callback);
	}

	static IEnumerator crCapture(Rect rect, Action<byte[]> callback)
	{
		yield return new WaitForEndOfFrame();
		Finish(rect, callback);
	}

	static void Finish(Rect rect, Action<byte[]> callback)
	{
		Texture2D tex = new Texture2D(Mathf.Max(1, (int)rect.width), Mathf.Max(1, (int)rect.height), TextureFormat.RGB24, false);
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToJPG();
		if (callback != null)
		{
			callback(bytes);
		}
	}
}
