/*
 * Holds the logged-in player as static state: the User object, a local Dbase for client-side
 * values such as the model's position, the in-game flag and the server id. LoginNotifyOk fills
 * this state when the server sends the character, then raises the login and start events that
 * other code subscribes to.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 玩家自己
    /// </summary>
    public static class ME
    {
        public delegate void LoginOKHook();

        public static User user;
        public static Dbase dbase = new Dbase();
        public static bool isInGame;
        public static int serverID;
        public static int privilege;
        public static event LoginOKHook eventLoginOK;
        public static event LoginOKHook eventStartGame;

        // 背包（第1页）没有空位
        public static bool IsBaggageFull
        {
            // GetFreePos returns an empty string when page 1 has no free slot.
            get { return user.baggage.GetFreePos(1) == string.Empty; }
        }

        // 角色载入完毕：服务器送来玩家的数据，从此在游戏中
        public class LoginNotifyOk : MsgHandler
        {
            public string GetName()
            {
                return "msg_login_notify_ok";
            }

            public void Go(LPCValue para)
            {
                // 重新登录：上次的对象都不要了，服务器会重新送来
                Rid.objects.Clear();
                // 上个玩家的天梯和斩将对手、看过的商店、世界地图的提示、世界首领能否补打也不是这个玩家的
                ArenaM.Init();
                MysticalShopHint.activityIsShow = false;
                MysticalShopHint.oldVipLevel = 0;
                HintM.hintsOnHell.Clear();
                WorldBossManager.canSupplement = false;
                user = new User(new Dbase(para));
                privilege = user.Query<int>("privilege");
                // 登录的服务器：选中的那个（服务器列表里它的段名）
                Dictionary<string, string> server = GameSetting.RecommendServer;
                // With no recommended server the id is 0; otherwise the entry's dist text goes
                // through GameUtil.atoi.
                serverID = server == null ? 0 : GameUtil.atoi(server["dist"]);
                // This is set before the events fire, so handlers already see the player as in the
                // game.
                isInGame = true;
                if (eventLoginOK != null) eventLoginOK();
                if (eventStartGame != null) eventStartGame();
            }
        }

        public static string GetRid() { return user == null ? null : user.GetRid(); }

        // 模型所在的房间、位置和朝向
        public static void SetModelPos(int rno, Vector3 pos, Vector3 euler)
        {
            dbase.Set("model_rno", rno);
            // Stores six numbers joined by commas in invariant culture, so a comma decimal
            // separator cannot split a number. For example, pos (1.5, 0, 2) facing (0, 90, 0)
            // gives "1.5,0,2,0,90,0".
            dbase.Set("model_pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", pos.x, pos.y, pos.z, euler.x, euler.y, euler.z));
        }

        public static bool GetModelPos(ref int rno, ref Vector3 pos, ref Vector3 euler)
        {
            string[] v = dbase.Query<string>("model_pos", string.Empty).Split(',');
            // With nothing stored, the text splits into one empty part, so the method returns
            // false and leaves the refs untouched.
            if (v.Length < 6) return false;
            rno = dbase.Query<int>("model_rno");
            pos = new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
            euler = new Vector3(float.Parse(v[3], CultureInfo.InvariantCulture), float.Parse(v[4], CultureInfo.InvariantCulture), float.Parse(v[5], CultureInfo.InvariantCulture));
            // rno, pos and euler are already written by this point, even when a negative room
            // makes the result false.
            return rno >= 0;
        }
    }
}
