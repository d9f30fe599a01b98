/*
 * Shows the lineages of the character chosen in PlayerSelector as a scroll list, lets the user
 * upgrade or extract the selected lineage and displays its constellation model and description
 * text. PlayerSelected rebuilds the list and moves a dbase trigger on the "lineage" and
 * "last_lineage_id" fields to the new character, so data changes call UpdateLineage. A click on an
 * item arrives through LineageItem.itemSelected as ItemSelected, which loads the constellation and
 * refreshes the button states and text. selectRid and lineageId hold the current character and
 * lineage and are read by every step, with -1 in lineageId meaning no lineage is selected.
 * UpdateLineage plays effects and redraws the info panel after a one-second delay through the
 * ShowInfo coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;

public class LineageUI : MonoBehaviour {
    public GameObject item;
    public ScrollView sv;
    public GameObject starPos;
    /// <summary>
    /// Constellation component on the model for the selected lineage; replaced by
    /// DownLoadConstellation and destroyed when no lineage is selected.
    /// </summary>
    Constellation con;
    public Transform grid;
    public Texture returnIcon;
    public Texture activeIcon;
    public Texture extractIcon;
    public Texture moneyIcon;
    public Texture iconGem;
    public Texture lineageIcon;
    public UILabel lineageName;
    public ScrollInfoPanel infoPanel;
    GameObject effect;

    /// <summary>
    /// Set in Awake to the latest instance; several methods read selectRid and lineageId through it
    /// rather than through this.
    /// </summary>
    public static LineageUI singleton;

    GameObject activeBtn;
    GameObject extractBtn;
    
    public string selectRid = String.Empty;
    public int lineageId = -1;
    /// <summary>
    /// Guards ActiveBtnClicked: cleared on click so repeat clicks send nothing, and only set again
    /// by SetStatus when an upgrade is affordable.
    /// </summary>
    bool activeBtnEnable = true;

    void Awake() {       
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            singleton = this;
            effect = U3DUtil.FindChild(gameObject, "Animation");
            InitButtons();
            PlayerSelector.singleton.playerSelected += PlayerSelected;
            LineageItem.itemSelected += ItemSelected;
        }));
    }

    /// <summary>
    /// Buttons are added in the order return, active, extract; elsewhere the active button is
    /// addressed as index 1 and the extract button as index 2.
    /// </summary>
    void InitButtons() {
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject obj = GameObjectLoader.InstantiateLayer(prefab, transform);
        infoPanel = obj.GetComponent<ScrollInfoPanel>();
        
        infoPanel.AddButton(returnIcon, delegate(int index) {
            FunctionSelect.singleton.ClosePanel(null);
            PlayerSelector.singleton.Hide();
        });

        activeBtn = infoPanel.AddButton(activeIcon, delegate(int index) {
            // BtnSound is added on the first click only; later clicks find the component already
            // present.
            if (infoPanel.GetButton(index).GetComponent<BtnSound>() == null) {
                infoPanel.GetButton(index).AddComponent<BtnSound>();
            }
            ActiveBtnClicked();
        });
        extractBtn = infoPanel.AddButton(extractIcon, delegate(int index) {
            ExtractLineage();
        });
        infoPanel.AddAttribInfo("lineage_point", lineageIcon);
        infoPanel.AddAttribInfo("gem", iconGem);
    }

    void Start() {
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            // Awake subscribes to selection changes, but a character may already be selected; this
            // catches up when that selection differs from the one shown (selectRid starts empty).
            if (selectRid != PlayerSelector.singleton.selectedRid) {
                PlayerSelected(PlayerSelector.singleton.selectedRid);
            }
        }));
    }

    void OnDestroy() {
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            sv.Clear();
            PlayerSelector.singleton.playerSelected -= PlayerSelected;
            LineageItem.itemSelected -= ItemSelected;
            // The dbase trigger was registered on the selected character under this object's
            // instance id, so it is removed with the same key.
            if (selectRid != String.Empty) {
                Logic.Char ch = Rid.FindObjectByRid(selectRid) as Logic.Char;
                if (ch != null) {
                    ch.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
                }
            }
        }));
    }

    void ActiveBtnClicked() {
        if (activeBtnEnable) {
            activeBtnEnable = false;
            Operation.CmdUpgradeLineage.Go(selectRid, lineageId);
            NewBie.RecordNewbieOp("UpgradeLineage", lineageId.ToString());
        }
    }

    void ExtractLineage() {
        // A result of 0 from GetLineageCanExtract means the lineage cannot be extracted, and the
        // user only sees a message.
        if (LineageM.GetLineageCanExtract(lineageId) == 0) {
            MessageM.ShowMessage(L.LineageUI_1);
            NewBie.RecordNewbieOp("ExtractLineageFail", lineageId.ToString());
            return;
        }

        int cost = ScriptM.Formula<int>("CALC_CHAR_LINEAGE_EXTRA_COST", lineageId);
        int level = LineageM.GetLineageLevel(singleton.selectRid, lineageId);
        // point sums the upgrade cost of each level from START_LEVEL up to, but not including, the
        // current level; at START_LEVEL + 2 with level costs 10 and 20 it gives 30, and at
        // START_LEVEL or below it stays 0.
        int point = 0;
        if (level > LineageM.START_LEVEL) {
            for (int i = LineageM.START_LEVEL; i < level; i++) {
                if (point == 0) {
                    point = LineageM.GetLineageNumCost(lineageId, i);
                } else {
                    point += LineageM.GetLineageNumCost(lineageId, i);
                }
            }
        }

        MenuFactory.ShowBoolDialogAltSound(string.Format(L.LineageUI_2, point),
                                      string.Format(L.LineageUI_3, LineageM.GetLineageName(lineageId),
                                      cost, LineageM.GetLineagePoint()),
                                   delegate(GameObject dialog) {
                                        // Gem and bag checks run only after the user confirms;
                                        // either failure records an ExtractLineageFail op and
                                        // sends no command.
                                        if (ME.user.QueryGem() < cost) {
                                            MenuFactory.ShowRechargeDialog();
                                            NewBie.RecordNewbieOp("ExtractLineageFail", lineageId.ToString());
                                            return;
                                        }

                                        // An empty string from GetFreePos(1) is treated as no free
                                        // bag slot.
                                        if (ME.user.baggage.GetFreePos(1) == String.Empty) {
                                            MessageM.ShowMessage(L.LineageUI_5);
                                            NewBie.RecordNewbieOp("ExtractLineageFail", lineageId.ToString());
                                            return;
                                        }

                                        Operation.CmdCharLineageExtract.Go(selectRid, lineageId);
                                        NewBie.RecordNewbieOp("ExtractLineage", lineageId.ToString());
                                   }, "ef_btn_029");
    }

    void ItemSelected(int id) {
        lineageId = id;
        // -1 means nothing is selected: the active button is disabled and the extract button
        // hidden, leaving the text and model as they were.
        if (id == -1) {
            SetStatus(id);
            ShowExtractBtn(false);
            return;
        }

        int level = LineageM.GetLineageLevel(selectRid, id);
        DownLoadConstellation(id);
        lineageName.text = LineageM.GetLineageName(id);

        if (LineageM.GetLineageCanExtract(lineageId) == 0) {
            ShowExtractBtn(false);
        } else {
            ShowExtractBtn(true);
        }
        
        // Status and info are set from the level read above, before the constellation download
        // completes.
        SetStatus(id);
        SetInfo(id, level);
    }

    void ShowExtractBtn(bool show) {
        if (extractBtn != null) {
            extractBtn.gameObject.SetActive(show);
        }
    }

    public void SetStatus(int id) {
        // With no selection the button state is reset and the hint effect removed.
        if (id == -1) {
            activeBtnEnable = false;
            infoPanel.EnableButton(1, false, false);
            EffectHintTool.Get(activeBtn).DetachEffect();
            return;
        }
        
        int level = LineageM.GetLineageLevel(singleton.selectRid, id);
        // The upgrade button is live only when START_LEVEL <= level < max level and the lineage
        // points cover the cost of the current level; in every other case it is disabled and the
        // hint effect removed.
        if (level < LineageM.START_LEVEL || level >= LineageM.GetLineageMaxLevel(id)) {
            activeBtnEnable = false;
            EffectHintTool.Get(activeBtn).DetachEffect();
            infoPanel.EnableButton(1, false, false);
        } else if (LineageM.GetLineagePoint() >= LineageM.GetLineageNumCost(singleton.lineageId, level)) {
            activeBtnEnable = true;
            // The hint effect is attached at a fixed offset from the active button.
            EffectHintTool.Get(activeBtn).AttachEffect("EffectPrefabs/ef_ui_008_1", activeBtn.transform, 
                                                       new Vector3(-162.5f, 49.5f, 0));
            infoPanel.EnableButton(1, true, false);
        } else {
            activeBtnEnable = false;
            EffectHintTool.Get(activeBtn).DetachEffect();
            infoPanel.EnableButton(1, false, false);
        }
    }

    /// <summary>
    /// Called by the dbase trigger when the character's lineage data changes: every list item
    /// refreshes its own data, then the selected lineage is looked up among the character's lineage
    /// keys.
    /// </summary>
    void UpdateLineage(object para, object[] list) {
        for (int i = 0; i < sv.GetCount(); i++) {
            LineageItem lineage = sv.GetItem(i).GetComponent<LineageItem>();
            if (lineage != null) {
                lineage.UpdateData();
            }
        }

        Logic.LPC.LPCValue lineageV = LineageM.GetLineage(selectRid);
        foreach (int key in lineageV.AsMapping.Keys) {
            if (key == lineageId) {
                // Below the max level the awaken effect and sound play; reaching the max level
                // plays the awaken-light effect and a different sound.
                if (LineageM.GetLineageMaxLevel(lineageId) > 
                    LineageM.GetLineageLevel(selectRid, lineageId)) {
                    if (effect != null) {
                        EffectHintTool.Get(effect).AddEffects("EffectPrefabs/ep_ef_lineage_awaken", effect.transform);
                    }
                    SoundPlay.Play("ef_btn_017", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                } else {
                    if (effect != null) {
                        EffectHintTool.Get(effect).AddEffects("EffectPrefabs/ep_ef_lineage_awakenlight", effect.transform);
                    }
                    SoundPlay.Play("ef_xuetongjuexing", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
                if (con != null) {
                    con.UpdatePoint(LineageM.GetLineageRealLevel(lineageV.AsMapping[key].AsInt), 
                                    LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(key)));
                }

                // Info and button state are redrawn after the effect has played, through
                // ShowInfo's one-second wait.
                Coroutine.DispatchService(ShowInfo(key, lineageV.AsMapping[key].AsInt), gameObject);

                return;
            }
        }
        // Reached when lineageId is not one of the character's lineages (including -1): the panel
        // is left with no upgrade, no extract and no text.
        EffectHintTool.Get(activeBtn).DetachEffect();
        infoPanel.EnableButton(1, false, false);
        ShowExtractBtn(false);
        infoPanel.UpdateText(string.Empty);
    }

    private IEnumerator ShowInfo(int id, int level) {
        yield return new WaitForSeconds(1f);
        // The selection may change during the wait; the stale update is then dropped.
        if (id != lineageId) {
            yield break;
        }
        SetInfo(id, level);
        SetStatus(id);

        // Once the level reaches the max, an extra effect marks the lineage as fully awakened.
        if (LineageM.GetLineageMaxLevel(id) <= level && effect != null) {
            EffectHintTool.Get(effect).AddEffects("EffectPrefabs/ep_ef_lineage_allAwaken", effect.transform);
        }
        yield break;
    }

    void PlayerSelected(string rid) {
        // An empty rid or the already-shown character changes nothing, so repeated selection
        // events do not rebuild the list.
        if (rid == String.Empty || rid == selectRid) {
            return;
        }

        // The trigger moves from the previous character to the new one, so only the shown
        // character's changes call UpdateLineage.
        if (selectRid != String.Empty) {
            Logic.Char ch = Rid.FindObjectByRid(selectRid) as Logic.Char;
            if (ch != null) {
                ch.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        }

        selectRid = rid;
        Logic.Char c = Rid.FindObjectByRid(selectRid) as Logic.Char;
        if (c != null) {
            c.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "lineage", "last_lineage_id" }, new Task(UpdateLineage));
        }

        Logic.LPC.LPCValue lineageV = LineageM.GetLineage(rid);

        sv.Clear();
        int i = 0;
        // Reset so the first item added below becomes the selected one.
        lineageId = -1;
        int activeLineageId = LineageM.GetActiveLineage(selectRid);
        int activeIndex = -1;
        if (lineageV != null && lineageV.IsMapping) {
            List<int> lineageIds = new List<int>();
            foreach (int key in lineageV.AsMapping.Keys) {
                lineageIds.Add(key);
            }
            // Items are ordered by rarity ascending, then by id ascending within the same rarity:
            // ids 7 and 3 with equal rarity come out as 3, 7.
            lineageIds.Sort(delegate(int x, int y) {
                int xRarity = LineageM.GetLineageRarity(x);
                int yRarity = LineageM.GetLineageRarity(y);
                if (xRarity < yRarity) {
                    return -1;
                } else if (xRarity > yRarity) {
                    return 1;
                }
                if (x < y) {
                    return -1;
                } 
                return 1;
            });
            foreach (int id in lineageIds) {
                GameObject obj = GameObjectLoader.InstantiateLayer(item, grid);
                LineageItem lItem = obj.GetComponent<LineageItem>();
                lItem.SetData(id, false);
                obj.name = "Item" + i;
                i++;
                obj.SetActive(true);
                sv.AddItem(obj);
                if (id == activeLineageId) {
                    activeIndex = i;
                }

                // The first lineage in sorted order is marked clicked and becomes lineageId.
                if (lineageId == -1) {
                    lineageId = id;
                    lItem.SetClicked(true);
                }
            }
        }

        int lineageNum = LineageM.GetLineageNum(rid);
        // When the character owns fewer lineages than its slot count and has a learn lineage id
        // above 0, that id takes the next slot, flagged by the true argument to SetData.
        if (i < lineageNum && LineageM.GetLearnLineageId(rid) > 0) {
            i++;
            GameObject obj = GameObjectLoader.InstantiateLayer(item, grid);
            LineageItem lItem = obj.GetComponent<LineageItem>();
            lItem.SetData(LineageM.GetLearnLineageId(rid), true);
            obj.SetActive(true);
            sv.AddItem(obj);
            if (lineageId == -1) {
                lineageId = LineageM.GetLearnLineageId(rid);
                lItem.SetClicked(true);
            }
        }

        // Remaining slots up to GetLineageNum are filled with empty items (id 0): with 2 owned
        // lineages, a learn lineage and 5 slots, the list ends with 2 empty items.
        for (; i < lineageNum; i++) {
            GameObject obj = GameObjectLoader.InstantiateLayer(item, grid);
            LineageItem lItem = obj.GetComponent<LineageItem>();
            lItem.SetData(0, false);
            obj.name = "Item" + i;
            obj.SetActive(true);
            sv.AddItem(obj);
        }

        // No lineage at all: the info panel, model, buttons and name are cleared.
        if (lineageId == -1) {
            infoPanel.Clear();
            if (con != null) {
                U3DUtil.DelayDestroy(con.gameObject);
            }
            infoPanel.EnableButton(1, false, false);
            ShowExtractBtn(false);
            EffectHintTool.Get(activeBtn).DetachEffect();
            lineageName.text = String.Empty;
        }
        
        sv.Redraw();
        if (activeIndex >= 0) {
            sv.ShowItem(activeIndex);
        }
    }

    void DownLoadConstellation(int id) {
        if (con != null) {
            con.gameObject.SetActive(false);
        }

        // The prefab path is built from the lineage's icon number, so lineages sharing an icon
        // share a model.
        string iconName = LineageM.GetLineageIcon(id).ToString();
        ResourceCtr.DownLoad("prefabs/Constellation/Constellation_" + iconName, (ob) => {
            // The download is asynchronous; the result is dropped if this UI was destroyed or
            // another lineage was selected in the meantime, so a slow download cannot replace a
            // newer model.
            if (starPos == null || id != lineageId) {
                return;
            }
            if (con != null) {
                U3DUtil.DelayDestroy(con.gameObject);
            }
            GameObject obj = GameObjectLoader.InstantiateLayer(ob as GameObject, starPos.transform);
            con = obj.AddComponent<Constellation>();
            con.SetPoint(LineageM.GetLineageBackground(id),
                         LineageM.GetLineageRealLevel(selectRid, lineageId),
                         LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(lineageId)));
        }, ResourceCtr.PRIORITY.HIGHT);
    }

    void SetInfo(int id, int level) {
        List<string> text = new List<string>();

        // The learn lineage shows its learn text and max learn times; otherwise a level below
        // START_LEVEL shows the not-yet-awakened text, and any other level shows the real level
        // out of the max, the next cost while below max, and the level description.
        if (id == LineageM.GetLearnLineageId(selectRid)) {
            // The colour tag is passed as a format argument so the localised string decides where
            // the colour applies.
            text.Add(string.Format(L.LineageUI_6, "[ffc75a]", LineageM.GetLineageName(id)));
            text.Add(string.Format("[8e8e8e]" + L.LineageUI_7, LineageM.GetLearnLineageMaxTimes(selectRid)));
            text.AddRange(LineageM.GetLearnLineageDesc(id));
        } else {
            if (level < LineageM.START_LEVEL) {
                text.Add(string.Format(L.LineageUI_8, "[ffc75a]", LineageM.GetLineageName(id)));
                text.Add("[8e8e8e]" + L.LineageUI_9);
            } else {
                text.Add(string.Format(L.LineageUI_10, "[ffc75a]", LineageM.GetLineageName(id)));
                int maxLevel = LineageM.GetLineageMaxLevel(id);
                text.Add(string.Format(L.LineageUI_11, LineageM.GetLineageRealLevel(level), 
                                                        LineageM.GetLineageRealLevel(maxLevel), "[ffc75a]"));
                if (level < maxLevel) {
                    text.Add(string.Format(L.LineageUI_12, LineageM.GetLineageNumCost(id, level), "[ffc75a]"));
                }
                text.AddRange(LineageM.GetLineageDesc(id, LineageM.GetLineageRealLevel(level)));
            }
        }

        // Below the max level the active button shows the lineage-point cost of the current level;
        // at max its cost label is hidden.
        if (LineageM.GetLineageMaxLevel(id) > LineageM.GetLineageLevel(singleton.selectRid, lineageId)) {
            infoPanel.SetButtonCost(1, LineageM.GetLineageNumCost(id, level), singleton.lineageIcon);
        } else {
            U3DUtil.FindChild(activeBtn, "cost").SetActive(false);
        }

        // The extract cost is the same formula result that ExtractLineage checks against the
        // user's gems.
        if (LineageM.GetLineageCanExtract(lineageId) != 0) {
            int cost = ScriptM.Formula<int>("CALC_CHAR_LINEAGE_EXTRA_COST", lineageId);
            infoPanel.SetButtonCost(2, cost, singleton.iconGem);
        } else {
            U3DUtil.FindChild(extractBtn, "cost").SetActive(false);
        }
        infoPanel.UpdateText(text);
    }
}
