/*
 * Turns buy and sell requests into server commands. BuyItem resolves the object by rid and its
 * container page, then BuyProperty plans which pack slots receive how many units before sending
 * CmdBuyProperty with that plan. Selling only checks the rid before sending CmdSellProperty. The
 * class also stores an exchange goods list handed in from elsewhere, formats its descriptions
 * through ScriptM.Formula, and collects ids of new items.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;
using UnityEngine;
using static Logic.Operation;

namespace Logic
{
    public class ShopM
    {
        static ShopM()
        {

        }

        public static bool BuyItem(string rid, int amount)
        {
            Item i = Rid.FindObjectByRid(rid) as Item;
            if (i == null)
            {
                return false;
            }

            // A page of -1 makes BuyProperty refuse the purchase.
            int page = ContainerM.GetPageByItem(i);

            return BuyProperty(i, amount, page);
        }
        public static bool BuyProperty(Property property_ob, int amount, int page)
        {
            if (amount < 1)
            {
                return false;
            }

            if (page == -1)
            {
                return false;
            }

            string rid = property_ob.Query<string>("rid");
            if (rid == string.Empty)
            {
                return false;
            }

            int class_id = property_ob.Query<int>("class_id");
            if (class_id < 1)
            {
                return false;
            }

            LPCValue posToAmount = LPCValueFactory.CreateMapping();

            string tmpPos = string.Empty;
            int tmpAmount = 0;

            // Each entry of the returned dbase maps a slot key to a mapping whose "amount" caps
            // how many units the plan puts there and, when the slot is occupied, whose "rid" names
            // the occupant.
            Dbase pack = ContainerM.FindUsablePos(ME.user, class_id, page);
            if (pack == null)
            {
                return false;
            }

            LPCMapping pack_pos_list = pack.QueryEntireDbase();
            foreach (var i in pack_pos_list.Keys)
            {
                string k = (string)i;
                LPCValue v = pack_pos_list[k];

                tmpPos = k;
                tmpAmount = v.AsMapping["amount"].AsInt;

                #region 需要检测不绑定和绑定的物品是两个格子

                //检测是否可以自动堆叠，如果可以的话，就检测是否为绑定物品
                if (v.AsMapping["rid"] != null)
                {
                    string rid_ = v.AsMapping["rid"].AsString;
                    Property goods_ob_ = Rid.FindObjectByRid(rid_) as Property;
                    if (goods_ob_ != null)
                    {
                        if (class_id == goods_ob_.Query<int>("class_id"))
                        {
                            // The purchase is compared as bind value 1, so a slot holding the same
                            // class whose occupant has no "bind" entry is skipped; slots holding
                            // other classes are used as they are.
                            int t1 = 1;
                            int t2 = goods_ob_.Query("bind", true) == null ? 0 : 1;
                            if (t1 != t2)
                            {
                                continue;
                            }
                        }
                    }
                }
                #endregion

                // Fills slots greedily in key order: buying 25 with slots capped at 10 and 20
                // plans 10 in the first and 15 in the second.
                if (tmpAmount >= amount)
                {
                    Dbase.ExpressSet(tmpPos, posToAmount.AsMapping, LPCValueFactory.Create(amount));
                    amount = 0;
                }
                else
                {
                    Dbase.ExpressSet(tmpPos, posToAmount.AsMapping, LPCValueFactory.Create(tmpAmount));
                    amount -= tmpAmount;
                }

                if (amount < 1)
                {
                    break;
                }
            }

            // Any shortfall aborts without sending anything, so a purchase is either fully placed
            // or not made at all.
            if (amount > 0)
            {
                return false;
            }

            if (posToAmount.AsMapping.Count < 1)
            {
                return false;
            }

            // Sends the item's rid together with the slot-to-amount mapping built above.
            CmdBuyProperty.Go(rid, posToAmount);

            return true;
        }

        public static bool SellItem(string rid, int amount)
        {
            Item i = Rid.FindObjectByRid(rid) as Item;
            if (i == null)
            {
                return false;
            }

            return SellProperty(i, amount);
        }

        public static bool SellProperty(Property property_ob, int amount)
        {
            // Only the rid is checked; the amount is passed on unchecked.
            string rid = property_ob.Query<string>("rid", true);
            if (rid == string.Empty)
            {
                return false;
            }

            CmdSellProperty.Go(rid, amount);

            return true;
        }

        private static LPCValue insGoodsList;

        public static void SetInsShopList(LPCValue v)
        {
            insGoodsList = v;
        }

        public static LPCValue GetInsGoodsList()
        {
            return insGoodsList;
        }

        public static string GetInsGoodsDesc(int id, string color, bool exchangeEnable)
        {
            IRow row = GameConfig_ios_exchange.instance.FindByKey("id", id);
            if (row != null)
            {

                return ScriptM.Formula<string>(row.Query<string>("desc"), id, color, exchangeEnable);
            }
            return string.Empty;
        }

        public static List<int> newItems;
        public static void SetNewItems(LPCValue para)
        {
            if (para == null || !para.IsMapping || para.AsMapping["items"] == null)
            {
                return;
            }

            if (newItems == null)
            {
                newItems = new List<int>();
            }

            // Appends without clearing or removing duplicates, so ids from earlier calls stay in
            // newItems.
            for (int i = 0; i < para.AsMapping["items"].AsArray.Count; i++)
            {
                LPCValue id = para.AsMapping["items"].AsArray[i];
                newItems.Add(id.AsInt);
            }
        }
    }
}
