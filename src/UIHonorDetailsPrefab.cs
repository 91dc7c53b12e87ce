using UnityEngine;

/// <summary>
/// What UIHonorDetails's prefab holds beyond its fields: a gain row (goPlusItem) has its icon
/// (Icon), its text (content) and its points (honor); a correction row (goReduceItem) its text
/// and its points; the correction row is a hidden template, as the gain row is made hidden. The
/// correction's input is in its dialog (goCorrect), the ellipsis row in the corrections (goReduceData).
/// </summary>
public class UIHonorDetailsPrefab : MonoBehaviour
{
	// 占位体补上：增长行、修正行的子节点，修正输入框、省略行所在的父节点
	public static void Complete(GameObject go)
	{
		UIHonorDetails form = go.GetComponent<UIHonorDetails>();
		NGUITools.AddWidget<UISprite>(form.goPlusItem).name = "Icon";
		foreach (GameObject row in new GameObject[] { form.goPlusItem, form.goReduceItem })
		{
			NGUITools.AddWidget<UILabel>(row).name = "content";
			NGUITools.AddWidget<UILabel>(row).name = "honor";
		}
		form.goReduceItem.SetActive(false);
		form.ui_CorrectNum.transform.parent = form.goCorrect.transform;
		form.goEllipsisTtem.transform.parent = form.goReduceData.transform;
	}
}
