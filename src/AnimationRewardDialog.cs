/*
 * Shows a reward result popup that flies up to eleven reward items into place with iTween,
 * animates the player's currency and soul counters, and offers a retry and a confirm button. The
 * static ShowFrame entry either loads the prefab and calls Show, or reuses the live instance
 * through UpdateShow. Both paths end in SetCost and SetItem, which pick the item range from the
 * reward count and schedule per-item OnStartMove and OnComplete callbacks, then a final
 * OnShowDialog that re-enables the buttons. User database trigger fields, keyed by this object's
 * instance ID, keep the counters current until DestroyDialog removes them. RewardDialog.isWait is
 * set while the popup opens and animates, and cleared when the animation ends or the object is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class AnimationRewardDialog : MonoBehaviour
{
    /// <summary>
    /// Callback type run by the retry button; the caller passes it into ShowFrame, so the retry
    /// action itself lives outside this dialog.
    /// </summary>
    public delegate void Again();
    /// <summary>
    /// Set from Awake; ShowFrame uses it to choose between loading a new dialog and refreshing the
    /// current one.
    /// </summary>
    public static AnimationRewardDialog instance;
    /// <summary>
    /// Needs at least eleven entries: Show reads positions 0 to 10 and ResetAnimation resets all
    /// eleven.
    /// </summary>
    public List<AnimationRewardItem> itemList;

    //背景
    public UISprite backGround;
    public UISprite center;
    public UILabel lbCenter;
    public CButton btnAgain;
    public CButton btnConfirm;
    public UILabel lbAgain;
    public UILabel lbConfirm;
    public GameObject cost;
    public UITexture iconMoney;
    public UITexture iconCost;
    public Texture textureGold;
    public Texture textureGem;
    public Texture textureShopGem;
    public UILabel lbMoney;
    public UILabel lbCost;

    public GameObject sp;
    public UILabel lbSp;
    public UILabel lbBsp;
    public UILabel lbGsp;

    public GameObject shopGem;
    public UITexture iconShopGem;
    public UILabel lbShopGem;

    //奖励信息

    LPCValue rewardInfo;
    /// <summary>
    /// Holds one of the static type codes below; SetFrame, SetMoney and the change handlers branch
    /// on it.
    /// </summary>
    int rewardType = 0;
    /// <summary>
    /// Reward type codes passed into ShowFrame; each picks the center sprite, the retry text and
    /// which currency counter animates.
    /// </summary>
    public static int SP = 1;
    public static int BSP = 2;
    public static int ENCHANTMENT_MONEY = 3;
    public static int ENCHANTMENT_GEM = 4;
    public static int LOTTERY = 5;
    string bonusType;                           //强化的类型

    //部件坐标缓存

    List<Vector3> arrItemPos;
    /// <summary>
    /// Index of the first slot in the current animation; subtracting it from a slot index gives the
    /// matching entry in rewardInfo.
    /// </summary>
    int offesetIndex;
    /// <summary>
    /// True after the eleven-item layout shifted slots 5 to 9 sideways, so ResetAnimation knows to
    /// move them back.
    /// </summary>
    bool isResetPos = false;
    /// <summary>
    /// Start delays per slot, made relative to the first animated slot. Slots 0 to 4 start at 0.0,
    /// 0.4 … 1.6 s and slots 5 to 9 at 0.2 … 1.8 s, so the two rows alternate.
    /// </summary>
    List<float> arrDelayTime = new List<float>() { 0.0f, 0.4f, 0.8f, 1.2f, 1.6f, 0.2f, 0.6f, 1.0f, 1.4f, 1.8f };

    //重抽的回调
    public Again againHandler;        //重抽
    /// <summary>
    /// Cost shown beside the retry button; zero hides the cost icon.
    /// </summary>
    int againCost;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            instance = this;

            btnAgain.ClickHandler += OnAgainClick;
            btnConfirm.ClickHandler += OnConfirmClick;

            lbConfirm.text = L.DIALOG_1;

            // A disconnect tears the dialog down through the same cleanup that OnDestroy uses.
            MsgM.eventDisconnect += DestroyDialog;
        });
    }

    void Update()
    {
        Scheduler.Call(() =>
        {
            // Escape acts as confirm even while the animation runs, since it does not check the
            // confirm button's collider.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnConfirmClick(gameObject);
            }
        });
    }

    void OnDestroy()
    {
        // Cleared here too, so a dialog destroyed mid-animation, before OnShowDialog runs, does
        // not leave the wait flag set.
        RewardDialog.isWait = false;
        DestroyDialog();
        MsgM.eventDisconnect -= DestroyDialog;
    }

    //断线时，销毁

    private void DestroyDialog()
    {
        // Keys are the instance ID plus a suffix, matching those registered in Show, so only this
        // dialog's triggers are removed.
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "money");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "gem");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "shop_gem");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "sp");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "bsp");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "gsp");
        Destroy(gameObject);
    }

    //现实界面
    public static void ShowFrame(int type, LPCValue reward, int againCost, Again again)
    {
        // Set before loading, so callers see the wait state during the asynchronous prefab
        // download.
        RewardDialog.isWait = true;
        if (instance == null)
        {
            // The callback calls instance.Show, so it depends on the new object's Awake having
            // assigned instance by the time the callback runs.
            ResourceCtr.DownLoad("prefabs/BlackSmith/AnimationRewardDialog", frame =>
            {
                var l_uiroot = GameObject.Find("Model");
                GameObjectLoader.InstantiateLayer(frame as GameObject, l_uiroot.transform);
                instance.Show(type, reward, againCost, again);

            }, ResourceCtr.PRIORITY.HIGHT);

        }
        else
        {
            // A live dialog keeps its type, triggers and cached positions; only the reward, cost,
            // handler, cost display and item animation are refreshed.
            instance.UpdateShow(reward, againCost, again);
        }
    }
    /// <summary>
    /// Order matters: fields are set before SetFrame and SetMoney read rewardType and rewardInfo,
    /// and slot positions are cached before SetItem moves items away from them.
    /// </summary>
    void Show(int type, LPCValue reward, int cost, Again again)
    {
        rewardType = type;
        rewardInfo = reward;
        againCost = cost;
        againHandler = again;
        // Each trigger reruns one change handler when the named user fields change; the gem
        // trigger watches both bind_gem and gem.
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "money", new string[] { "money" }, new Task((para, list) =>
        {
            MoneyChange();
        }));
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "gem", new string[] { "bind_gem", "gem" }, new Task((para, list) =>
        {
            GemChange();
        }));
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "shop_gem", new string[] { "shop_gem" }, new Task((para, list) =>
        {
            ShopGemChange();
        }));
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "sp", new string[] { "sp" }, new Task((para, list) =>
        {
            SpChange();
        }));
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "bsp", new string[] { "bsp" }, new Task((para, list) =>
        {
            BspChange();
        }));
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID() + "gsp", new string[] { "gsp" }, new Task((para, list) =>
        {
            GspChange();
        }));

        // 由于C#无法直接取得bonus_type
        MsgM.RegisterDoneHook("MSG_NORMAL_BONUS_RESULT", "bonus", (cmd, para) =>
        {
            // Only the first entry of the result array is checked; a missing or non-mapping result
            // leaves bonusType unchanged.
            if (para != null && para.IsMapping
                && para.AsMapping["result"] != null && para.AsMapping["result"].IsArray)
            {
                LPCArray l_laReward = para.AsMapping["result"].AsArray;
                if (l_laReward.Count > 0 && l_laReward[0].IsMapping
                    && l_laReward[0].AsMapping["bonus_type"] != null)
                {//{"result":[{"bonus_type":"enchase"}],"code":130114}
                    bonusType = l_laReward[0].AsMapping["bonus_type"].AsString;
                }
            }
        });

        // Snapshot of each slot's layout position from the prefab; every fly-in targets these
        // spots and OnComplete snaps back to them.
        arrItemPos = new List<Vector3>() 
        {
            itemList[0].transform.localPosition, itemList[1].transform.localPosition, itemList[2].transform.localPosition, itemList[3].transform.localPosition, itemList[4].transform.localPosition,
            itemList[5].transform.localPosition, itemList[6].transform.localPosition, itemList[7].transform.localPosition, itemList[8].transform.localPosition, itemList[9].transform.localPosition,
            itemList[10].transform.localPosition
        };
        SetFrame();
        SetMoney();
        SetCost();
        SetItem();
    }
    void UpdateShow(LPCValue reward,int cost, Again again)
    {
        rewardInfo = reward;
        againCost = cost;
        againHandler = again;
        SetCost();
        SetItem();
    }

    //设置界面文本内容
    void SetFrame()
    {
        shopGem.gameObject.SetActive(false);
        if (rewardType == SP)
        {
            // Three rewards get a different center text than any other count.
            lbCenter.text = rewardInfo.AsArray.Count == 3 ? L.AnimationRewardDialog_2 : L.AnimationRewardDialog_3;
            center.spriteName = "白魂球";
            lbAgain.text = L.AnimationRewardDialog_0;

        }
        else if (rewardType == BSP)
        {
            lbCenter.text = rewardInfo.AsArray.Count == 3 ? L.AnimationRewardDialog_4 : L.AnimationRewardDialog_5;
            center.spriteName = "蓝魂球";
            lbAgain.text = L.AnimationRewardDialog_0;
        }
        else if (rewardType == ENCHANTMENT_MONEY)
        {
            sp.gameObject.SetActive(false);
            // A single reward gets the OpenBox1 sprite and text; any other count gets OpenBox0.
            center.spriteName = rewardInfo.AsArray.Count == 1 ? "OpenBox1" : "OpenBox0";
            lbCenter.text = rewardInfo.AsArray.Count == 1 ? L.AnimationRewardDialog_8 : L.AnimationRewardDialog_9;
            lbAgain.text = L.AnimationRewardDialog_1;
        }
        else if (rewardType == ENCHANTMENT_GEM)
        {
            sp.gameObject.SetActive(false);
            center.spriteName = "钻石宝箱";
            lbAgain.text = L.AnimationRewardDialog_1;
        }
        else if (rewardType == LOTTERY)
        {
            shopGem.gameObject.SetActive(true);
            sp.gameObject.SetActive(false);
            center.spriteName = "宝箱抽奖";
            lbAgain.text = L.AnimationRewardDialog_13;
        }
        // Resizes the sprite to the image just assigned.
        center.MakePixelPerfect();
    }

    //设置金币文本内容
    void SetMoney()
    {
        // The reward type picks the currency shown: gold for SP and ENCHANTMENT_MONEY, and gem for
        // BSP and ENCHANTMENT_GEM. LOTTERY shows gem in the money slot and adds the shop gem
        // counter.
        if ((rewardType == SP || rewardType == ENCHANTMENT_MONEY))
        {
            MoneyChange();
            iconCost.mainTexture = textureGold;
            iconMoney.mainTexture = textureGold;
        }
        else if (rewardType == BSP || rewardType == ENCHANTMENT_GEM)
        {
            GemChange();
            iconCost.mainTexture = textureGem;
            iconMoney.mainTexture = textureGem;
        }
        else if (rewardType == LOTTERY)
        {
            ShopGemChange();
            iconMoney.mainTexture = textureGem;
            iconCost.mainTexture = textureShopGem;
            iconShopGem.mainTexture = textureShopGem;
        }
        // All three soul counters are refreshed for every type, even when the sp group is hidden.
        SpChange();
        GspChange();
        BspChange();
    }

    //设置消耗文本内容
    void SetCost()
    {
        if (againCost == 0)
        {
            iconCost.gameObject.SetActive(false);
            lbCost.text = string.Empty;
        }
        else
        {
            iconCost.gameObject.SetActive(true);
            lbCost.text = againCost.ToString();
        }
        //置灰再来一次按钮
        btnAgain.GetComponent<BoxCollider>().enabled = false;
        // The retry button stays disabled and gray until OnShowDialog; confirm is enabled here and
        // then disabled again by StartAnimation.
        btnConfirm.GetComponent<BoxCollider>().enabled = true;
        GrayCtr.StartGray(btnAgain.gameObject);
    }

    //设置部件
    private void SetItem()
    {
        // The count picks the slots: 1 uses slot 2 only, 3 uses slots 1 to 3, 10 uses 0 to 9, and
        // 11 uses 0 to 9 and then slot 10 through StartElevenAnimation. Other counts start no
        // animation, so OnShowDialog never runs and the retry button stays disabled.
        switch (rewardInfo.AsArray.Count)
        {
            case 1:
                // For one or three rewards the cost and buttons move to a lower row; for ten or
                // eleven they keep their prefab positions.
                cost.transform.localPosition = new Vector3(-110f, -450f, 0);
                btnAgain.transform.localPosition = new Vector3(-110f, -450f, 0f);
                btnConfirm.transform.localPosition = new Vector3(110f, -450f, 0f);
                StartAnimation(2, 2);
                break;
            case 3:
                cost.transform.localPosition = new Vector3(-110f, -450f, 0);
                btnAgain.transform.localPosition = new Vector3(-110f, -450f, 0f);
                btnConfirm.transform.localPosition = new Vector3(110f, -450f, 0f);
                StartAnimation(1, 3);
                break;
            case 10:
            case 11:
                StartAnimation(0, 9);
                break;
        }
    }

    //启动动画
    private void StartAnimation(int beginIndex, int endIndex)
    {
        //置灰确认按钮
        GrayCtr.StartGray(btnConfirm.gameObject);
        btnConfirm.GetComponent<BoxCollider>().enabled = false;

        // Clears every item and undoes the eleven-item shift before new items fly in.
        ResetAnimation();

        offesetIndex = beginIndex;
        for (int i = beginIndex; i <= endIndex; i++)
        {
            GameObject item = itemList[i].gameObject;
            // With three rewards, slots 1, 2 and 3 start at 0, 0.4 and 0.8 s.
            iTween.CallBackLater(item, iTween.Hash("time", arrDelayTime[i] - arrDelayTime[beginIndex],
                "onComplete", "OnStartMove", "onCompleteTarget", gameObject, "onCompleteParams", i));
        }
        // Button timing: one reward waits arrDelayTime[2] = 0.8 s. Three rewards wait 1.2 + 0.6 =
        // 1.8 s and ten wait 1.8 + 0.6 = 2.4 s, covering the last 0.6 s flight. Eleven wait 3.1 s
        // and then start the extra item.
        if (rewardInfo.AsArray.Count == 1)
        {
            iTween.CallBackLater(gameObject, iTween.Hash("time", arrDelayTime[endIndex],
                "onComplete", "OnShowDialog"));
        }
        else if (rewardInfo.AsArray.Count != 11)
        {
            iTween.CallBackLater(gameObject, iTween.Hash("time", arrDelayTime[endIndex] + 0.6f,
                "onComplete", "OnShowDialog"));
        }
        else
        {
            iTween.CallBackLater(gameObject, iTween.Hash("time", 3.1f,
                "onComplete", "StartElevenAnimation"));
        }
    }

    //部件开始动作
    private void OnStartMove(int index)
    {
        AnimationRewardItem item = itemList[index];
        // Each item starts small at a shared point near the center and flies to its cached slot
        // while growing to full size; its alpha fades in over the second half of the 0.6 s flight.
        item.transform.localPosition = new Vector3(0f, 20.0f, 0f);
        item.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        iTween.MoveTo(item.gameObject, iTween.Hash("position", arrItemPos[index], "islocal", true,
                "easeType", iTween.EaseType.easeInExpo, "time", 0.6f, "onComplete", "OnComplete", "onCompleteTarget",
                gameObject, "onCompleteParams", index));
        iTween.ScaleTo(item.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
                "easeType", iTween.EaseType.easeInExpo, "time", 0.6f));
        iTween.ValueTo(item.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f,
          "delay", 0.3f, "onupdate", "OnUpdateAlpha"));
    }

    //十一连抽
    private void StartElevenAnimation()
    {
        // Slot 10 appears in place with an elastic scale instead of flying in, while slots 5 to 7
        // shift 65 left and slots 8 and 9 shift 65 right. Its content is set after 0.4 s and the
        // buttons enable at 1.4 s.
        AnimationRewardItem item = itemList[10];
        item.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        iTween.ScaleTo(item.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
                "easeType", iTween.EaseType.easeOutElastic, "time", 0.8f));
        iTween.ValueTo(item.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f,
        "onupdate", "OnUpdateAlpha"));
        iTween.CallBackLater(item.gameObject, iTween.Hash("time", 0.4f,
                "onComplete", "OnComplete", "onCompleteTarget", gameObject, "onCompleteParams", 10));
        iTween.CallBackLater(gameObject, iTween.Hash("time", 1.4f,
        "onComplete", "OnShowDialog"));
        for (int i = 5; i <= 7; i++)
        {
            iTween.MoveTo(itemList[i].gameObject, iTween.Hash("position", new Vector3(arrItemPos[i].x - 65f, arrItemPos[i].y, arrItemPos[i].z),
                "islocal", true, "easeType", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 0.1f));
        }
        for (int i = 8; i <= 9; i++)
        {
            iTween.MoveTo(itemList[i].gameObject, iTween.Hash("position", new Vector3(arrItemPos[i].x + 65f, arrItemPos[i].y, arrItemPos[i].z),
                "islocal", true, "easeType", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 0.1f));
        }
        // Marks the shift, so the next ResetAnimation restores slots 5 to 9.
        isResetPos = true;
    }

    private void OnComplete(int index)
    {
        AnimationRewardItem item = itemList[index];
        // If the tween stopped short of the cached slot, position and scale are forced to their
        // final values before the content is set.
        if (item.transform.localPosition != arrItemPos[index])
        {
            item.transform.localPosition = arrItemPos[index];
            item.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // The reward entry is the slot index minus offesetIndex: with one reward, slot 2 shows
        // entry 0; with three, slots 1 to 3 show entries 0 to 2.
        item.SetItem(rewardInfo.AsArray[index - offesetIndex], bonusType);
    }

    //重置动画
    private void ResetAnimation()
    {
        for (int i = 0; i <= 10; i++)
        {
            //内部直接初始化
            itemList[i].Reset();
        }
        if (isResetPos)
        {
            for (int i = 5; i <= 9; i++)
            {
                itemList[i].transform.localPosition = arrItemPos[i];
            }
            isResetPos = false;
        }
    }




    private void OnShowDialog()
    {
        // Animation finished: the wait flag clears, and both buttons become clickable and lose the
        // gray effect.
        RewardDialog.isWait = false;
        btnAgain.GetComponent<BoxCollider>().enabled = true;
        btnConfirm.GetComponent<BoxCollider>().enabled = true;
        GrayCtr.StopGray(btnAgain.gameObject);
        GrayCtr.StopGray(btnConfirm.gameObject);

        // The big-prize sound plays only for a known bonus type other than enchase; clearing
        // bonusType stops a later run from reusing a stale value.
        if (!string.IsNullOrEmpty(bonusType))
        {
            if (bonusType != "enchase")
            {
                SoundPlay.Play("ef_big_prize", false, false);
            }
            bonusType = string.Empty;
        }

    }
    void OnAgainClick(GameObject button)
    {
        // Grays the retry button before calling the handler; without a handler, retry behaves as
        // confirm.
        SetCost();
        if (againHandler != null)
        {
            againHandler();
        }
        else
        {
            OnConfirmClick(null);
        }

    }

    void OnConfirmClick(GameObject sender)
    {
        SoundPlay.Play("ef_btn_001", false, false);
        // Closing also reactivates LotteryBox if it exists.
        Destroy(gameObject);
        if (LotteryBox.singleton != null)
        {
            LotteryBox.singleton.gameObject.SetActive(true);
        }
    }

    void MoneyChange()
    {
        if (rewardType == SP || rewardType == ENCHANTMENT_MONEY)
        {
            // Tweens the label from the number it currently shows to the user's money over 1 s, so
            // the label text has to parse as an integer; the complete callback then writes the
            // exact final value.
            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbMoney.text), "to", ME.user.QueryAttrib("money"),
                    "time", 1f, "onupdate", "OnUpdateMoney", "onComplete", "OnUpdateMoneyComplete"));
        }

    }
    void OnUpdateMoney(int value)
    {

        lbMoney.text = value.ToString();
    }
    void OnUpdateMoneyComplete()
    {
        lbMoney.text = ME.user.QueryAttrib("money").ToString();
    }

    void GemChange()
    {
        if (rewardType == BSP || rewardType == ENCHANTMENT_GEM)
        {
            // Gem shares the lbMoney label with money; the reward type decides which one the label
            // shows.
            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbMoney.text), "to", ME.user.QueryAttrib("gem"),
                    "time", 1f, "onupdate", "OnUpdateGem", "onComplete", "OnUpdateGemComplete"));
        }
    }

    void ShopGemChange()
    {
        if (rewardType == LOTTERY)
        {
            // For LOTTERY the money label animates toward the gem attribute and the shop gem label
            // toward shop_gem.
            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbMoney.text), "to", ME.user.QueryAttrib("gem"),
                    "time", 1f, "onupdate", "OnUpdateGem", "onComplete", "OnUpdateGemComplete"));

            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbShopGem.text), "to", ME.user.QueryAttrib("shop_gem"),
                "time", 1f, "onupdate", "OnUpdateShopGem", "onComplete", "OnUpdateShopGemComplete"));
        }
    }

    void OnUpdateGem(int value)
    {

        lbMoney.text = value.ToString();
    }
    void OnUpdateGemComplete()
    {
        lbMoney.text = ME.user.QueryAttrib("gem").ToString();
    }
    void OnUpdateShopGem(int value)
    {
        lbShopGem.text = value.ToString();
    }
    void OnUpdateShopGemComplete()
    {
        lbShopGem.text = ME.user.QueryAttrib("shop_gem").ToString();
    }
    void SpChange()
    {
        // OnUpdateSp prefixes an 8-character color tag such as [d9d9d9], which is stripped here so
        // the digits parse. Text of 8 characters or fewer, such as an initial plain number, is
        // parsed as it is.
        string lbText = lbSp.text.Length > 8 ? lbSp.text.Substring(8) : lbSp.text;
        iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbText), "to", ME.user.QueryAttrib("sp"),
                "time", 1f, "onupdate", "OnUpdateSp"));
    }
    void OnUpdateSp(int value)
    {
        lbSp.text = "[d9d9d9]" + value;
    }
    void BspChange()
    {
        string lbText = lbBsp.text.Length > 8 ? lbBsp.text.Substring(8) : lbBsp.text;
        iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbText), "to", ME.user.QueryAttrib("bsp"),
                "time", 1f, "onupdate", "OnUpdateBsp"));
    }
    void OnUpdateBsp(int value)
    {
        lbBsp.text = "[46bfb8]" + value;
    }
    void GspChange()
    {
        string lbText = lbGsp.text.Length > 8 ? lbGsp.text.Substring(8) : lbGsp.text;
        iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToInt32(lbText), "to", ME.user.QueryAttrib("gsp"),
                "time", 1f, "onupdate", "OnUpdateGsp"));
    }
    void OnUpdateGsp(int value)
    {
        lbGsp.text = "[ffc75a]" + value;
    }

}
