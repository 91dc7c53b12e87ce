using UnityEngine;

/// <summary>
/// A portrait picture: the default picture, a picture known by icon id (PortraitManager), or the
/// bytes of a picture just picked (Bytes, shown with SetPortrait(id, false)).
/// </summary>
public class UIPortraitComponent : MonoBehaviour
{
	public UITexture texPortrait;

	// 本地选取的图片
	public byte[] Bytes;

	// 正在等待的头像 id，0 为不等
	private int m_iWaitIcon = 0;

	// bFromIcon 为 true 时按头像 id 显示，为 false 时显示 Bytes
	public void SetPortrait(int iIconId, bool bFromIcon)
	{
		m_iWaitIcon = 0;
		if (!bFromIcon)
		{
			ShowData(Bytes);
			return;
		}
		if (iIconId == 0)
		{
			setDefault();
			return;
		}
		byte[] data = PortraitManager.Instance.GetIconData(iIconId);
		if (data == null)
		{
			// 还没有这张图：先显示默认，图到了再换
			ShowData(null);
			m_iWaitIcon = iIconId;
			return;
		}
		ShowData(data);
	}

	// 显示默认头像
	public void setDefault()
	{
		m_iWaitIcon = 0;
		Bytes = null;
		ShowData(null);
	}

	// 界面关闭：不再等待下载中的头像
	public void _OnDisable()
	{
		m_iWaitIcon = 0;
	}

	public void OnIconData(int iIconId, byte[] data)
	{
		if (m_iWaitIcon != 0 && m_iWaitIcon == iIconId)
		{
			m_iWaitIcon = 0;
			ShowData(data);
		}
	}

	private void ShowData(byte[] data)
	{
		if (texPortrait == null)
		{
			return;
		}
		if (data == null)
		{
			texPortrait.mainTexture = Resources.Load<Texture>("Portrait/default");
			return;
		}
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(data);
		texPortrait.mainTexture = tex;
	}
}
