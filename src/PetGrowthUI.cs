/*
 * Runs the pet growth screen on the shared PetStore list: selecting a pet shows its evaluation
 * stars, growth points and total skill level, and a single per-user sublime action is offered.
 * ShowButtons moves a growth_point trigger from the previous pet to the newly selected one,
 * tracked in registeredPet so it can be removed. A trigger on the user's sublimed field redraws
 * the button and plays an effect on the selected item once sublimed becomes 1. Changing page
 * clears the selection and returns to the intro text. ClearOnDestroy removes both triggers by
 * their instance-ID keys.
 */
using Logic;
using Logic.LPC;
using static Logic.Operation;
using UnityEngine;

public class PetGrowthUI : PetStore
{
    /// <summary>
    /// Times a user may sublime; the button shows this minus the user's sublimed count.
    /// </summary>
    const int SUBLIMED_MAX_NUM = 1;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;
    public UITexture halfIcon;//宠物半身图
    public string halftId;//half icon id
    public GameObject growthBtn;
    public CButton growthCBtn;
    public UILabel btnLabel1;
    public UILabel btnLabel2;
    /// <summary>
    /// The pet that currently holds this window's growth_point trigger.
    /// </summary>
    Logic.Monster registeredPet;

    Logic.Monster pet
    {
        get
        {
            if (!string.IsNullOrEmpty(selectedRid))
            {
                return Rid.FindObjectByRid(selectedRid) as Logic.Monster;
            }
            return null;
        }
    }

    /// <summary>
    /// Current evaluation rank of the selected pet, or 0 when none is selected or the field is
    /// absent.
    /// </summary>
    int evaluateLv
    {
        get
        {
            if (pet != null && pet.Query("evaluate_level") != null)
            {
                return pet.QueryAttrib("evaluate_level");
            }
            return 0;
        }
    }

    protected override void InitOnAwake()
    {
        singleton = this;
        GameObject bgMask = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(bgMask, transform.FindChild("Panel"));

        GameObject p = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject b = GameObjectLoader.InstantiateLayer(p, transform);
        infoPanel = b.GetComponent<ScrollInfoPanel>();
        infoPanel.AddButton(returnBtn, delegate(int index)
        {
            // The return button closes this window.
            DestroyObject(gameObject);
        });

        InitMaxPage();
        InitPets();
        InitDesc();

        pageUp.ClickHandler += delegate(GameObject sender)
        {
            pageNum++;
            if (pageNum >= MAX_PAGE)
                pageNum = 0;
            // The selection is cleared because the new page shows different pets.
            singleton.selectedRid = string.Empty;
            ShowPets(pageNum);
            InitDesc();
        };

        pageDown.ClickHandler += delegate(GameObject sender)
        {
            pageNum--;
            if (pageNum < 0)
                pageNum = MAX_PAGE - 1;
            singleton.selectedRid = string.Empty;
            ShowPets(pageNum);
            InitDesc();
        };

        growthCBtn.ClickHandler += delegate(GameObject sender)
        {
            // Sends the sublime command for the selected pet; the redraw comes through the
            // sublimed trigger.
            CmdPetSublime.Go(singleton.selectedRid);
        };
        // Redraws only while the growth button is shown, i.e. while a pet is selected.
        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "PetGrowthUI", new string[] { "sublimed" }, new Task(delegate(object para, object[] list)
        {
            if (growthBtn.activeInHierarchy)
            {
                SetGrowthBtn();
                if (ME.user.QueryAttrib("sublimed") == 1 && PetStoreItem.selectedItem != null)
                {
                    EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ep_ef_ui_022b", PetStoreItem.selectedItem.transform);
                }
            }
        }));
    }

    protected override void InitOnStart()
    {
        UpdateSp(null, null);
        ShowPets(pageNum);
    }

    /// <summary>
    /// Draws the selected pet's detail, then moves the growth_point trigger to it.
    /// </summary>
    protected override void ShowButtons()
    {
        SetStore(singleton.selectedRid);
        if (registeredPet != null)
        {
            registeredPet.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "PetGrowthUI");
        }
        registeredPet = pet;
        // With no pet selected, no trigger is registered and registeredPet stays null.
        if (registeredPet != null)
        registeredPet.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "PetGrowthUI", new string[] { "growth_point" }, new Task(delegate(object cmd, object[] para)
        {
            if (growthBtn.activeInHierarchy)
            {
                SetDesc();
            }
            ShowPetInfo(singleton.selectedRid);
        }));
    }

    protected override void ClearOnDestroy()
    {
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "PetGrowthUI");
        if (registeredPet != null)
        {
            registeredPet.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "PetGrowthUI");
        }
    }

    /// <summary>
    /// The intro state: only label1 is shown, with the growth button hidden and the panel cleared.
    /// </summary>
    void InitDesc()
    {
        label1.gameObject.SetActive(true);
        label1.text = L.PetGrowth_4 + L.PetGrowth_5;
        label2.gameObject.SetActive(false);
        label3.gameObject.SetActive(false);
        label4.gameObject.SetActive(false);
        growthBtn.SetActive(false);
        infoPanel.Clear();
    }

    void SetStore(string rid)
    {
        if (pet != null)
        {
            SetGrowthBtn();
            SetDesc();
        }
    }

    /// <summary>
    /// Once sublimed is above 0, the button is greyed and its collider disabled so it takes no
    /// clicks.
    /// </summary>
    void SetGrowthBtn()
    {
        growthBtn.SetActive(true);
        int sublimed = ME.user.QueryAttrib("sublimed");
        if (sublimed > 0)
        {
            btnLabel1.text = L.PetGrowth_9;
            GrayCtr.StartGray(growthBtn);
            growthCBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            btnLabel1.text = L.PetGrowth_8;
            GrayCtr.StopGray(growthBtn);
            growthCBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        // The bonus formula takes the demon city step minus one, or 0 when there is none; e.g.
        // MaxStep 5 passes 4.
        int demonCityMaxStep = 0;
        if (DemonCityM.MaxStep > 0)
        {
            demonCityMaxStep = DemonCityM.MaxStep - 1;
        }
        int sublimeAdd = ScriptM.Formula<int>("CALC_SUBLIME_GROWTH_ADD", demonCityMaxStep);
        btnLabel2.text = string.Format("{0}\n{1}",
            string.Format(L.PetGrowth_10, sublimeAdd),
            string.Format(L.PetGrowth_11, SUBLIMED_MAX_NUM - sublimed));
    }

    void SetDesc()
    {
        label1.gameObject.SetActive(false);
        label2.gameObject.SetActive(true);
        label3.gameObject.SetActive(true);
        label4.gameObject.SetActive(true);
        string starColor = "[d9d9d9]";
        // The star color steps up with rank: above 9, above 6, above 3; at 3 or below it keeps the
        // default tag.
        if (evaluateLv > 9)
        {
            starColor = "[df624d]";
        }
        else if (evaluateLv > 6)
        {
            starColor = "[ffc75a]";
        }
        else if (evaluateLv > 3)
        {
            starColor = "[46bfb8]";
        }
        label2.text = string.Format("{0}{1}（{2}）", starColor, pet.GetName(), starNum());
        label3.text = string.Format("{0}{1} {2}", "[ffc75a]", L.PetGrowth_6, pet.QueryAttrib("growth_point"));
        int skills = 0;
        LPCValue skillsLPC = pet.Query("skills");
        if (skillsLPC != null && skillsLPC.IsMapping)
        {
            // Adds up skill levels stored either as positive integers or as mappings with a level
            // field.
            foreach (LPCValue skill in skillsLPC.AsMapping.Values)
            {
                if (skill.IsInt && skill.AsInt > 0)
                {
                    skills += skill.AsInt;
                }
                else if (skill.IsMapping && skill.AsMapping["level"] != null)
                {
                    skills += skill.AsMapping["level"].AsInt;
                }
            }
        }
        label4.text = string.Format("{0}{1} {2}", "[46bfb8]", L.PetGrowth_7, skills);
    }

    /// <summary>
    /// 	评定星数
    /// </summary>
    /// <returns></returns>
    string starNum()
    {
        // One filled star per reached rank and a hollow star for each remaining pet_evaluate row.
        string result = string.Empty;
        for (int i = 0; i < GameConfig_pet_evaluate.instance.Count; i++)
        {
            if (i < evaluateLv)
            {
                result += '★';
            }
            else
            {
                result += '☆';
            }
        }
        return result;
    }

    void LoadHalfIcon()
    {
        if (halfIcon != null)
        {
            // Keeps the portrait hidden until the download finishes, then shows it at 0.4 alpha.
            halfIcon.alpha = 0;
            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + halftId, ob =>
            {
                halfIcon.mainTexture = ob as Texture;
                halfIcon.alpha = 0.4f;
            });
        }
    }
}
