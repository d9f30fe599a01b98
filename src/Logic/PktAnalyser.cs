/*
 * Frames messages for the server link. Pack puts a 2-byte message id before the encoded LPC value
 * and prefixes that body with its 4-byte length. Unpack takes complete packets off the front of a
 * receive buffer and leaves partial data in place for the next call. LoadCommDescFile loads the
 * message table from text lines first and then registers the command handlers.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 包的解析：读收到的消息的描述文件；包为 4字节长度 + 2字节消息编号 + LPC值
    /// </summary>
    public static class PktAnalyser
    {
        // 消息参数的封装方式
        public enum EncapType
        {
            ET_MAPPING,
        }

        // 每行：消息名 编号
        // 载入服务器消息表，再按消息名登记所有的消息处理器
        public static void LoadCommDescFile(string kind, string text, EncapType encap)
        {
            // Carriage returns are stripped so both \n and \r\n text split into the same lines.
            MsgM.LoadMessageFile(kind, GameUtil.Explode(text.Replace("\r", string.Empty), "\n"));
            RegisterCmds.Init();
        }

        public static byte[] Pack(int id, LPCValue v)
        {
            List<byte> body = new List<byte>();
            // The id is written high byte first, and only its low 16 bits are kept.
            body.Add((byte)(id >> 8));
            body.Add((byte)id);
            LPCUtil.Encode(v, body);
            byte[] pkt = new byte[4 + body.Count];
            // The length field counts the id plus the value but not the 4-byte header itself, so a
            // 10-byte body gives a 14-byte packet.
            LPCUtil._PAD_32(body.Count, pkt, 0);
            body.CopyTo(pkt, 4);
            return pkt;
        }

        // 从缓冲区头上取出一个完整的包；不完整时返回false
        public static bool Unpack(List<byte> buffer, out int id, out LPCValue v)
        {
            id = 0;
            v = null;
            if (buffer.Count < 4) return false;
            byte[] head = buffer.GetRange(0, 4).ToArray();
            int offset = 0;
            int len = LPCUtil._GET_32(head, ref offset);
            // Waits for the whole body to arrive, and nothing is removed from the buffer when this
            // returns false.
            if (buffer.Count < 4 + len) return false;
            byte[] body = buffer.GetRange(4, len).ToArray();
            // The packet's bytes are removed from the buffer before decoding, so the next call
            // starts at the following packet.
            buffer.RemoveRange(0, 4 + len);
            offset = 0;
            id = LPCUtil._GET_16(body, ref offset);
            v = LPCUtil.Decode(body, ref offset);
            return true;
        }
    }
}
