using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The native picture picker. The device stood in for has one picture in its gallery, a blank one:
/// a pick saves it at the asked size and answers with its path; a pick the user cancels (Cancel set)
/// answers an empty path.
/// </summary>
public class NativeTools
{
	private static NativeTools s_Tools = new NativeTools();

	public static NativeTools GetTools()
	{
		return s_Tools;
	}

	// 用户在相册里取消选图
	public bool Cancel;

	// 从相册选一张图，缩放到 iWidth x iHeight，回调图片路径（取消时为空）
	public void GetPicture(int iWidth, int iHeight, Action<string> callback)
	{
		Texture2D tex = new Texture2D(iWidth, iHeight, TextureFormat.RGB24, false);
		string path = UnityPlatformUtils.GetPersistPath() + "picked_picture.jpg";
		File.WriteAllBytes(path, tex.EncodeToJPG());
		if (callback != null)
		{
			callback(Cancel ? string.Empty : path);
		}
	}
}
