/*
 * Lets the player apply an extra-skill item to a pet: slot 0 shows the item's skill and slots 1
 * and 2 the pet's current extra skills, clicking a slot shows its description, and each button
 * asks for confirmation before sending the add command for its slot's skill. Show creates the
 * screen from a prefab or reuses the live singleton, then SetProperty stores pet and item and
 * fills the slots through PetExSkillItem. The selected slot is kept in a static shared by all
 * items.
 */
using UnityEngine;
using System.Collections.Generic;

using Logic;
using Logic.LPC;
using CmdAddExSkill = Logic.Operation.CmdAddPetExSkill;
public class PetExSkillUI : MonoBehaviour {
    
    ScrollInfoPanel infoPanel;
    public Texture returnTex;
    public Texture titleTex;
    public List<GameObject> skill;
    public List<CButton> buttons;
    CommonTitle title;
    Property pet;
    Property item;
    int classID;
    int itemSkillID;
    public static PetExSkillUI singleton;
    public static PetExSkillItem selectedItem;

    void Awake()
    {
       // Runs deferred; singleton is assigned here, so Show's download callback relies on this
       // having run before it calls SetProperty.
       Scheduler.Call(delegate() {
            singleton = this;
            var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var go = GameObjectLoader.InstantiateLayer(prefab, transform);
            infoPanel = go.GetComponent<ScrollInfoPanel>();
            infoPanel.AddButton(returnTex, delegate(int index)
            {
                Destroy(gameObject);
            });

            var background = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(background, transform);

            var tit = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
            GameObject o = GameObjectLoader.InstantiateLayer(tit, transform);
            title = o.GetComponent<CommonTitle>();

            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].ClickHandler += delegate(GameObject sender)
                {
                    string color = ColorLPC.GetNGUIColor(pet.Query<int>("color"));
                    string petName = pet.Query("name").AsString;
                    // Buttons map to slots offset by one because slot 0 holds the item's own
                    // skill: button 0 targets skill[1], button 1 targets skill[2].
                    int index = buttons.IndexOf(sender.GetComponent<CButton>()) + 1;
                    int id = skill[index].GetComponent<PetExSkillItem>().skillID;
                    MenuFactory.ShowBoolDialogAltSound(string.Format("{0}{1}", "[b6ff83]", L.BaggageContainerUI_36), string.Format(L.BaggageContainerUI_34,
                        "[d9d9d9]", color, SkillM.GetExSkillColor(itemSkillID), petName, SkillM.GetExSkillName(itemSkillID), SkillM.GetExSkillUpgradeCost(itemSkillID)), 
                        delegate(GameObject dialog) 
                        {
                            // The slot's skill id, read when the button was clicked, is sent with
                            // the pet and item rids, and the screen closes right after sending.
                            CmdAddExSkill.Go(pet.GetRid(), item.Query<string>("rid"), id);
                            Destroy(gameObject);
                        }, "ef_big_prize");
                };
            }

            title.icon.mainTexture = titleTex;
            title.title.text = L.PetExSkillUI_1;
            title.clue.text = string.Empty;
        });
    }

    void SetProperty(Property pet, Property item)
    {
        this.pet = pet;
        this.item = item;

        classID = item.GetClassID();

        // A missing ex_skill_id becomes 0, which SetData shows as an empty slot.
        itemSkillID = item.dbase.Query("ex_skill_id") == null ? 0 : 
            item.dbase.Query("ex_skill_id").AsInt;

        title.clue.text = pet.Query("name").AsString;
        InitItem();
    }

    void InitItem()
    {
        foreach (var i in skill)
        {
            i.AddComponent<PetExSkillItem>();
        }

        skill[0].GetComponent<PetExSkillItem>().SetData(itemSkillID, 0);
        
        var skillData = pet.Query("ex_skills");
        
        // An empty mapping stands in when the pet has no ex_skills, so the level lookup below
        // falls back to 0.
        if (skillData == null || !skillData.IsMapping)
            skillData = LPCValueFactory.CreateMapping();

        var peSkillID = SkillM.GetPetExSkillID(pet);
        for (int i = 0, index = 0; i < peSkillID.Count; i++)
        {
            // IDs 1 and 20 are skipped. The index is capped at 2, so the first kept id goes to
            // slot 1 and each later one to slot 2; for ids 5, 20, 7, 9 slot 1 gets 5 and slot 2
            // ends with 9.
            if (peSkillID[i] == 1 || peSkillID[i] == 20) continue;
            index = Mathf.Min(index + 1, 2);
            skill[index].GetComponent<PetExSkillItem>().SetData(peSkillID[i], skillData.AsMapping.ContainsKey(peSkillID[i]) ? skillData.AsMapping[peSkillID[i]].AsInt : 0);
        }
    }

    public void ShowInfo(int skillID)
    {
        var info = PropertyDescM.GetPetExSkillDesc(classID, skillID, true);
        infoPanel.scrollText.UpdateText(info);
    }

    public static void Show(Property pet, Property item)
    {
        if (singleton == null)
        {
            ResourceCtr.DownLoad("prefabs/PetExSkill/PetExSkill", delegate(UnityEngine.Object prefab) 
            {
                // The new screen is parented under the scene object with this name.
                var go = GameObject.Find("新界面");
                GameObjectLoader.InstantiateLayer(prefab as GameObject, go.transform);
                singleton.SetProperty(pet, item);
            }, ResourceCtr.PRIORITY.HIGHT);
        }
        else
        {
            singleton.SetProperty(pet, item);
        }
    }
}

public class PetExSkillItem : MonoBehaviour
{
    UITexture icon;
    UILabel nameLab;
    UILabel levelLab;
    GameObject selectOb;
    Texture emptyTex;
    public int skillID;
    /// <summary>
    /// Looks up the child widgets by name; the icon's starting texture is kept as the placeholder
    /// for empty slots.
    /// </summary>
    void Awake()
    {
        nameLab = U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>();
        levelLab = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
        selectOb = U3DUtil.FindChild(gameObject, "Select");
        selectOb.SetActive(false);
        icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();
        
        emptyTex = icon.mainTexture;
    }

    public void SetData(int skillID, int level)
    {
        // A non-positive id resets the slot to the placeholder with blank labels and stores 0 as
        // its skill.
        if (skillID <= 0)
        {
            this.skillID = 0;
            icon.mainTexture = emptyTex;
            nameLab.text = string.Empty;
            levelLab.text = string.Empty;
            return;
        }
        this.skillID = skillID;
        var data = GameConfig_ios_ex_skills.instance.FindByKey("id", skillID);
        ResourceCtr.DownLoad("Textures/skillIcon/skillicon_" + data.Query<int>("icon").ToString(), delegate(UnityEngine.Object ob)
            {
                // The icon arrives asynchronously; the null check covers an item destroyed before
                // the download finishes.
                if (icon != null)
                    icon.mainTexture = ob as Texture;
            }, ResourceCtr.PRIORITY.NORMAL);
        string color = ColorLPC.GetNGUIColor(data.Query<int>("color"));
        string name = data.Query<string>("name");
        nameLab.text = color + name;
        // Level is shown against the config's upgrade_time, e.g. 2/5.
        levelLab.text = string.Format("{0}/{1}", level, data.Query<int>("upgrade_time"));
    }

    void OnClick()
    {
        SetSelected();
    }

    public void SetSelected()
    {
        // Selection is tracked in a static, so selecting one item clears the highlight of the
        // previously selected one before this slot's description is shown through the singleton.
        if (PetExSkillUI.selectedItem != null)
        {
            PetExSkillUI.selectedItem.selectOb.SetActive(false);
        }
        selectOb.SetActive(true);
        PetExSkillUI.selectedItem = this;
        PetExSkillUI.singleton.ShowInfo(skillID);
    }
}
