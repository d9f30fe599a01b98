/*
 * Runs an exchange screen where the player spends gem to buy money a limited number of times.
 * Awake builds the info panel with return and exchange buttons and registers a bank_times trigger.
 * Start and that trigger both go through ShowStart, which reads the limit and the used count,
 * picks a default selection and calls Recount. Recount prices the selected number of exchanges
 * with script formulas and enables or disables the plus and minus buttons. The exchange button
 * sends the command, and the resulting bank_times change refreshes the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.Operation;

public class Bank : MonoBehaviour
{
    public static Bank instance;

    public UILabel lab_RemainNum;       //剩余兑换次数
    public UILabel lab_ExcNum;          //兑换次数
    public UILabel lab_CostGem;         //需要的金币
    public UILabel lab_GetMoney;        //获得的银币
    public UITexture image;             //boss的头像
    public UILabel bankLab;             //主界面兑换面板的文字label
    public CButton btn_AddExcNum;       //增加兑换次数按钮
    public CButton btn_ReduceExcNum;    //减少兑换次数按钮
    /// <summary>
    /// Created in Awake from the InfoPanel prefab; ShowTextInfo writes its help lines.
    /// </summary>
    ScrollInfoPanel infoPanel;

    #region 缓存资源

    public Texture iconReturn;
    public Texture iconExc;
    public Texture iconMoney;
    public Texture iconGem;
    #endregion
    private int iExcNum_Max;            //兑换次数最大值
    private int iExcNum_Cur;            //已经兑换的次数
    private int iExcNum_Remain;         //可以兑换的次数
    private int iExcNum_Sel;            //选择兑换的次数
    private int iCostGem;               //兑换需要的金币数
    private int iGetMoney;              //兑换的银币数
    /// <summary>
    /// Tick of the last exchange press; zero lets the next press through at once.
    /// </summary>
    private int ti;                     //兑换时间，防止重复点击

    /// <summary>
    /// Selects the boss portrait texture that InitLoad downloads.
    /// </summary>
    public int imageID = -1;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            InitLoad();
            var l_obj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var l_infopanel = GameObjectLoader.InstantiateLayer(l_obj, base.transform);

            infoPanel = l_infopanel.GetComponent<ScrollInfoPanel>();
            infoPanel.AddButton(iconReturn, (index) =>
            {
                Handle_Btn_Return_ClickHandler(null);
            });
            infoPanel.AddButton(iconExc, (index) =>
            {
                Handle_Btn_Exchange_ClickHandler(null);
            });
            var l_objbg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(l_objbg, base.transform);
            infoPanel.AddAttribInfo("money", iconMoney);
            infoPanel.AddAttribInfo("gem", iconGem);
            btn_AddExcNum.ClickHandler += Handle_Btn_AddExcNum_ClickHandler;
            btn_ReduceExcNum.ClickHandler += Handle_Btn_ReduceExcNum_ClickHandler;
            // The bank_times trigger calls UpdateBank, which refreshes the screen after an
            // exchange is recorded.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "bank_times", new string[] { "bank_times" }, new Task(UpdateBank));
            instance = this;
        });
    }

    // 读取模块的外观资源
    void InitLoad()
    {
        ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + imageID, (ob) =>
        {
            // The download finishes later, so the image may already be gone.
            if (image == null)
            {
                return;
            }

            image.mainTexture = ob as Texture;

        }, ResourceCtr.PRIORITY.NORMAL);

        // 地下银行 首次处始化
        if (bankLab != null)
        {
            bankLab.text = L.Bank_7;
        }

    }
    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            btn_AddExcNum.ClickHandler -= Handle_Btn_AddExcNum_ClickHandler;
            btn_ReduceExcNum.ClickHandler -= Handle_Btn_ReduceExcNum_ClickHandler;

            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "bank_times");
        });
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            ShowStart();
            Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject));
        });
    }

    public static void Open()
    {

    }

    void ShowStart()
    {
        // Allowed exchanges are one plus the exchange_money attribute; e.g. exchange_money 2 and
        // bank_times 1 leave 3 - 1 = 2 remaining.
        iExcNum_Max = 1 + ME.user.QueryAttrib("exchange_money");
        iExcNum_Cur = ME.user.QueryAttrib("bank_times");
        iExcNum_Remain = iExcNum_Max - iExcNum_Cur;

        // With none left, the selection is 0 and remaining clamps at 0, so the label never shows a
        // negative count.
        if (iExcNum_Remain > 0)
        {
            iExcNum_Sel = 1;
        }
        else
        {
            iExcNum_Sel = 0;
            iExcNum_Remain = 0;
        }

        if (lab_RemainNum != null)
        {
            lab_RemainNum.text = string.Format(L.Bank_1, "[d9d9d9]", "[ffc75a]", iExcNum_Remain);
        }

        if (lab_ExcNum != null)
        {
            // Recount overwrites this label right after with its own color.
            lab_ExcNum.text = "[ffc75a]" + iExcNum_Sel;
        }

        Recount();

        ShowTextInfo();
    }

    void Handle_Btn_Return_ClickHandler(GameObject sender)
    {
        Destroy(gameObject.transform.parent.gameObject);
        FullScreenUICtr.Close();
    }

    void Handle_Btn_Exchange_ClickHandler(GameObject sender)
    {
        // Ignores presses within 5000 ticks of the previous one; UpdateBank and a failed gem check
        // both reset ti.
        if (GameUtil.Tick - ti < 5000)
        {
            return;
        }

        ti = GameUtil.Tick;

        int l_iHas = ME.user.QueryGem();        //拥有的金币

        if (l_iHas < iCostGem)
        {
            MenuFactory.ShowRechargeDialog();
            // Reset so the player can retry at once after recharging.
            ti=0;
        }
        else
        {
            // 发送银行兑换指令
            CmdBankExchange.Go(iExcNum_Sel);
        }
    }

    void Handle_Btn_AddExcNum_ClickHandler(GameObject sender)
    {
        // The selection stays between 1 and the remaining count; past either end an alert shows
        // instead.
        if (iExcNum_Sel < iExcNum_Remain)
        {
            iExcNum_Sel++;
            Recount();
        }
        else
        {
            App.alart.Show(L.Bank_3);
        }
    }

    void Handle_Btn_ReduceExcNum_ClickHandler(GameObject sender)
    {
        if (iExcNum_Sel > 1)
        {
            iExcNum_Sel--;
            Recount();
        }
        else
        {
            App.alart.Show(L.Bank_4);
        }
    }

    /// <summary>
    /// Trigger callback; its arguments are unused. It clears the press throttle and recomputes
    /// everything from fresh attributes.
    /// </summary>
    public void UpdateBank(object para, object[] list)
    {
        ti = 0;
        ShowStart();
    }

    void Recount()
    {
        // A gray sprite and a disabled collider mark each end of the allowed range; with zero
        // remaining, both buttons are disabled.
        if (iExcNum_Sel > 1)
        {
            btn_ReduceExcNum.GetComponent<UISprite>().spriteName = "翻页2";
            btn_ReduceExcNum.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            btn_ReduceExcNum.GetComponent<UISprite>().spriteName = "翻页2（置灰）";
            btn_ReduceExcNum.GetComponent<BoxCollider>().enabled = false;
        }

        if (iExcNum_Sel < iExcNum_Remain)
        {
            btn_AddExcNum.GetComponent<UISprite>().spriteName = "翻页2";
            btn_AddExcNum.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            btn_AddExcNum.GetComponent<UISprite>().spriteName = "翻页2（置灰）";
            btn_AddExcNum.GetComponent<BoxCollider>().enabled = false;
        }

        iCostGem = 0;
        int l_iNum = 0;
        // Each exchange is priced by its own ordinal: with 2 already done and 3 selected, the
        // formulas are called for 3, 4 and 5 and summed. The money formula also takes the player's
        // level.
        for (int i = 1; i <= iExcNum_Sel; i++)
        {
            l_iNum = iExcNum_Cur + i;
            iCostGem += ScriptM.Formula<int>("CALC_BANK_EXCHANGE_COST", l_iNum);
        }

        iGetMoney = 0;
        for (int i = 1; i <= iExcNum_Sel; i++)
        {
            l_iNum = iExcNum_Cur + i;
            iGetMoney += ScriptM.Formula<int>("CALC_BANK_EXCHANGE_GET", l_iNum, ME.user.QueryAttrib("level"));
        }

        if (lab_CostGem != null)
        {
            lab_CostGem.text = "[ffc75a]" + iCostGem;
        }

        if (lab_GetMoney != null)
        {
            lab_GetMoney.text = "[ffc75a]" + iGetMoney;
        }

        if (lab_ExcNum != null)
        {
            lab_ExcNum.text = "[d9d9d9]" + iExcNum_Sel;
        }
    }

    void ShowTextInfo()
    {
        if (infoPanel != null)
        {
            string color = string.Empty;

            List<string> l_dic = new List<string>();

            color = "[ffc75a]";

            l_dic.Add(string.Format(L.Bank_5, color));
            l_dic.Add(string.Format(L.Bank_6, color));
            if (infoPanel != null)
                infoPanel.UpdateText(l_dic);
        }
    }
}
