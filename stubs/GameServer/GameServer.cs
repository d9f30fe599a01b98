// Stand-in for the game's server (not its code, no game rules): listens on 127.0.0.1, speaks the client's own
// packet format through the project's codec (PktAnalyser, the etc/game message tables), records every command
// it gets and lets a test or the host push any server message to the connected clients. It answers the login
// handshake: a login (CMD_LOGIN_AAA or CMD_LOGIN) gets the account's characters (msg_existed_char_list), a new
// character joins that list, and loading a character enters FirstRoom (msg_enter_room) and sends a fresh
// user (msg_login_notify_ok); CMD_LOGOUT closes the link.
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

        /// <summary>The room a loaded character enters.</summary>
        public int FirstRoom = 1002;

        readonly Dictionary<TcpClient, string> accounts = new Dictionary<TcpClient, string>();
        readonly Dictionary<string, List<LPCValue>> chars = new Dictionary<string, List<LPCValue>>();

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
                    {
                        lock (received) received.Add(new KeyValuePair<string, LPCValue>(MsgM.MsgName(id), args));
                        Answer(c, MsgM.MsgName(id), args);
                    }
                }
            }
            catch (Exception) { }
            lock (clients) clients.Remove(c);
            lock (accounts) accounts.Remove(c);
        }

        /// <summary>Gives an account a character before it logs in; returns its rid.</summary>
        public string AddChar(string account, string name, int style, int privilege = 0)
        {
            LPCValue ch = LPCValueFactory.CreateMapping();
            lock (chars)
            {
                if (!chars.ContainsKey(account)) chars[account] = new List<LPCValue>();
                ch.AsMapping["rid"] = LPCValueFactory.Create(account + "-" + (chars[account].Count + 1));
                ch.AsMapping["name"] = LPCValueFactory.Create(name);
                ch.AsMapping["style"] = LPCValueFactory.Create(style);
                if (privilege > 0) ch.AsMapping["privilege"] = LPCValueFactory.Create(privilege);
                chars[account].Add(ch);
            }
            return ch.AsMapping["rid"].AsString;
        }

        void Send(TcpClient c, string msg, LPCValue args)
        {
            byte[] pkt = PktAnalyser.Pack(MsgM.MsgID(msg), args);
            lock (clients) c.GetStream().Write(pkt, 0, pkt.Length);
        }

        LPCValue CharList(string account)
        {
            LPCValue list = LPCValueFactory.CreateArray();
            lock (chars)
                if (chars.ContainsKey(account))
                    foreach (LPCValue ch in chars[account]) list.AsArray.Add(ch);
            return list;
        }

        void Answer(TcpClient c, string cmd, LPCValue args)
        {
            string account;
            switch (cmd)
            {
                case "CMD_LOGIN_AAA":
                case "CMD_LOGIN":
                    account = args.AsMapping["account"].AsString;
                    lock (accounts) accounts[c] = account;
                    Send(c, "msg_existed_char_list", CharList(account));
                    break;
                case "CMD_CREATE_NEW_CHAR":
                    lock (accounts) if (!accounts.TryGetValue(c, out account)) return;
                    LPCValue ch = LPCValueFactory.CreateMapping();
                    lock (chars)
                    {
                        if (!chars.ContainsKey(account)) chars[account] = new List<LPCValue>();
                        ch.AsMapping["rid"] = LPCValueFactory.Create(account + "-" + (chars[account].Count + 1));
                        ch.AsMapping["name"] = args.AsMapping["char_name"];
                        ch.AsMapping["style"] = args.AsMapping["new_channels"].AsMapping["style"];
                        chars[account].Add(ch);
                    }
                    Send(c, "msg_existed_char_list", CharList(account));
                    break;
                case "CMD_LOAD_EXISTED_CHAR":
                    lock (accounts) if (!accounts.TryGetValue(c, out account)) return;
                    LPCValue user = null;
                    foreach (LPCValue one in CharList(account).AsArray)
                        if (one.AsMapping["rid"].AsString == args.AsMapping["rid"].AsString) user = one;
                    if (user == null) return;
                    LPCValue dbase = LPCValueFactory.CreateMapping();
                    foreach (object k in user.AsMapping.Keys) dbase.AsMapping[k] = user.AsMapping[k];
                    dbase.AsMapping["account"] = LPCValueFactory.Create(account);
                    // its class: the model that new_char gives its style (the one CharCreate sends with the style)
                    dbase.AsMapping["class_id"] = LPCValueFactory.Create(GameConfig_new_char.instance.FindByKey("style", user.AsMapping["style"].AsInt).Query<int>("model"));
                    dbase.AsMapping["level"] = LPCValueFactory.Create(1);
                    dbase.AsMapping["container_size"] = LPCRestoreString.RestoreFromString("([\"0\":16,\"1\":40,\"2\":5,\"143\":20,])");
                    dbase.AsMapping["moor_cp"] = LPCValueFactory.Create(new byte[0]); // no moor explored yet (the world map reads it)
                    // a new character is on the first of its seven days and has no escort score or reward yet (the screens read them)
                    dbase.AsMapping["seven_days_bonus_data"] = LPCRestoreString.RestoreFromString("([\"day\":1,\"bonus_day\":({}),])");
                    dbase.AsMapping["escort_info"] = LPCRestoreString.RestoreFromString("([\"score\":0,])");
                    dbase.AsMapping["escort_bonus"] = LPCValueFactory.CreateMapping();
                    // nor lineage, guild stall purchases, invitations or friendship with the oracle
                    dbase.AsMapping["lineage"] = LPCValueFactory.CreateMapping();
                    dbase.AsMapping["gang_stall"] = LPCValueFactory.CreateMapping();
                    dbase.AsMapping["invitation_info"] = LPCValueFactory.CreateMapping();
                    dbase.AsMapping["oracle_friendly"] = LPCValueFactory.Create(0);
                    // where it stands in its room: MsgCB puts the city's mover there on a room entered in the city
                    dbase.AsMapping["pos"] = LPCValueFactory.Create("0,0,0");
                    LPCValue room = LPCValueFactory.CreateMapping();
                    room.AsMapping["rno"] = LPCValueFactory.Create(FirstRoom);
                    Send(c, "msg_enter_room", room);
                    Send(c, "msg_login_notify_ok", dbase);
                    break;
                case "CMD_LOGOUT":
                    c.Close(); // the session ends: the client takes the closed link as a normal disconnect
                    break;
            }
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
