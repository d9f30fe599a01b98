/*
 * Owns the single TCP connection to the game server. Connect opens it, and Send2GS turns a command
 * name into its message id, packs it with its arguments and writes it. Update drains the socket
 * into a byte buffer and passes each complete packet to MsgM.Receive. A read error, a write error
 * or the peer closing all lead to Disconnect, which clears the buffer, marks the player out of
 * game and tells MsgM. GSConnector builds a "wait for this message or time out" helper on top of
 * MsgM done hooks and Timer.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Logic.LPC;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 与服务器的连接：发命令，每帧把收到的包交给MsgM
    /// </summary>
    public static class Communicate
    {
        static TcpClient client;
        static NetworkStream stream;
        /// <summary>
        /// Holds bytes read but not yet unpacked. A partial packet stays here until its remaining
        /// bytes arrive.
        /// </summary>
        static List<byte> received = new List<byte>();
        static byte[] readBuffer = new byte[65536];

        // 帐号信息
        public static Dbase AccountInfo = new Dbase();

        // 当前登录过程中的信息（角色列表等）
        public static Dictionary<string, object> CurrInfo = new Dictionary<string, object>();

        // 帐号下已有的角色：消息是角色的数组（rid，或带 rid 的映射），记成 CurrInfo["char_list"]
        public class ExistedCharList : MsgHandler
        {
            public string GetName()
            {
                return "msg_existed_char_list";
            }

            public void Go(LPCValue para)
            {
                // A missing or non-array message still stores an empty list. Mapping entries
                // contribute their rid field.
                List<string> list = new List<string>();
                if (para != null && para.IsArray)
                    foreach (LPCValue c in para.AsArray.Values)
                        list.Add(c.IsMapping ? c.AsMapping["rid"].AsString : c.AsString);
                CurrInfo["char_list"] = list;
            }
        }

        // 服务器时间（秒）
        public static int ServerTime
        {
            // Taken from the device's UTC clock as Unix seconds, not from anything the server
            // sends.
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static bool Connect(string ip, int port)
        {
            // Closes any earlier connection first. When one existed, this also notifies MsgM of
            // the disconnect.
            Disconnect();
            try
            {
                client = new TcpClient();
                client.Connect(ip, port);
                // NoDelay sends small command packets at once instead of holding them to batch.
                client.NoDelay = true;
                stream = client.GetStream();
                return true;
            }
            catch (SocketException e)
            {
                Debug.LogWarning("连接服务器失败 " + ip + ":" + port + " " + e.Message);
                client = null;
                return false;
            }
        }

        public static bool IsConnected()
        {
            return client != null && client.Connected;
        }

        public static void Disconnect()
        {
            // Does nothing when there is no connection, so repeated calls notify MsgM only once.
            if (client == null) return;
            client.Close();
            client = null;
            stream = null;
            received.Clear();
            ME.isInGame = false;
            MsgM.Disconnected();
        }

        public static void Send2GS(string cmd, LPCValue args)
        {
            int id = MsgM.MsgID(cmd);
            // An id of 0 is treated as an undefined command, and nothing is sent.
            if (id == 0)
            {
                Debug.LogWarning("没有定义的命令 " + cmd);
                return;
            }
            if (!IsConnected())
            {
                Debug.LogWarning("未连接服务器，命令没有发出 " + cmd);
                return;
            }
            byte[] pkt = PktAnalyser.Pack(id, args);
            try
            {
                // A write error drops the whole connection; there is no retry.
                stream.Write(pkt, 0, pkt.Length);
            }
            catch (Exception)
            {
                Disconnect();
            }
        }

        // 每帧由Scheduler驱动：读出收到的字节，整包交给MsgM；连接断开时通知
        public static void Update()
        {
            if (client == null) return;
            try
            {
                // Keeps reading while bytes are pending, appending them to received in arrival
                // order.
                while (client.Client.Available > 0)
                {
                    int n = stream.Read(readBuffer, 0, readBuffer.Length);
                    for (int i = 0; i < n; i++) received.Add(readBuffer[i]);
                }
                // Readable with nothing available means the peer closed. The flag is taken here
                // but acted on after unpacking, so packets already buffered are dispatched before
                // Disconnect runs.
                bool closed = client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0;
                int id;
                LPCValue para;
                while (PktAnalyser.Unpack(received, out id, out para)) MsgM.Receive(id, para);
                if (closed) Disconnect();
            }
            catch (Exception)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// 等待某条消息到来，超时则执行另一个任务
        /// </summary>
        public static class GSConnector
        {
            public static void WaitMsgArrival(string msg, float timeout, Task onArrival, Task onTimeout)
            {
                // The hook owner and the timer name both come from the message name, so waits are
                // keyed per message.
                string owner = "GSConnector" + msg;
                string timer = owner; // 同一条消息再等：原来的等待连同它的超时换掉
                MsgM.RegisterDoneHook(msg, owner, delegate(string cmd, LPCValue para)
                {
                    // On arrival the wait removes its hook and deletes its timer by name before
                    // running onArrival.
                    MsgM.RemoveDoneHook(msg, owner);
                    Timer.Delete(timer);
                    onArrival.Go(cmd, para);
                });
                new Timer(timer, timeout, new Task(delegate(object p, object[] list)
                {
                    // On timeout only the hook is removed, so a later arrival of the message no
                    // longer reaches this wait.
                    MsgM.RemoveDoneHook(msg, owner);
                    onTimeout.Go();
                }));
            }
        }
    }
}
