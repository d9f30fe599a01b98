/*
 * Runs a marquee-style raffle over a ring of slots. Show fills the slots from the gamble list's
 * bonus_info array and fans them out from the selected-item slot. Loop steps a highlight around
 * the ring until a target count is reached, then copies the landed prize into seletedItem.
 * totalCount is the step count the highlight must reach, and currentCount carries over between
 * runs, so the landing index is (totalCount − 1) mod 10. After a landing come the description,
 * effects and the optional OnLoopFinishEventHandler, and clicking any slot shows its description
 * in textDesc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class LoopCirle : MonoBehaviour
{
    public delegate void OnLoopFinishHandler();

    #region 成员变量
    
    /// <summary>
    /// Positions in one lap; children must hold at least this many slots because _Loop indexes them
    /// by count mod pointCount.
    /// </summary>
    private const int pointCount = 10;

    public List<InstanceRaffleSlot> children = new List<InstanceRaffleSlot>();
    /// <summary>
    /// 选中状态下的格子
    /// </summary>
    public InstanceRaffleSlot seletedItem;
    private List<Vector3> arrItemPos = new List<Vector3>();

    private LPCArray gambleList;

    public UIScrollTextList textDesc;

    #endregion

    #region 公共接口函数

    public OnLoopFinishHandler OnLoopFinishEventHandler;

    public int totalCount;
    private int currentCount ;
    private int showIndex;
    #endregion

    // Use this for initialization
    void Start()
    {
        Scheduler.Call(
            () =>
            {
                Show();
            });
    }

    /// <summary>
    /// 强制展示
    /// </summary>
    public void Show()
    {
        // Slots are filled only when the gamble list has entries, and the bonus_info array is
        // indexed in step with children, so it needs at least as many entries. The reset of
        // currentCount and the entrance animation run either way.
        if (Logic.InstanceM.GetGambleList().AsMapping.Count != 0)
        {
            gambleList = InstanceM.GetGambleList().AsMapping["bonus_info"].AsArray;
            int i = 0;
            UIEventListener listener = null;
            foreach (InstanceRaffleSlot slot in children)
            {
                slot.mask.gameObject.SetActive(false);
                listener = UIEventListener.Get(slot.gameObject);
                listener.onClick += OnClickEventHandler;
                if (null != gambleList[i])
                {
                    slot.TheSlotStatus = InstanceRaffleSlot.SlotStatus.Normal;
                    slot.SetIcon(gambleList[i]);
                }
                i++;
            }
            listener = UIEventListener.Get(seletedItem.gameObject);
            listener.onClick += OnClickEventHandler;
        }

        currentCount = 0;
        seletedItem.TheSlotStatus = InstanceRaffleSlot.SlotStatus.Unknow;

        StartAnimation();
    }

    /// <summary>
    /// 展示
    /// </summary>
    void StartAnimation()
    {
        // Each slot's laid-out position is saved before the slot is moved onto seletedItem's
        // position, so OnStartMove can send it back; at first only the first slot is visible.
        for (int i = 0; i < children.Count; i++)
        {
            InstanceRaffleSlot instItem = children[i];
            arrItemPos.Add(instItem.transform.localPosition);
            instItem.gameObject.SetActive(i == 0 ? true : false);
            instItem.transform.localPosition = seletedItem.transform.localPosition;

            iTween.Stop(instItem.gameObject);
        }

        iTween.Stop(gameObject);
        iTween.CallBackLater(gameObject, iTween.Hash("time", 0.1f, "onComplete", "OnStartMove", "onCompleteTarget", gameObject, "onCompleteParams", 0));
    }


    /// <summary>
    /// 展示一个，等待上一个落下后再展示下一个
    /// </summary>
    /// <param name="index"></param>
    void OnStartMove(int index)
    {
        // Moves slot index back to its saved spot. Unless it is the last slot, it also shows the
        // next one and schedules this method for it 0.02 s later; with 10 slots, the last one
        // starts roughly 0.1 + 9 × 0.02 = 0.28 s after StartAnimation, frame timing aside.
        InstanceRaffleSlot theSlot = children[index];

        iTween.MoveTo(theSlot.gameObject, iTween.Hash(
            "position", arrItemPos[index],
            "islocal", true,
            "easeType", iTween.EaseType.easeOutExpo,
            "time", 0.8f
            ));

        if (index + 1 != children.Count)
        {
            //显示下一个
            children[index + 1].gameObject.SetActive(true);

            iTween.CallBackLater(gameObject,
                iTween.Hash(
                "time", 0.02f, "onComplete", "OnStartMove", "onCompleteTarget", gameObject,
                "onCompleteParams", index + 1));
        }
    }

    public int TotalCount
    {
        get
        {
            return totalCount;
        }
        set
        {
            totalCount = value;
        }
    }

    /// <summary>
    /// Does nothing while totalCount is zero; otherwise all highlights are turned off and _Loop
    /// runs as a coroutine on this object.
    /// </summary>
    public void Loop()
    {
        if (0 == totalCount)
            return;

        foreach (InstanceRaffleSlot slot in children)
        {
            //把光先灭了
            slot.mask.gameObject.SetActive(false);
        }

        Coroutine.DispatchService(_Loop(), gameObject, null, string.Empty);
    }

    private System.Collections.IEnumerator _Loop()
    {
        try
        {
            // currentCount is folded back into one lap, and totalCount is raised by a lap when
            // fewer than 10 steps remain, so every run makes at least a full circle. Example: a
            // previous run ended at 13, so currentCount becomes 3; with totalCount 7, 3 + 10 > 7
            // raises it to 17, and the loop takes 14 steps and stops on index 16 mod 10 = 6.
            currentCount = currentCount % pointCount;

            if (currentCount + pointCount > totalCount)
            {
                totalCount += pointCount;
            }


            //先把图标显示到已完成位置
            int currentIndex = 0;
            int lastIndex = -1;
            // The loop ends only when currentCount equals totalCount exactly. Since currentCount
            // is at most 9 here, any non-negative totalCount is reached after the adjustment
            // above.
            while (currentCount != totalCount)
            {
                yield return new WaitForMSeconds(35f);

                // 计算当前该选中的结果
                currentIndex = currentCount % pointCount;
                //前一个点亮的熄灭
                if (lastIndex != -1)
                    children[lastIndex].mask.gameObject.SetActive(false);

                // 当前结果点亮
                //跑马灯 高亮
                children[currentIndex].mask.gameObject.SetActive(true);
                SoundPlay.Play("ef_btn_030", false, false, SoundPlay.SoundPlayMode.IMMEDIATELY);

                lastIndex = currentIndex;

                currentCount++;
            }
            //最终停在true的那个框了
            children[currentIndex].OnSelectedSlot();


            // The landed slot's value is copied to seletedItem before any waiting, so its icon
            // shows even while an equipment rid is pending.
            seletedItem.SetIcon(children[currentIndex].v);



            //如果是装备类型，需要等待副本服务器返回rid
            if (null != children[currentIndex].v.AsMapping["is_equipment"])
            {
                // For equipment prizes this waits frame by frame until the raffle UI has a
                // non-empty curRid; that rid is then copied to seletedItem in every case.
                while (null == InstanceRaffleUI.instance.curRid || string.Empty == InstanceRaffleUI.instance.curRid)
                {
                    yield return null;
                }
            }
            seletedItem.rid = InstanceRaffleUI.instance.curRid;

            InstanceRaffleSlot.lastSlot = seletedItem;

            //文字描述
            textDesc.UpdateText(seletedItem.GetDesc());

            //图标特效
            EffectHintTool effect = EffectHintTool.Get(seletedItem.gameObject);
            
            // Any effect already attached to seletedItem is hidden before the new one is added.
            if (null != effect.effectOb)
            {
                effect.effectOb.SetActive(false);
            }

            effect.AttachEffect("EffectPrefabs/ef_ui_022b", seletedItem.gameObject.transform, new Vector3(0, 0, -50), seletedItem.gameObject.transform.localScale);

            //绘制光特效与放大
            DrawGemOrGoldItem(children[currentIndex].v);

            if (null != OnLoopFinishEventHandler)
                OnLoopFinishEventHandler();

            SoundPlay.Play("ef_btn_026", false, false);
        }
        finally
        {
        }
    }

    private void DrawGemOrGoldItem(LPCValue bonus)
    {
        if (null == bonus || !bonus.IsMapping) return;

        // Only mappings with a color, an attrib or an equip_chip_id key can get the big-prize
        // treatment.
        if (null == bonus.AsMapping["color"] && null == bonus.AsMapping["attrib"] && !bonus.AsMapping.ContainsKey("equip_chip_id"))
            return;

        bool is_draw = false;
        // A color key takes precedence: such a prize is highlighted only when its color string is
        // "#3", even if its attrib is a gem. Without a color, gem and bind_gem attribs and
        // equipment chips qualify.
        if (null != bonus.AsMapping["color"])
        {
            int color = bonus.AsMapping["color"].AsInt;
            string colorString = ColorLPC.GetColorString(color);
            if ("#3" == colorString)
            {
                is_draw = true;
            }
        }
        else
        {
            if (null != bonus.AsMapping["attrib"] && ("gem" == bonus.AsMapping["attrib"].AsString || "bind_gem" == bonus.AsMapping["attrib"].AsString))
            {
                is_draw = true;
            }
            else if (bonus.AsMapping.ContainsKey("equip_chip_id"))
            {
                is_draw = true;
            }
        }

        if (is_draw && null != seletedItem)
        {
            SoundPlay.Play("ef_big_prize", false, true);

            if (null != seletedItem)
            {
                Coroutine.DispatchService(_SetIconBigger(seletedItem.gameObject), gameObject, null, string.Empty);
            }
        }
    }

    /// <summary>
    /// Grows the icon by 5 units per second on every axis while startV falls from 1 at 2 per
    /// second, so for about 0.5 s and a gain near 2.5. The scale is then set back to 1, and a
    /// second effect is attached 65 units above.
    /// </summary>
    private System.Collections.IEnumerator _SetIconBigger(GameObject seletedItem)
    {
        float colorSpeed = 2f;
        float scaleSpeed = 5f;
        float startV = 1;

        while (startV > 0)
        {
            startV -= Time.deltaTime * colorSpeed;
            seletedItem.transform.localScale = new Vector3(seletedItem.transform.localScale.x + Time.deltaTime * scaleSpeed, seletedItem.transform.localScale.y + Time.deltaTime * scaleSpeed, seletedItem.transform.localScale.z + Time.deltaTime * scaleSpeed);
            yield return null;
        }

        seletedItem.transform.localScale = new Vector3(1, 1, 1);

        EffectHintTool.Get(seletedItem.gameObject).AttachEffect("EffectPrefabs/ef_ui_040b", seletedItem.gameObject.transform, new Vector3(0, 65, -50));
    }

    /// <summary>
    /// Builds a sibling object named effect that carries a copy of the icon's texture, taken from a
    /// UITexture or else a UISprite, placed at the icon's x and y with z −10. If the icon has
    /// neither component, the new object has no widget.
    /// </summary>
    private GameObject CloneIcon(GameObject icon)
    {
        GameObject go = new GameObject("effect");
        go.transform.parent = icon.transform.parent;
        if (null != icon.GetComponent<UITexture>())
        {
            UITexture cloneIcon = go.AddComponent<UITexture>();
            cloneIcon.mainTexture = icon.GetComponent<UITexture>().mainTexture;
            cloneIcon.MakePixelPerfect();
        }
        else if(null != icon.GetComponent<UISprite>())
        {
            UISprite cloneIcon = go.AddComponent<UISprite>();
            cloneIcon.mainTexture = icon.GetComponent<UISprite>().mainTexture;
            cloneIcon.MakePixelPerfect();
        }
       
        go.transform.localPosition = new Vector3(icon.transform.localPosition.x, icon.transform.localPosition.y, -10);

        return go;
    }
    private void OnClickEventHandler(GameObject go)
    {
        InstanceRaffleSlot instSlot = go.GetComponent<InstanceRaffleSlot>();

        // Slots with no component, no value or Empty status clear the description instead of
        // keeping the previous one.
        if (null == instSlot || null == instSlot.v || instSlot.TheSlotStatus == InstanceRaffleSlot.SlotStatus.Empty)
        {
            textDesc.UpdateText(string.Empty);
            return;
        }

        textDesc.UpdateText(instSlot.GetDesc());
    }

    /// <summary>
    /// Fills the slots only when gambleList has not been loaded yet. Unlike Show, it leaves slot
    /// status unchanged and does not check whether the gamble list has entries.
    /// </summary>
    public void ResetGambleList()
    {
        if (null != gambleList) return;
        gambleList = InstanceM.GetGambleList().AsMapping["bonus_info"].AsArray;
        int i = 0;
        UIEventListener listener = null;
        foreach (InstanceRaffleSlot slot in children)
        {
            slot.mask.gameObject.SetActive(false);
            listener = UIEventListener.Get(slot.gameObject);
            listener.onClick += OnClickEventHandler;
            if (null != gambleList[i]) slot.SetIcon(gambleList[i]);
            i++;
        }
        listener = UIEventListener.Get(seletedItem.gameObject);
        listener.onClick += OnClickEventHandler;
    }
}
