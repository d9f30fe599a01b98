// Stand-in for the game's server (not its code, no game rules): listens on 127.0.0.1, speaks the client's own
// packet format through the project's codec (PktAnalyser, the etc/game message tables), records every command
// it gets and lets a test or the host push any server message to the connected clients.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Logic;
using Logic.LPC;

namespace GameServerStandIn
{
    public class GameServer : IDisposable
    {
        readonly TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly List<KeyValuePair<string, LPCValue>> received = new List<KeyValuePair<string, LPCValue>>();

        public readonly int port;

        public GameServer(int port)
        {
            if (MsgM.MsgID("CMD_LOGIN") == 0)
            {
                MsgM.LoadMessageFile("send", GameUtil.Explode(FileUtil2.ReadResourceFile("etc/game/send"), "\n"));
                PktAnalyser.LoadCommDescFile("communicate", FileUtil2.ReadResourceFile("etc/game/communicate"), PktAnalyser.EncapType.ET_MAPPING);
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    lock (clients) clients.Add(c);
                    new Thread(() => Read(c)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        void Read(TcpClient c)
        {
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[65536];
            try
            {
                NetworkStream s = c.GetStream();
                int n;
                while ((n = s.Read(chunk, 0, chunk.Length)) > 0)
                {
                    for (int i = 0; i < n; i++) buffer.Add(chunk[i]);
                    int id;
                    LPCValue args;
                    while (PktAnalyser.Unpack(buffer, out id, out args))
                        lock (received) received.Add(new KeyValuePair<string, LPCValue>(MsgM.MsgName(id), args));
                }
            }
            catch (Exception) { }
            lock (clients) clients.Remove(c);
        }

        /// <summary>The commands received so far, in order: name and arguments.</summary>
        public List<KeyValuePair<string, LPCValue>> Received
        {
            get { lock (received) return new List<KeyValuePair<string, LPCValue>>(received); }
        }

        /// <summary>The arguments of the last command of that name, or null.</summary>
        public LPCValue Last(string cmd)
        {
            List<KeyValuePair<string, LPCValue>> all = Received;
            for (int i = all.Count - 1; i >= 0; i--) if (all[i].Key == cmd) return all[i].Value;
            return null;
        }

        /// <summary>Sends a server message to every connected client.</summary>
        public void Push(string msg, LPCValue args)
        {
            byte[] pkt = PktAnalyser.Pack(MsgM.MsgID(msg), args);
            lock (clients)
                foreach (TcpClient c in clients) c.GetStream().Write(pkt, 0, pkt.Length);
        }

        public int ClientCount { get { lock (clients) return clients.Count; } }

        /// <summary>Closes every client's connection, as a server going away does.</summary>
        public void DropClients()
        {
            lock (clients)
            {
                foreach (TcpClient c in clients) c.Close();
                clients.Clear();
            }
        }

        public void Dispose()
        {
            DropClients();
            listener.Stop();
        }
    }
}
