/*
 * Shows three tab buttons (physical, magic, basic) and reports the chosen tab through the
 * skillTypeChange delegate, which SkillPanelController subscribes to. The static selectedType
 * keeps the choice across instances and is also written by the controller. Start clicks the
 * matching button so the screen reopens on that tab. GetPhyMagIcon labels and textures the
 * physical and magic tabs from the player's style; below level 15 it shows a locked icon and
 * removes their BoxColliders, and from level 15 it adds 88×88 colliders. Downloaded textures are
 * cached by name in skillTypeIcon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Player = Logic;



public class SkillTypeSelector : MonoBehaviour
{
    public CButton phyicalBtn;
    public CButton magicBtn;
    public CButton baseBtn;

    public UILabel phyicalName;
    public UILabel magicName;
    public UILabel baseName;
    public UITexture phyicalIcon;
    public UITexture magicIcon;
    
    /// <summary>
    /// Static, so the last tab survives between openings. SkillPanelController sets it to basis for
    /// low-level or new players.
    /// </summary>
    public static SkillPanelType selectedType = 0;
    /// <summary>
    /// The button whose "Select" child is currently shown.
    /// </summary>
    GameObject selectBtn = null;
    Dictionary<string, Texture> skillTypeIcon = new Dictionary<string, Texture>();
    /// <summary>
    /// Keys are the style description followed by "Magic" or "Phyical". Every style the player can
    /// have needs both keys, because GetPhyMagIcon indexes this map directly.
    /// </summary>
    Dictionary<string, object> skillTypeName = GameUtil.NewMapping(
        "CyclopsMagic", L.SkillTypeSelector_1,
        "CyclopsPhyical", L.SkillTypeSelector_2,
        "MummyMagic", L.SkillTypeSelector_3, 
        "MummyPhyical", L.SkillTypeSelector_4,
        "SoulSamuraiMagic", L.SkillTypeSelector_5,
        "SoulSamuraiPhyical", L.SkillTypeSelector_6,
        "VampireMagic", L.SkillTypeSelector_7,
        "VampirePhyical", L.SkillTypeSelector_8,
        "WitchMagic", L.SkillTypeSelector_9,
        "WitchPhyical", L.SkillTypeSelector_10,
        "FoxMagic", L.SkillTypeSelector_12,
        "FoxPhyical", L.SkillTypeSelector_13);

    public delegate void SkillTypeChange(SkillPanelType type);
    public SkillTypeChange skillTypeChange;


    /// <summary>
    /// Read fresh on each use, so a level change between calls is seen.
    /// </summary>
    private int myLevel
    {
        get { return Player.ME.user.QueryAttrib("level"); }
    }

    private void Awake()
    {
        Scheduler.Call(() =>
        {
            phyicalBtn.ClickHandler += (sender) => ButtonClicked(sender, SkillPanelType.phyical);
            magicBtn.ClickHandler += (sender) => ButtonClicked(sender, SkillPanelType.magic);
            baseBtn.ClickHandler += (sender) => ButtonClicked(sender, SkillPanelType.basis);

            baseName.text = L.SkillTypeSelector_11;
        });
    }

    /// <summary>
    /// Clicking the already selected button does nothing. Otherwise the "Select" highlight moves,
    /// selectedType is stored and the delegate fires.
    /// </summary>
    void ButtonClicked(GameObject sender, SkillPanelType type)
    {
        if (selectBtn == sender) return;

        if (selectBtn != null) U3DUtil.FindChild(selectBtn, "Select").SetActive(false);
        selectBtn = sender;
        selectedType = type;
        U3DUtil.FindChild(selectBtn, "Select").SetActive(true);

        if (skillTypeChange != null)
        {
            skillTypeChange(type);
        }
    }

    private void Start()
    {
        Scheduler.Call(() =>
        {
            GetPhyMagIcon();
            // Any stored value other than phyical or magic opens the basic tab.
            if (selectedType == SkillPanelType.phyical)
            {
                ButtonClicked(phyicalBtn.gameObject, SkillPanelType.phyical);
            }
            else if (selectedType == SkillPanelType.magic)
            {
                ButtonClicked(magicBtn.gameObject, SkillPanelType.magic);
            }
            else
            {
                ButtonClicked(baseBtn.gameObject, SkillPanelType.basis);
            }
            UnLockPhyMag();
        });
    }

    void GetPhyMagIcon()
    {
        // If DescEN returns "Fox", the lookups use "FoxPhyical" and "FoxMagic", and the icon names
        // become "skillIcon_FoxPhyical" and "skillIcon_FoxMagic".
        int style = Player.ME.user.Query<int>("style");
        string desc = PlayerStyle.DescEN(style); 
        
        phyicalName.text = skillTypeName[desc + "Phyical"].ToString();
        magicName.text = skillTypeName[desc + "Magic"].ToString();

        if (phyicalIcon != null)
        {
            string typeName = "skillIcon_" + desc + "Phyical";
            // Below level 15 the physical tab always downloads the locked icon and blanks its
            // "Name" label.
            if (myLevel < 15)
            {
                ResourceCtr.DownLoad("Textures/skillIcon/skillType/skillIcon_Locked", (UnityEngine.Object ob) =>
                {
                    // In Unity, a destroyed component compares equal to null, so a late download
                    // callback is ignored.
                    if (this == null)
                    {
                        return;
                    }
                    phyicalIcon.mainTexture = ob as Texture;
                    skillTypeIcon["skillIcon_Locked"] = phyicalIcon.mainTexture;
                }, ResourceCtr.PRIORITY.NORMAL);
                
                GameObject phyName = U3DUtil.FindChild(phyicalBtn.gameObject, "Name");
                if (phyName != null && phyName.GetComponent<UILabel>() != null)
                {
                    phyName.GetComponent<UILabel>().text = "";
                }
            }
            else
            {
                if (skillTypeIcon != null && skillTypeIcon.ContainsKey(typeName))
                {
                    phyicalIcon.mainTexture = skillTypeIcon[typeName];
                }
                else
                {
                    ResourceCtr.DownLoad("Textures/skillIcon/skillType/" + typeName, (UnityEngine.Object ob) =>
                    {
                        if (this == null)
                        {
                            return;
                        }
                        phyicalIcon.mainTexture = ob as Texture;
                        skillTypeIcon[typeName] = phyicalIcon.mainTexture;
                    }, ResourceCtr.PRIORITY.NORMAL);
                }
            }
        }

        if (magicIcon != null)
        {
            string typeName = "skillIcon_" + desc + "Magic";
            if (myLevel < 15)
            {
                // The magic tab reuses the locked texture if the physical tab's download has
                // already stored it.
                if (skillTypeIcon.ContainsKey("skillIcon_Locked"))
                {
                    magicIcon.mainTexture = skillTypeIcon["skillIcon_Locked"];
                }
                else
                {
                    ResourceCtr.DownLoad("Textures/skillIcon/skillType/skillIcon_Locked", (UnityEngine.Object ob) =>
                    {
                        if (this == null)
                        {
                            return;
                        }
                        magicIcon.mainTexture = ob as Texture;
                        skillTypeIcon["skillIcon_Locked"] = magicIcon.mainTexture;
                    }, ResourceCtr.PRIORITY.NORMAL);
                }
                
                GameObject magName = U3DUtil.FindChild(magicBtn.gameObject, "Name");
                if (magName != null && magName.GetComponent<UILabel>() != null)
                {
                    magName.GetComponent<UILabel>().text = "";
                }
            }
            else
            {
                if (skillTypeIcon != null && skillTypeIcon.ContainsKey(typeName))
                {
                    magicIcon.mainTexture = skillTypeIcon[typeName];
                }
                else
                {
                    ResourceCtr.DownLoad("Textures/skillIcon/skillType/" + typeName, (UnityEngine.Object ob) =>
                    {
                        if (this == null)
                        {
                            return;
                        }
                        magicIcon.mainTexture = ob as Texture;
                        skillTypeIcon[typeName] = magicIcon.mainTexture;
                    }, ResourceCtr.PRIORITY.NORMAL);
                }
            }
        }

        // The colliders make the tabs clickable, so removing them below level 15 locks the tabs.
        if (myLevel >= 15)
        {
            if (phyicalBtn != null && phyicalBtn.gameObject.GetComponent<BoxCollider>() == null)
            {
                phyicalBtn.gameObject.AddComponent<BoxCollider>().size = new Vector3(88, 88, 1);
            }

            if (magicBtn != null && magicBtn.gameObject.GetComponent<BoxCollider>() == null)
            {
                magicBtn.gameObject.AddComponent<BoxCollider>().size = new Vector3(88, 88, 1);
            }

        }
        else
        {
            if (phyicalBtn != null && phyicalBtn.gameObject.GetComponent<BoxCollider>() != null)
            {
                Destroy(phyicalBtn.gameObject.GetComponent<BoxCollider>());
            }

            if (magicBtn != null && magicBtn.gameObject.GetComponent<BoxCollider>() != null)
            {
                Destroy(magicBtn.gameObject.GetComponent<BoxCollider>());
            }
        }
    }

    /// <summary>
    /// The unlock effect plays only at exactly level 15 while SkillBtnHint.isUnLockHint is set.
    /// Clearing the flag keeps it from repeating.
    /// </summary>
    void UnLockPhyMag()
    {
        if (myLevel == 15 && SkillBtnHint.isUnLockHint)
        {
            EffectHintTool.Get(magicIcon.gameObject).AddEffects("EffectPrefabs/ep_ef_ui_020", magicIcon.transform);
            EffectHintTool.Get(phyicalIcon.gameObject).AddEffects("EffectPrefabs/ep_ef_ui_020", phyicalIcon.transform);
            SkillBtnHint.isUnLockHint = false;
        }
    }
}
