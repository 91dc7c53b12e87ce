using System;
using System.Collections.Generic;

/// <summary>
/// The handlers of received packs, by message name.
/// </summary>
public class PackHandler
{
	private Dictionary<string, Action<Pack>> handlers = new Dictionary<string, Action<Pack>>();

	public void Register(string name, Action<Pack> handler)
	{
		Action<Pack> old;
		handlers.TryGetValue(name, out old);
		handlers[name] = old + handler;
	}

	/// <summary>
	/// Runs the handlers registered under the pack's name; false when there are none.
	/// </summary>
	public bool Dispatch(Pack pack)
	{
		Action<Pack> handler;
		if (!handlers.TryGetValue(pack.Name, out handler))
		{
			UnityEngine.Debug.Log("no handler for " + pack.Name);
			return false;
		}
		handler(pack);
		return true;
	}
}
