/*
 * Displays one reward in an animated reward list and runs the blacksmith screen for one piece of
 * equipment. AnimationRewardItem is filled by SetItem from a reward mapping. CheckColor picks a
 * color tag, then OnShowItem sets the icon, label and frame, either at once or after a delayed
 * callback with an effect. Reset blanks the cell for reuse. BlackSmithUI is opened by ShowPanel,
 * which stores the equipment rid on the static singleton. Start reads that rid, builds the tabs
 * and tip text, and hides the bag UI until the return button's _Destroy shows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationRewardItem : MonoBehaviour
{
    /// <summary>
    /// Child widgets are cached once in Awake from descendants found by name, and every other
    /// method assumes they are set.
    /// </summary>
    UISprite background;
    UISprite casing;
    UISprite critical;
    UITexture icon;
    UILabel lbItem;
    /// <summary>
    /// Holds the texture the Icon widget had at Awake, so Reset can put the placeholder back after
    /// a reward icon was loaded into it.
    /// </summary>
    Texture black;

    /// <summary>
    /// The reward type string from the mapping selects the branch taken in CheckColor, SetIcon,
    /// SetName and SetBackGround.
    /// </summary>
    private string type;
    /// <summary>
    /// Defaults to 1 when the mapping has no amount. A value of 1 triggers the entry effect in
    /// SetItem and selects the short color-plus-name label format.
    /// </summary>
    private int amount;
    private int classId;
    private int stoneId;
    private int equipchipId;
    private int lineageId;
    private int chipId;
    private int enchaseId;
    private int enchantId;
    private int skillId;
    private int skilllevelId;
    private int exskillId;
    private int colorId;
    /// <summary>
    /// The NGUI color tag chosen by CheckColor, e.g. "[ffc75a]" for lords_stone. It is used as the
    /// label prefix, for the casing sprite in the default case and for the effect decision in
    /// SetItem.
    /// </summary>
    private string color;
    private bool isCritical;

    /// <summary>
    /// SetItem sets this to true and Reset sets it to false. OnShowItem checks it, so a delayed
    /// callback that fires after Reset does nothing.
    /// </summary>
    private bool isShow;

    static Dictionary<string, int> colorPriority = new Dictionary<string, int>
    {
        {"chip",0},
        {"chip1",1},
        {"",1},
        {"[d9d9d9]",2},
        {"",2},
        {"[b6ff83]",3},
        {"",3},
        {"[46bfb8]",4},
        {"",4},
        {"[ffc75a]",5},
        {"",5},
        {"[e4751b]",6},
        {"",6},
        {"[DC15FF]",7},
    };

    static Dictionary<string, int> equipPriority = new Dictionary<string, int>
    {
        {"[d9d9d9]",0},
        {"[b6ff83]",1},
        {"[46bfb8]",2},
        {"[ffc75a]",3},
        {"[e4751b]",4},
        {"[7756d8]",5},
    };

    static Dictionary<string, int> propPriority = new Dictionary<string, int>
    {
        {"[b6ff83]",1},
        {"[46bfb8]",2},
        {"[ffc75a]",3},
        {"[e4751b]",4},
        {"[7756d8]",5},
    };

    static Dictionary<string, int> TypePriority = new Dictionary<string, int>
    {
        {"equip",0},
        {"sp",1},
        {"pet",2},
        {"item",3},
        {"spar",4},
        {"spar_slice",5},
        {"lords_stone",6},
        {"devil_stone",7},
        {"blacksmith_enchase",8},
        {"blacksmith_enchant",9},
        {"lineage_chip",10}
    };

    private void Awake()
    {
        background = U3DUtil.FindChildDeep(gameObject, "Background").GetComponent<UISprite>();
        casing = U3DUtil.FindChildDeep(gameObject, "Casing").GetComponent<UISprite>();
        critical = U3DUtil.FindChildDeep(gameObject, "Critical").GetComponent<UISprite>();
        icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
        lbItem = U3DUtil.FindChildDeep(gameObject, "Label").GetComponent<UILabel>();
        black = icon.mainTexture;
    }

    /// <summary>
    /// Returns the cell to a blank state: the attached effect is removed, the frame, casing and
    /// icon become transparent, the square frame and placeholder texture come back, the casing and
    /// critical marker are hidden and the label is emptied.
    /// </summary>
    public void Reset()
    {
        if(gameObject.GetComponent<EffectHintTool>() != null)
        {
            gameObject.GetComponent<EffectHintTool>().DetachEffect();
        }
        OnUpdateAlpha(0);
        background.spriteName = "方形框80";
        casing.gameObject.SetActive(false);
        critical.gameObject.SetActive(false);
        icon.mainTexture = black;
        lbItem.text = string.Empty;
        isShow = false;
    }

    /// <summary>
    /// Every key except "type" is optional: amount falls back to 1 and the ids fall back to 0.
    /// After reading, the method picks the color, shows the item now or after an effect, and plays
    /// one sound.
    /// </summary>
    public void SetItem(Logic.LPC.LPCValue bonus, string bonusType)
    {
        // "type" is read without a null check, so the mapping must contain it.
        type = bonus.AsMapping["type"].AsString;
        amount = bonus.AsMapping["amount"] != null ? bonus.AsMapping["amount"].AsInt : 1;
        classId = bonus.AsMapping["class_id"] != null ? bonus.AsMapping["class_id"].AsInt : 0;
        colorId = bonus.AsMapping["color"] != null ? bonus.AsMapping["color"].AsInt : 0;
        stoneId = bonus.AsMapping["stone_id"] != null ? bonus.AsMapping["stone_id"].AsInt : 0;
        equipchipId = bonus.AsMapping["equip_chip_id"] != null ? bonus.AsMapping["equip_chip_id"].AsInt : 0;
        lineageId = bonus.AsMapping["lineage_id"] != null ? bonus.AsMapping["lineage_id"].AsInt : 0;
        enchaseId = bonus.AsMapping["enchase_id"] != null ? bonus.AsMapping["enchase_id"].AsInt : 0;
        enchantId = bonus.AsMapping["enchant_id"] != null ? bonus.AsMapping["enchant_id"].AsInt : 0;
        skillId = bonus.AsMapping["skill_id"] != null ? bonus.AsMapping["skill_id"].AsInt : 0;
        skilllevelId = bonus.AsMapping["skill_level"] != null ? bonus.AsMapping["skill_level"].AsInt : 0;
        exskillId = bonus.AsMapping["ex_skill_id"] != null ? bonus.AsMapping["ex_skill_id"].AsInt : 0;
        chipId = bonus.AsMapping["chip_id"] != null ? bonus.AsMapping["chip_id"].AsInt : 0;
        // Only an "effect" value equal to "critical" marks the reward as critical. That flag
        // selects the sound below and the marker animation in SetBackGround.
        isCritical = bonus.AsMapping["effect"] != null ? (bonus.AsMapping["effect"].AsString == "critical") : false;

        isShow = true;

        // color must be set before the test below, which depends on it.
        CheckColor();

        // The entry effect plus a 0.4 s delay applies to single rewards, to the "[e4751b]" tag,
        // and to "[ffc75a]" for any type but gsp. Example: gsp with amount 3 gets "[ffc75a]" and
        // shows at once, while lords_stone with amount 3 gets the same tag and is delayed.
        if(amount == 1 || color == "[e4751b]"
            || (color == "[ffc75a]" && type != "gsp"))
        {
            EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ep_ef_ui_022b", transform, new Vector3(0, 3f, 0));
            // iTween calls OnShowItem by name with true as its argument, so renaming that method
            // breaks this callback.
            iTween.CallBackLater(gameObject, iTween.Hash("time", 0.4f, "onComplete", "OnShowItem", "onCompleteParams", true));
        }
        else
        {
            OnShowItem(false);
        }

        // Only one sound plays. A single enchase reward has first priority, then a critical
        // reward, then the default sound.
        if(bonusType == "enchase" && amount == 1)
        {
            SoundPlay.Play("ef_xuetongjuexing", false, false, SoundPlay.SoundPlayMode.IMMEDIATELY);
        }
        else if(isCritical)
        {
            SoundPlay.Play("ef_btn_032", false, false, SoundPlay.SoundPlayMode.IMMEDIATELY);
        }
        else
        {
            SoundPlay.Play("ef_btn_031", false, false, SoundPlay.SoundPlayMode.IMMEDIATELY);
        }
    }

    /// <summary>
    /// Fills the cell after SetItem has stored the fields. The flag adds a second effect only on
    /// the delayed path.
    /// </summary>
    void OnShowItem(bool isShowEffct)
    {
        if(!isShow)
        {
            return;
        }
        if(isShowEffct)
        {
            EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_040a_O", gameObject.transform, new Vector3(0, 5f, -50f));
        }

        // Any descendant named "chip" from an earlier fill is removed before the icon is set
        // again. DestroyImmediate removes it now rather than at the end of the frame.
        var tempOb = U3DUtil.FindChildDeep(gameObject, "chip");
        if (tempOb != null)
        {
            DestroyImmediate(tempOb);
        }

        // SetIcon and SetName read the fields from SetItem and the color from CheckColor.
        // SetBackGround runs last and may start the critical animation.
        SetIcon();
        SetName();
        SetBackGround();
    }

    /// <summary>
    /// sp, bsp, gsp and the two stone types get fixed tags. Every other type converts the mapping's
    /// color id through ColorLPC.GetNGUIColor, so a missing color passes 0.
    /// </summary>
    void CheckColor()
    {
        switch (type)
        {
            case "sp":
                color = "[d9d9d9]";
                break;
            case "bsp":
                color = "[46bfb8]";   //颜色变化会影响是否出发奖励动画。
                break;
            case"gsp":
            case "lords_stone":
            case "devil_stone":
                color = "[ffc75a]";       //颜色变化会影响是否出发奖励动画。
                break;
            default:
                color = ColorLPC.GetNGUIColor(colorId);
                break;
        }
    }

    /// <summary>
    /// Resolves a texture name for the type and requests it into the icon widget through
    /// ResourceCtr.DownLoad at the end.
    /// </summary>
    void SetIcon()
    {
        string icon_name = string.Empty;
        switch (type)
        {
            case "pet":
                icon_name = TextureLoader.GetMonsterIconbyClassId(classId);
                break;
            case "lords_stone":
            case "devil_stone":
                // Stones are looked up by stone_id, while equip and most items use class_id.
                icon_name = TextureLoader.GetItemIconTexture(stoneId);
                break;
            case "equip":
                icon_name = TextureLoader.GetItemIconTexture(classId);
                break;
            case "blacksmith_enchase":
                icon_name = TextureLoader.GetItemIconTexture(Logic.BlackSmithUIM.GetEnchaseIcon(enchaseId));
                break;
            case "blacksmith_enchant":
                icon_name = TextureLoader.GetItemIconTexture(Logic.BlackSmithUIM.GetPropertyIcon(enchantId));
                break;
            case "lineage_chip":
                // lineage_chip icons are keyed by the type string itself, not by an id.
                icon_name = TextureLoader.GetItemIconTexture(type);
                break;
            case "item":
                if (classId == 54509)
                {
                    // For class 54509 the icon is requested here from equip_chip_id, and
                    // EquipChipM then works on the icon object. icon_name stays empty in this
                    // branch.
                    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(equipchipId), icon, ResourceCtr.PRIORITY.NORMAL);
                    Logic.EquipChipM.SetChipIcon(icon.gameObject);
                }
                else if (classId == 54507)
                {   //附魔石
                    // The icon comes from skill_id for class 54507 and from ex_skill_id for 54508,
                    // where the result is converted to a string.
                    string skill_icon = Logic.SkillM.GetSkillBookIcon(skillId);
                    icon_name = TextureLoader.GetItemIconTexture(skill_icon);
                }
                else if (classId == 54508)
                {   //附魔卷轴
                    string skill_icon = Logic.SkillM.GetExSkillIcon(exskillId).ToString();
                    icon_name = TextureLoader.GetItemIconTexture(skill_icon);
                }
                else
                {
                    icon_name = TextureLoader.GetItemIconTexture(classId);
                }
                break;
            default:
                // Any other type asks RewardM for an icon name derived from the type string.
                icon_name = TextureLoader.GetItemIconTexture(Logic.RewardM.GetIconName(type));
                break;
        }
        ResourceCtr.DownLoad(icon_name, icon, ResourceCtr.PRIORITY.NORMAL);
    }

    /// <summary>
    /// In most branches an amount of 1 gives the color tag plus the name. Larger amounts use the
    /// L.AnimationRewardDialog_6 format with color, name and amount.
    /// </summary>
    void SetName()
    {
        string _name;
        switch (type)
        {
            case "pet":
                // Pet labels never show the amount.
                _name = Logic.AttribM.GetMonsterName(classId);
                lbItem.text = string.Format("{0}{1}", color, _name);
                break;
            case "lords_stone":
            case "devil_stone":
                _name = Logic.ItemM.GetItemName(stoneId);
                // Stones always use the amount format, even when the amount is 1.
                lbItem.text = string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                break;
            case "equip":
                _name = Logic.ItemM.GetItemName(classId);
                lbItem.text = amount == 1 ? string.Format("{0}{1}", color, _name) : string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                break;
            case "blacksmith_enchase":
                _name = Logic.BlackSmithUIM.GetEnchaseName(enchaseId);
                // Blacksmith rewards take their color tag from BlackSmithUIM rather than from the
                // color field.
                string enacse_color = Logic.BlackSmithUIM.GetEnchaseColor(enchaseId);
                lbItem.text = amount == 1 ? string.Format("{0}{1}", enacse_color, _name) : string.Format(L.AnimationRewardDialog_6, enacse_color, _name, amount);
                break;
            case "blacksmith_enchant":
                _name = Logic.BlackSmithUIM.GetPropertyName(enchantId);
                string enchant_color = Logic.BlackSmithUIM.GetPropertyColor(enchantId);
                lbItem.text = amount == 1 ? string.Format("{0}{1}", enchant_color, _name) : string.Format(L.AnimationRewardDialog_6, enchant_color, _name, amount);
                break;
            case "lineage_chip":
                // The name is built from the lineage name and chip_id, and the label then uses the
                // color field.
                _name = string.Format(L.AnimationRewardDialog_11, Logic.LineageM.GetLineageName(lineageId), chipId, "[d9d9d9]");
                lbItem.text = amount == 1 ? string.Format("{0}{1}", color, _name) : string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                break;
            case "item":
                if (classId == 52600)
                {
                    _name = string.Format(L.RewardDialog_1, Logic.LineageM.GetLineageName(lineageId), Logic.ItemM.GetItemName(classId), "[d9d9d9]");
                    lbItem.text = amount == 1 ? string.Format("{0}{1}", color, _name) : string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                }
                else if (classId == 54509)
                {
                    _name = string.Format(L.AnimationRewardDialog_10, Logic.ItemM.GetItemName(equipchipId));
                    // The chip color comes from EquipChipM by equip_chip_id, not from the reward's
                    // own color.
                    string chip_color = ColorLPC.GetNGUIColor(Logic.EquipChipM.GetiColor(equipchipId));
                    lbItem.text = amount == 1 ? string.Format("{0}{1}", chip_color, _name) : string.Format(L.AnimationRewardDialog_6, chip_color, _name, amount);
                }
                else if (classId == 54507)
                {   //附魔石
                    Dictionary<string, string> desc_info = Logic.ItemM.GetDescTable(classId);
                    Logic.Dbase skill_info = Logic.SkillM.GetSkillInfo(skillId);
                    string skill_name = skill_info.Query("name", string.Empty);
                    // skilllevelId indexes skillLevelDesc directly and also picks the label color.
                    string skill_level = Logic.SkillM.skillLevelDesc[skilllevelId];
                    string skill_color = Logic.SkillM.GetSkillColor(skilllevelId);
                    _name = string.Format(L.AnimationRewardDialog_12, desc_info["name"], skill_name, skill_level);
                    lbItem.text = amount == 1 ? string.Format("{0}{1}", skill_color, _name) : string.Format(L.AnimationRewardDialog_6, skill_color, _name, amount);
                }
                else if (classId == 54508)
                {   //附魔卷轴
                    IRow ex_skill = GameConfig_ios_ex_skills.instance.FindByKey("id", exskillId);
                    // When no ex_skill row matches, the method returns and the label keeps
                    // whatever text it had.
                    if (ex_skill == null)
                    {
                        return;
                    }
                    string skill_color = ColorLPC.GetNGUIColor(ex_skill.Query<int>("color"));
                    string skill_name = ex_skill.Query<string>("name");
                    // The name built here ends with a newline.
                    _name = string.Format("{0}{1}\n", skill_name, Logic.ItemM.GetDescTable(classId)["name"]);
                    lbItem.text = amount == 1 ? string.Format("{0}{1}", skill_color, _name) : string.Format(L.AnimationRewardDialog_6, skill_color, _name, amount);
                }
                else
                {
                    _name = Logic.ItemM.GetItemName(classId);
                    lbItem.text = amount == 1 ? string.Format("{0}{1}", color, _name) : string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                }

                break;
            default:
                // Types not listed above take their display name from RewardM by type.
                _name = Logic.RewardM.GetTargetName(type);
                lbItem.text = amount == 1 ? string.Format("{0}{1}", color, _name) : string.Format(L.AnimationRewardDialog_6, color, _name, amount);
                break;
        }
    }

    /// <summary>
    /// Chooses the frame and casing for each type. The critical animation is started last.
    /// </summary>
    void SetBackGround()
    {
        switch (type)
        {
            case "pet":
                casing.gameObject.SetActive(false);
                // Only pets use the round frame, and Reset restores the square one.
                background.spriteName = "圆形框76";
                break;
            case "sp":
            case "bsp":
            case"gsp":
            case "lords_stone":
            case "devil_stone":
                casing.gameObject.SetActive(false);
                background.spriteName = "方形框80";
                break;
            case "blacksmith_enchase":
            {
                string enchase_color = Logic.BlackSmithUIM.GetEnchaseColor(enchaseId);
                // The tag from BlackSmithUIM decides the casing sprite, and tags that don't match
                // hide the casing.
                CheckColorString(enchase_color);
                break;
            }
            case "blacksmith_enchant":
            {
                string enchant_color = Logic.BlackSmithUIM.GetPropertyColor(enchantId);
                CheckColorString(enchant_color);
                break;
            }
            case "item":
                if (classId == 54509)
                {
                    int colorint = Logic.EquipChipM.GetiColor(equipchipId);
                    // Chip casing is picked from the integer color id rather than from a tag.
                    CheckColor(colorint);
                }
                else if (classId == 54507)
                {   //附魔石
                    string skill_color = Logic.SkillM.GetSkillColor(skilllevelId);
                    CheckColorString(skill_color);
                }
                else if (classId == 54508)
                {   //附魔卷轴
                    IRow ex_skill = GameConfig_ios_ex_skills.instance.FindByKey("id", exskillId);
                    if (ex_skill == null)
                    {
                        // A missing ex_skill row returns before the critical check, so no critical
                        // animation plays for that reward.
                        return;
                    }
                    string skill_color = ColorLPC.GetNGUIColor(ex_skill.Query<int>("color"));
                    CheckColorString(skill_color);
                }
                else
                {
                    casing.gameObject.SetActive(false);
                    background.spriteName = "方形框80";
                }
                break;
            default:
                // The casing is switched on first because CheckColorString only sets the sprite
                // for known tags and hides it for the rest.
                casing.gameObject.SetActive(true);
                CheckColorString(color);
                break;
        }
        if(isCritical)            
        {
            startCriticalAnimation();
        }
    }

    /// <summary>
    /// Maps an integer color id to a casing sprite. 195 and 206 share one sprite, and ids not
    /// listed hide the casing. The frame is set to the square sprite in every case.
    /// </summary>
    void CheckColor(int colorint)
    {
        switch (colorint)
        {
            case 194:  //蓝色
                casing.gameObject.SetActive(true);
                casing.spriteName = "图标（蓝）";
                break;
            case 195:  //黄色
            case 206: //金色
                casing.gameObject.SetActive(true);
                casing.spriteName = "图标（黄）";
                break;
            case 196: //绿色
                casing.gameObject.SetActive(true);
                casing.spriteName = "图标（绿）";
                break;
            case 197: //暗金
                casing.gameObject.SetActive(true);
                casing.spriteName = "图标（暗金）";
                break;
            case 201: //紫色
                casing.gameObject.SetActive(true);
                casing.spriteName = "图标（紫）";
                break;
            default: //白色
                casing.gameObject.SetActive(false);
                break;
        }
        background.spriteName = "方形框80";
    }

    /// <summary>
    /// Maps a color tag to a casing sprite but never activates the casing itself. "[d9d9d9]" and
    /// any unknown tag hide it, and the frame is set to the square sprite.
    /// </summary>
    void CheckColorString(string colorstring)
    {
        if (colorstring == "[46bfb8]")
        {
            casing.spriteName = "图标（蓝）";
        }
        else if (colorstring == "[b6ff83]")
        {
            casing.spriteName = "图标（绿）";
        }
        else if (colorstring == "[ffc75a]")
        {
            casing.spriteName = "图标（黄）";
        }
        else if (colorstring == "[e4751b]")
        {
            casing.spriteName = "图标（暗金）";
        }
        else if (colorstring == "[7756d8]")
        {
            casing.spriteName = "图标（紫）";
        }
        else
        {
            casing.gameObject.SetActive(false);
        }
        background.spriteName = "方形框80";
    }

    /// <summary>
    /// Sets the transparency of the frame, casing and icon only. The label and the critical marker
    /// keep their own alpha.
    /// </summary>
    public void OnUpdateAlpha(float alpha)
    {
        background.alpha = alpha;
        casing.alpha = alpha;
        icon.alpha = alpha;
    }

    /// <summary>
    /// The marker scales up from zero with an elastic ease over 1 s, while its alpha rises from 0.3
    /// to 1 over 0.1 s through OnCriticalAlpha.
    /// </summary>
    void startCriticalAnimation()
    {
        critical.gameObject.SetActive(true);
        iTween.ScaleFrom(critical.gameObject, iTween.Hash("scale", new Vector3(0, 0, 1), "easeType", iTween.EaseType.easeOutElastic, "time", 1f));
        // "onupdate" names OnCriticalAlpha, which iTween calls by name at each step on this
        // gameObject.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.3f, "to", 1f, "time", 0.1f, "onupdate", "OnCriticalAlpha"));
    }

    /// <summary>
    /// This is the iTween update target, so renaming it breaks the fade started in
    /// startCriticalAnimation.
    /// </summary>
    void OnCriticalAlpha(float alpha)
    {
        critical.alpha = alpha;
    }
}


/// <summary>
/// Blacksmith screen for one equipment item identified by rid. Tab i in menuBtns shows panels[i],
/// and Tag3 opens the material dialog.
/// </summary>
public class BlackSmithUI : MonoBehaviour
{
    #region GUI Data

    public GameObject infoOb;
    public GameObject menuOb;
    public GameObject cinfoOb;
    public GameObject cmenuOb;
    public GameObject tagSprite;

    /// <summary>
    /// The lists and widgets below are filled in Awake by child name, so any Inspector values are
    /// cleared and replaced.
    /// </summary>
    [HideInInspector]
    public List<GameObject> menuBtns;
    [HideInInspector]
    public List<GameObject> panels;
    [HideInInspector]
    public GameObject buyBtn;
    [HideInInspector]
    public UILabel costLab;
    [HideInInspector]
    public UILabel tipLab;

    public Texture returnTex;
    public Texture moneyTex;
    public Texture gemTex;

    #endregion GUI Data

    #region Local Data

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    #endregion Local Data
    
    /// <summary>
    /// The rid of the equipment being edited, stored by ShowPanel through SetRid. An empty rid
    /// makes GetEquipProp return null.
    /// </summary>
    string _rid;
    public string rid { get { return _rid; } }
    /// <summary>
    /// The instance assigned in the Awake callback. ShowPanel and GetEquipProp go through it rather
    /// than through this.
    /// </summary>
    public static BlackSmithUI singleton;

    /// <summary>
    /// Index of the open tab into both menuBtns and panels. It stays -1 until the first
    /// MenuClicked.
    /// </summary>
    int selectIndex = -1;

    /// <summary>
    /// The setup runs in a callback given to Scheduler.Call. It assigns singleton, rebuilds the tab
    /// and panel lists, wires Tag3 to DoBuy, adds the info panel and background under the first
    /// child UIPanel, and registers the money and gem attributes.
    /// </summary>
    private void Awake()
    {
        Scheduler.Call(() =>
        {
            singleton = this;
            // Clearing first keeps the indexes aligned: menuBtns[0] goes with panels[0] (Enchant)
            // and menuBtns[1] goes with panels[1] (Enchase).
            menuBtns.Clear();
            panels.Clear();
            
            infoOb.SetActive(true);
            menuOb.SetActive(true);
            cinfoOb.SetActive(false);
            cmenuOb.SetActive(false);
            
            menuBtns.Add(U3DUtil.FindChildDeep(menuOb, "Tag1"));
            menuBtns.Add(U3DUtil.FindChildDeep(menuOb, "Tag2"));
            buyBtn = U3DUtil.FindChildDeep(menuOb, "Tag3");

            costLab = U3DUtil.FindChildDeep(infoOb, "Label1").GetComponent<UILabel>();
            tipLab = U3DUtil.FindChildDeep(infoOb, "Label2").GetComponent<UILabel>();
            panels.Add(U3DUtil.FindChildDeep(this.gameObject, "Enchant"));
            panels.Add(U3DUtil.FindChildDeep(this.gameObject, "Enchase"));

            buyBtn.GetComponent<CButton>().ClickHandler += DoBuy;

            var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var obj = GameObjectLoader.InstantiateLayer(prefab, GetComponentInChildren<UIPanel>().transform);
            infoPanel = obj.GetComponent<ScrollInfoPanel>();

            var prefabBG = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(prefabBG, GetComponentInChildren<UIPanel>().transform);

            infoPanel.AddAttribInfo("money", moneyTex);
            infoPanel.AddAttribInfo("gem", gemTex);
			
			// ClearButtons uses infoPanel, so it must come after the instantiation above.
			ClearButtons();
        });
    }

    /// <summary>
    /// With no rid, GetEquipProp is null and this returns before any tab handler or label text is
    /// set.
    /// </summary>
    void Start()
    {
        Scheduler.Call(() =>
        {
            if (GetEquipProp() == null)
            {
                return;
            }

            InitMenuBtn();

            // Opens the Enchant tab, moving selectIndex from -1 to 0.
            MenuClicked(menuBtns[0]);
            // The slot type name for the equipment, used in the tip text.
            var tpp = (string)Logic.EquipM.pos2type[Logic.EquipM.SelectEquipPos(GetEquipProp().Query<int>("equip_type"), Logic.ME.user.GetRid())];
            costLab.text = L.BlackSmith_5;

            // The extra L.BlackSmith_31 text is dropped once the degree reaches the totem2pos
            // entry at Count - 1. Example: if that entry is 5, degree 5 passes an empty string and
            // degree 4 adds the text.
            if (GetEquipDegree() >= Logic.BlackSmithUIM.totem2pos[Logic.BlackSmithUIM.totem2pos.Count - 1])
            {
                tipLab.text = string.Format(L.BlackSmith_6, "[d9d9d9]", "[b6ff83]", tpp, GetEquipDegree(), "");
            }
            else
            {
                tipLab.text = string.Format(L.BlackSmith_6, "[d9d9d9]", "[b6ff83]", tpp, GetEquipDegree(), L.BlackSmith_31);
            }
            // _Start is dispatched for this gameObject, and HelpDialogUI._Show gets this class
            // name as its key.
            Coroutine.DispatchService(_Start(), gameObject);

            Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), gameObject));
        });
    }

    /// <summary>
    /// Waits until the screen is active in the hierarchy, then for WaitForMSeconds(100), then hides
    /// the bag UI. _Destroy later shows it again.
    /// </summary>
    IEnumerator _Start()
    {
        while (!gameObject.activeInHierarchy)
        {
            yield return null;
        }
        yield return new WaitForMSeconds(100);

        if (BaggageUI.instance != null)
        {
            BaggageUI.instance.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
    }

    #region 按钮事件

    /// <summary>
    /// Loads the material prefab under "新界面", then opens the section for the current tab: 0 goes to
    /// enchant and 1 to enchase. It stops if that root or EnchantMatUI.singleton is missing.
    /// </summary>
    void DoBuy(GameObject sender)
    {
        ResourceCtr.DownLoad("prefabs/BlackSmith/EnchantMat", delegate(UnityEngine.Object prefab)
        {
            GameObject GameName = GameObject.Find("新界面");
            if (GameName == null)
            {
                return;
            }
            GameObjectLoader.InstantiateLayer(prefab as GameObject, GameName.transform);

            if (EnchantMatUI.singleton == null)
            {
                return;
            }
            EnchantMatUI.singleton.SetTitle(true);

            if (selectIndex == 0)
            {
                EnchantMatUI.singleton.EnchantBtnClick();
            }
            else if (selectIndex == 1)
            {
                EnchantMatUI.singleton.EnchaseBtnClick();
            }
        }, ResourceCtr.PRIORITY.HIGHT, 0);
    }

    #endregion End 按钮事件

    #region 方法

    void SetRid(string value)
    {
        _rid = value;
    }

    /// <summary>
    /// Reads the rid from the static singleton, not from this instance, and looks it up again on
    /// every call.
    /// </summary>
    public Logic.Property GetEquipProp()
    {
        if (string.IsNullOrEmpty(singleton.rid))
        {
            return null;
        }
        return Logic.Rid.FindObjectByRid(singleton.rid);
    }

    /// <summary>
    /// Without a prop the position stays 0, and the level comes from GetTotemLevelByEquip(0).
    /// </summary>
    public int GetEquipDegree()
    {
        int pos = 0;
        if (GetEquipProp() != null)
        {
            pos = GetEquipProp().Query<int>("equip_type");                
        }
        return PropertyDescM.GetTotemLevelByEquip(pos);
    }

    /// <summary>
    /// Counts the enchase entries plus the valid enchant entries. Example: 2 enchase entries and
    /// GetValidEnchantCount returning 1 give 3. GetEquipProp is used without a null check, so an
    /// equipment must be set.
    /// </summary>
    public int GetEquipDegreeCost()
    {
        int degreeCost = 0;

        var enchaseArray = GetEquipProp().Query("enchase_cost");
        var enchantArray = GetEquipProp().Query("enchant_cost");

        if (enchaseArray != null && enchaseArray.IsArray && enchaseArray.AsArray.Count > 0)
        {
            degreeCost += enchaseArray.AsArray.Count;
        }
        if (enchantArray != null && enchantArray.IsArray && enchantArray.AsArray.Count > 0)
        {
            degreeCost += Logic.BlackSmithUIM.GetValidEnchantCount(enchantArray.AsArray);
        }

        return degreeCost;
    }

    /// <summary>
    /// Returns 0 when no equipment is set, otherwise the prop's blacksmith_gem_cost.
    /// </summary>
    public int GetGemCost()
    {
        if (GetEquipProp() == null)
        {
            return 0;
        }

        return GetEquipProp().Query<int>("blacksmith_gem_cost");
    }

    void UpdateLabel()
    {
        costLab.text = string.Format(L.BlackSmith_36, Mathf.FloorToInt(GetGemCost()));
    }

    #endregion End 方法

    /// <summary>
    /// Called from Start only after the rid check.
    /// </summary>
    void InitMenuBtn()
    {
        foreach (var item in menuBtns)
        {
            item.GetComponent<CButton>().ClickHandler += MenuClicked;
        }
    }

    /// <summary>
    /// Static, so every instance shares it. EffEquip skips the effect when this value exceeds the
    /// current degree.
    /// </summary>
    static int tempDegree = 0;

    /// <summary>
    /// Builds the info lines for one enchase or enchant property, or for the whole equipment. An
    /// unknown type, or a propId of 0 or less, passes an empty list to UpdateText.
    /// </summary>
    public void ShowInfo(string type, int propId = 0, bool isEquipe = false, bool isTotal = false)
    {
        var hnArray = new System.Collections.Generic.List<string>();

        if (type == "enchase")
        {
            if (propId > 0)
            {
                hnArray.Add(string.Format(L.BlackSmithUIM_26, Logic.BlackSmithUIM.GetEnchaseColor(propId), Logic.BlackSmithUIM.GetEnchaseName(propId), Logic.BlackSmithUIM.GetEnchaseColorLevel(propId)));
                if (isEquipe)
                {
                    hnArray.Add(L.BlackSmithUIM_30);                    
                }
                hnArray.Add(string.Format("{0}{1}{2}", "[d9d9d9]", L.BlackSmithUIM_16, Logic.BlackSmithUIM.GetEnchasePosDasc(propId, false)));
                // The enchase cost line is formatted with a fixed 20.
                hnArray.Add(string.Format("{0}{1}{2}", "[d9d9d9]", L.BlackSmithUIM_17, string.Format(L.BlackSmith_13, 20)));
                hnArray.Add(Logic.BlackSmithUIM.GetEnchasePropDasc(propId, false));
            }
        }
        else if (type == "enchant")
        {
            if (propId > 0)
            {
                // The material count comes from the CALC_ENCHANT_MATERIAL_MAX_NUM formula on the
                // equipment's level_request. It feeds the cost line and all three property
                // descriptions.
                int material = ScriptM.Formula<int>("CALC_ENCHANT_MATERIAL_MAX_NUM", singleton.GetEquipProp().Query<int>("level_request"));
                hnArray.Add(string.Format(L.BlackSmithUIM_5, Logic.BlackSmithUIM.GetPropertyColor(propId), Logic.BlackSmithUIM.GetPropertyName(propId), Logic.BlackSmithUIM.GetColorLevel(propId)));
                if (isEquipe)
                {
                    hnArray.Add(L.BlackSmithUIM_27);                    
                }
                else
                {
                    // The next-level line is left out for equipped properties and for those whose
                    // tag is "[e4751b]".
                    if (Logic.BlackSmithUIM.GetPropertyColor(propId) != "[e4751b]")
                    {
                        hnArray.Add(string.Format("{0}{1}{2}", "[d9d9d9]", L.BlackSmithUIM_13, string.Format(L.BlackSmithUIM_15, Logic.BlackSmithUIM.GetColorNextLevel(propId))));
                    }
                }
                hnArray.Add(string.Format("{0}{1}{2}", "[d9d9d9]", L.BlackSmithUIM_12, string.Format(L.BlackSmithUIM_14, material)));
                hnArray.Add(Logic.BlackSmithUIM.GetPropertyAttackDasc(propId, material));
                hnArray.Add(Logic.BlackSmithUIM.GetPropertyDefenseDasc(propId, material));
                hnArray.Add(Logic.BlackSmithUIM.GetPropertyAssistDasc(propId, material));
            }
        }
        else if (type == "equip")
        {
            // For equip, the list is replaced by PropertyDescM's description of the whole item.
            hnArray = PropertyDescM.GetEquipDesc(GetEquipProp(), Logic.ME.user.GetRid(), true);
        }

        infoPanel.UpdateText(hnArray);
    }

    /// <summary>
    /// Gray buttons and the tab that is already open are ignored. The previous panel and its
    /// SelectOb marker are hidden before the new ones show, which relies on menuBtns and panels
    /// having the same order.
    /// </summary>
    public void MenuClicked(GameObject sender)
    {
        if (GrayCtr.IsGray(sender))
        {
            return;
        }
        if (selectIndex == menuBtns.IndexOf(sender))
        {
            return;
        }
        if (selectIndex >= 0)
        {
            panels[selectIndex].SetActive(false);
            U3DUtil.FindChild(menuBtns[selectIndex], "SelectOb").SetActive(false);
        }

        selectIndex = menuBtns.IndexOf(sender);

        U3DUtil.FindChild(menuBtns[selectIndex], "SelectOb").SetActive(true);
        panels[selectIndex].SetActive(true);
    }


    /// <summary>
    /// Leaves the info panel with a single return button that starts _Destroy.
    /// </summary>
    public void ClearButtons()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnTex, delegate(int index)
        {
            Coroutine.DispatchService(_Destroy(), gameObject);
        });
    }
    
    /// <summary>
    /// Reverses _Start: it shows the bag UI and waits until it is active, then waits
    /// WaitForMSeconds(100), then destroys this screen.
    /// </summary>
    IEnumerator _Destroy()
    {
        if (BaggageUI.instance != null)
        {
            BaggageUI.instance.gameObject.SetActive(true);
            while (!BaggageUI.instance.gameObject.activeInHierarchy)
            {
                yield return null;
            }
        }

        yield return new WaitForMSeconds(100);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Entry point. It instantiates the prefab under "新界面", then stores rid through singleton,
    /// which the new instance's Awake callback assigns, and activates it. Start reads the rid
    /// afterwards.
    /// </summary>
    public static void ShowPanel(string rid)
    {
        ResourceCtr.DownLoad("prefabs/BlackSmith/BlackSmith", delegate(UnityEngine.Object prefab)
        {
            GameObject GameName = GameObject.Find("新界面");

            GameObjectLoader.InstantiateLayer(prefab as GameObject, GameName.transform);

            singleton.SetRid(rid);
            singleton.gameObject.SetActive(true);
        }, ResourceCtr.PRIORITY.HIGHT, 0);
    }

    /// <summary>
    /// Shows the degree sprite and the count when GetEquipDegreeCost is above 0. Otherwise it hides
    /// the sprite and blanks the label.
    /// </summary>
    public void SetDegree(GameObject ob)
    {
        GameObject sprite = U3DUtil.FindChildDeep(ob, "DegreeSprite");
        UILabel label = U3DUtil.FindChildDeep(ob, "RemouldProgress").GetComponent<UILabel>();

        int cost = GetEquipDegreeCost();
        if (cost > 0)
        {
            sprite.SetActive(true);
            label.text = cost.ToString();
        }
        else
        {
            sprite.SetActive(false);
            label.text = string.Empty;
        }
    }

    /// <summary>
    /// Replays the equip effect on ob. It hides any earlier effect object, attaches a new one,
    /// waits while its Animation plays, then detaches it, or detaches at once when there is no
    /// Animation. It stops early when tempDegree exceeds the degree or attaching yields no object.
    /// </summary>
    public IEnumerator EffEquip(GameObject ob)
    {
        if (tempDegree > GetEquipDegree())
        {
            yield break;
        }

        EffectHintTool effect = EffectHintTool.Get(ob);

        if (effect.effectOb != null)
        {
            effect.effectOb.SetActive(false);
        }
        effect.AttachEffect("EffectPrefabs/ef_ui_022b", ob.transform, new Vector3(0, 0, -50));
        if (effect.effectOb == null)
        {
            yield break;
        }
        Animation anim = effect.effectOb.animation;
        if (anim != null)
        {
            while (anim != null && anim.isPlaying)
            {
                yield return null;
            }
            effect.DetachEffect();
        }
        else
        {
            effect.DetachEffect();
        }
    }
}
