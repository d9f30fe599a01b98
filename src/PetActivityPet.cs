/*
 * Shows a row of pet icons built from a list of pet IDs. Clicking one fills a shared info panel
 * and shows that pet's style badge, its 3D model with animations, and its skill, gift and lineage
 * slots. SetInfopanelAndPets must run before Start, because InitPets reads the static petIDs and
 * the handlers write to the static infoPanel. A click runs OnClick, then SetSelected, SetPetStyle,
 * LoadModel and Redraw in that order. lastSelected, the index into pets, is what Redraw and the
 * slot handlers use to read the chosen icon's skill lists and Monster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

[ExecuteInEditMode]
public class PetActivityPet : MonoBehaviour
{
    public UIGrid grid;
    public GameObject petCase;
    /// <summary>
    /// Static, like infoPanel and lastSkillSlot, so every instance of this component shares the
    /// same list.
    /// </summary>
    static List<int> petIDs;
    /// <summary>
    /// Index into pets of the highlighted icon; OnClick skips the redraw when the clicked icon
    /// already has this index.
    /// </summary>
    public int lastSelected = 0;
    /// <summary>
    /// Filled in petIDs order by InitPets, so pets[i] shows petIDs[i].
    /// </summary>
    public List<PetActivityPetIcon> pets=new List<PetActivityPetIcon>();
    /// <summary>
    /// Skill slot objects created by the latest Redraw, kept in the same order as the selected
    /// icon's petSkillList so a slot's index finds its skill.
    /// </summary>
    public List<GameObject> skillList=new List<GameObject>();
    public static ScrollInfoPanel infoPanel;
    public GameObject modelTrans;
    public GameObject model = null;
    int classID;
    public UISprite theStyle;
    public GameObject skillGrid;
    public GameObject activePrefab;
    public GameObject notActivePrefab;

    public Texture empty;
    public Texture giftEmpty;
    /// <summary>
    /// Last skill slot clicked; cleared by ResetSkillSlots and by gift or lineage clicks.
    /// </summary>
    public static RecruitedPetSkillSlot lastSkillSlot;
    public RecruitedPetSkillSlot giftSlot;
    public RecruitedPetSkillSlot lineageSlot;

    public void SetInfopanelAndPets(ScrollInfoPanel InfoPanel, List<int> petIds)
    {
        infoPanel = InfoPanel;
        petIDs = new List<int>();
        petIDs = petIds;
    }

    // Use this for initialization
    void Start()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
            {
                giftSlot.ClickHandler += OnGiftSlotSelectedEventHandler;
                lineageSlot.ClickHandler += OnLineageSelectedEventHandler;
                InitPets();

                if (pets.Count > 0)
                {
                    // The field starts at 0, which equals the index of pets[0], so without this
                    // the first OnClick would return before drawing anything.
                    lastSelected = -1;
                    OnClick(pets[0].gameObject);
                }
            }));
    }

    void OnEnable()
    {
        // OnEnable also runs before Start on first activation, when pets is still empty, so this
        // only acts on later re-enables; if pets[0] is still selected it just refreshes the info
        // text.
        if (pets.Count > 0)
        {
            OnClick(pets[0].gameObject);
        }
    }

    void OnDestroy()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
            {
                giftSlot.ClickHandler -= OnGiftSlotSelectedEventHandler;
                lineageSlot.ClickHandler -= OnLineageSelectedEventHandler;
            }));
    }

    void InitPets()
    {
        // Each copy is named by its index and gets a CButton whose click is routed to OnClick.
        for (int i = 0; i < petIDs.Count; i++)
        {
            var pet = GameObjectLoader.InstantiateLayer(petCase, grid.transform);
            pet.name = i.ToString();
            pet.SetActive(true);
            pet.AddComponent<CButton>();
            pet.GetComponent<CButton>().ClickHandler += this.OnClick;
            pets.Add(pet.AddComponent<PetActivityPetIcon>());
            pets[i].SetPetData(petIDs[i]);
        }
        Vector3 temp = grid.transform.localPosition;
        // Shifts the grid left by half a cell per extra icon so the row is centred on the grid's
        // starting point; with 3 pets and cellWidth 100, x moves by -100.
        temp.x = temp.x - (grid.cellWidth / 2) * (petIDs.Count - 1);
        grid.transform.localPosition = temp;
        grid.Reposition();
    }

    public void OnClick(GameObject sender)
    {
        if(sender == null)
        {
            return;
        }
        // The description is shown on every click, even when the clicked pet is already selected
        // and the rest is skipped.
        int id = sender.GetComponent<PetActivityPetIcon>().PetID;
        infoPanel.UpdateText(PropertyDescM.GetStonePetDesc(id));
        if(lastSelected==pets.IndexOf(sender.GetComponent<PetActivityPetIcon>()))
        {
            return;
        }
        // SetSelected has to come before Redraw, since Redraw reads the skill lists at
        // pets[lastSelected].
        SetSelected(sender.GetComponent<PetActivityPetIcon>());
        SetPetStyle(id);
        LoadModel(id);
        Redraw(id);
    }
    public void SetSelected(PetActivityPetIcon sender)
    {
        // Stores the icon's index and turns on the selection overlay for that icon only.
        lastSelected = pets.IndexOf(sender);
        foreach (var i in pets)
        {
            if (i == sender)
            {
                i.slectedOb.gameObject.SetActive(true);
            }
            else
            {
                i.slectedOb.gameObject.SetActive(false);
            }
        }
    }

    void LoadModel(int PetID)
    {
        IRow PetInfo = GameConfig_ios_pet.instance.FindByKey("id", PetID);
        classID = PetInfo.Query<int>("class_id");
        DestroyModel();
        string modelName = ModelM.GetModelByClassID(classID);
        // The model loads asynchronously; the callback can arrive after this component or its
        // anchor is gone, or after a later click has started another load.
        PhoneTool.LoadModel(modelName, prefab =>
            {
                // Stops here if the anchor has been destroyed while loading, since Unity reports
                // destroyed objects as null.
                if (modelTrans == null)
                {
                    return;
                }

                // Removes any model created in the meantime, so a second quick click does not
                // leave two models under the anchor.
                DestroyModel();
                model = GameObjectLoader.InstantiateLayer(prefab as GameObject, modelTrans.transform);
                ModelM.SetupDefaultEquip(model, ModelM.GetModelInfo(classID, ModelM.GetModelID(classID)));
                if (model != null)
                {
                    var animInfo = PetRecruitM.GetPetAnimNameList(PetInfo.Query<int>("id"));
                    // Coroutines are keyed by this component's instance ID, so stopping that key
                    // first leaves only one animation sequence running.
                    Coroutine.Stop(GetInstanceID().ToString());
                    Coroutine.DispatchService (PlayAnimations(animInfo, classID), gameObject, null, GetInstanceID().ToString());
                }
            }
        );
    }

    IEnumerator PlayAnimations(List<string> animList, int classID)
    {
        // Assigned before the loop so the idle animation can still play when the list is empty.
        var ap = model.GetComponent<AnimationPlay>();
        foreach (string animName in animList)
        {
            if(model != null)
            {
                ap = model.GetComponent<AnimationPlay>();
                if(ap != null)
                {
                    // Animations the model lacks are skipped instead of played.
                    if(!ap.Exist(animName))
                    {
                        continue;
                    }
                    ap.Play(animName);
                    // Waits frame by frame until the clip ends; if this object becomes inactive
                    // the wait ends early and the next name is tried.
                    while (ap != null&&ap.IsPlaying && gameObject.activeSelf)
                    {
                        yield return null;
                    }
                }
            }
        }
        string idle = ModelM.GetIdleNameByClassID(classID);
        if(ap!=null)
        {
            ap.Play(idle, 0);
        }
    }

    public void DestroyModel()
    {
        if (model != null)
        {
            UnityEngine.Object.Destroy(model);
        }
        model = null;
    }

    void SetPetStyle(int PetID)
    {
        if (theStyle != null)
        {
            // The style comes from the monster row that shares the pet's class_id.
            IRow temp = GameConfig_ios_pet.instance.FindByKey("id", PetID);
            IRow temp2 = GameConfig_monster.instance.FindByKey("class_id", temp.Query<int>("class_id"));
            int t = temp2.Query<int>("style");

            theStyle.gameObject.SetActive(true);
            // Only these four style values map to a sprite name; any other value hides the badge.
            if (t.Equals(11))
            {
                theStyle.spriteName = "敏捷";
            }
            else if (t.Equals(13))
            {
                theStyle.spriteName = "物理";
            }
            else if (t.Equals(10))
            {
                theStyle.spriteName = "防御";
            }
            else if (t.Equals(12))
            {
                theStyle.spriteName = "魔法";
            }
            else
            {
                theStyle.gameObject.SetActive(false);
            }
            if (theStyle != null && theStyle.gameObject.activeInHierarchy)
                theStyle.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Rebuilds the skill, gift and lineage slots for the pet at lastSelected; it reads PetID only
    /// to find the config row.
    /// </summary>
    public void Redraw(int PetID)
    {
        // 设置宠物技能
        IRow PetInfo = GameConfig_ios_pet.instance.FindByKey("id", PetID);
        if(PetInfo!=null)
        {
            ResetSkillSlots();
            // The lineage column is stored as a serialized LPC string; an empty result hides both
            // the gift and lineage slots.
            LPCValue lineage = LPCRestoreString.RestoreFromString(PetInfo.Query<string>("lineage"));
            if (lineage.AsString == string.Empty)
            {
                giftSlot.gameObject.SetActive(false);
                lineageSlot.gameObject.SetActive(false);
            }
            else
            {
                lineageSlot.gameObject.SetActive(true);
                giftSlot.gameObject.SetActive(true);
                // Each key overwrites the icon and skillID, so with several keys the slot shows
                // the last one.
                foreach(int key in lineage.AsMapping.Keys)
                {
                    lineageSlot.SetLineageIcon(GameConfig_lineage.instance.FindByKey("id", key).Query<int>("icon"));
                    lineageSlot.skillID = key;
                }
            }
            // The gift icon is set from the class_id even while the slot is hidden.
            giftSlot.SetGiftIcon(PetInfo.Query<int>("class_id"));
            GameObject skillObj;

            List<int> skillIDs = pets[lastSelected].petSkillList;
            List<int> skillLvs = pets[lastSelected].petSkillLvList;
            for (int i = 0; i < skillIDs.Count; i ++)
            {
                int skillID = skillIDs[i];
                // Active skills use activePrefab and all others use notActivePrefab.
                if(SkillM.IsActiveSkill(skillID))
                {
                    skillObj = GameObjectLoader.InstantiateLayer(activePrefab, skillGrid.transform);
                }
                else
                {
                    skillObj = GameObjectLoader.InstantiateLayer(notActivePrefab, skillGrid.transform);
                }
                skillObj.SetActive(true);
                skillObj.GetComponent<RecruitedPetSkillSlot>().ClickHandler += OnSkillSlotSelectedEventHandler;
                skillList.Add(skillObj);
                // Named by position, matching how InitPets names the pet icons.
                skillObj.name = i.ToString();

                RecruitedPetSkillSlot petSkillSlot = skillObj.GetComponent<RecruitedPetSkillSlot>();
                if(petSkillSlot != null)
                {
                    petSkillSlot.SetSkillIcon(skillID);
                    // The IDs come from mapping keys, so each appears once and this index equals
                    // i.
                    int index = skillIDs.IndexOf(skillID);
                    petSkillSlot.SetSkillLv(skillLvs[index]);
                }
            }

            }
        // Runs even when no config row was found, laying out whatever slots remain.
        skillGrid.GetComponent<UIGrid>().Reposition();
    }

    void ResetSkillSlots()
    {
        foreach (var skillDesc in skillList)
        {
            // Destroyed immediately rather than at the end of the frame, so the Reposition at the
            // end of Redraw does not still lay out the old slots.
            DestroyImmediate(skillDesc);
        }
        skillList.Clear();
        lineageSlot.ClearSkillIcon(empty);
        giftSlot.ClearSkillIcon(giftEmpty);
        lastSkillSlot = null;
    }

    void OnSkillSlotSelectedEventHandler(GameObject sender)
    {
        if(sender == null)
        {
            return;
        }

        RecruitedPetSkillSlot recruitedPetSkillSlot = sender.GetComponent<RecruitedPetSkillSlot>();
        if(recruitedPetSkillSlot == null && recruitedPetSkillSlot.skillID == -1)
            return;

        // The position in skillList matches the position in the selected icon's skill lists,
        // because Redraw appends slots in that order.
        int index = skillList.IndexOf(sender);
        int skillID = pets[lastSelected].petSkillList[index];
        int skillLv = pets[lastSelected].petSkillLvList[index];
        // The Monster built by the icon is passed in so the description can be computed for this
        // pet at its skill level.
        Char tempChar = pets[lastSelected].monster;
        infoPanel.UpdateText(SkillM.GetSkillDesc (tempChar, skillID, skillLv, skillLv, false));
        lastSkillSlot = sender.GetComponent<RecruitedPetSkillSlot>();
    }

    void OnGiftSlotSelectedEventHandler(GameObject sender)
    {
        lastSkillSlot = null;
        if(sender == null)
        {
            return;
        }

        RecruitedPetSkillSlot recruitedPetSkillSlot = sender.GetComponent<RecruitedPetSkillSlot>();
        if(recruitedPetSkillSlot == null && recruitedPetSkillSlot.skillID == -1)
            return;
        // The local classID hides the field; it is read from the currently selected pet, not from
        // the clicked slot.
        int classID = GameConfig_ios_pet.instance.FindByKey("id", pets[lastSelected].PetID).Query<int>("class_id");
        // The talent description is chosen by the race stored for that class.
        string race = PropertyM.BasicQuery(classID, "race").AsString;
        infoPanel.UpdateText (TalentM.GetTalentGroupDesc(race));
    }

    void OnLineageSelectedEventHandler(GameObject sender)
    {
        lastSkillSlot = null;
        if(sender == null)
        {
            return;
        }

        RecruitedPetSkillSlot recruitedPetSkillSlot = sender.GetComponent<RecruitedPetSkillSlot>();
        if(recruitedPetSkillSlot == null && recruitedPetSkillSlot.skillID == -1)
            { return;}
        infoPanel.UpdateText(GetPetLineageDesc (recruitedPetSkillSlot.skillID));
    }

    /// <summary>
    /// Builds the lines shown for a lineage: a title, one line per property at the lineage's top
    /// real level, and then its skill description.
    /// </summary>
    public List<string> GetPetLineageDesc(int lineageID)
    {
        List<string> ret = new List<string>();
        ret.Add(string.Format(L.RecruitedPet_34, "[ffc75a]", LineageM.GetLineageName(lineageID)));
        LPCValue lineageProp = LineageM.GetLineageProperty(lineageID, LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(lineageID)));
        // Integer division turns the maximum level into a colour index; a maximum level of 12
        // gives (12 - 2) / 5 - 1 = 1, and 7 gives 0.
        int colorIndex = (LineageM.GetLineageMaxLevel(lineageID) - 2) / 5-1;
        string rarityColor = SkillM.GetSkillColor(LineageM.GetLineageRarity(lineageID)-1);
        string desc;
        int index = 0;
        string color;
        foreach(LPCValue prop in lineageProp.AsArray.Values)
        {
            desc = string.Empty;
            // Only the last property uses a different format, with the rarity colour and the
            // level-based colour; the others use the shared template in gold.
            if(index == lineageProp.AsArray.Count - 1)
            {
                color = SkillM.GetSkillColor(colorIndex);
                desc = string.Format("\n{2}{0}{1}", color, PropM.GetPropDesc(prop.AsMapping["prop"]), rarityColor);
            }
            else
            {
                desc = string.Format(L.CombineLineage_5, "[ffc75a]", PropM.GetPropDesc(prop.AsMapping["prop"]));
            }

            if(desc != string.Empty)
            {
                ret.Add(desc);
            }
            ++index;
        }
        // The skill description is computed for the character chosen in PlayerSelector if its rid
        // resolves to a Char, otherwise for ME.user.
        string curRid = PlayerSelector.singleton == null ? string.Empty : PlayerSelector.singleton.selectedRid;
        Char user = null;
        if (!string.IsNullOrEmpty(curRid))
        {
            user = Rid.FindObjectByRid(curRid) as Char;
        }
        if (user == null)
        {
            user = ME.user;
        }
        List<string> skillDesc = SkillM.GetLineageSkillDesc(user, colorIndex, LineageM.GetLineageSkill(lineageID));
        if(skillDesc != null && skillDesc.Count > 0)
        {
            ret.AddRange(skillDesc);
        }
        return ret;
    }
}
