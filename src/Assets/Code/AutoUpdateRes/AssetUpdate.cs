using System;

namespace Assets.Code.AutoUpdateRes
{
	/// <summary>
	/// Checks for a resource update before login. This build ships its resources whole, so
	/// there is never one to download.
	/// </summary>
	public static class AssetUpdate
	{
		public static long lLastResCheckTime = 0;

		public static void CheckResUpdate(Action<bool> callback)
		{
			lLastResCheckTime = DateTime.Now.Ticks;
			callback(false);
		}
	}
}
