/*
 * Turns config table rows into Dbase objects holding an object's base data, caches them per class
 * id, and works out what kind of object a Property is from its class and fields. The class tables
 * are tried in order: monster first, then item, equipment and drug. Two message handlers keep the
 * client's rid index in step with the server. ObjectUpdated creates or merges objects and puts new
 * ones into their owner's baggage, and PropertyVanished takes them out again.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 对象的基础数据（道具、装备、药品、怪物配置表）和对象种类判断
    /// </summary>
    public static class PropertyM
    {
        // 配置表的一行转成数据库：LPC文本列还原成值，dbase列并入顶层
        public static Dbase ToDbase(GameConfigBase table, IRow row)
        {
            LPCMapping m = new LPCMapping();
            // A missing row gives an empty Dbase, not null.
            if (row == null)
                return new Dbase(m);
            for (int i = 0; i < table.columns.Length; i++)
            {
                object v = row.Query<object>(table.columns[i]);
                if (v is int)
                    m[table.columns[i]] = LPCValueFactory.Create((int)v);
                else
                {
                    string s = v as string ?? string.Empty;
                    // Text starting with "(" is treated as LPC text and restored to a value. Other
                    // text stays a string, and a null cell becomes an empty string.
                    m[table.columns[i]] = s.StartsWith("(") ? LPCRestoreString.RestoreFromString(s) : LPCValueFactory.Create(s);
                }
            }
            LPCValue extra = m["dbase"];
            // The entries of the dbase column are copied to the top level and win over columns of
            // the same name; the dbase key itself stays.
            if (extra != null && extra.IsMapping)
                foreach (object k in extra.AsMapping.Keys)
                    m[k] = extra.AsMapping[k];
            return new Dbase(m);
        }

        public static Dbase QueryItemBase(int classId)
        {
            if (GameConfig_item.FindByClassId(classId) != null)
                return ToDbase(GameConfig_item.instance, GameConfig_item.FindByClassId(classId));
            if (GameConfig_equipment.FindByClassId(classId) != null)
                return ToDbase(GameConfig_equipment.instance, GameConfig_equipment.FindByClassId(classId));
            // The drug table is the last try, so a class found in none of the three tables still
            // gets a Dbase, which is empty.
            return ToDbase(GameConfig_drug.instance, GameConfig_drug.FindByClassId(classId));
        }

        public static Dbase QueryMonsterBase(int classId)
        {
            return ToDbase(GameConfig_monster.instance, GameConfig_monster.FindByClassId(classId));
        }

        static Dictionary<int, Dbase> bases = new Dictionary<int, Dbase>();

        // 道具、装备或怪物的基础字段（每一类的基础数据只做一次）
        public static LPCValue BasicQuery(int classId, string key)
        {
            Dbase d;
            if (!bases.TryGetValue(classId, out d))
            {
                d = GameConfig_monster.FindByClassId(classId) != null ? QueryMonsterBase(classId) : QueryItemBase(classId);
                // Only non-empty results are cached, so a class with no row is looked up again on
                // every call.
                if (d.QueryEntireDbase().Count > 0)
                    bases[classId] = d;
            }
            return d.Query(key);
        }

        // 服务器给的对象数据补上基础数据
        public static Dbase ConvertDbase(LPCMapping data)
        {
            int classId = data["class_id"] != null ? data["class_id"].AsInt : 0;
            // This builds a fresh Dbase from the config, not the cached one, so the server fields
            // written over it do not reach the cache. A missing class_id counts as 0.
            Dbase d = GameConfig_monster.FindByClassId(classId) != null ? QueryMonsterBase(classId) : QueryItemBase(classId);
            foreach (object k in data.Keys)
                d.QueryEntireDbase()[k] = data[k];
            return d;
        }

        static bool Has(Property ob, string key)
        {
            // The second check matters for a User, whose own Query does not fall back to base
            // data.
            return ob != null && (ob.Query(key) != null || BasicQuery(ob.GetClassID(), key) != null);
        }

        public static bool IsUser(Property ob) { return ob is User; }

        // 物件（道具、药品、装备：角色和宠物以外的东西），抽奖卖掉抽中的装备时这样问
        public static bool IsItem(Property ob) { return ob is Item; }

        public static bool IsDrug(Property ob) { return ob != null && GameConfig_drug.FindByClassId(ob.GetClassID()) != null; }

        public static bool IsEquipment(int classId) { return GameConfig_equipment.FindByClassId(classId) != null; }

        public static bool IsEquipment(Property ob) { return ob != null && IsEquipment(ob.GetClassID()); }

        public static bool IsDevilEquip(Property ob) { return ob != null && GameConfig_devil_equip.instance.FindByKey("class_id", ob.GetClassID()) != null; }

        public static bool IsGodEquip(Property ob) { return ob != null && ob.GetGodEquipId() > 0; }

        // 造化水晶、宝石：绑定到宠物的造化位、宝石位的装备
        public static bool IsBookEquip(Property ob) { return IsEquipment(ob) && BindPos(ob) == EquipM.bookEquipPos; }

        public static bool IsGemEquip(Property ob) { return IsEquipment(ob) && BindPos(ob) == EquipM.gemEquipPos; }

        static string BindPos(Property ob)
        {
            string[] info = EquipM.GetBindInfo(ob.Query<int>("equip_type"));
            // The first entry of the bind info for the equipment type is the position it binds to;
            // no entry gives null.
            return info == null || info.Length == 0 ? null : info[0];
        }

        public static bool IsChip(Property ob) { return Has(ob, "equip_chip_id"); }

        public static bool IsStone(Property ob) { return Has(ob, "decompose_gsp"); }

        public static bool IsFruit(Property ob) { return Has(ob, "fruit_type"); }

        // 技能书（54507）和超凡技能书（54508）
        public static bool IsSkillBook(Property ob) { return ob != null && (ob.GetClassID() == 54507 || ob.GetClassID() == 54508); }

        public static bool IsSkillItem(Property ob) { return Has(ob, "oper_skill_upgrade") || Has(ob, "oper_skill_extract"); }

        public static bool IsSpecialItem(Property ob) { return ob != null && BasicQuery(ob.GetClassID(), "is_special_item") != null; }

        public static bool IsFriendshipItem(int classId) { return BasicQuery(classId, "is_friendship") != null; }

        public static bool IsLordsGift(int classId) { return BasicQuery(classId, "lords_gift") != null; }

        public static bool IsLordsGift(Property ob) { return ob != null && IsLordsGift(ob.GetClassID()); }

        // 有卖价的才能卖
        public static bool IsCanSell(Property ob)
        {
            return IsCanSell(ob.GetClassID());
        }

        public static bool IsCanSell(int classId)
        {
            LPCValue price = BasicQuery(classId, "sell_price");
            // A string price sells unless it is empty or "0", and an int price sells unless it is
            // 0. Any other value sells, and no price never sells. So "0" and 0 give false, while
            // "120" and 120 give true.
            return price != null && price.IsString ? price.AsString.Length > 0 && price.AsString != "0" : price != null && (!price.IsInt || price.AsInt != 0);
        }

        // 巴尔克斯装备的额外属性
        public static List<string> GetBulkathOtherProp(int classId)
        {
            List<string> ret = new List<string>();
            LPCValue props = BasicQuery(classId, "other_prop");
            if (props != null && props.IsArray)
                foreach (LPCValue p in props.AsArray.Values)
                    ret.Add(PropM.GetPropDesc(p));
            return ret;
        }

        // 服务器更新对象的数据：没有的对象就此创建（宠物是 Monster，其余是 Item），
        // 有主人（domain_address）和位置（pos）的放进主人的容器
        public class ObjectUpdated : MsgHandler
        {
            public string GetName()
            {
                return "msg_object_updated";
            }

            public void Go(LPCValue para)
            {
                string rid = para.AsMapping["rid"].AsString;
                LPCValue dbase = para.AsMapping["dbase"];
                Property ob = Rid.FindObjectByRid(rid);
                if (ob == null)
                {
                    Dbase d = new Dbase(dbase == null ? new LPCMapping() : dbase.AsMapping);
                    // The rid comes from the message, not from the dbase, and the Property
                    // constructor indexes the new object under it.
                    d.Set("rid", rid);
                    ob = GameConfig_monster.FindByClassId(d.Query<int>("class_id")) != null ? (Property)new Monster(d) : new Item(d);
                    Container master = Rid.FindObjectByRid(DomainAddress.GetRidByDomainAddress(ob.Query<string>("domain_address", string.Empty))) as Container;
                    // Only objects that have both a Container owner found through domain_address
                    // and a pos are carried; the rest stay only in the rid index.
                    if (master != null && ob.Query("pos") != null)
                        master.baggage.Carry(ob);
                    return;
                }
                if (dbase != null && dbase.IsMapping)
                    ob.dbase.Absorb(dbase.AsMapping, "pos");
            }
        }

        // 对象没有了：从主人的容器和 rid 索引里拿掉
        public class PropertyVanished : MsgHandler
        {
            public string GetName()
            {
                return "msg_property_vanished";
            }

            public void Go(LPCValue para)
            {
                Property ob = Rid.FindObjectByRid(para.AsMapping["rid"].AsString);
                // An unknown rid is ignored.
                if (ob == null)
                    return;
                Container master = Rid.FindObjectByRid(DomainAddress.GetRidByDomainAddress(ob.Query<string>("domain_address", string.Empty))) as Container;
                if (master != null)
                    master.baggage.Remove(ob);
                Rid.objects.Remove(ob.GetRid());
            }
        }

        // 场景里的NPC
        public static NPC CreateNPC(string name, LPCMapping data)
        {
            Dbase d = new Dbase(data);
            // An NPC without its own rid uses its name as the rid, and is indexed under that name.
            if (d.Query("rid") == null)
                d.Set("rid", name);
            return new NPC(d);
        }
    }
}
