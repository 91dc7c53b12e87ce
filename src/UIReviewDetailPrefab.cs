using UnityEngine;

/// <summary>
/// What UIReviewDetail's prefab wires beyond its fields: the change callbacks of the step slider
/// (the hand shown follows it) and of the bookmark toggle.
/// </summary>
public class UIReviewDetailPrefab : MonoBehaviour
{
	// 占位体补上本脚本
	public static void Complete(GameObject go)
	{
		go.AddComponent<UIReviewDetailPrefab>();
	}

	private bool m_bWired = false;

	// 连上回调（预制体的复制品启用时）
	void OnEnable()
	{
		if (m_bWired)
		{
			return;
		}
		m_bWired = true;
		UIReviewDetail form = GetComponent<UIReviewDetail>();
		EventDelegate.Add(form.sdSteps.onChange, form.OnStepValueChange);
		EventDelegate.Add(form.tgCollect.onChange, form.OnClickTgCollect);
	}
}
