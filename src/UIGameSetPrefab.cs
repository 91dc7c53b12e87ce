using UnityEngine;

/// <summary>
/// What UIGameSet's prefab holds beyond its fields: the nine option labels of a quick button
/// (arLables, in type order, the last one custom) and the change callbacks of its toggles, input and
/// slider, and of the table settings' style toggles (poker and table each one group).
/// </summary>
public class UIGameSetPrefab : MonoBehaviour
{
	const int POKER_GROUP = 31;
	const int TABLE_GROUP = 32;

	// 占位体补上：快捷按钮的九个选项
	public static void Complete(GameObject go)
	{
		UIGameSet form = go.GetComponent<UIGameSet>();
		form.arLables = new UILabel[9];
		for (int i = 0; i < form.arLables.Length; i++)
		{
			form.arLables[i] = NGUITools.AddWidget<UILabel>(form.goQuickSet);
			form.arLables[i].name = "lbQuickSet" + (i + 1);
		}
		go.AddComponent<UIGameSetPrefab>();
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
		UIGameSet form = GetComponent<UIGameSet>();
		EventDelegate.Add(form.tgOpenVoice.onChange, form.OnVoiceChange);
		EventDelegate.Add(form.tgScreenRotate.onChange, form.OnScreenRotateChange);
		EventDelegate.Add(form.tgGameVoice.onChange, form.OnGameVoice);
		EventDelegate.Add(form.tgShake.onChange, form.OnCheckShake);
		EventDelegate.Add(form.ipSetPots.onChange, form.OnIpValueChange);
		EventDelegate.Add(form.sdSetPots.onChange, form.OnSliderValueChange);

		Tableset tb = form.tbSet;
		foreach (UIToggle tg in new UIToggle[] { tb.tgPoker1, tb.tgPoker2, tb.tgPoker3 })
		{
			tg.group = POKER_GROUP;
			EventDelegate.Add(tg.onChange, tb.OnChangePokerStyle);
		}
		foreach (UIToggle tg in new UIToggle[] { tb.tgTable1, tb.tgTable2 })
		{
			tg.group = TABLE_GROUP;
			EventDelegate.Add(tg.onChange, tb.OnChangeTableStyle);
		}
	}
}
