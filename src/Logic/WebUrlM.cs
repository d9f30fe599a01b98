/*
 * Holds the logged-in account and the release platform as shared static strings, and turns a
 * string into its MD5 digest for signing.
 */
using System.Security.Cryptography;
using System.Text;

namespace Logic
{
    /// <summary>
    /// 网页相关：当前帐号、平台名，和签名用的md5
    /// </summary>
    public static class WebUrlM
    {
        public static string account = string.Empty;

        // 发行平台，空为官方版本
        public static string platform2 = string.Empty;

        public static string md5(string s)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(s));
            StringBuilder sb = new StringBuilder();
            // Each byte becomes two lowercase hex digits, so the result is always 32 characters.
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
