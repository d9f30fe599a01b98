/*
 * Reads text from Unity resources or the file system, returning an empty string when the source is
 * missing. Also splits text into lines for config loaders such as AliasM.
 */
using System.IO;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 读资源文件和StreamingAssets下的文件
    /// </summary>
    public static class FileUtil2
    {
        public static string StreamingAssetsPath { get { return Application.streamingAssetsPath; } }

        public static string ReadResourceFile(string path)
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            return asset == null ? string.Empty : asset.text;
        }

        public static string[] ReadResourceLines(string path)
        {
            // Carriage returns are removed before splitting on newlines. Empty lines are dropped,
            // so result indices do not match file line numbers.
            return GameUtil.Explode(ReadResourceFile(path).Replace("\r", string.Empty), "\n");
        }

        public static string ReadFile(string path)
        {
            // A byte-order mark is trimmed from either end of the text.
            return File.Exists(path) ? File.ReadAllText(path).Trim('\uFEFF') : string.Empty;
        }

        public static string[] ReadLines(string path)
        {
            return GameUtil.Explode(ReadFile(path).Replace("\r", string.Empty), "\n");
        }
    }
}
