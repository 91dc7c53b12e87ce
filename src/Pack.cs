using System.IO;
using System.Text;
using ProtoBuf;

/// <summary>
/// One message on the socket. A frame is an int32 length, then the message class name, the int32
/// room index, the int32 server type, the string argument and the protobuf body.
/// </summary>
public class Pack
{
	public string Name;
	public int RoomIdx;
	public int ServerType;
	public string Arg;
	public byte[] Body;

	public static Pack Create(object message, int roomIdx, int serverType, string arg)
	{
		MemoryStream body = new MemoryStream();
		Serializer.NonGeneric.Serialize(body, message);
		return new Pack { Name = message.GetType().Name, RoomIdx = roomIdx, ServerType = serverType, Arg = arg ?? string.Empty, Body = body.ToArray() };
	}

	public T GetMessage<T>()
	{
		return Serializer.Deserialize<T>(new MemoryStream(Body));
	}

	public byte[] ToFrame()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8);
		w.Write(0);
		w.Write(Name);
		w.Write(RoomIdx);
		w.Write(ServerType);
		w.Write(Arg);
		w.Write(Body);
		w.Seek(0, SeekOrigin.Begin);
		w.Write((int)ms.Length - 4);
		return ms.ToArray();
	}

	/// <summary>
	/// Reads one frame; null when the stream has ended.
	/// </summary>
	public static Pack ReadFrame(Stream stream)
	{
		byte[] head = ReadExactly(stream, 4);
		if (head == null)
			return null;
		byte[] data = ReadExactly(stream, System.BitConverter.ToInt32(head, 0));
		if (data == null)
			return null;
		BinaryReader r = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
		Pack pack = new Pack { Name = r.ReadString(), RoomIdx = r.ReadInt32(), ServerType = r.ReadInt32(), Arg = r.ReadString() };
		pack.Body = r.ReadBytes((int)(data.Length - r.BaseStream.Position));
		return pack;
	}

	private static byte[] ReadExactly(Stream stream, int count)
	{
		byte[] buffer = new byte[count];
		int read = 0;
		while (read < count)
		{
			int n = stream.Read(buffer, read, count - read);
			if (n <= 0)
				return null;
			read += n;
		}
		return buffer;
	}
}
