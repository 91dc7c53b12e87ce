// Stand-in for the game server: listens on 127.0.0.1 and logs each connection.
using System;
using System.Net;
using System.Net.Sockets;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9100;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("game server stand-in on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Console.WriteLine("connection from " + client.Client.RemoteEndPoint);
                client.Close();
            }
        }
    }
}
