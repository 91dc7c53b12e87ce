using UnityEngine;

/// <summary>
/// An effect driven by hand (UIEffectObjSpawn): it ends fLifeTime seconds after it starts;
/// a life time of 0 loops until it is cleared.
/// </summary>
public class EfObject : MonoBehaviour
{
	public float fLifeTime = 1f;

	private float m_fTime = 0f;

	public void EffectStart()
	{
		m_fTime = 0f;
	}

	public void EffectUpdate(float fDeltaTime)
	{
		m_fTime += fDeltaTime;
	}

	public bool IsEnded()
	{
		return fLifeTime > 0f && m_fTime >= fLifeTime;
	}
}
