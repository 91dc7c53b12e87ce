/*
 * Loads large table and background textures by name from Resources/GameRes; returns null when no
 * texture has that name.
 */
using UnityEngine;

public static class TextureUtility
{
	// 游戏内大图（桌面、背景），在 Resources/GameRes 下
	public static Texture GetGameRes(string strName)
	{
		return Resources.Load<Texture>("GameRes/" + strName);
	}
}
