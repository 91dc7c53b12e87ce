/// <summary>
/// Sends a GameProtocol message: roomIdx -1 outside a room; serverType names the server that
/// handles it; arg is passed on as it is.
/// </summary>
public static class NetUtility
{
	public static void Send<T>(T msg, int roomIdx = -1, int serverType = 1, string arg = "")
	{
		Singleton<NetworkManager>.Instance.Send(Pack.Create(msg, roomIdx, serverType, arg));
	}
}
