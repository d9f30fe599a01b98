/*
 * Runs a skill-book draw screen with two draw buttons (money and gem), a row of book slots, and an
 * info panel with return, take and refine buttons. Awake builds the panel, wires the buttons and
 * registers three data triggers whose fixed keys OnDestroy removes. A book_store change refreshes
 * every slot, and a draw cost change refreshes the cost labels and resets the draw throttle. Each
 * slot gets a SkillBookLotteryItem that reports selection back through ShowSkillBookInfo, which
 * enables take and refine only for a slot holding a book. Take, take-all, refine and draw each
 * check locally, then send a command.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.Operation;

public class SkillBookLottery : MonoBehaviour {
    public UILabel skillPoint;
    public GameObject button0, button1, getAllBook;
    public List<GameObject> books;
    public Texture returnBtn, getBtn, refineBtn;
    public Texture moneyIcon, gemIcon;
    /// <summary>
    /// Tick of the last draw request; LotteryBook drops new draws within 5*1000 ticks of it, and a
    /// cost change resets it to 0.
    /// </summary>
    private int ti;

    /// <summary>
    /// Static handle the slot items use to reach the books list and ShowSkillBookInfo.
    /// </summary>
    public static SkillBookLottery singleton;

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    void Awake()
    {
        // Setup is deferred through the scheduler, so singleton and infoPanel are unset until it
        // runs.
        Scheduler.Call(() =>
                            {
                                singleton = this;
                                var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
                                var infoPanelGo = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
                                infoPanel = infoPanelGo.GetComponent<ScrollInfoPanel>();

                                infoPanel.AddAttribInfo("money", moneyIcon);
                                infoPanel.AddAttribInfo("gem", gemIcon);

                                infoPanel.AddButton(returnBtn,
                                    (index) =>
                                    {
                                        // The return button goes back to the pet skill panel when
                                        // that flag is set, otherwise to the world map.
                                        if (PetSkillPanel.fromSkillPanelGoTo)
                                        {
                                            PetSkillPanel.ShowSkillPanel();
                                        }
                                        else
                                        {
                                            WorldMapControl.Show();
                                        }
                                    });

                                infoPanel.AddButton(getBtn,
                                    (index) =>
                                    {
                                        GetBook();
                                    });
                                infoPanel.AddButton(refineBtn,
                                    (index) =>
                                    {
                                        RefineBook();
                                    });

                                // Take and refine stay disabled until ShowSkillBookInfo shows a
                                // slot with a book.
                                infoPanel.EnableButton(1, false, false);
                                infoPanel.EnableButton(2, false, false);

                                skillPoint.text = ME.user.QueryAttrib("skill_learn_point").ToString();
                                // Fixed trigger keys, matched one for one by OnDestroy.
                                ME.user.dbase.RegisterTriggerField("SkillBookLotteryskill_learn_point", new[] { "skill_learn_point" }, new Task((para, list) =>
                                {
                                    skillPoint.text = ME.user.QueryAttrib("skill_learn_point").ToString();
                                }));

                                ME.user.dbase.RegisterTriggerField("SkillBookLotterybook_store", new[] { "book_store" }, new Task((para, list) =>
                                {
                                    UpdateBooks();
                                }));

                                ME.user.dbase.RegisterTriggerField("SkillBookLotterycost", new[] { "book_gamble_gem", "book_gamble_normal" }, new Task((para, list) =>
                                {
                                    ShowBtnCost();
                                    // Resetting ti lets the next draw through at once instead of
                                    // waiting out the throttle.
                                    ti = 0;
                                }));

                                getAllBook.GetComponentInChildren<CButton>().ClickHandler +=
                                    (GameObject sender) =>
                                    {
                                        GetAllBook();
                                    };

                                //lottery 0
                                button0.GetComponentInChildren<CButton>().ClickHandler +=
                                    (GameObject sender) =>
                                    {
                                        // Draw mode 0 pays with money, mode 1 with gem.
                                        LotteryBook(0);
                                    };

                                //lottery 1 使用魔石购买
                                button1.GetComponentInChildren<CButton>().ClickHandler +=
                                    (GameObject sender) =>
                                    {
                                        LotteryBook(1);
                                    };

                                ShowBtnCost();

                                ShowInfo();

                                // Slots are set up after the panel exists, because each slot's
                                // selection writes to infoPanel.
                                InitBookItem();

                                // The help dialog is anchored to the skill book UI when one
                                // exists.
                                if (SkillBookUI.instance != null)
                                {
                                    Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(),
                                         SkillBookUI.instance.gameObject));
                                }
                                else
                                {
                                    Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString()));
                                }
                            });
    }

    void InitBookItem()
    {
        for (int i = 0; i < books.Count; i++)
        {
            var book = books[i];
            // Each slot gets its item component at runtime and learns its zero-based position.
            var ss = book.AddComponent<SkillBookLotteryItem>();
            ss.SetData(i);
        }
    }

    void ShowInfo()
    {
        List<string> desc = new List<string>();
        desc.Add(string.Format(L.SkillBookLottery_1, SkillShopM.GetSkillBookMoneyCost()));
        desc.Add(string.Format(L.SkillBookLottery_2, SkillShopM.GetSkillBookGemCost()));
        infoPanel.UpdateText(desc);
    }

    /// <summary>
    /// 刷新按钮上的花费
    /// </summary>
    void ShowBtnCost()
    {
        // A money cost of 0 shows a text label and hides the coin icon; any other cost shows the
        // number with the icon. The gem label always shows the number.
        var n = SkillShopM.GetSkillBookMoneyCost();
        var moneyTexture = U3DUtil.FindChild(button0, "Texture");
        if (n == 0)
        {
            button0.GetComponentInChildren<UILabel>().text = L.SkillBookLottery_3;
            if (moneyTexture != null)
            {
                moneyTexture.gameObject.SetActive(false);
            }
        }
        else
        {
            button0.GetComponentInChildren<UILabel>().text = n.ToString();
            if (moneyTexture != null)
            {
                moneyTexture.gameObject.SetActive(true);
            }
        }
        button1.GetComponentInChildren<UILabel>().text = SkillShopM.GetSkillBookGemCost().ToString();
    }

    void UpdateBooks()
    {
        for (int i = 0; i < books.Count; i++)
        {
           var book = books[i];
           var item = book.GetComponent<SkillBookLotteryItem>();
           // Each slot rereads its book; a slot that gains a book selects itself.
           item.UpdateData();
        }
        ShowBtnCost();
    }

    void OnDestroy()
    {
        Scheduler.Call(() =>
                   {
                       if (ME.isInGame)
                       {
                           ME.user.dbase.RemoveTriggerField("SkillBookLotteryskill_learn_point");
                           ME.user.dbase.RemoveTriggerField("SkillBookLotterybook_store");
                           ME.user.dbase.RemoveTriggerField("SkillBookLotterycost");
                       }
                   });
    }

    void GetBook()
    {
        // Nothing happens without a selected slot.
        if (SkillBookLotteryItem.selectedItem == null)
        {
            return;
        }
        // An empty id means the user's container has no free book slot, so the take is refused
        // with an alert.
        var id = ContainerM.GetFreePos(ME.user, objectType.book);
        if (string.IsNullOrEmpty(id))
        {
            App.alart.Show(L.SkillBookLottery_4);
            return;
        }
        var index = SkillBookLotteryItem.selectedItem.index;
        // Slots are sent one-based, e.g. slot 0 goes as 1, which keeps them apart from the 0 that
        // GetAllBook sends.
        CmdSkillBookPickup.Go(index + 1);
    }

    void RefineBook()
    {
        if (SkillBookLotteryItem.selectedItem == null)
        {
            return;
        }
        var index = SkillBookLotteryItem.selectedItem.index;
        // Refine needs no free space, only a selected slot.
        CmdSkillBookDecompose.Go(index + 1);
    }

    void GetAllBook()
    {
        int freeSpaceCount = ContainerM.GetFreePosCount(ME.user, objectType.book); //现有空闲空间
        int availableSkillBookCount = 0; //可领取的技能书数量
        // Counts slots holding a book, meaning a nonzero skillID.
        foreach (var skillBookGo in singleton.books)
        {
            if (skillBookGo != null)
            {
                var singleSkillBook = skillBookGo.GetComponent<SkillBookLotteryItem>();
                if (singleSkillBook != null && singleSkillBook.skillID != 0)
                {
                    availableSkillBookCount++;
                }
            }
        }

        // Checks run in order: nothing to take, no free space, then too little space; e.g. 3 books
        // with 2 free slots gives the third alert and sends nothing.
        if (availableSkillBookCount == 0) //若可领取的技能书数量为0
        {
            App.alart.Show(L.SkillBookLottery_5);
            return;
        }

        if (freeSpaceCount == 0) //若没有空闲空间
        {
            App.alart.Show(L.SkillBookLottery_6);
            return;
        }

        if (freeSpaceCount < availableSkillBookCount) //若空闲空间不足
        {
            App.alart.Show(L.SkillBookLottery_7);
            return;
        }

        // 0 asks for every slot at once.
        CmdSkillBookPickup.Go(0);
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    void LotteryBook(int gem)
    {
        // Mode 0 short of money opens the money exchange dialog; mode 1 short of gem opens
        // recharge.
        if (gem == 0 && ME.user.QueryAttrib("money") < SkillShopM.GetSkillBookMoneyCost())
        {
            MenuFactory.ShowMoneyExcDialog(L.SkillBookLottery_8, null,null);
            return;
        }

        if (gem == 1 && ME.user.QueryGem() < SkillShopM.GetSkillBookGemCost())
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }

        // Example: with ti 10000 and Tick 12000 the gap is 2000, below 5000, so the draw is
        // dropped; ti is set only when a draw is actually sent.
        if (GameUtil.Tick - ti < 5*1000)
        {
            return;
        }
        ti = GameUtil.Tick;

        CmdSkillBookGamble.Go(gem);
        SoundPlay.Play("ef_btn_031", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    public void ShowSkillBookInfo(int index)
    {
        // An empty slot (ID 0) disables take and refine and restores the cost text; a filled slot
        // enables both and shows a description built from the book's skill id and level.
        var skillID = SkillShopM.GetSkillBookID(index);
        if (skillID == 0)
        {
            infoPanel.EnableButton(1, false, false);
            infoPanel.EnableButton(2, false, false);
            ShowInfo();
        }
        else
        {
            infoPanel.EnableButton(1, true, false);
            infoPanel.EnableButton(2, true, false);
            int propkey = 54507;
            var bookInfo = new Dbase();
            bookInfo.Set("skill_id", SkillShopM.GetSkillBookID(index));
            bookInfo.Set("skill_level", SkillShopM.GetSkillBookLevel(index));
            infoPanel.UpdateText(PropertyDescM.GetSkillBookDesc(propkey, bookInfo, false, false));
        }
    }
}
