using UnityEngine;

/// <summary>
/// What UIAnalysis's prefab wires beyond its fields: the career panel (goCareer) slides in to x 0
/// when shown and out to the right when hidden, which is how UIAnalysis.OnBack tells that it is
/// open (x below 600), and the panel's back button (goBackBtn) hides it.
/// </summary>
public class UIAnalysisPrefab : MonoBehaviour
{
	const float HIDDEN_X = 750f;

	// 占位体补上：生涯面板先藏在屏幕右边外，面板和它的返回按钮带上本脚本
	public static void Complete(GameObject go)
	{
		UIAnalysis form = go.GetComponent<UIAnalysis>();
		form.goCareer.SetActive(false);
		form.goCareer.AddComponent<UIAnalysisPrefab>();
		form.goBackBtn.AddComponent<UIAnalysisPrefab>();
		Slide(form.goCareer, HIDDEN_X);
	}

	private static void Slide(GameObject go, float x)
	{
		go.transform.localPosition = new Vector3(x, go.transform.localPosition.y, go.transform.localPosition.z);
	}

	private UIAnalysis Form
	{
		get { return GetComponentInParent<UIAnalysis>(); }
	}

	void OnEnable()
	{
		if (Form != null && Form.goCareer == gameObject)
		{
			Slide(gameObject, 0f);
		}
	}

	void OnDisable()
	{
		if (Form != null && Form.goCareer == gameObject)
		{
			Slide(gameObject, HIDDEN_X);
		}
	}

	// 生涯面板的返回
	void OnClick()
	{
		if (Form != null && Form.goBackBtn == gameObject)
		{
			Form.goCareer.SetActive(false);
		}
	}
}
