using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small UI helpers on GameFramework: chips flying across the table, copies of an icon in a row,
/// and the "nothing here" placeholder of lists.
/// </summary>
public class UIAnim : MonoBehaviour
{
	// 一个飞行中的筹码
	private class ChipMove
	{
		public GameObject goChip;
		public GameObject goTarget;
		public Vector3 v3From;
		public Vector3 v3To;
		public bool bWorldPos;
		public CfgDef.PlayChipCallBack callBack;
		public float fStart;
		public float fTime;
		public bool bShowTarget;
		public bool bHideChip;
		public bool bDestroy;
		public CfgDef.EnmSoundType sound;
		public bool bDone;
	}

	private List<ChipMove> m_lstMoves = new List<ChipMove>();
	// 复制图标时记下模板原来的位置，再次复制时从原位置排起
	private Dictionary<GameObject, Vector3> m_dicTemplatePos = new Dictionary<GameObject, Vector3>();

	static UIAnim Current()
	{
		GameObject go = GameObject.Find("GameFramework");
		return go != null ? go.GetComponent<UIAnim>() : null;
	}

	#region 筹码飞行

	/// <summary>
	/// Moves goChip to v3Target (local to the chip's parent, or world with bWorldPos) in fTime
	/// seconds after fDelay. At the end: goTarget is shown when bShowTarget, the chip is hidden when
	/// bHideChip or destroyed when bDestroy, the sound plays and the callback runs.
	/// </summary>
	public static void PlayChipMove(GameObject goChip, GameObject goTarget, Vector3 v3Target, CfgDef.PlayChipCallBack callBack,
		float fTime, bool bShowTarget, bool bHideChip, bool bDestroy, float fDelay, bool bWorldPos, CfgDef.EnmSoundType sound)
	{
		if (goChip == null)
		{
			return;
		}
		ChipMove move = new ChipMove();
		move.goChip = goChip;
		move.goTarget = goTarget;
		move.bWorldPos = bWorldPos;
		move.v3From = bWorldPos ? goChip.transform.position : goChip.transform.localPosition;
		move.v3To = v3Target;
		move.callBack = callBack;
		move.fStart = Time.time + fDelay;
		move.fTime = fTime;
		move.bShowTarget = bShowTarget;
		move.bHideChip = bHideChip;
		move.bDestroy = bDestroy;
		move.sound = sound;

		UIAnim anim = Current();
		if (anim == null || (fTime <= 0f && fDelay <= 0f))
		{
			// 没有动画可播时直接到终点
			Finish(move);
			return;
		}
		anim.m_lstMoves.Add(move);
	}

	/// <summary>
	/// The seats have moved: every chip still flying lands at once.
	/// </summary>
	public static void MovePosEnd()
	{
		UIAnim anim = Current();
		if (anim == null)
		{
			return;
		}
		foreach (ChipMove move in anim.m_lstMoves.ToArray())
		{
			Finish(move);
		}
		anim.m_lstMoves.Clear();
	}

	void Update()
	{
		if (m_lstMoves.Count == 0)
		{
			return;
		}
		foreach (ChipMove move in m_lstMoves.ToArray())
		{
			if (move.goChip == null)
			{
				move.bDone = true;
				continue;
			}
			if (Time.time < move.fStart)
			{
				continue;
			}
			float t = move.fTime > 0f ? (Time.time - move.fStart) / move.fTime : 1f;
			if (t >= 1f)
			{
				Finish(move);
				continue;
			}
			SetPos(move, Vector3.Lerp(move.v3From, move.v3To, t));
		}
		m_lstMoves.RemoveAll(m => m.bDone);
	}

	static void SetPos(ChipMove move, Vector3 pos)
	{
		if (move.bWorldPos)
		{
			move.goChip.transform.position = pos;
		}
		else
		{
			move.goChip.transform.localPosition = pos;
		}
	}

	static void Finish(ChipMove move)
	{
		if (move.bDone)
		{
			return;
		}
		move.bDone = true;
		if (move.goChip != null)
		{
			SetPos(move, move.v3To);
			if (move.bDestroy)
			{
				Destroy(move.goChip);
			}
			else if (move.bHideChip)
			{
				move.goChip.SetActive(false);
			}
		}
		if (move.bShowTarget && move.goTarget != null)
		{
			move.goTarget.SetActive(true);
		}
		if (move.sound != CfgDef.EnmSoundType.NONE)
		{
			PubAudioPlayer.SoundPlay(move.sound.ToString(), PubAudioPlayer.ePubAudioType.pub);
		}
		if (move.callBack != null)
		{
			move.callBack();
		}
	}

	#endregion

	#region 复制图标

	/// <summary>
	/// Shows iCount icons in a row: goTemplate is the first and iCount - 1 copies follow it under
	/// goParent, each iSpace apart after the template's width, going right (iDirection 1) or left
	/// (-1); bCenter centres the row on where the template stood. Returns the copies (the caller
	/// destroys them before the next call); with iCount 0 the template is hidden.
	/// </summary>
	public GameObject[] CreateMoreObj(GameObject goTemplate, GameObject goParent, int iCount, bool bCenter = false, int iSpace = 0, int iDirection = 1)
	{
		if (goTemplate == null)
		{
			return new GameObject[0];
		}
		Vector3 v3Origin;
		if (!m_dicTemplatePos.TryGetValue(goTemplate, out v3Origin))
		{
			v3Origin = goTemplate.transform.localPosition;
			m_dicTemplatePos[goTemplate] = v3Origin;
		}
		if (iCount <= 0)
		{
			goTemplate.SetActive(false);
			return new GameObject[0];
		}
		goTemplate.SetActive(true);

		UIWidget widget = goTemplate.GetComponent<UIWidget>();
		float fStep = (widget != null ? widget.width : 0) + iSpace;
		float fDir = iDirection < 0 ? -1f : 1f;
		Vector3 v3Start = v3Origin;
		if (bCenter)
		{
			v3Start.x -= fDir * fStep * (iCount - 1) / 2f;
		}
		goTemplate.transform.localPosition = v3Start;

		GameObject[] copies = new GameObject[iCount - 1];
		Transform parent = goParent != null ? goParent.transform : goTemplate.transform.parent;
		for (int i = 1; i < iCount; i++)
		{
			GameObject go = Instantiate(goTemplate);
			go.name = goTemplate.name + i;
			go.transform.parent = parent;
			go.transform.localRotation = goTemplate.transform.localRotation;
			go.transform.localScale = goTemplate.transform.localScale;
			go.transform.localPosition = v3Start + new Vector3(fDir * fStep * i, 0f, 0f);
			go.SetActive(true);
			copies[i - 1] = go;
		}
		return copies;
	}

	#endregion

	#region 列表无内容

	/// <summary>
	/// The placeholder of a list (goNone). iFill 0: shown only when the list is empty, in the first
	/// cell. Otherwise (callers ask when the rows do not fill the view) it is shown as the cell after
	/// the last row. Returns the height it takes in the list, 0 when hidden.
	/// </summary>
	public int UpdateNoneObj(int iCount, UIGrid grid, GameObject goNone, int iFill = 1)
	{
		if (goNone == null)
		{
			return 0;
		}
		if (iFill == 0 && iCount > 0)
		{
			goNone.SetActive(false);
			return 0;
		}
		FunctionUtility.PathPanel(iCount, grid, goNone, null);
		return grid != null ? (int)grid.cellHeight : 0;
	}

	/// <summary>
	/// The placeholder below content fHeight high in a panel with clip region v4Clip (x, y centre,
	/// z, w size). iFill 0: shown only when there is no content; otherwise shown whenever the
	/// content is shorter than the panel, right under it.
	/// </summary>
	public void UpdateNoneObj1(float fHeight, Vector4 v4Clip, GameObject goNone, int iFill)
	{
		if (goNone == null)
		{
			return;
		}
		bool bShow = iFill == 0 ? fHeight <= 0f : fHeight < v4Clip.w;
		goNone.SetActive(bShow);
		if (!bShow)
		{
			return;
		}
		// 面板顶端往下 fHeight
		float fTop = v4Clip.y + v4Clip.w / 2f;
		Vector3 pos = goNone.transform.localPosition;
		pos.y = fTop - fHeight;
		goNone.transform.localPosition = pos;
	}

	#endregion
}
