/*
 * Runs a lottery purchase dialog with single and tenfold draws. Start, deferred through Scheduler,
 * records the static singleton, wires the cancel, one and ten buttons, fills labels and prices
 * from LotteryBoxM, and subscribes the countdown to its timeChange event, which OnDestroy removes.
 * Each purchase path runs IsCanJoin before sending CmdLottery. The button clicks then hide the
 * dialog, while BuyLottery serves callers that pass their own dialog.
 */
using UnityEngine;

public class LotteryBox : MonoBehaviour {

    public UILabel title;
    public UILabel content;
    public UILabel time;

    public static LotteryBox singleton;

    void Start()
    {
		Scheduler.Call(delegate () {
			singleton = this;
			SetBtn();
			SetLab();
			UpdateTime();
			Logic.LotteryBoxM.timeChange += UpdateTime;
        });
    }

    void OnDestroy()
    {
        Logic.LotteryBoxM.timeChange -= UpdateTime;
    }

    void SetLab()
    {
		title.text = L.LotteryBox_5;
        content.text = L.LotteryBox_1;
        U3DUtil.FindChildDeep(gameObject, "OneBtn/Label").GetComponent<UILabel>().text = L.LotteryBox_6;
        U3DUtil.FindChildDeep(gameObject, "TenBtn/Label").GetComponent<UILabel>().text = L.LotteryBox_7;
        U3DUtil.FindChildDeep(gameObject, "Price(one)/Label").GetComponent<UILabel>().text = Logic.LotteryBoxM.onePrice.ToString();
        U3DUtil.FindChildDeep(gameObject, "Price(ten)/Label").GetComponent<UILabel>().text = Logic.LotteryBoxM.tenPrice.ToString();
    }

    void UpdateTime()
    {
        if (Logic.LotteryBoxM.startTime <= 0 || Logic.LotteryBoxM.startTime <= 0)
        {
            return;
        }
        // Days and hours are floored by integer division and then incremented: 90000 s gives
        // 90000/3600/24 = 1 and shows 2 days, 7200 s shows 3 hours, and 125 s shows 02:05.
        int totalSecond = Logic.LotteryBoxM.endTime - Logic.Communicate.ServerTime;
        if (totalSecond / 3600 / 24 >= 1)
        {
            time.text = string.Format(L.LotteryBox_8, totalSecond / 3600 / 24 + 1);
        }
        else if (totalSecond / 3600 >= 1)
        {
            time.text = string.Format(L.LotteryBox_9, totalSecond / 3600 + 1);
        }
        else if (totalSecond > 0)
        {
            time.text = string.Format(L.LotteryBox_2, (totalSecond / 60).ToString("D2"), (totalSecond % 60).ToString("D2"));
        }
        else
        {
            time.text = L.LotteryBox_10;
        }
    }

    void SetBtn()
    {      
        // Each button gets its light and click effect components before its click handler is
        // attached.
        GameObject prefab = U3DUtil.FindChildDeep(gameObject, "Canel");
        prefab.AddComponent<CButtonLightEffect>();
        prefab.AddComponent<ButtonClickEffect>();
        CButton button = prefab.GetComponent<CButton>();
        button.ClickHandler += CanelClick;

        GameObject prefabOne = U3DUtil.FindChildDeep(gameObject, "OneBtn");
        prefabOne.AddComponent<CButtonLightEffect>();
        prefabOne.AddComponent<ButtonClickEffect>();
        CButton buttonOne = prefabOne.GetComponent<CButton>();
        buttonOne.ClickHandler += OneClick;

        GameObject prefabTen = U3DUtil.FindChildDeep(gameObject, "TenBtn");
        prefabTen.AddComponent<CButtonLightEffect>();
        prefabTen.AddComponent<ButtonClickEffect>();
        CButton buttonTen = prefabTen.GetComponent<CButton>();
        buttonTen.ClickHandler += TenClick;
    }

    void CanelClick (GameObject button)
    {
        SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        DestroyGameObject();
    }

    void DestroyGameObject()
    {
        // Destroys the object held in singleton, which is the most recently started dialog and not
        // necessarily this one.
        DestroyImmediate(singleton.gameObject);
    }

    void OneClick(GameObject button)
    {
        if (!IsCanJoin("one"))
        {
            return;
        }
        Logic.Operation.CmdLottery.Go("one");
        singleton.gameObject.SetActive(false);
    }

    void TenClick (GameObject button)
    {
        if (!IsCanJoin("ten"))
        {
            return;
        }
        Logic.Operation.CmdLottery.Go("ten");
        singleton.gameObject.SetActive(false);
    }

    bool IsCanJoin(string type)
    {
        // An expired lottery shows the ended message and closes the dialog at once.
        if (Logic.LotteryBoxM.remainTime <= 0)
        {
            App.alart.Show(L.LotteryBox_10);
            DestroyGameObject();
            return false;
        }

        // Free container positions are counted once and compared per type: a single draw needs 1
        // and ten draws need 10.
        int pos = Logic.ContainerM.GetFreePosCount(Logic.ME.user, 1);

        switch (type)
        {
            case "one":
                if (pos < 1)
                {
                    App.alart.Show(L.LotteryBox_3);
                    return false;
                }
                if (Logic.GameUtil.CheckPetFull())
                {
                    return false;
                }
                // Gems and shop gems are pooled, and a shortfall opens the recharge dialog instead
                // of an alert.
                if (Logic.ME.user.QueryGem() + Logic.ME.user.Query<int>("shop_gem") < Logic.LotteryBoxM.onePrice)
                {
                    MenuFactory.ShowRechargeDialog();
                    return false;
                }
                break;
            case "ten":
                if (pos < 10)
                {
                    App.alart.Show(L.LotteryBox_4);
                    return false;
                }
                // Page 2 must keep at least two free slots: with a page size of 50 the check fails
                // once 49 items are carried.
                int bagSize = Logic.ME.user.baggage.GetPageSize(2) - 1;
                if (Logic.ME.user.baggage.GetPageCarry(2).Count >= bagSize)
                {
                    App.alart.Show(L.LotteryBox_11);
                    return false;
                }
                if (Logic.ME.user.QueryGem() + Logic.ME.user.Query<int>("shop_gem") < Logic.LotteryBoxM.tenPrice)
                {
                    MenuFactory.ShowRechargeDialog();
                    return false;
                }
                break;
        }
        // A type other than one or ten passes every check after the expiry test.
        return true;
    }

    public void BuyLottery(string type, GameObject dialog)
    {
        SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        // On failure the caller's dialog is destroyed. On success it is left open and this dialog
        // is not hidden, unlike on the button paths.
        if (!IsCanJoin(type))
        {
            if (dialog != null)
            {
                DestroyImmediate(dialog);
            }
            return;
		}

		switch (type) {
		case "one":
			Logic.Operation.CmdLottery.Go ("one");
			break;
		case "ten":
			Logic.Operation.CmdLottery.Go ("ten");
			break;
		}
    }
}
