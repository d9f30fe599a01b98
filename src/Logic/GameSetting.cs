/*
 * Resolves client configuration from two sources: key=value lines in config.txt under
 * StreamingAssets (plus the first integer line of agency.txt), and the dist info dictionary chosen
 * by RecommendServer. Getters reread the file or recompute RecommendServer on every call; only
 * FullClient is computed once, when the class is first initialised. RecommendServer picks a dist
 * by stored preference, then config, then the server list's recommended flag, then the first dist,
 * so getters that index it depend on ServerListM having data and on the requested keys being
 * present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;
using Logic;

/// <summary>
/// 客户端设置
/// </summary>

namespace Logic
{
    public class GameSetting
    {
        /// <summary>
        /// Static initialiser evaluates IsFullClient once, reading config.txt at type
        /// initialisation; later edits to the file are not reflected here.
        /// </summary>
        public static bool FullClient = IsFullClient;

        private static bool _effect;
        public static bool showEffect
        {
            get
            {
                return _effect;
            }
        }

        /// <summary>
        /// 获取服务器名
        /// </summary>
        public static string GetServerName()
        {
            // Returns the text after the first "=" of the first line beginning with "group";
            // "group=abc" gives "abc". Because StartsWith matches prefixes, any line starting with
            // those letters qualifies, and an empty string comes back when none does.
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                if (line.StartsWith("group"))
                {
                    return GameUtil.Explode(line, "=")[1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Indexes RecommendServer directly, so a missing key raises KeyNotFoundException and a
        /// null dictionary raises NullReferenceException; the optional getters below use
        /// ContainsKey instead.
        /// </summary>
        public static string GetAAAIp()
        {
            return RecommendServer["AAAIp"];
        }

        /// <summary>
        /// 渠道ID
        /// </summary>
        public static string GetDistFrom()
        {
            return RecommendServer["aid"];
        }

        public static int GetAAAPort()
        {
            // Convert.ToInt32 throws FormatException if the stored port text is not numeric.
            return Convert.ToInt32(RecommendServer["AAAPort"]);
        }

        /// <summary>
        /// Optional keys: these return null when the dist does not define them.
        /// </summary>
        public static string GetRCCID()
        {
            return RecommendServer.ContainsKey("Rccid") ? RecommendServer["Rccid"] : null;
        }

        public static string GetADType()
        {
            return RecommendServer.ContainsKey("AdType") ? RecommendServer["AdType"] : null;
        }

        public static string OtherFBAppID()
        {
            return RecommendServer.ContainsKey("OtherFBAppID") ? RecommendServer["OtherFBAppID"] : null;
        }

        /// <summary>
        /// Fixed values, not read from config.txt or the dist info.
        /// </summary>
        public static string GetExpressIp()
        {
            return null;
        }

        public static int GetExpressPort()
        {
            return 8002;
        }

        /// <summary>
        /// 第三方平台
        /// </summary>
        /// <returns></returns>
        public static string Get3rdPlatform()
        {
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                if (line.StartsWith("3rdplatform"))
                {
                    return GameUtil.Explode(line, "=")[1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 是分发版本还是平台接管版本
        /// </summary>
        /// <returns></returns>
        public static string GetIsTakeOver()
        {
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                if (line.StartsWith("is_take_over"))
                {
                    return GameUtil.Explode(line, "=")[1];
                }
            }
            return string.Empty;
        }

        public static string GetForceBundle()
        {
            return RecommendServer.ContainsKey("force_bundle") ? RecommendServer["force_bundle"] : string.Empty;
        }

        /// <summary>
        /// The first line beginning with "bundle" wins, and a "bundle2" line also begins with it,
        /// so line order in config.txt decides which value is returned.
        /// </summary>
        public static string GetBundle()
        {
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                if (line.StartsWith("bundle"))
                {
                    return GameUtil.Explode(line, "=")[1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Shows the agreement unless the dist's agreement value is "none" in any letter case; a
        /// missing key yields an empty string and therefore true.
        /// </summary>
        public static bool NeedShowAgreement()
        {
            return !"none".Equals(GetAgreementUrl(), StringComparison.OrdinalIgnoreCase);
        }

        public static string GetAgreementUrl()
        {
            return RecommendServer.ContainsKey("agreement") ? RecommendServer["agreement"] : string.Empty;
        }

        /// <summary>
        /// Missing or non-numeric agreement_ver yields 1, and parsed values below 1 are raised to
        /// 1. Example: "0" gives 1, "3" gives 3.
        /// </summary>
        public static int GetAgreementVersion()
        {
            int v = 0;
            var str_v = RecommendServer.ContainsKey("agreement_ver") ? RecommendServer["agreement_ver"] : string.Empty;
            return int.TryParse(str_v, out v) ? Mathf.Max(v, 1) : 1;
        }

        public static string GetBundle2()
        {
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                if (line.StartsWith("bundle2"))
                {
                    return GameUtil.Explode(line, "=")[1];
                }
            }
            // Fallback used only when config.txt has no line beginning with "bundle2".
            return "http://res.gamehost.example/bundle/";
        }

        /// <summary>
        /// 可从线上即时修改的 serverlist 文件地址
        /// </summary>
        public static string ServerlistFilePath
        {
            // As with GetBundle, a "serverlist2" line also matches the "serverlist" prefix, so
            // whichever comes first in the file is returned.
            get
            {
                foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
                {
                    if (line.StartsWith("serverlist"))
                    {
                        return GameUtil.Explode(line, "=")[1];
                    }
                }
                return "http://res.gamehost.example/distlist.php";
            }
        }

        public static string ServerlistFilePath2
        {
            get
            {
                foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
                {
                    if (line.StartsWith("serverlist2"))
                    {
                        return GameUtil.Explode(line, "=")[1];
                    }
                }
                return "http://res.gamehost.example/distlist2.php";
            }
        }

        public static Dictionary<string, string> RecommendServer
        {
            get
            {
                // A stored preference takes priority over config.txt; it is URL-unescaped before
                // use.
                string recommend = WWW.UnEscapeURL(PlayerPrefs.GetString("recommend_server"));

                if (string.IsNullOrEmpty(recommend))
                {
                    foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
                    {
                        if (line.StartsWith("recommend_server"))
                        {
                            recommend = GameUtil.Explode(line, "=")[1];
                            break;
                        }
                    }
                }

                // Uses the chosen name only if the server list knows it; otherwise falls back to
                // the first dist flagged as recommended, then to the first dist listed, and
                // finally null when the list is empty.
                if (!string.IsNullOrEmpty(recommend) && ServerListM.GetDistInfo(recommend) != null)
                    return ServerListM.GetDistInfo(recommend);

                foreach (var dist_name in ServerListM.GetAllDistNames())
                {
                    if (ServerListM.IsRecommand(dist_name))
                        return ServerListM.GetDistInfo(dist_name);
                }

                if (ServerListM.GetAllDistNames().Length > 0)
                    return ServerListM.GetDistInfo(ServerListM.GetAllDistNames()[0]);

                return null;
            }
        }

        private static bool IsFullClient
        {
            get
            {
                foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
                {
                    if (line.StartsWith("fullclient"))
                    {
                        // Only the exact value "1" enables full client; any other text, or no
                        // matching line, gives false.
                        return GameUtil.Explode(line, "=")[1] == "1";
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 返回登录页面公告URL
        /// </summary>
        /// <returns></returns>
        public static string GetAnnouncementUrl()
        {
            if (RecommendServer.ContainsKey("Announcement"))
                return RecommendServer["Announcement"].Trim();
            return string.Empty;
        }

        /// <summary>
        /// 返回机构ID
        /// </summary>
        /// <returns></returns>
        public static int GetAgencyID()
        {
            // Returns the first line of agency.txt that parses as an integer after trimming,
            // skipping empty lines. int.TryParse sets id to 0 on failure, so a file with non-empty
            // but unparsable lines returns 0, while a missing or all-empty file keeps the default
            // 1.
            int id = 1;
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/agency.txt"))
            {
                if (string.IsNullOrEmpty(line) || !int.TryParse(line.Trim(), out id))
                    continue;
                break;
            }
            return id;
        }
    }
}
