using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Portrait pictures: the picked files, the uploads and the pictures known by icon id. There is no
/// image server: an upload is answered here with an icon id made from the picture's bytes, and the
/// picture is kept under that id (in memory and in Portrait/ of the persistent folder); an icon
/// never uploaded from this device has no picture.
/// </summary>
public class PortraitManager : Singleton<PortraitManager>
{
	// 一次上传
	private class Upload
	{
		public PortraitType type;
		public int iOwnerId;
		public byte[] data;
		public Action<PortraitType, int, int> callback;
	}

	private Dictionary<int, Upload> m_dicUpload = new Dictionary<int, Upload>();
	private Dictionary<int, byte[]> m_dicIcon = new Dictionary<int, byte[]>();
	private int m_iNextKey = 1;

	private static string PortraitFolder
	{
		get
		{
			string folder = UnityPlatformUtils.GetPersistPath() + "Portrait/";
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return folder;
		}
	}

	// 读取图片文件，没有时为 null
	public byte[] GetPortraitData(string strPath)
	{
		if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
		{
			return null;
		}
		return File.ReadAllBytes(strPath);
	}

	// 本地头像文件的路径
	public string GetPortraitFullPath(PortraitType type, int iOwnerId)
	{
		return PortraitFolder + type + "_" + iOwnerId + ".jpg";
	}

	/// <summary>
	/// Uploads a picture; callback(type, ownerId, iconId) gets its icon id, 0 when it failed.
	/// </summary>
	public void UploadPortrait(PortraitType type, int iOwnerId, byte[] data, Action<PortraitType, int, int> callback)
	{
		int key = m_iNextKey++;
		m_dicUpload[key] = new Upload { type = type, iOwnerId = iOwnerId, data = data, callback = callback };
		// 没有图片服务器：本地直接应答
		OnUploadPortraitData(key, data != null ? IconIdOf(data) : 0);
	}

	// 上传应答
	public void OnUploadPortraitData(int key, int iIconId)
	{
		Upload upload;
		if (!m_dicUpload.TryGetValue(key, out upload))
		{
			return;
		}
		m_dicUpload.Remove(key);
		if (iIconId != 0 && upload.data != null)
		{
			Keep(iIconId, upload.data);
		}
		if (upload.callback != null)
		{
			upload.callback(upload.type, upload.iOwnerId, iIconId);
		}
	}

	// 下载到的头像：记下并刷新显示它的头像组件
	public void OnAcceptPortraitData(int iIconId, byte[] data)
	{
		if (iIconId == 0 || data == null)
		{
			return;
		}
		Keep(iIconId, data);
		foreach (UIPortraitComponent portrait in UnityEngine.Object.FindObjectsOfType<UIPortraitComponent>())
		{
			portrait.OnIconData(iIconId, data);
		}
	}

	// 该头像的图片，没有时为 null
	public byte[] GetIconData(int iIconId)
	{
		byte[] data;
		if (m_dicIcon.TryGetValue(iIconId, out data))
		{
			return data;
		}
		string path = PortraitFolder + "icon_" + iIconId + ".jpg";
		if (File.Exists(path))
		{
			data = File.ReadAllBytes(path);
			m_dicIcon[iIconId] = data;
		}
		return data;
	}

	private void Keep(int iIconId, byte[] data)
	{
		m_dicIcon[iIconId] = data;
		File.WriteAllBytes(PortraitFolder + "icon_" + iIconId + ".jpg", data);
	}

	// 由图片内容得到的正整数 id
	private static int IconIdOf(byte[] data)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(data);
			int id = BitConverter.ToInt32(hash, 0) & 0x7fffffff;
			return id == 0 ? 1 : id;
		}
	}
}
