using UnityEngine;

/// <summary>
/// Plays the game's short sounds (Resources/Sound/&lt;type&gt;/&lt;name&gt;) when sound effects are on.
/// </summary>
public static class PubAudioPlayer
{
	public enum ePubAudioType
	{
		pub,	// 牌桌
		ui2,	// 界面提示
	}

	public static void SoundPlay(string strName, ePubAudioType type)
	{
		if (string.IsNullOrEmpty(strName) || !GameAudio.Instance.bSoundEffOn)
		{
			return;
		}
		AudioClip clip = Resources.Load<AudioClip>("Sound/" + type + "/" + strName);
		if (clip != null)
		{
			NGUITools.PlaySound(clip);
		}
	}
}
