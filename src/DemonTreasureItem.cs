/*
 * Shows the treasure entry that pairs with each layer page. It unlocks once every round of the
 * layer is complete. SetProgress shows the rounds completed against the round count and adds a
 * hint while the treasure chapter is unfinished. Selecting it clears the layer slots, rebuilds the
 * info panel with a treasure button, and OnFight enters the treasure instance whose step is found
 * by matching this layer's name in the treasure config.
 */
using System;
using UnityEngine;

public class DemonTreasureItem : MonoBehaviour
{
    public UISprite background;
    public UISprite selectedIcon;
    public UITexture icon;
    public UILabel treasureName;
    public UILabel progress;
    public UISprite blackMask;
    public UISprite whiteMask;
    public int step;
    /// <summary>
    /// Layer name passed to Init; it is used to look up the treasure step and the finished-chapter
    /// state.
    /// </summary>
    private string instanceName;
    private GameObject bonusBtn;
    private GameObject enterBtn;
    public bool isDoing = false;
    public bool _select = false;  // 当前是否选中

    private void Awake()
    {
        Scheduler.Call(delegate()
                             {
                                 treasureName.text = "[df624d]" + L.DemonTreasureItem_1;

                                 // 为层添加动作
                                 background.GetComponent<CButton>().ClickHandler += OnClick;
                             });
    }

    /// <summary>
    /// Shows completed rounds against the round count, for example "2/3". The hint is added when
    /// all rounds are done and the chapter is not yet in the finished list. Without panel data it
    /// falls back to "0/3".
    /// </summary>
    public void SetProgress()
    {
        if (progress != null && DemonCity.instance.data != null)
        {
            progress.text = string.Format("{0}/{1}", DemonCity.instance.GetTreatureCount(), DemonCity.instance.data.rounds.Count);
            if (DemonCity.instance.GetTreatureCount() >= DemonCity.instance.data.rounds.Count && !Logic.InstanceM.finishedTreatureChapterNames.Contains(Logic.DemonCityM.GetStepByCn(instanceName)))
                EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1",
                                                icon.transform.parent,
                                                icon.transform.localPosition);
            else
                EffectHintTool.Get(gameObject).DetachEffect();
        }
        else
        {
            progress.text = "0/3";
            EffectHintTool.Get(gameObject).DetachEffect();
        }
    }

    private void OnClick(GameObject sender)
    {
        // Refused with a message until every round of the layer is complete.
        if (DemonCity.instance.GetTreatureCount() < DemonCity.instance.data.rounds.Count)
        {
            MessageM.ShowMessage(string.Format(L.DemonTreasureItem_2, DemonCity.instance.data.CnName));
            return;
        }

        // Setting -1 deselects all layer slots while leaving this entry alone, and then this entry
        // is selected.
        DemonCity.instance.Selected = -1;
        Select = true;
        SetInfo();
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate()
                             {
                                 
                             });
    }

    // 进副本前调用
    public void Init(string instance, int index)
    {
        instanceName = instance;

        // 加载图标
        ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_31015",
                             delegate(UnityEngine.Object ob)
                             {
                                 if (icon != null)
                                     icon.mainTexture = ob as Texture;
                             });

        // 重置选中状态
        selectedIcon.gameObject.SetActive(false);

        // Init only clears the selection, so the title and buttons stay untouched until a click.
        Select = false;
        SetProgress();
    }

    // 供外界设置当前项的选中状态
    public bool Select
    {
        get { return _select; }
        set
        {
            _select = value;

            if (!value)
            {
                selectedIcon.gameObject.SetActive(false);
                whiteMask.gameObject.SetActive(false);
                blackMask.gameObject.SetActive(true);

                return;
            }
            
            selectedIcon.gameObject.SetActive(true);
            blackMask.gameObject.SetActive(false);
            whiteMask.gameObject.SetActive(true);
            int remindTimes = Logic.DemonCityM.GetRemindTimes();
            if (Logic.DemonCityM.AllFinished)
                remindTimes = 0;
            // The title clue starts with DemonCity.instance.instanceName, which DemonCity.Init
            // assigns only after it has initialised this entry.
            DemonCity.instance.title.ChangeClue(string.Format("{0}{1}", DemonCity.instance.instanceName, string.Format(L.DemonTreasureItem_4, remindTimes)));

            // 显示挑战按钮和奖励
            DemonCity.instance.AddCloseButton();

            // 添加副本挑战按钮
            enterBtn = DemonCity.instance.info.AddButton(DemonCity.instance.btTreasure,
                                                         (index) =>
                                                             {
                                                                 OnFight();
                                                                 BtnEffectHint btnEffH = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
                                                                 if (btnEffH.isPlaying)
                                                                     btnEffH.Stop();
                                                             });
            
            BtnEffectHint btnEffHint = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
            if (btnEffHint.isPlaying)
                btnEffHint.Stop();
            Transform icon = enterBtn.transform.FindChild("icon");
            // The treasure button effect plays only at exactly 3 completed rounds while the
            // chapter is unfinished.
            if (DemonCity.instance.GetTreatureCount() == 3 && !Logic.InstanceM.finishedTreatureChapterNames.Contains(Logic.DemonCityM.GetStepByCn(DemonCity.instance.instanceName)))
            {
                BtnEffectHint btnEffect = BtnEffectHint.Get(icon.gameObject);
                if (!btnEffect.isPlaying)
                    btnEffect.Play();
            }
        }
    }

    private void OnFight()
    {
        WorldMapControl.LeaveThenEnter(delegate
                                           {
                                               int step = 0;
                                               if (GameConfig_treasure_instance.instance != null)
                                               {
                                                   // Scans every treasure config entry, and the last
                                                   // entry whose name matches gives the step. Without a
                                                   // match the step stays 0.
                                                   foreach (var treasure in GameConfig_treasure_instance.instance.Values)
                                                   {
                                                       if (treasure.Query<string>("treasure_name") == instanceName)
                                                       {
                                                           step = treasure.Query<int>("step");
                                                       }
                                                   }
                                               }
                                               // Sets the user's "treasure_devil" value to 1 before
                                               // the treasure instance is entered.
                                               Logic.ME.user.Set("treasure_devil", Logic.LPC.LPCValueFactory.Create(1));
                                               Logic.Operation.CmdEnterTaskInstance.Go("treasure", step);
                                           });
    }

    private void SetInfo()
    {
        DemonCity.instance.info.scrollText.maxWidth = 760;
        // The colour code is passed into the localised format string rather than added in front.
        string info = string.Format(L.DemonTreasureItem_5, "[ffc75a]");
        DemonCity.instance.info.UpdateText(info);
    }
}
