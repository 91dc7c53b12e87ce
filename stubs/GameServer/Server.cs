// Stand-in for the game server: takes the client's frames on 127.0.0.1, keeps one session per
// connection and a small in-memory state, and answers each request with the reply the client
// handles. Handlers are registered by message name in the partial files beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Session
    {
        internal TcpClient client;
        internal NetworkStream stream;
        public string Uid;
        public string Token;
        public int RoleId;

        public void Send(object message, int roomIdx = -1)
        {
            byte[] frame = Pack.Create(message, roomIdx, 0, string.Empty).ToFrame();
            try
            {
                lock (this) stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
            }
        }

        public void Close()
        {
            client.Close();
        }
    }

    public partial class Server
    {
        readonly Dictionary<string, Action<Session, Pack>> handlers = new Dictionary<string, Action<Session, Pack>>();
        readonly List<Session> sessions = new List<Session>();
        readonly object state = new object();
        TcpListener listener;
        WebTool web;

        /// <summary>Every frame received, by message name, in order (for the log and tests).</summary>
        public readonly List<Pack> Received = new List<Pack>();
        public TextWriter Log = TextWriter.Null;
        public int Port { get; private set; }

        public Server()
        {
            RegisterLogin();
            RegisterClub();
            RegisterTable();
            RegisterProfile();
        }

        /// <summary>The logged-in session of a role, or null.</summary>
        Session SessionOf(int roleId)
        {
            foreach (Session s in sessions)
                if (s.RoleId == roleId) return s;
            return null;
        }

        void On<T>(Action<Session, T> handler)
        {
            handlers[typeof(T).Name] = (s, p) => handler(s, p.GetMessage<T>());
        }

        /// <summary>Listens on the port (0: a free one) and serves the web tool on webUrl when given.</summary>
        public void Start(int port, string webUrl)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (webUrl != null)
            {
                web = new WebTool(webUrl);
                web.Start();
            }
            Thread accept = new Thread(AcceptLoop) { IsBackground = true };
            accept.Start();
            Log.WriteLine("game server stand-in on 127.0.0.1:" + Port);
        }

        public void Stop()
        {
            listener.Stop();
            if (web != null) web.Stop();
            lock (state)
                foreach (Session s in sessions.ToArray()) s.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session { client = client, stream = client.GetStream() };
                lock (state) sessions.Add(session);
                new Thread(() => ReadLoop(session)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Session session)
        {
            try
            {
                Pack pack;
                while ((pack = Pack.ReadFrame(session.stream)) != null)
                {
                    lock (state)
                    {
                        Received.Add(pack);
                        Log.WriteLine("<- " + pack.Name + " from " + (session.Uid ?? "?"));
                        Action<Session, Pack> handler;
                        if (handlers.TryGetValue(pack.Name, out handler))
                            handler(session, pack);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is ObjectDisposedException)) Log.WriteLine("error: " + ex);
            }
            lock (state) sessions.Remove(session);
        }

        /// <summary>Sends a push to every logged-in client.</summary>
        public void Broadcast(object message)
        {
            lock (state)
                foreach (Session s in sessions)
                    if (s.RoleId != 0) s.Send(message);
        }
    }
}
