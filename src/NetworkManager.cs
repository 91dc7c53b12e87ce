using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The connection to the game server. A reader thread takes the frames off the socket; each pack
/// is handed to its handlers by name inside the next frame of the main loop.
/// </summary>
public class NetworkManager : Singleton<NetworkManager>
{
	public PackHandler PackHandler = new PackHandler();
	public NetworkAction CurrentAction = NetworkAction.none;

	/// <summary>
	/// Called in a frame when the connection is lost, not when it is closed on purpose.
	/// </summary>
	public Action OnConnectionLost;

	private TcpClient client;
	private NetworkStream stream;
	private readonly object sendLock = new object();

	public bool IsConnected
	{
		get { return client != null && client.Connected; }
	}

	public bool Connect(string host, int port)
	{
		Disconnect(false);
		try
		{
			TcpClient c = new TcpClient();
			if (!c.ConnectAsync(host, port).Wait(5000))
			{
				c.Close();
				return false;
			}
			client = c;
			stream = c.GetStream();
		}
		catch (Exception ex)
		{
			Debug.Log("connect " + host + ":" + port + " failed: " + ex.Message);
			return false;
		}
		TcpClient mine = client;
		NetworkStream s = stream;
		Thread reader = new Thread(() => ReadLoop(mine, s));
		reader.IsBackground = true;
		reader.Start();
		return true;
	}

	private void ReadLoop(TcpClient mine, NetworkStream s)
	{
		try
		{
			Pack pack;
			while ((pack = Pack.ReadFrame(s)) != null)
			{
				Pack p = pack;
				PlayerLoop.Post(() => PackHandler.Dispatch(p));
			}
		}
		catch (IOException)
		{
		}
		catch (ObjectDisposedException)
		{
		}
		PlayerLoop.Post(() =>
		{
			// Only the connection still in use counts as lost; one closed by Disconnect does not.
			if (client != mine)
				return;
			CloseSocket();
			if (OnConnectionLost != null)
				OnConnectionLost();
		});
	}

	public void Send(Pack pack)
	{
		if (stream == null)
		{
			Debug.Log("not connected: " + pack.Name + " not sent");
			return;
		}
		byte[] frame = pack.ToFrame();
		try
		{
			lock (sendLock)
				stream.Write(frame, 0, frame.Length);
		}
		catch (Exception ex)
		{
			Debug.Log("send " + pack.Name + " failed: " + ex.Message);
		}
	}

	/// <summary>
	/// Closes the connection; with bLost it is treated as a lost one.
	/// </summary>
	public void Disconnect(bool bLost)
	{
		if (client == null)
			return;
		CloseSocket();
		if (bLost && OnConnectionLost != null)
			OnConnectionLost();
	}

	private void CloseSocket()
	{
		TcpClient c = client;
		client = null;
		stream = null;
		if (c != null)
			c.Close();
	}
}
