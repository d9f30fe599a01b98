/*
 * Holds the server list parsed from INI text. Each section is one server, keyed by its name, with
 * fields such as GroupName, Status, Order, NewServer and Recommended. The name lists are sorted by
 * the numeric Order field through CompareClass, and zones are gathered from each server's
 * GroupName. Ver and ForceUpdate read the separate GameSetting.RecommendServer table instead. Set
 * must run before GetDists, which reads distlist without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Logic
{
    public class ServerListM
    {
        /// <summary>
        /// The outer key is the section name; the inner map holds that section's trimmed keys and
        /// values.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> distlist;
        public static void Set(string content)
        {
            distlist = IniFile.ReadWholeIni(content);
        }

        //得到所有服务器名称列表，排好序的
        public static string[] GetAllDistNames()
        {
            List<string> distNames = new List<string>();
            if (distlist == null)
            {
                return distNames.ToArray();
            }

            foreach (string dist in distlist.Keys)
            {
                distNames.Add(dist);
            }

            distNames.Sort(new CompareClass());

            return distNames.ToArray();
        }

        //得到某个区的服务器名称列表，排好序的
        public static string[] GetDists(string zone)
        {
            List<string> distNames = new List<string>();
            foreach (string dist in distlist.Keys)
            {
                // Servers whose Status is "10" are left out of the zone list; every section needs
                // GroupName and Status, or the lookup throws KeyNotFoundException.
                if (distlist[dist]["GroupName"] != zone || distlist[dist]["Status"] == @"10")
                    continue;

                distNames.Add(dist);
            }

            distNames.Sort(new CompareClass());

            return distNames.ToArray();
        }

        public static Dictionary<string,string> GetDistInfo(string dist)
        {
            if (distlist != null && distlist.ContainsKey(dist))
            {
                // Writes the server's own name into its section under "dist" and returns that same
                // dictionary, so callers see and can change the shared entry.
                distlist[dist]["dist"] = dist;
                return distlist[dist];
            }
            return null;
        }

        public static string[] GetAllZones()
        {
            List<string> zones = new List<string>();

            // Zones come out in the order of their first server by Order; with servers A (Order 1,
            // zone X), B (2, Y) and C (3, X) the result is X, Y.
            foreach (string dist in GetAllDistNames())
            {
                Dictionary<string, string> di = GetDistInfo(dist);
                string zone = di[@"GroupName"];
                if (zones.Contains(zone))
                {
                    continue;
                }
                zones.Add(zone);
            }
            return zones.ToArray();
        }

        public static bool IsNew(string dist)
        {
            Dictionary<string, string> info = GetDistInfo(dist);

            if (info.ContainsKey("NewServer"))
            {
                return info[@"NewServer"] == @"1";
            }

            return false;
        }

        public static bool IsRecommand(string dist)
        {
            Dictionary<string, string> info = GetDistInfo(dist);

            if (info.ContainsKey("Recommended"))
            {
                return info[@"Recommended"] == @"1";
            }

            return false;
        }

        public static string Ver
        {
            get
            {
                Dictionary<string, string> r = GameSetting.RecommendServer;
                if (r != null && r.ContainsKey("Version"))
                {
                    return r["Version"];
                }
                return string.Empty;
            }
        }

        public static bool ForceUpdate
        {
            get
            {
                Dictionary<string, string> r = GameSetting.RecommendServer;
                if (r != null && r.ContainsKey("ForceUpdate"))
                {
                    return r["ForceUpdate"] == @"1";
                }
                return false;
            }
        }

        private class CompareClass : IComparer<string>
        {
            public int Compare(string server1, string server2)
            {
                // Every section needs a numeric Order field, otherwise the key lookup or
                // Convert.ToInt32 throws during sorting.
                int o1 = Convert.ToInt32(ServerListM.GetDistInfo(server1)["Order"]);
                int o2 = Convert.ToInt32(ServerListM.GetDistInfo(server2)["Order"]);
                return o1 - o2;
            }
        }
	}

    public class IniFile
    {
        public static Dictionary<string, Dictionary<string, string>> ReadWholeIni(string content)
        {
            Dictionary<string, Dictionary<string, string>> list = new Dictionary<string, Dictionary<string, string>>();
            string currentSection = string.Empty;
            // Blank lines are dropped, and each line is trimmed, which also strips a trailing
            // carriage return from CRLF text.
            string[] lines = content.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string l in lines)
            {
                string line = l.Trim();
                if (string.IsNullOrEmpty(line) || line.StartsWith(@"#"))
                {
                    continue;
                }
                if (line.StartsWith(@"[") && line.EndsWith(@"]"))
                {
                    // A repeated section header starts the section over, dropping keys read under
                    // the earlier header.
                    currentSection = line.Substring(1, line.Length - 2);
                    list[currentSection] = new Dictionary<string, string>();
                }
                else // key = value
                {
                    // Splits at the first '=', so "Name = a=b" gives key "Name" and value "a=b"; a
                    // later duplicate key overwrites the earlier one.
                    int index = line.IndexOf(@"=");
                    if (index < 0)
                    {
                        continue;
                    }
                    string key = line.Substring(0, index);
                    string val = line.Substring(index + 1);
                    // Key lines need a section header before them, since only a header creates the
                    // inner dictionary.
                    list[currentSection][key.Trim()] = val.Trim();
                }
            }
            return list;
        }
    }
}
