/*
 * Keeps client-side social state in static fields: the friend list and record as server-supplied
 * LPC values, per-key chat queues and unread flags, and pending requests. Queries scan the
 * "friend_detail" array of FriendList and the user's "gift_list", "gift_info" and
 * "receive_gift_info" properties to answer membership, online counts, list ordering and gift or
 * feedback limits. The static constructor subscribes Init to the disconnect event, so the cached
 * lists and dictionaries are dropped whenever the connection is lost. Invite bonus tiers are
 * computed by comparing a fixed ascending threshold list with Facebook friend data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
    public class FriendM
    {
        /// <summary>
        ///  最后聊天rid,接收消息时要判断是不是窗口的聊天者
        /// </summary>
        public static string lastRid = string.Empty;
        /// <summary>
        /// Null until assigned elsewhere; Init resets it to null on disconnect.
        /// </summary>
        public static LPCValue RecordList = null;
        /// <summary>
        /// Read as a mapping whose "friend_detail" entry is an array of mappings carrying at least
        /// "rid" and "online"; several queries below treat null as an empty friend list.
        /// </summary>
        public static LPCValue FriendList = null;
        /// <summary>
        /// Cleared by Init together with newChatCahe and requestCache.
        /// </summary>
        public static Dictionary<string, Queue<LPCValue>> chatCache = new Dictionary<string, Queue<LPCValue>>();
        /// <summary>
        /// Only entries whose value is true count as unread in hasNewChat; entries set to false
        /// stay in the dictionary but count as read.
        /// </summary>
        public static Dictionary<string, bool> newChatCahe = new Dictionary<string, bool>();
        public static List<LPCValue> requestCache = new List<LPCValue>();
        public static bool hasNewRecord = false;
        /// <summary>
        /// Upper limits used by the query methods: MAX_GIFT_NUM caps received gifts and
        /// MAX_FEEDBACK_NUM is the full feedback allowance.
        /// </summary>
        public static int MAX_FRIEND_NUM = 100;
        public static int MAX_GIFT_NUM = 60;
        public static int MAX_FEEDBACK_NUM = 5;

        public static Dictionary<string, bool> appRequestFriends = new Dictionary<string, bool>();
        /// <summary>
        /// Ascending thresholds; GetBonusNum returns how many of them the Facebook friend count has
        /// reached, and GetOverdueBonusNum maps "fb_invite" onto the same list.
        /// </summary>
        private static List<int> request2Bonus = new List<int> { 1, 5, 10, 20 };
        /// <summary>
        /// Runs once, the first time FriendM is touched, so the disconnect handler is registered
        /// then and calls Init on every later disconnect.
        /// </summary>
        static FriendM()
        {
            MsgM.eventDisconnect += () => Init();
        }

        /// <summary>
        /// Resets only the server-derived lists and caches; lastRid, hasNewRecord and
        /// appRequestFriends keep their values.
        /// </summary>
        public static void Init()
        {
            RecordList = null;
            FriendList = null;
            chatCache.Clear();
            newChatCahe.Clear();
            requestCache.Clear();
        }

        /// <summary>
        /// Returns true as soon as at least one flag is true; an empty dictionary, or one with only
        /// false values, gives false.
        /// </summary>
        public static bool hasNewChat()
        {
            int nCount = 0;
            foreach (var item in newChatCahe)
            {
                if (item.Value)
                {
                    nCount++;
                }
            }
            if (nCount == 0)
            {
                return false;
            }
            return true;
        }

        public static bool HasNewRecord()
        {
            return hasNewRecord;
        }

        /// <summary>
        /// Linear scan of friend_detail comparing each entry's "rid" to the argument; returns false
        /// when no friend list is loaded or it has no detail array.
        /// </summary>
        public static bool IsMyFriend(string rid)
        {
            if (FriendList == null)
            {
                return false;
            }
            LPCValue detail = FriendList.AsMapping["friend_detail"];
            if (detail == null)
            {
                return false;
            }
            LPCArray array = detail.AsArray;
            for (int i = 0; i < array.Count; i++)
            {
                if (array[i].AsMapping["rid"].AsString == rid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Assumes FriendList has been loaded; counts entries whose "online" field is exactly 1.
        /// </summary>
        public static int getOnlineFriends()
        {
            int num = 0;
            LPCValue detail = FriendList.AsMapping["friend_detail"];
            if (detail != null)
            {
                LPCArray array = detail.AsArray;
                for (int i = 0; i < array.Count; i++)
                {
                    int age = array[i].AsMapping["online"].AsInt;
                    if (age == 1)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Stable two-bucket partition of online friends: those who appear as a sender in gift_list
        /// come first, then the rest, each keeping array order. Example: online A (no gift), B
        /// (gift), C (gift) gives B, C, A.
        /// </summary>
        public static List<LPCValue> getOnlineFriendContent()
        {
            List<LPCValue> list = new List<LPCValue>();
            List<LPCValue> nogiftList = new List<LPCValue>();
            LPCValue detail = FriendList != null ? FriendList.AsMapping["friend_detail"] : null;
            if (detail != null)
            {
                LPCArray array = detail.AsArray;
                for (int i = 0; i < array.Count; i++)
                {
                    int age = array[i].AsMapping["online"].AsInt;
                    if (age == 1)
                    {
                        if (GetHasInGiftList(array[i].AsMapping["rid"].AsString))
                        {
                            list.Add(array[i]);
                        }
                        else
                        {
                            nogiftList.Add(array[i]);
                        }
                    }
                }
            }
            list.AddRange(nogiftList);
            return list;
        }

        /// <summary>
        /// Same partition as the online version but for entries with "online" equal to 0; entries
        /// with any other online value appear in neither list.
        /// </summary>
        public static List<LPCValue> getOfflineFriendContent()
        {
            List<LPCValue> list = new List<LPCValue>();
            List<LPCValue> nogiftList = new List<LPCValue>();
            LPCValue detail = FriendList != null ? FriendList.AsMapping["friend_detail"] : null;
            if (detail != null)
            {
                LPCArray array = detail.AsArray;
                for (int i = 0; i < array.Count; i++)
                {
                    int age = array[i].AsMapping["online"].AsInt;
                    if (age == 0)
                    {
                        if (GetHasInGiftList(array[i].AsMapping["rid"].AsString))
                        {
                            list.Add(array[i]);
                        }
                        else
                        {
                            nogiftList.Add(array[i]);
                        }
                    }
                }
            }
            list.AddRange(nogiftList);
            return list;
        }

        /// <summary>
        /// Result has four groups in order: online with gift, online without, offline with gift,
        /// offline without.
        /// </summary>
        public static List<LPCValue> getSortedFriendContent()
        {
            List<LPCValue> onlineList = getOnlineFriendContent();
            List<LPCValue> offlineList = getOfflineFriendContent();
            onlineList.AddRange(offlineList);
            return onlineList;
        }

        /// <summary>
        /// Counts every friend_detail entry whatever its online value; requires FriendList to be
        /// loaded.
        /// </summary>
        public static int getTotalFriends()
        {
            int num = 0;
            LPCValue detail = FriendList.AsMapping["friend_detail"];
            if (detail != null)
            {
                LPCArray array = detail.AsArray;
                num = array.Count;
            }

            return num;
        }

        /// <summary>
        /// True only when the remaining feedback count has reached zero.
        /// </summary>
        public static bool GetHasFeedBack()
        {
            return GetHasFeedBackCount() <= 0;
        }

        /// <summary>
        /// Remaining = MAX_FEEDBACK_NUM minus gift_info.times, clamped at 0; the full 5 is returned
        /// when the property or its "times" key is missing. Example: times 3 gives 2, times 7 gives
        /// 0.
        /// </summary>
        public static int GetHasFeedBackCount()
        {
            if (ME.user.Query("gift_info") == null || !ME.user.Query<LPCValue>("gift_info").IsMapping || !ME.user.Query<LPCValue>("gift_info").AsMapping.ContainsKey("times"))
                return MAX_FEEDBACK_NUM;
            else
                return Mathf.Max(MAX_FEEDBACK_NUM - ME.user.Query<LPCValue>("gift_info").AsMapping["times"].AsInt, 0);
        }

        /// <summary>
        /// Looks for the rid among the plain strings of gift_info.targets; any missing or wrongly
        /// typed level returns false.
        /// </summary>
        public static bool GetHasInFeedBackList(string rid)
        {
            LPCValue info = ME.user.Query("gift_info");
            if (info == null || !info.IsMapping || !info.AsMapping.ContainsKey("targets") || !info.AsMapping["targets"].IsArray)
                return false;

            LPCArray list = info.AsMapping["targets"].AsArray;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].AsString == rid)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True once receive_gift_info.count reaches MAX_GIFT_NUM (60 or more); false when the
        /// count is absent.
        /// </summary>
        public static bool GetHasGift()
        {
            if (ME.user.Query("receive_gift_info") == null || !ME.user.Query<LPCValue>("receive_gift_info").IsMapping || !ME.user.Query<LPCValue>("receive_gift_info").AsMapping.ContainsKey("count"))
                return false;
            return ME.user.Query<LPCValue>("receive_gift_info").AsMapping["count"].AsInt >= MAX_GIFT_NUM;
        }

        /// <summary>
        /// gift_list is read as an array of mappings; true if any entry's "from_rid" equals the
        /// rid.
        /// </summary>
        public static bool GetHasInGiftList(string rid)
        {
            if (ME.user.Query("gift_list") == null || !ME.user.Query<LPCValue>("gift_list").IsArray)
                return false;
            LPCArray list = ME.user.Query<LPCValue>("gift_list").AsArray;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].AsMapping["from_rid"].AsString == rid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts gifts whose sender is in the online or offline friend lists, counting each gift
        /// entry so repeated senders count again, then caps the count at the remaining receive
        /// allowance. Example: 5 gifts, 3 from friends, received count 58 gives min(3, 60 - 58) =
        /// 2.
        /// </summary>
        public static int GetGiftListCount()
        {
            if (ME.user.Query("gift_list") == null || !ME.user.Query<LPCValue>("gift_list").IsArray)
                return 0;
            int count = 0;
            LPCArray list = ME.user.Query<LPCValue>("gift_list").AsArray;
            // Both lists come back empty when FriendList is null, which is why that case falls
            // through to counting every gift.
            List<LPCValue> onlines = getOnlineFriendContent();
            List<LPCValue> offlines = getOfflineFriendContent();
            if (FriendList != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    bool break_flag = false;
                    for (int j = 0; j < onlines.Count; j++)
                    {
                        if (onlines[j].AsMapping["rid"].AsString == list[i].AsMapping["from_rid"].AsString)
                        {
                            count++;
                            break_flag = true;
                            break;
                        }
                    }
                    if (count >= list.Count)
                        break;
                    if (break_flag)
                        continue;
                    for (int j = 0; j < offlines.Count; j++)
                    {
                        if (offlines[j].AsMapping["rid"].AsString == list[i].AsMapping["from_rid"].AsString)
                        {
                            count++;
                            break;
                        }
                    }
                    if (count >= list.Count)
                        break;
                }
            }
            else
            {
                // Without a loaded friend list every gift entry counts, whoever sent it.
                count = list.Count;
            }

            int max = MAX_GIFT_NUM;
            // Allowance left = 60 minus the received count, never below 0; it stays 60 when no
            // count is stored.
            if (ME.user.Query("receive_gift_info") != null && ME.user.Query<LPCValue>("receive_gift_info").IsMapping && ME.user.Query<LPCValue>("receive_gift_info").AsMapping.ContainsKey("count"))
                max = Mathf.Max(MAX_GIFT_NUM - ME.user.Query<LPCValue>("receive_gift_info").AsMapping["count"].AsInt, 0);
            return Mathf.Min(count, max);
        }

        /// <summary>
        /// At or above the last threshold (20) returns the threshold count, 4; otherwise returns
        /// the position of an exact match plus one, so fb_invite 5 gives 2 while 7 or 0, matching
        /// no threshold, gives 0.
        /// </summary>
        public static int GetOverdueBonusNum()
        {
            var r = ME.user.Query<int>("fb_invite");
            if (r >= request2Bonus[request2Bonus.Count - 1])
                return request2Bonus.Count;
            else
                return request2Bonus.IndexOf(r) + 1;
        }

        /// <summary>
        /// Counts Facebook friends flagged true, then returns the index of the first threshold not
        /// yet reached. Example: 7 friends stops at 10 (index 2) and returns 2; 25 friends passes
        /// all and returns 4.
        /// </summary>
        public static int GetBonusNum()
        {
            int fb_num = 0;
            foreach (var item in FaceBookApi.friends.Values)
            {
                if (item)
                    fb_num++;
            }
            for (int i = 0; i < request2Bonus.Count; i++)
            {
                if (fb_num < request2Bonus[i])
                {
                    return i;
                }
            }
            return request2Bonus.Count;
        }

        /// <summary>
        /// These accessors hand back the FaceBookApi dictionaries themselves, so changes made
        /// through the result are seen by FaceBookApi.
        /// </summary>
        public static Dictionary<string, bool> GetFBFriends()
        {
            return FaceBookApi.friends;
        }

        public static Dictionary<string, string> GetFBFriendsName()
        {
            return FaceBookApi.friendsName;
        }

        public static Dictionary<string, UnityEngine.Texture> GetFBFriendsPicture()
        {
            return FaceBookApi.friendsPicture;
        }
    }
}
