/*
 * Shows one raffle reward slot described by an LPCValue mapping and handles its selection. SetIcon
 * stores the mapping in v and fills the slot with an icon loaded asynchronously through
 * ResourceCtr.DownLoad, an amount label, a color overlay sprite and a glow effect, choosing the
 * branch by class_id, equip_chip_id or the attrib string. GetDesc later turns the same v into
 * description lines. The TheSlotStatus setter swaps the frame sprite per state, while ClearSlot
 * and OnSelectedSlot reset the visuals. A click, wired in Awake, shows this slot's mask, hides the
 * mask of the previous slot held in the shared static lastSlot, and tells InstanceRaffleUI whether
 * selling is allowed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;


public class InstanceRaffleSlot : MonoBehaviour
{

    /// <summary>
    /// 槽位的状态
    /// </summary>
    public enum SlotStatus
    {
        /// <summary>
        /// Full is written only by SetIcon, straight into the backing field, so it never changes
        /// the frame sprite.
        /// </summary>
        Normal,
        Empty,
        Lock,
        Full,
        Unknow,
    }

    /// <summary>
    /// Maps color codes from ColorLPC.GetColorString to overlay sprite names; SetIcon indexes this
    /// directly for every color other than #1, so each such color needs an entry here.
    /// </summary>
    static Dictionary<string, object> table = GameUtil.NewMapping(
        "#8", "图标（绿）",
        "#2", "图标（蓝）",
        "#3", "图标（黄）",
        "#7", "图标（暗金）",
        "#5", "图标（紫）"
        );

    public Texture emptyIcon;

    private SlotStatus theSlotStatus;
    public SlotStatus TheSlotStatus
    {
        get { return theSlotStatus; }

        // Setting Unknow calls ClearSlot, which sets the property again to Normal, so a slot set
        // to Unknow ends up reporting Normal; Full has no branch here.
        set
        {
            theSlotStatus = value;

            if (theSlotStatus == SlotStatus.Empty)
            {
                this.framIcon.spriteName = "空70";
                if (gameObject != null)
                {
                    EffectHintTool.Get(this.gameObject).DetachEffect();
                }
            }
            else if (theSlotStatus == SlotStatus.Lock)
            {
                this.framIcon.spriteName = "方形锁70";
            }
            else if (theSlotStatus == SlotStatus.Unknow)
            {
                ClearSlot();
            }
            else if (theSlotStatus == SlotStatus.Normal)
            {
                this.framIcon.spriteName = "方形框70";
            }
        }
    }

    // 以下为槽位所含信息
    public UITexture icon;              // 图标
    public UILabel count;               // 计数
    public UISprite framIcon;           // 边框
    public UISprite mask;
    public UISprite color;              // 槽位的颜色

    /// <summary>
    /// The mapping last passed to SetIcon; the click handler checks it for sellability, GetDesc
    /// reads it, and ClearSlot sets it to null.
    /// </summary>
    public LPCValue v;
    /// <summary>
    /// An empty rid keeps the sell button disabled when the slot is clicked; ClearSlot resets it to
    /// empty.
    /// </summary>
    public string rid;

    /// <summary>
    /// Shared by all slots, so a click on a new slot hides the mask left on the previous one.
    /// </summary>
    public static InstanceRaffleSlot lastSlot;
    static Dictionary<string, int> cwj;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            if (this.color != null)
            {
                color.gameObject.SetActive(false);
            }
            // The listener sits on this slot's own object, so go in the handler is this slot.
            UIEventListener lis = UIEventListener.Get(this.gameObject);

            lis.onClick += delegate(GameObject go)
            {
                InstanceRaffleSlot current = go.GetComponent<InstanceRaffleSlot>();
                bool enableSellBtn = false;
                // Selling is enabled only for a slot with a rid and a mapping whose class_id
                // PropertyM.IsCanSell accepts; rewards described only by attrib never enable it.
                if (!string.IsNullOrEmpty(current.rid) && v != null && v.IsMapping)
                {
                    if (v.AsMapping["class_id"] != null && PropertyM.IsCanSell(v.AsMapping["class_id"].AsInt))
                    {
                        enableSellBtn = true;
                    }
                }

                if (InstanceRaffleUI.instance != null)
                {
                    InstanceRaffleUI.instance.SetSellBtnEnable(enableSellBtn);
                }

                current.mask.gameObject.SetActive(true);
                // Clicking the same slot twice keeps its mask on.
                if (lastSlot != null && lastSlot != current)
                {
                    lastSlot.mask.gameObject.SetActive(false);
                }

                lastSlot = current;
            };
        });
    }

    void Start()
    {
        // Masks start hidden; clicks, OnSelect and OnSelectedSlot show them.
        if (this.mask != null)
        {
            this.mask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置槽位选中
    /// </summary>
    public void OnSelectedSlot()
    {
        this.mask.gameObject.SetActive(true);
        // Removes any child named chip left by an earlier equipment-chip SetIcon call.
        GameObject chip = U3DUtil.FindChildDeep(this.gameObject, "chip");
        if (chip != null)
        {
            chip.SetActive(false);
            DestroyImmediate(chip);
        }

        // Switches to the empty frame sprite and detaches the effect; unlike ClearSlot, icon, v
        // and rid keep their values.
        TheSlotStatus = SlotStatus.Empty;
        color.gameObject.SetActive(false);
        this.count.text = string.Empty;
    }

    /// <summary>
    /// 槽位清空
    /// </summary>
    public void ClearSlot()
    {
        GameObject chip = U3DUtil.FindChildDeep(this.gameObject, "chip");
        if (chip != null)
        {
            chip.SetActive(false);
            // DestroyImmediate removes the old chip at once, so a later FindChildDeep for chip in
            // the same frame, as SetIcon does after adding a new one, cannot return the old
            // object.
            DestroyImmediate(chip);
        }

        // Resets everything SetIcon can fill: frame, icon, color overlay, count, effect, and the
        // stored v and rid.
        TheSlotStatus = SlotStatus.Normal;
        this.icon.mainTexture = this.emptyIcon;
        this.color.gameObject.SetActive(false);
        this.count.text = string.Empty;

        v = null;
        rid = string.Empty;
        if (this.gameObject != null)
        {
            EffectHintTool.Get(this.gameObject).DetachEffect();
        }
    }

    /// <summary>
    /// 设置槽位的信息显示
    /// </summary>
    /// <param name="bonus">属性信息</param>
    public void SetIcon(LPCValue bonus)
    {
        GameObject chip = U3DUtil.FindChildDeep(this.gameObject, "chip");
        if (chip != null)
        {
            chip.SetActive(false);
            DestroyImmediate(chip);
        }

        // Without both widgets the method returns after only removing the old chip, leaving v, the
        // icon and the status as they were.
        if (this.color == null || this.count == null)
        {
            return;
        }

        if (this.gameObject != null)
        {
            EffectHintTool.Get(this.gameObject).DetachEffect();
        }

        if (bonus != null)
        {
            // Writes the field rather than the property, so the frame sprite from the last status
            // change stays; a null bonus keeps the previous status.
            theSlotStatus = SlotStatus.Full;
        }
        this.count.text = string.Empty;
        v = bonus;

        // 显示颜色
        color.gameObject.SetActive(false);
        // A bonus without a color key keeps the overlay hidden; #3 additionally gets the glow
        // effect.
        if (bonus != null && bonus.AsMapping["color"] != null)
        {
            int itemcolor = bonus.AsMapping["color"].AsInt;
            string colorString = ColorLPC.GetColorString(itemcolor);
            if (!colorString.Equals("#1")) // 非白色
            {
                color.gameObject.SetActive(true);
                color.spriteName = table[colorString].ToString();

                if (this.gameObject != null && colorString.Equals("#3"))
                {
                    EffectHintTool.Get(this.gameObject).AttachEffect("EffectPrefabs/ef_ui_040a", this.gameObject.transform, new Vector3(0, 0, -50));
                }
            }
        }
        else if (color != null)
        {
            color.gameObject.SetActive(false);
        }

        // 显示图标
        if (bonus == null || !bonus.IsMapping || bonus.AsMapping.Count == 0)
        {
            return;
        }

        if (bonus.AsMapping["class_id"] != null)
        {
            // Equipment chips always use the #5 overlay sprite and the glow effect whatever their
            // color field, and they show no amount.
            if (bonus.AsMapping.ContainsKey("equip_chip_id"))
            {
                // 装备碎片比较特殊
                int equipChipId = bonus.AsMapping["equip_chip_id"].AsInt;
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(EquipChipM.GetIconID(equipChipId)), delegate(UnityEngine.Object texture)
                {
                    this.icon.mainTexture = texture as Texture;
                });

                color.gameObject.SetActive(true);
                this.color.spriteName = table["#5"].ToString();
                EffectHintTool.Get(this.gameObject).AttachEffect("EffectPrefabs/ef_ui_040a", this.gameObject.transform, new Vector3(0, 0, -50));

                EquipChipM.SetChipIcon(this.icon.gameObject);
                // After SetChipIcon, the chip object found under this slot has its local z lowered
                // by 29; ClearSlot, OnSelectedSlot or the next SetIcon remove it.
                GameObject go = U3DUtil.FindChildDeep(this.gameObject, "chip");
                if (go != null)
                {
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, go.transform.localPosition.z - 29);
                }
                return;
            }
            else
            {
                int classid = bonus.AsMapping["class_id"].AsInt;
                // The texture arrives later through the callback, which returns without assigning
                // when icon is null.
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(classid), delegate(UnityEngine.Object texture)
                 {
                     // 这是一个直接加到指定槽位上的加载调用, 需要小心判定图标是否已经被切换过
                     if (bonus.AsMapping["class_id"].AsInt != classid || icon == null)
                     {
                         return;
                     }
                     this.icon.mainTexture = texture as Texture;
                 }, ResourceCtr.PRIORITY.NORMAL);
            }

            // 有数量，显示数量
            if (bonus.AsMapping["amount"] != null && bonus.AsMapping["amount"].AsInt > 1)
            {
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
            }
            return;
        }

        // A mapping with neither class_id nor attrib shows nothing beyond the color overlay.
        if (bonus.AsMapping["attrib"] == null)
        {
            return;
        }

        // 根据attrib 显示图标
        string type = bonus.AsMapping["attrib"].AsString;

        // 判断众神碎片
        if (type.Contains("miracle_chip"))
        {
            // The attrib's second slash-separated part is parsed as the god id, so miracle_chip/12
            // gives 12; no amount is shown for these.
            string[] strArr = type.Split('/');
            int godId = int.Parse(strArr[1]);

            ResourceCtr.DownLoad(TextureLoader.GetMiracleChipTexture(godId.ToString()), delegate(UnityEngine.Object texture)
            {
                if (icon != null)
                {
                    this.icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL);

            return;
        }

        // Most listed attribs load an icon by name and always show the amount, even 1, while item
        // shows it only above 1. An attrib not listed leaves the icon untouched and the count
        // empty.
        switch (type)
        {
            case "money":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("money"), delegate(UnityEngine.Object texture)
                {
                    if (type != "money" || icon == null)
                    {
                        return;
                    }
                    this.icon.mainTexture = texture as Texture;
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "exp":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("exp"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "sp":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("sp"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "bsp":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("bsp"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "rep":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("rep"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "skill_point":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("skill_point"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "embattle_num":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("embattle_num"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        // This case puts the texture on the renderer's material instead of
                        // UITexture.mainTexture.
                        this.icon.renderer.material.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "faith":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("faith"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            // gem and bind_gem share the gem icon and both attach the glow effect.
            case "gem":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("gem"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();

                if (this.gameObject != null)
                {
                    EffectHintTool.Get(this.gameObject).AttachEffect("EffectPrefabs/ef_ui_040a", this.gameObject.transform, new Vector3(0, 0, -50));
                }

                break;
            case "bind_gem":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("gem"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();

                if (this.gameObject != null)
                {
                    EffectHintTool.Get(this.gameObject).AttachEffect("EffectPrefabs/ef_ui_040a", this.gameObject.transform, new Vector3(0, 0, -50));
                }

                break;
            case "lineage_point":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("lineage_point"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "totem_chip":
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("totem_chip"), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "blacksmith_enchant":
                // The enchant case reads enchant_id and the enchanse case reads enchase_id;
                // ActivityM.GetBlacksmithIcon picks the icon from the bool flag and that id.
                int enchantId = bonus.AsMapping["enchant_id"].AsInt;
                string enchantIcon = ActivityM.GetBlacksmithIcon(true, enchantId);
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(enchantIcon), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "blacksmith_enchanse":
                int enchanseId = bonus.AsMapping["enchase_id"].AsInt;
                string enchanseIcon = ActivityM.GetBlacksmithIcon(false, enchanseId);
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(enchanseIcon), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        this.icon.mainTexture = texture as Texture;
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
                this.count.text = bonus.AsMapping["amount"].AsInt.ToString();
                break;
            case "item":
                int classId = bonus.AsMapping["class_id"].AsInt;
                LPCValue itemcolor = bonus.AsMapping["color"];
                string colorId = "#1";
                if (itemcolor != null)
                {
                    colorId = ColorLPC.GetNGUIColor(colorId);
                }
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(classId), delegate(UnityEngine.Object texture)
                 {
                     if (icon != null)
                     {
                         this.icon.mainTexture = texture as Texture;
                     }
                 }, ResourceCtr.PRIORITY.NORMAL);
                if (bonus.AsMapping.ContainsKey("amount") && bonus.AsMapping["amount"].AsInt > 1)
                {
                    int amount = bonus.AsMapping["amount"].AsInt;
                    count.text = amount.ToString();
                }
                break;
        }
    }
    /// <summary>
    /// Returns null when nothing is stored or when v has neither class_id nor attrib. Otherwise it
    /// checks the keys in the same order as SetIcon: class_id first, then attrib.
    /// </summary>
    public List<string> GetDesc()
    {
        List<string> list = new List<string>();
        var lpcDesc = v;
        if (v == null)
        {
            return null;
        }
        if (lpcDesc.AsMapping["class_id"] != null)
        {
            // Builds an Item from the stored mapping so PropertyDescM can describe it for the
            // current player's rid.
            Property p = new Logic.Item(PropertyM.ConvertDbase(lpcDesc.AsMapping));
            list.AddRange(PropertyDescM.GetDesc(p,Logic.ME.GetRid()));
            return list;
        }
        if (lpcDesc.AsMapping["attrib"] == null)
        {
            return null;
        }

        string type = lpcDesc.AsMapping["attrib"].AsString;

        if (type.Contains("miracle_chip"))
        {
            string[] strArr = type.Split('/');
            int godId = int.Parse(strArr[1]);
            var tblInfo = MiracleM.GetOneGodData(godId);
            string godName = tblInfo.Query<string>("name");

            // The owned count comes from the user's miracle_chip mapping keyed by the god id as
            // text and defaults to 0; with 3 owned and an active_request of 10 the line shows
            // 3/10.
            int curChip = 0;
            LPCValue chips = Logic.ME.user.Query("miracle_chip", true);
            if (chips != null &&
                chips.IsMapping &&
                chips.AsMapping.Count > 0 &&
                chips.AsMapping.ContainsKey(godId.ToString()))
            {
                curChip = chips.AsMapping[godId.ToString()].AsInt;
            }

            string content = string.Format("{0}/{1}", curChip, tblInfo.Query<int>("active_request"));

            list.Add("[ffc75a]" + godName + L.InstanceRaffleSlot_1);
            list.Add(string.Format(L.InstanceRaffleSlot_2, "[ffc75a]", content));

            return list;
        }

        if (type.Equals("blacksmith_enchant"))
        {
            int enchantId = lpcDesc.AsMapping["enchant_id"].AsInt;
            list.AddRange(BlackSmithUIM.GetBlacksmithDesc(enchantId, "enchant"));
        }
        else if (type.Equals("blacksmith_enchanse"))
        {
            int enchanseId = lpcDesc.AsMapping["enchase_id"].AsInt;
            list.AddRange(BlackSmithUIM.GetBlacksmithDesc(enchanseId, "enchase"));
        }
        else if (type.Equals("item"))
        {
            int propId = lpcDesc.AsMapping["class_id"].AsInt;

            
            list.AddRange(PropertyDescM.GetItemDesc(propId));
        }

        else
        {
            // Any other attrib, such as money or exp, gets its description from MysticalShopM.
            list.AddRange(MysticalShopM.GetPropDesc(type));
        }

        return list;
    }

    /// <summary>
    /// NGUI sends OnSelect when this object gains or loses selection; the mask follows that state,
    /// and a click sound plays either way.
    /// </summary>
    void OnSelect(bool bSelected)
    {
        this.mask.gameObject.SetActive(bSelected);
        SoundPlay.Play("ef_btn_001", false, false);
    }
}
