using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// The client switches the server pushes (Push_ClientSwitch); a switch never pushed is off.
/// </summary>
public static class ClientSwitchUtility
{
	// 放在 Singleton 里，重新开始时随其他单例一起清空
	private static Dictionary<ClientSwitchType, bool> Switches
	{
		get { return Singleton<Dictionary<ClientSwitchType, bool>>.Instance; }
	}

	public static void SetClientSwitchData(Push_ClientSwitch data)
	{
		if (data == null)
		{
			return;
		}
		int count = System.Math.Min(data.switch_type.Count, data.switch_open.Count);
		for (int i = 0; i < count; i++)
		{
			Switches[data.switch_type[i]] = data.switch_open[i];
		}
	}

	public static bool GetSwitch(ClientSwitchType type)
	{
		bool open;
		return Switches.TryGetValue(type, out open) && open;
	}
}
