/*
 * Spectator emote label driven by Unity's Invoke timer; callers place the emote at this object
 * plus the returned offset.
 */
using UnityEngine;

/// <summary>
/// 旁观者（没坐下的人）发的互动表情：在这里显示发的人，表情从这里出发。
/// </summary>
public class LookActionName : MonoBehaviour
{
	public UILabel lbName;

	// 显示名字，fFrameNum 帧（每秒 10 帧）后收起；返回表情出发点相对这里的偏移
	public Vector3 GetAniPosAndSetName(string strRoleName, string strAction, float fFrameNum)
	{
		lbName.text = strRoleName;
		gameObject.SetActive(true);
		// Cancelling first lets a new emote restart the countdown. Hide is found by name, so
		// renaming it silently stops the timer.
		CancelInvoke("Hide");
		Invoke("Hide", fFrameNum / 10f);
		return Vector3.zero;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
