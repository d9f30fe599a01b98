/*
 * Tracks NPCs listed in a ban file and hides or shows their models according to gapp mode. Init
 * must run first: it registers a handler on the gapp notification message that reruns CheckNpc,
 * and it fills the ban list that IsSensitiveNpc and CheckNpc consult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;

using Logic.LPC;
using UnityEngine;

namespace Logic
{
    public class NpcM
    {
        /// <summary>
        /// Filled only by Init; an empty list makes CheckNpc change nothing.
        /// </summary>
        private static List<int> banNpc = new List<int>(); //屏蔽Npc列表


        public NpcM()
        {
        }

        public static void Init()
        {
            //注册gapp模式通知
            MsgM.RegisterDoneHook(
                "msg_notify_gapp",
                "NpcM",
                delegate(string cmd, LPCValue para)
                {
                    CheckNpc();
                }
            );

            //添加屏蔽Npc
            string[] banNpcArray = FileUtil2.ReadResourceLines("etc/game/ban_npc");

            foreach (string str in banNpcArray)
            {
                int showNpc = 0;
                // Blank or non-numeric lines leave showNpc at 0 and are skipped, so 0 can never be
                // a banned rno.
                int.TryParse(str, out showNpc);
                if (showNpc != 0)
                {
                    banNpc.Add(showNpc);
                }
            }

        }

        /// <summary>
        /// 获取功能描述名，如青魔导师的“章节战斗派遣”、“英雄招募”等
        /// </summary>
        /// <param name="rno"></param>
        /// <returns></returns>
        public static string GetNpcFunctionName(int rno)
        {
            // Returns an empty string when no function row exists for this rno.
            IRow functionRow = GameConfig_npc_function.instance.FindByKey("npc_rno", rno);
            if (functionRow == null)
            {
                return string.Empty;
            }

            return functionRow.Query<string>("function_name");
        }

        //是否是敏感Npc，是否屏蔽的Npc
        public static bool IsSensitiveNpc(int rno)
        {
            return banNpc.Contains(rno);
        }

        
        //检测隐藏npc
        public static void CheckNpc()
        {
            // Iterates over a copy of the object values so the loop does not enumerate the live
            // collection directly.
            foreach (Property p in new List<Property>(Rid.objects.Values))
            {
                if (!(p is NPC))
                {
                    continue;
                }
                NPC npc = p as NPC;
                if (IsSensitiveNpc(npc.Query<int>("rno")))
                {
                    GameObject model = CharModel.FindModel(npc.GetRid());
                    if (model != null)
                    {
                        // Banned NPC models are hidden while gapp mode is on and shown again when
                        // it is off.
                        model.SetActive(!OptionM.gappMode);
                    }
                }
            }
        }
    }
}
