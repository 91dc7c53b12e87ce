/*
 * Sets the layer on a transform and every descendant, depth first; a null root does nothing.
 */
using UnityEngine;

public static class GameUtils
{
	// 对象及其所有子对象设为同一层
	public static void SetLayerRecursive(Transform trans, int layer)
	{
		if (trans == null)
		{
			return;
		}
		trans.gameObject.layer = layer;
		foreach (Transform child in trans)
		{
			SetLayerRecursive(child, layer);
		}
	}
}
