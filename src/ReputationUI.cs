/*
 * Drives the reputation screen: it shows the player's reputation level, experience progress and
 * salary, pages through reputation levels five at a time, and sends upgrade and salary commands.
 * Setup in Awake is deferred through Scheduler.Call. It builds the info panel with a return button
 * and an upgrade button, wires the arrows and the salary button, and registers a data trigger so
 * ShowMyRepLevel reruns whenever rep_level or last_rep_level change; OnDestroy removes that
 * trigger. Paging changes currPage first and then runs the _SetEffect coroutine, which plays a
 * page-turn animation and only afterwards calls ShowPage to refill the five ReputationUIItem slots
 * and refresh the arrows and the selection. UpdateSalaryBtn runs every frame to keep the salary
 * button in step with the salary state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.Operation;

public class ReputationUI : MonoBehaviour
{
    #region Public

    /// <summary>
    /// Number of levels per page and of item slots used from items; ShowPage indexes items 0 to 4,
    /// so items must hold at least this many entries.
    /// </summary>
    private const int PAGE_SIZE = 5;

    public UILabel levelLabel;
    public UILabel salaryLabel;
    public UILabel expLabel;

    public UITexture[] image;
    public UISprite monster;
    public GameObject progressBar;
    public int[] imageID;        //图片名,要用到的怪物

    public GameObject salaryBtn;
    public ScrollInfoPanel infoPanel;

    /// <summary>
    /// Highlight effect on the upgrade button, created while an upgrade is pending and destroyed
    /// when none is; after Destroy, Unity's null check lets a later refresh create it again.
    /// </summary>
    private GameObject freeEffect;
    private GameObject updateButoon;

    /// <summary>
    /// Page-turn animations cached by _SetEffect on first use, so later turns only replay them.
    /// </summary>
    private Animation pageUpEffect;
    private Animation pageDownEffect;

    #endregion

    #region Private

    public GameObject leftArrow;
    public GameObject rightArrow;
    public Texture returnIcon;
    public Texture upgradeIcon;
    public List<GameObject> items;

    /// <summary>
    /// Zero-based page on display; level L lives on page (L-1)/PAGE_SIZE.
    /// </summary>
    private int currPage;
    public static ReputationUI singleton;
    /// <summary>
    /// Tick of the last accepted upgrade click, which UpgradeRep uses to ignore clicks that come
    /// within 5000 ticks; ShowMyRepLevel resets it to 0.
    /// </summary>
    int ti;
    /// <summary>
    /// Set once the salary hint effect has been added, so UpdateSalaryBtn adds it only once per
    /// component.
    /// </summary>
    bool hasChange = false;
    #endregion
    void Awake()
    {
        // Static handle that ReputationUIItem.SetSelected uses to reach infoPanel.
        singleton = this;
        Scheduler.Call(delegate()
        {
            InitLoad();
            // Plays the isDown page-turn effect once when the screen opens; isShowPage is false,
            // so the page itself is set later by ShowMyRepLevel.
            Coroutine.DispatchService(_SetEffect(true, false), gameObject);
            SoundPlay.Play("ef_btn_002");

            var infoPanelPrefab = ResourceLoader<GameObject>.RawObject("prefabs/InfoPanel");
            var infoPanelGo = GameObjectLoader.InstantiateLayer(infoPanelPrefab, transform);
            infoPanel = infoPanelGo.GetComponent<ScrollInfoPanel>();

            var backgroundPrefab = ResourceLoader<GameObject>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(backgroundPrefab, transform.FindChild("Panel"));

            infoPanel.AddButton(returnIcon, index => {
                FullScreenUICtr.Close();
            });
            // The returned GameObject is kept so ShowExpInfo can place the highlight effect at its
            // icon child; the callback adds a BtnSound to the clicked button on first use before
            // calling UpgradeRep.
            updateButoon = infoPanel.AddButton(upgradeIcon, index => {
                var button = infoPanel.GetButton(index);
                if (button.GetComponent<BtnSound>() == null)
                {
                    button.AddComponent<BtnSound>();
                }
                UpgradeRep();
            });

            leftArrow.GetComponent<CButton>().ClickHandler += obj => {
                PageUp();
            };
            rightArrow.GetComponent<CButton>().ClickHandler += obj => {
                PageDown();
            };

            salaryBtn.GetComponent<CButton>().ClickHandler += obj => { Coroutine.DispatchService(ClickSalary(), gameObject); };
            // Each slot gets its ReputationUIItem before ShowMyRepLevel runs, because filling the
            // page needs these components.
            foreach (var item in items)
            {
                item.AddComponent<ReputationUIItem>();
            }
            ShowMyRepLevel();
			// The trigger key "ReputationUI" is the one OnDestroy removes; the screen refreshes on
			// any change to either field.
			Logic.ME.user.dbase.RegisterTriggerField("ReputationUI", new string[] { "rep_level", "last_rep_level" }, new Task((para, list) => { ShowMyRepLevel(); }));
        });
    }
    void InitLoad()
    {
        // Icons load only when both arrays are set and equally long, so image[i] pairs with
        // imageID[i].
        if (imageID != null && imageID.Length > 0 && image != null && image.Length == imageID.Length)
        {
            for (int i = 0; i < imageID.Length; i++)
            {
                // Copy of the loop index for the download callback. Each image stays invisible
                // until its texture arrives, and the null check covers an image destroyed before
                // the download ends.
                int index = i;
                image[index].alpha = 0;
                ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + imageID[index].ToString(),
                    (Object ob) =>
                    {
                        if (image[index] == null)
                        {
                            return;
                        }
                        image[index].mainTexture = ob as Texture;
                        image[index].alpha = 1;
                    }
                    , ResourceCtr.PRIORITY.NORMAL);
            }
        }
    }
    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            // The trigger is removed only while in game; otherwise the user data is left
            // untouched.
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField("ReputationUI");
            }
        });
    }

    /// <summary>
    /// Refreshes the labels, then jumps to the page holding the player's level. Example: level 7
    /// gives lv 6, page 1 and slot 1, so the page is filled directly and slot 1 is selected. When
    /// lv is a multiple of PAGE_SIZE, as at level 1 or 6, the page-turn effect plays first;
    /// _SetEffect then calls ShowPage, which also selects the current level once the animation
    /// ends.
    /// </summary>
    void ShowMyRepLevel()
    {
        // Clears the upgrade throttle so the first upgrade click after a level change is accepted.
        ti = 0;
        ShowExpInfo();
        int lv = Logic.ReputationM.GetReputationLevel() - 1;
        currPage = lv / PAGE_SIZE;

        if (lv % PAGE_SIZE == 0)
        {
            SoundPlay.Play("ef_btn_002");
            Coroutine.DispatchService(_SetEffect(true, true), gameObject);
        }
        else
        {
            ShowPage(currPage, true, false);
            ShowCurLevel();
        }
    }

    void ShowCurLevel()
    {
        // The slot is lv % PAGE_SIZE. At level 0, lv is -1 and the remainder is negative, so it is
        // clamped to slot 0.
        int lv = Logic.ReputationM.GetReputationLevel() - 1;
        int index = lv % PAGE_SIZE;
        if (index < 0)
        {
            index = 0;
        }
        items[index].GetComponent<ReputationUIItem>().SetSelected(true);
    }

    void Update()
    {
        // Salary state is polled every frame, deferred through Scheduler.Call.
        Scheduler.Call(UpdateSalaryBtn);
    }

    /// <summary>
    /// Progress is measured inside the current level: lastExp is this level's threshold and
    /// nextLvExp is the span to the next one. Example: thresholds of 100 and 220 with 130
    /// reputation give 30/120 and a bar width of 180*30/120 = 45. Reputation is first capped at the
    /// max level's threshold. At max level the label shows the final level's span twice and the bar
    /// is full, as it also is once currLvExp reaches nextLvExp.
    /// </summary>
    void ShowExpInfo()
    {
        int level = Logic.ReputationM.GetReputationLevel();
        levelLabel.text = "蘋"+ level;
        int maxLv = Logic.ReputationM.GetReputationMaxLevel();
        int currExp = Logic.ReputationM.GetReputation();
        if (currExp > Logic.ReputationM.GetReputationExp(maxLv))
        {
            currExp = Logic.ReputationM.GetReputationExp(maxLv);
        }
        int lastExp = Logic.ReputationM.GetReputationExp(level);
        int currLvExp = currExp - lastExp;
        int nextLvExp = Logic.ReputationM.GetReputationExp(level + 1) - lastExp;

        int fullExp = Logic.ReputationM.GetReputationExp(maxLv) - Logic.ReputationM.GetReputationExp(maxLv - 1);

        if (level == maxLv)
        {
            expLabel.text = string.Format(L.ReputationUI_2, fullExp, fullExp);
        }
        else
        {
            expLabel.text = string.Format(L.ReputationUI_3, currLvExp, nextLvExp);
        }

        if (progressBar != null)
        {
            GameObject red = U3DUtil.FindChild(progressBar, "Red");
            if (red != null)
            {
                if (level == maxLv || currLvExp >= nextLvExp)
                {
                    red.transform.localScale = new Vector3(180, 12, 1);
                }
                else
                {
                    float value = 180f * ((float)currLvExp) / nextLvExp;
                    red.transform.localScale = new Vector3(value, 12, 1);
                }
            }
        }

        // The salary label and button are hidden below level 5; the amount shown is for
        // GetReputationLastLevel, which need not be the current level.
        if (level < 5)
        {
            salaryLabel.gameObject.SetActive(false);
            salaryBtn.gameObject.SetActive(false);
        }
        else
        {
            salaryLabel.gameObject.SetActive(true);
            salaryBtn.SetActive(true);
            int lastLv = Logic.ReputationM.GetReputationLastLevel();
            salaryLabel.text = "[ffc75a]$" + Logic.ReputationM.GetReputationSalary(lastLv);
        }
        // An upgrade is pending when the displayed level is below GetReputationRealLevel. The info
        // panel's button 1 is then enabled and gets the highlight effect; otherwise it is disabled
        // and the effect is destroyed.
        if (level < Logic.ReputationM.GetReputationRealLevel())
        {
            var icon = U3DUtil.FindChild(updateButoon, "icon");

            infoPanel.EnableButton(1, true);
            ResourceCtr.DownLoad("EffectPrefabs/ef_ui_008_1", delegate(Object ob)
            {
                // this != null fails if the UI was destroyed before the download ended, and
                // freeEffect == null stops repeated refreshes from creating a second effect; the
                // effect is placed one unit lower on z than the icon.
                if (this != null && freeEffect == null)
                    freeEffect = GameObjectLoader.InstantiateLayer(ob as GameObject, icon.transform.parent);

                if (freeEffect != null && icon != null)
                {
                    freeEffect.transform.localPosition = new Vector3(icon.transform.localPosition.x, icon.transform.localPosition.y, icon.transform.localPosition.z - 1);
                }
            }
                    , ResourceCtr.PRIORITY.NORMAL);
        }
        else
        {
            infoPanel.EnableButton(1, false);
            if (freeEffect != null)
            {
                Destroy(freeEffect);
            }
        }
    }

    void UpdateSalaryBtn()
    {
		int salaryTime = Logic.ReputationM.GetSalaryTime();
		// Hidden below level 5 or when IsGetReward(salaryTime, 5) is true; otherwise shown, with
		// the hint effect added only on the first such frame.
		if (Logic.ReputationM.GetReputationLevel() < 5 || Logic.GameUtil.IsGetReward(salaryTime, 5))
        {
            salaryBtn.gameObject.SetActive(false);
        }
		else if (!Logic.GameUtil.IsGetReward(salaryTime, 5))
        {
            salaryBtn.gameObject.SetActive(true);
            if (!hasChange)
            {
                EffectHintTool.Get(salaryBtn.gameObject).AddEffects("EffectPrefabs/ep_ef_ui_022a", salaryBtn.transform);
                hasChange = true;
            }
        }
    }

    IEnumerator ClickSalary()
    {
        if (salaryBtn == null)
        {
            yield return null;
        }

        // Adds the click effect to the salary button, then asks for the salary.
        EffectHintTool.Get(salaryBtn.gameObject).AddEffects("EffectPrefabs/ep_ef_ui_022f", salaryBtn.transform);
        GetSalary();
    }

    void GetSalary()
    {
        int salaryTime = Logic.ReputationM.GetSalaryTime();
        // The command is sent only when IsGetReward is false; the newbie operation is recorded
        // either way.
        if (!Logic.GameUtil.IsGetReward(salaryTime, 5))
        {
            CmdReceiveSalary.Go();
        }
        NewBie.RecordNewbieOp("Reputation", "GetSalary");
    }

    void UpgradeRep()
    {
		// Clicks within 5000 ticks of the last accepted one are dropped. The command goes out only
		// when an upgrade is pending, while the sound and the newbie record follow every accepted
		// click.
		if (Logic.GameUtil.Tick - ti < 5000) { return; }
		ti = Logic.GameUtil.Tick;
        if (Logic.ReputationM.GetReputationLevel() < Logic.ReputationM.GetReputationRealLevel())
        {
            CmdUpgradeReputationLevel.Go();
        }
        SoundPlay.Play("ef_big_prize", false, false, SoundPlay.SoundPlayMode.INTERRUPT);

        NewBie.RecordNewbieOp("Reputation", "UpgradeRep");
    }

    void ShowPage(int page,bool isDown,bool isChangeIcon = true)
    {
        // maxPage is the last zero-based page: with a max level of 30 it is 30/5-1 = 5, which
        // covers levels 26 to 30. Both page and currPage are clamped to it.
        int maxPage = Logic.ReputationM.GetReputationMaxLevel() / PAGE_SIZE - 1;
        if (page > maxPage)
        {
            page = maxPage;
        }
        if (currPage > maxPage)
        {
            currPage = maxPage;
        }
        for (int index = 0; index < PAGE_SIZE; index++)
        {
            // Slot index on page p shows level p*5+index+1, so page 1 shows levels 6 to 10.
            int level = page * PAGE_SIZE + index + 1;
            int i = index;
            if (items[i].GetComponent<ReputationUIItem>() != null)
            {
                items[i].GetComponent<ReputationUIItem>().SetRepLevel(level);
            }
        }

        // At the first and last page the arrow gets the greyed sprite and loses its collider,
        // which also blocks clicks there.
        if (currPage == 0)
        {
            leftArrow.GetComponent<UISprite>().spriteName = "翻页2（置灰）";
            leftArrow.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            leftArrow.GetComponent<UISprite>().spriteName = "翻页2";
            leftArrow.GetComponent<BoxCollider>().enabled = true;
        }
        if (currPage == maxPage)
        {
            rightArrow.GetComponent<UISprite>().spriteName = "翻页2（置灰）";
            rightArrow.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            rightArrow.GetComponent<UISprite>().spriteName = "翻页2";
            rightArrow.GetComponent<BoxCollider>().enabled = true;
        }
        ShowCurLevel();

        // The monster sprite cycles through three names, forward when paging down and backward
        // when paging up; any other sprite name is left as it is.
        if (isChangeIcon)
        {
            switch (monster.spriteName)
            {
                case "小恶魔":
                    monster.spriteName = isDown ? "怪物2" : "怪物3";
                    break;
                case "怪物2":
                    monster.spriteName = isDown ? "怪物3" : "小恶魔";
                    break;
                case "怪物3":
                    monster.spriteName = isDown ? "小恶魔" : "怪物2";
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// currPage changes before the animation starts; the page contents follow when _SetEffect
    /// finishes.
    /// </summary>
    void PageUp()
    {
        if (currPage <= 0)
        {
            return;
        }
        currPage--;
        Coroutine.DispatchService(_SetEffect(false), gameObject);
    }

    void PageDown()
    {
        int maxPage = Logic.ReputationM.GetReputationMaxLevel() / PAGE_SIZE - 1;
        if (currPage >= maxPage)
        {
            return;
        }
        currPage++;
        Coroutine.DispatchService(_SetEffect(true), gameObject);
    }

    /// <summary>
    /// The first call for each direction creates the effect through EffectHintTool on image[0] or
    /// image[1], waits frame by frame until effectOb exists, then caches its Animation. The two
    /// effects are placed at mirrored x positions, and the second is turned 180 degrees. Later
    /// calls replay the cached animation. The coroutine waits for the animation to end before
    /// calling ShowPage, and it stops at once if image[0] or image[1] is null.
    /// </summary>
    public IEnumerator _SetEffect(bool isDown, bool isShowPage = true)
    {
        if (image[0] == null || image[1] == null)
        {
            yield break;
        }

        if (isDown)
        {
            if (pageUpEffect == null)
            {
                EffectHintTool.Get(image[0].gameObject).AddEffects("EffectPrefabs/ep_ef_ui_022c", image[0].transform.parent.transform);
                while (EffectHintTool.Get(image[0].gameObject).effectOb == null)
                {
                    yield return null;
                }
                pageUpEffect = EffectHintTool.Get(image[0].gameObject).effectOb.GetComponent<Animation>();
                pageUpEffect.transform.localPosition = new Vector3(-372.6801f, -213.51f, -100);
                pageUpEffect.transform.Rotate(new Vector3(0, 1.001791E-05F, 0), Space.Self);
                pageUpEffect.transform.localScale = new Vector3(125.24f, 101.745f, 1);
            }
            else
            {
                pageUpEffect.Play();
            }

            while (pageUpEffect != null && pageUpEffect.isPlaying)
            {
                yield return null;
            }
        }
        else
        {
            if (pageDownEffect == null)
            {
                EffectHintTool.Get(image[1].gameObject).AddEffects("EffectPrefabs/ep_ef_ui_022c", image[1].transform.parent.transform);
                while (EffectHintTool.Get(image[1].gameObject).effectOb == null)
                {
                    yield return null;
                }
                pageDownEffect = EffectHintTool.Get(image[1].gameObject).effectOb.GetComponent<Animation>();
                pageDownEffect.transform.localPosition = new Vector3(372.68f, -213.51f, -100);
                pageDownEffect.transform.Rotate(new Vector3(0, 180f, 0), Space.Self);
                pageDownEffect.transform.localScale = new Vector3(125.24f, 101.745f, 1);
            }
            else
            {
                pageDownEffect.Play();
            }

            while (pageDownEffect != null && pageDownEffect.isPlaying)
            {
                yield return null;
            }
        }
        if (isShowPage)
        {
            ShowPage(currPage, isDown);
        }
    }
}
