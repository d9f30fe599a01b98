using System.Text;

namespace Logic.LPC
{
    /// <summary>
    /// 缓冲区读写：整数按网络字节序（高位在前），字符串为UTF8
    /// </summary>
    public static class LPCUtil
    {
        public static int _GET_32(byte[] buffer, ref int offset)
        {
            int v = (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
            offset += 4;
            return v;
        }

        public static int _GET_16(byte[] buffer, ref int offset)
        {
            int v = (buffer[offset] << 8) | buffer[offset + 1];
            offset += 2;
            return v;
        }

        public static string _GET_STR(byte[] buffer, ref int offset, int len)
        {
            string s = Encoding.UTF8.GetString(buffer, offset, len);
            offset += len;
            return s;
        }

        public static int _PAD_32(int v, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(v >> 24);
            buffer[offset + 1] = (byte)(v >> 16);
            buffer[offset + 2] = (byte)(v >> 8);
            buffer[offset + 3] = (byte)v;
            return 4;
        }

        public static int _PAD_16(int v, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(v >> 8);
            buffer[offset + 1] = (byte)v;
            return 2;
        }

        // 16位长度加字符串
        public static int _PAD_LEN_STRING2(string s, byte[] buffer, int offset)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s ?? string.Empty);
            _PAD_16(bytes.Length, buffer, offset);
            bytes.CopyTo(buffer, offset + 2);
            return 2 + bytes.Length;
        }
    }
}
