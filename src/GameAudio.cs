/*
 * Reads the four switches from PlayerPrefs in Initiate, and each setter updates memory and
 * PlayerPrefs together; ChatManager.PlayTips reads bMsgTipsOn.
 */
using UnityEngine;

/// <summary>
/// The sound settings, kept in PlayerPrefs (1 on, 0 off; all on at first).
/// </summary>
public class GameAudio : Singleton<GameAudio>
{
	const string KEY_SOUND_EFF = "SY_SoundEffOn";
	const string KEY_GAME_VOICE = "SY_GameVoiceOn";
	const string KEY_SHAKE = "SY_ShakeOn";
	const string KEY_MSG_TIPS = "SY_MsgTipsOn";

	// 音效
	public bool bSoundEffOn { get; private set; }
	// 牌局语音
	public bool bGameVoiceOn { get; private set; }
	// 震动
	public bool bShakeOn { get; private set; }
	// 消息提示音
	public bool bMsgTipsOn { get; private set; }

	public override bool Initiate()
	{
		// A missing key reads as 1, so a new install starts with everything on; any stored value
		// other than 1 reads as off.
		bSoundEffOn = PlayerPrefs.GetInt(KEY_SOUND_EFF, 1) == 1;
		bGameVoiceOn = PlayerPrefs.GetInt(KEY_GAME_VOICE, 1) == 1;
		bShakeOn = PlayerPrefs.GetInt(KEY_SHAKE, 1) == 1;
		bMsgTipsOn = PlayerPrefs.GetInt(KEY_MSG_TIPS, 1) == 1;
		return true;
	}

	public void SetSoundOn(bool bOn)
	{
		bSoundEffOn = bOn;
		PlayerPrefs.SetInt(KEY_SOUND_EFF, bOn ? 1 : 0);
	}

	public void SetGameVoiceOn(bool bOn)
	{
		bGameVoiceOn = bOn;
		PlayerPrefs.SetInt(KEY_GAME_VOICE, bOn ? 1 : 0);
	}

	public void SetShakeOn(bool bOn)
	{
		bShakeOn = bOn;
		PlayerPrefs.SetInt(KEY_SHAKE, bOn ? 1 : 0);
	}
}
