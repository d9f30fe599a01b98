/*
 * Builds a random NPC name from a resource file by joining one field from one line of the npc's
 * section with another field from a second line. The lines matching the last requested npc key are
 * cached in static state and reloaded only when the key changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;

namespace Logic
{
    public class NpcRandomNameM
    {
        private static string oldId;
        private static List<string> randomNames = new List<string>(); //随机名字队列
        public NpcRandomNameM()
        {
        }

        /// <summary>
        /// 通过相关的npc key值获取npc库替换名字
        /// </summary>
        /// <param name="npcId">npc key值</param>
        /// <returns></returns>
        public static string GetRandomNameByKey(string npcId)
        {
            // Reloads only when the key differs from the previous call; a repeated key reuses the
            // cached lines.
            if (string.IsNullOrEmpty(oldId) || !oldId.Equals(npcId) )
            {
                if (null != randomNames)
                {
                    randomNames = new List<string>();
                }
                string[] lines = FileUtil2.ReadResourceLines("etc/game/npc_random_name");
                if (lines.Length == 0)
                {
                    return string.Empty;
                }

                //注意 已npcid作为key值起点和终点
                foreach (string t in lines)
                {
                    // Lines containing '#' are skipped as comments.
                    if (t.IndexOf('#') > -1)
                    {
                        continue;
                    }
                    if (t.IndexOf(npcId) > -1)
                    {
                        randomNames.Add(t);
                    }
                    else
                    {
                        // The section ends at the first line containing the next key as text, so
                        // npcId must parse as an integer once a line does not match it.
                        int endId = Convert.ToInt32(npcId) + 1;
                        if (t.IndexOf(endId.ToString()) > -1)
                        { break; }
                    }
                }
            }
            oldId = npcId;
            // Fewer than two matching lines gives an empty name.
            if (null == randomNames || randomNames.Count < 2)
            { return string.Empty; }

            System.Random ran = new System.Random();
            // Next's upper bound is exclusive, so both indices fall between 0 and Count - 2 and
            // may be equal.
            int adjecttive = ran.Next(0, randomNames.Count - 1);
            int substantive = ran.Next(0, randomNames.Count - 1);
            string selectAdjecttive = string.Empty;
            string selectSubstantive = string.Empty;
            //如果是多个值，如：hunter=猎人,invader,legion-hunter,wolf
            string[] adjecttiveNames = randomNames[adjecttive].Split(',');
            // For "hunter=猎人,invader,legion-hunter,wolf", the first part takes field 1 ("invader")
            // and the second takes field 2 ("legion-hunter"); lines with two fields or fewer add
            // nothing.
            if (adjecttiveNames.Length > 2)
            {
                selectAdjecttive = adjecttiveNames[1];
            }

            string[] substantiveNames = randomNames[substantive].Split(',');
            if (substantiveNames.Length > 2)
            {
                selectSubstantive = substantiveNames[2];
            }
            return selectAdjecttive + selectSubstantive;
        }

    }
}
