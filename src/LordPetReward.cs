/*
 * Runs a staged activity whose progress comes from ActivityM.curLordPetStatus and
 * ActivityM.GetLordPetStep. The go-to button sends the player to the next target for the current
 * status: an instance panel, the charge screen or the baggage view for one entry of
 * BaggageM.bulkathosEquipID. At status S11 that button is grayed and disabled, and the reward
 * button becomes the only action. Start defers setup, then a trigger on task_pet and charge_vip
 * refreshes reward button, hint, completed items and description whenever those fields change.
 */
using UnityEngine;
using System;
using Logic;

/// <summary>
/// 坐骑副本活动
/// </summary>
public class LordPetReward : ActivityPanel
{
    public CButton btnGoTo;
    public UILabel labGoTo;
    public UILabel labTitle;
    public UILabel labPrompt1;
    public UILabel labPrompt2;
    public UILabel labPrompt3;

    void Start()
    {
        Scheduler.Call(delegate()
        {
            InitImage();
            InitReward();
            ShowDesc();
            UpdateItems();

            if (btnGoTo != null)
            {
                // At S11 the button is grayed and its collider disabled, and no click handler is
                // attached in that case.
                if (ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11)
                {
                    if (labGoTo != null)
                    {
                        labGoTo.text = "[8e8e8e]" + L.LordPetReward_2;
                    }
                    GrayCtr.StartGray(btnGoTo.gameObject);
                    if (btnGoTo.GetComponent<BoxCollider>() != null)
                    {
                        btnGoTo.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else
                {
                    btnGoTo.ClickHandler += GoToEvent;
                }
            }

            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[] { "task_pet","charge_vip" },
                new Task(delegate(object para, object[] list)
                {
                    UpdateRewardBtn();
                    UpdateHint();
                    UpdateItems();
                    ShowDesc();
                })
            );

        });
    }

    void OnDestroy()
    {
        // Trigger removal is deferred through Scheduler.Call, like the registration in Start.
        Scheduler.Call(delegate()
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        });
    }

    void GoToEvent(GameObject sender)
    {
        // S3, S5, S7 and S9 open the baggage for bulkathosEquipID entries 0 to 3 in order; S4, S6
        // and S8 choose between two instances depending on whether entry 1, 2 or 3 is already
        // owned. Statuses without a case, including S11, do nothing.
        switch (ActivityM.curLordPetStatus)
        {
            case ActivityM.LordPetStatus.S1:

                OpenInstancePanel(ActivityM.instanceCns["4-7"]);

                break;
            case ActivityM.LordPetStatus.S2:
                VipUI.Charge();
                break;
            case ActivityM.LordPetStatus.S3:
                
                OpenBaggageUI(Logic.BaggageM.bulkathosEquipID[0]);

                break;
            case ActivityM.LordPetStatus.S4:

                if (!Logic.EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[1]))
                {
                    OpenInstancePanel(ActivityM.instanceCns["4-7"]);
                }
                else
                {
                    OpenInstancePanel(ActivityM.instanceCns["5-1"]);
                }

                break;
            case ActivityM.LordPetStatus.S5:

                OpenBaggageUI(Logic.BaggageM.bulkathosEquipID[1]);

                break;
            case ActivityM.LordPetStatus.S6:

                if (!Logic.EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[2]))
                {
                    OpenInstancePanel(ActivityM.instanceCns["5-1"]);
                }
                else
                {
                    OpenInstancePanel(ActivityM.instanceCns["5-3"]);
                }

                break;
            case ActivityM.LordPetStatus.S7:

                OpenBaggageUI(Logic.BaggageM.bulkathosEquipID[2]);

                break;
            case ActivityM.LordPetStatus.S8:

                if (!Logic.EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[3]))
                {
                    OpenInstancePanel(ActivityM.instanceCns["5-3"]);
                }
                else
                {
                    OpenInstancePanel(ActivityM.instanceCns["5-5"]);
                }

                break;
            case ActivityM.LordPetStatus.S9:

                OpenBaggageUI(Logic.BaggageM.bulkathosEquipID[3]);

                break;
            case ActivityM.LordPetStatus.S10:

                OpenInstancePanel(ActivityM.instanceCns["5-7"]);

                break;
            default:
                break;
        }
    }

    void OpenInstancePanel(string instanceCn)
    {
        // If the player is already in that instance, the full-screen UI is closed instead of
        // opening a panel.
        if (InstanceM.IsInInstance(instanceCn))
        {
            FullScreenUICtr.Close();
            return;
        }

        string instanceName = InstanceM.GetInstanceNameEn(instanceCn);
        if (string.IsNullOrEmpty(instanceName))
        {
            return;
        }

        // The English name must split on '_' into at least two parts: the first is the chapter and
        // the second, converted to an int, is the instance passed to InstancePanel2, so a name
        // like A_5 opens chapter A at instance 5.
        string[] tmp = instanceName.Split('_');
        if (tmp.Length <= 1)
        {
            return;
        }

        string chapter = tmp[0];

        // A locked instance falls back to the chapter of the user's mainline_cp entry, opened
        // without a specific instance.
        if (!InstanceM.IsInstanceEnable(instanceCn))
        {
            chapter = InstanceM.GetChapterByInstanceName(ME.user.Query("mainline_cp").AsString);

            InstancePanel2.Show(chapter, InstanceM.InstanceType.NORMAL);
        }
        else
        {
            InstancePanel2.Show(chapter, InstanceM.InstanceType.NORMAL, Convert.ToInt32(tmp[1]));
        }

        // The world map, when present, is told which chapter was entered.
        if (WorldMapControl.singleton != null)
        {
            WorldMapControl.singleton.enterMapName = chapter;
        }
    }

    void OpenBaggageUI(int equipID)
    {
        FullScreenUICtr.Open("prefabs/Baggage/Baggage",
            delegate(GameObject prefab)
            {
                // The callback does nothing unless both FunctionSelect and PlayerSelector
                // singletons exist; it then shows them and passes equipID to the attached
                // BaggageUI.
                if (FunctionSelect.singleton != null && PlayerSelector.singleton != null)
                {
                    FunctionSelect.singleton.gameObject.SetActive(true);
                    PlayerSelector.singleton.Show();

                    GameObject prefab1 = FullScreenHardPoint.Attack(prefab);
                    if (prefab1 != null)
                    {
                        prefab1.GetComponent<BaggageUI>().ShowForBulkath(equipID);
                    }
                }
            });
    }

    void ShowDesc()
    {
        if (labTitle != null)
        {
            labTitle.text = L.LordPetReward_1;
        }
        if (labGoTo != null)
        {
            labGoTo.text = "[ffc75a]" + L.LordPetReward_2;
        }

        Logic.LPC.LPCValue desc = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_LORD_PET_ACTIVITY_DESC");

        // Each prompt label changes only when the formula mapping has that key, so a missing key
        // keeps the previous text; prompt3 uses a different color tag.
        if (desc != null && desc.IsMapping)
        {
            if (desc.AsMapping["prompt1"] != null)
            {
                labPrompt1.text = "[ffc75a]" + desc.AsMapping["prompt1"].AsString;
            }
            if (desc.AsMapping["prompt2"] != null)
            {
                labPrompt2.text = "[ffc75a]" + desc.AsMapping["prompt2"].AsString;
            }
            if (desc.AsMapping["prompt3"] != null)
            {
                labPrompt3.text = "[df624d]" + desc.AsMapping["prompt3"].AsString;
            }
        }
    }

    protected override void UpdateRewardBtn()
    {
        // Enabled only at status S11 and only while the panel is active in the hierarchy.
        if (gameObject.activeInHierarchy && ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11)
        {
            EnableRewardBtn(true);
        }
        else
        {
            EnableRewardBtn(false);
        }
    }

    public override void UpdateHint()
    {
        if (ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11)
        {
            UpdateMenuHint(1);
        }
        else
        {
            UpdateMenuHint(0);
        }
    }

    protected override Logic.LPC.LPCValue GetRewardData()
    {
        return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_LORD_PET_REWARD");
    }

    protected override void GetReward()
    {
        // Outside S11 a message is shown and no newbie operation is recorded.
        if (ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11)
        {
            Logic.Operation.CmdGetTaskPetBonus.Go("bulkathos", 4);
        }
        else
        {
            MessageM.ShowMessage(L.LordPetReward_3);
            return;
        }
        NewBie.RecordNewbieOp("GetLordPetReward", "LordPetReward");
    }

    void UpdateItems()
    {
        if (items != null && items.Count > 0)
        {
            int step = ActivityM.GetLordPetStep();
            // Maps the step to the last completed item index: step 1 gives 0, 2 gives 1, 3 gives
            // 2, 4 or more gives 3, or 4 once the 5-7 instance is finished; below 1 it stays -1
            // and nothing is marked.
            int maxStep = -1;
            if (step >= 4 && ActivityM.IsLordPetInsFinish("5-7"))
            {
                maxStep = 4;
            }
            else if (step >= 4)
            {
                maxStep = 3;
            }
            else if (step >= 3)
            {
                maxStep = 2;
            }
            else if (step >= 2)
            {
                maxStep = 1;
            }
            else if (step >= 1)
            {
                maxStep = 0;
            }
            // Completion marks are skipped entirely when maxStep is not a valid index.
            if (maxStep >= 0 && maxStep < items.Count)
            {
                for (int i = 0; i <= maxStep; i++)
                {
                    items[i].SetCompleted(true);
                }
            }

            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            // The item after the last completed one is selected, falling back to the first item
            // when none follows; for example step 3 gives maxStep 2, completes items 0 to 2 and
            // selects items[3].
            if (maxStep + 1 < items.Count)
            {
                ItemSelected(items[maxStep + 1]);
            }
            else
            {
                ItemSelected(items[0]);
            }
        }
    }

    public override void Init()
    {
        // The menu hint shows while the step is from 0 to 4.
        if (ActivityM.GetLordPetStep() >= 0 && ActivityM.GetLordPetStep() < 5)
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }
    }
}
