/*
 * Runs the baggage screen for whichever character is selected in PlayerSelector. It hosts the
 * equip, bag and totem sub-containers, an info panel of currency rows and buttons, and a 3D model
 * of that character. Setting the static player property moves the carry-change subscription to the
 * new character, then redraws equipment and the model. Carry-change events re-select the changed
 * slot. The region below handles the ancestor-beast suit. It checks whether each piece may be
 * used, finds and selects it, and plays a tinted effect before sending the server command.
 */
using UnityEngine;
using System.Collections;
using Logic;
using System.Collections.Generic;
using SNet;

public class BaggageUI : MonoBehaviour {
    /// <summary>
    /// Rid of the character being shown. It is static so the setter can run before an instance
    /// exists; the value is then stored without subscribing or redrawing.
    /// </summary>
    static private string _currPlayer = string.Empty;

    public BaggageEquipContainer bec;
    public BaggageContainerUI bc;
    public BaggageTotemContainer btc;
    public Transform modleRoot;

    public ScrollInfoPanel info;
    public GameObject objIcons;

    public UILabel moneyLabel;
    public UILabel totemChipLabel;

    public Texture btBack;
    public Texture btUse;
    public Texture btUpgrade;
    public Texture btReward;
    public Texture btDisboard;
    public Texture btSell;
    public Texture btGodEquip;
    public Texture btEquip;
    public Texture btBookdown;
    public Texture btBookup0;
    public Texture btBookup1;
    public Texture btRefine;
    public Texture btRemould;
    public Texture btSynthetic;

    public Texture iconMoney;       //金钱
    public Texture iconTotem;       //图腾
    public Texture iconGem;         //绿宝石
    public Texture iconLineage;     //血统点数
    public Texture iconDevilMetal;  //恶魔金属

    public static BaggageUI instance;

    /// <summary>
    /// Equal values return early, so setting the current rid again never re-subscribes or redraws.
    /// </summary>
    public static string player {
        get { return _currPlayer; }
        set
        {
            if (_currPlayer == value)
            {
                return;
            }
            if (instance != null)
            {
                (Logic.Rid.FindObjectByRid(value) as Logic.Container).baggage.eventCarryChange += instance.OnCarryChange;
                if (!string.IsNullOrEmpty(_currPlayer))
                {
                    (Logic.Rid.FindObjectByRid(_currPlayer) as Logic.Container).baggage.eventCarryChange -= instance.OnCarryChange;
                }
                _currPlayer = value;
                instance.Redraw();
            }
            _currPlayer = value;
        }
    }
    
	void Awake () 
    {
        Scheduler.Call(delegate
        {
            instance = this;
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
           
            GameObject obj = GameObjectLoader.InstantiateLayer(prefab, transform);
            info = obj.GetComponent<ScrollInfoPanel>();

            GameObject prefab2 = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(prefab2, transform.FindChild("Panel"));

            ShowMoney();
            HideBtnIcons();

            // Unity's overloaded != makes this false after the component is destroyed, so a late
            // selection callback does not drive a dead panel.
            PlayerSelector.singleton.playerSelected = delegate(string rid) {
                if (this != null) {
                    BaggageUI.player = rid;
                }
            };
            
            // Keyed by this object's instance id. The model is only reloaded when the lord-pet
            // step reads 2 or 4 after the field changes.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "task_pet" }, new Task((object para, object[] list) => {
                if (ActivityM.GetLordPetStep() == 2 || ActivityM.GetLordPetStep() == 4) {
                    ShowModle();
                }
            }));
        });
	}

    /// <summary>
    /// Only while NewBie.Step is 120 and button 2 exists: shows a hint effect on that button when a
    /// bag item with a rid is selected and NewBie.HadEquip() is false, otherwise removes it.
    /// </summary>
    void Update( ) {
        // 如果在第一步，且技能按钮存在。
        if (NewBie.Step == 120 && info.isExsitButton(2)) {
            GameObject BtnUse = info.GetButton(2);
            if (BtnUse != null) {
                if (bc.selected != null && !string.IsNullOrEmpty(BaggageUI.instance.bc.selected.rid) && !NewBie.HadEquip()) {
                    EffectHintTool.Get(BtnUse).AttachEffect("EffectPrefabs/ef_ui_008_1", BtnUse.transform, new Vector3(-162.5f, 49.5f, 0));
                }
                else {
                    EffectHintTool.Get(BtnUse).DetachEffect();
                }

            }
        }
    }

    /// <summary>
    /// Each Show* variant clears the info panel's attribute rows and adds two rows, so only one
    /// pair is visible at a time.
    /// </summary>
    public void ShowMoney()
    {
        info.ClearAttrib();
        info.AddAttribInfo("money", iconMoney);
        info.AddAttribInfo("totem_chip", iconTotem);
    }

    public void ShowGem()
    {
        info.ClearAttrib();
        info.AddAttribInfo("gem", iconGem);
        info.AddAttribInfo("lineage_point", iconLineage);
    }

    public void ShowDevilMetal() {
        info.ClearAttrib();
        info.AddAttribInfo("gem", iconGem);
        info.AddAttribInfo("devil_metal", iconDevilMetal);
    }

    /// <summary>
    /// Deferred like Awake. The unsubscribe only happens if the stored rid still resolves.
    /// </summary>
    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            if (!string.IsNullOrEmpty(_currPlayer) && Logic.Rid.FindObjectByRid(_currPlayer) != null)
            {
                (Logic.Rid.FindObjectByRid(_currPlayer) as Logic.Container).baggage.eventCarryChange -= OnCarryChange;
            }
           
            bec.RemoveTrigger();
            // Clearing the static rid lets the next panel's setter subscribe and redraw even when
            // the same character is selected again.
            _currPlayer = string.Empty;
        });
    }
	
	/// <summary>
	/// Deferred so that it runs after the deferred Awake has set instance; otherwise the setter
	/// would only store the rid.
	/// </summary>
	void Start () 
    {
        Scheduler.Call(delegate
        {
            player = PlayerSelector.singleton.selectedRid;
        });
	}

    void Redraw()
    {
        bec.Redraw();
        ShowModle();
    }

    /// <summary>
    /// Equipment positions redraw the whole panel and model before selecting the slot. If several
    /// equipment positions change at once, this happens once per position.
    /// </summary>
    void OnCarryChange(string[] poses)
    {
        foreach (string pos in poses)
        {
            if (ContainerConfig.IS_EQUIP_POS(pos))
            {
                Redraw();
                bec.SetSelEquipItem(pos);
            }
            else if (ContainerConfig.IS_ITEM_POS(pos))
            {
                bc.SetSelEquipItem(pos);
            }
        }
    }

    /// <summary>
    /// Loads asynchronously; the callback checks modleRoot because the panel may be gone by then.
    /// </summary>
    void ShowModle()
    {
        Property ob = Logic.Rid.FindObjectByRid(player);
        if (ob == null)
        {
            return;
        }

        string path = ModelM.GetModelByClassID(ob.GetClassID());
        PhoneTool.LoadModel(path, delegate(UnityEngine.Object prefab)
        {
            if (modleRoot == null)
            {
                return;
            }

            // Old models are removed before the new one is added, so only the latest load stays
            // under the root.
            foreach (Transform child in modleRoot)
            {
                Destroy(child.gameObject);
            }

            GameObject model = GameObjectLoader.InstantiateLayer(prefab as GameObject, modleRoot);
            ModelM.SetupDefaultEquip(model, ModelM.GetModelInfo(ob.GetClassID(), ModelM.GetModelID(ob.GetRid())));

            // Only page 0 of the carry list is put on the model, each item by its class_id.
            Dictionary<string, Property> posList = (ob as Container).baggage.GetPageCarry(0);
            foreach (Property item in posList.Values)
            {
                EquipModelM.Equip(item.Query("class_id").AsInt, model);
            }

            model.transform.localEulerAngles = new Vector3(0, -20, 0);

            // Other characters play their appear sequence; the user's own character goes straight
            // to its idle clip.
            if (ob.rid != ME.user.rid) {
                PlayAppearAction(model, ob.GetClassID());
            }
            else {
                model.GetComponent<AnimationPlay>().Play(ModelM.GetIdleNameByID(ModelM.GetModelID(ME.user.GetClassID())), 0.0f, 1.0f);
            }
        });
    }

    /// <summary>
    /// Does nothing for models without an Animation component.
    /// </summary>
    public void PlayAppearAction(GameObject model, int classId) {
        if (model.GetComponent<Animation>() != null) {
            var list = PetRecruitM.GetPetAnimNameListByClassId(classId);
            // The coroutine is started even for an empty list; it then only plays idle. The direct
            // idle call below covers that case immediately.
            Coroutine.DispatchService(PlayAnimations(model, list), gameObject);
            if (list == null || list.Count == 0) {
                int modelId = ModelM.GetModelID(player);
                AnimationClip ac = model.GetComponent<Animation>().GetClip(ModelM.GetIdleNameByID(modelId));
                if (model != null && ac != null) {
                    model.GetComponent<AnimationPlay>().Play(ModelM.GetIdleNameByID(modelId), 0.0f, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Plays each listed clip that exists, in order, polling every frame until it stops, and skips
    /// missing clips. It then plays the idle clip for the current player's model id.
    /// </summary>
    private IEnumerator PlayAnimations(GameObject model, List<string> animList) {
        Animation anim = model.GetComponent<Animation>();
        if (animList != null && animList.Count > 0) {
            foreach (var animName in animList) {
                if (anim == null || anim.GetClip(animName) == null) {
                    continue;
                }

                model.GetComponent<AnimationPlay>().Play(animName, 0.0f, 1.0f);
                while (anim != null && anim.IsPlaying(animName)) {
                    yield return null;
                }
            }
        }

        // 循环待机动作
        string idleName = ModelM.GetIdleNameByID(ModelM.GetModelID(player));
        if (anim != null && anim.GetClip(idleName) != null) {
            model.GetComponent<AnimationPlay>().Play(idleName, 0.0f, 1.0f);
            yield return null;
        }
    }

    /// <summary>
    /// Clears every button and leaves only Back, which closes the function panel and hides the
    /// player selector.
    /// </summary>
    public void HideBtnIcons()
    {
        if (info != null)
        {
            info.ClearButton();
            info.AddButton(btBack, delegate(int index) {
                FunctionSelect.singleton.ClosePanel(null);
                PlayerSelector.singleton.Hide();
            });
        }
    }

    #region 祖先兽套装按钮设置

    // 显示【穿上】按钮
    public bool ShowBulkathUserBtn(int classID, string equipRid) {
        // Adds a Use button and returns true only for a suit piece whose lord-pet step has not
        // been reached yet. For example, with piece [2] the step must be at least 3; at step 2 the
        // button is added.
        if (!BaggageM.bulkathosEquipID.Contains(classID)) {
            return false;
        }// 判断是否为祖先兽套装

        bool isUse = false;

        int step = ActivityM.GetLordPetStep();
        if (classID == BaggageM.bulkathosEquipID[0] && step >= 1 || 
                classID == BaggageM.bulkathosEquipID[1] && step >= 2 || 
                classID == BaggageM.bulkathosEquipID[2] && step >= 3 || 
                classID == BaggageM.bulkathosEquipID[3] && step >= 4) {
            isUse = true;
        } // 已穿套装

        if (!isUse) {
            instance.info.AddButton(btUse, delegate(int index) {
                UseBulkathEquip(classID, equipRid);
            });

            return true;
        }

        return false;
    }

    // 使用左前、左后、右后装备
    public void UseBulkathEquip(int classID, string itemRid) {
        // Checks the preconditions for the piece, plays a colour-tinted effect for pieces [1]–[3]
        // and then sends CmdUseTaskPetItem for the selected character.
        if (!BaggageM.bulkathosEquipID.Contains(classID)) {
            return;
        }// 判断是否为祖先兽套装

        // 防作弊
        if (BaggageM.bulkathosParts != null && BaggageM.bulkathosParts.Count > 0) {
            
            // index is the matching key's position in bulkathosParts enumeration order, and the
            // checks depend on it. Position 0 needs the "4-7" instance, a VIP cost above 0 and a
            // free slot on page 2. Positions 1–3 need a suit-class character and the "5-1", "5-3"
            // or "5-5" instance.
            int index = 0;
            foreach (int equipID in BaggageM.bulkathosParts.Keys) {
                if (classID == equipID) {
                    if (index == 0) {
                        if (!ActivityM.IsLordPetInsFinish("4-7") || VipM.GetUserVipCost() <= 0) {
                            MessageM.ShowMessage(L.BaggageContainerUI_39);
                            return;
                        }

                        if (ME.user.baggage.GetFreePos(2) == string.Empty) {
                            MessageM.ShowMessage(L.BaggageContainerUI_40);
                            return;
                        }
                    }
                    else if (index == 1) {
                        if (!OnlyToBulkathos()) {
                            return;
                        }

                        if (!ActivityM.IsLordPetInsFinish("5-1")) {
                            MessageM.ShowMessage(L.BaggageContainerUI_41);
                            return;
                        }
                    }
                    else if (index == 2) {
                        if (!OnlyToBulkathos()) {
                            return;
                        }

                        if (!ActivityM.IsLordPetInsFinish("5-3")) {
                            MessageM.ShowMessage(L.BaggageContainerUI_42);
                            return;
                        }
                    }
                    else if (index == 3) {
                        if (!OnlyToBulkathos()) {
                            return;
                        }

                        if (!ActivityM.IsLordPetInsFinish("5-5")) {
                            MessageM.ShowMessage(L.BaggageContainerUI_43);
                            return;
                        }
                    }

                    break;
                }
                index++;
            }
        }

        Property itemOb = Logic.Rid.FindObjectByRid(itemRid);
        Char ob = Rid.FindObjectByRid(player) as Char;
       
        // Pieces [1] and [2] get the blue tint and piece [3] the gold tint. Piece [0] plays no
        // effect.
        if (classID == BaggageM.bulkathosEquipID[1] || classID == BaggageM.bulkathosEquipID[2])
        {
                Coroutine.DispatchService(_ShowEffect(itemOb, instance.bc.gameObject, ob, true), gameObject);
        }
        else if (classID == BaggageM.bulkathosEquipID[3])
        {
                Coroutine.DispatchService(_ShowEffect(itemOb, instance.bc.gameObject, ob, false), gameObject);
        }
        // Sent right after the effect coroutine starts, without waiting for it; the coroutine also
        // sends CmdApply for the item.
        Operation.CmdUseTaskPetItem.Go(itemRid, PlayerSelector.singleton.selectedRid);
    }

    /// <summary>
    /// Fails with a message only when the current player resolves to a Char whose class is not in
    /// bulkathosClassID; an unresolved player passes.
    /// </summary>
    private bool OnlyToBulkathos() {
        Char player = Rid.FindObjectByRid(BaggageUI.player) as Char;
        if (player != null && !PetM.bulkathosClassID.Contains(player.GetClassID())) {
            MessageM.ShowMessage(L.BaggageContainerUI_44);
            return false;
        }

        return true;
    }

    /// <summary>
    /// With a rid, selects that icon. With an empty rid, selects the first icon whose character has
    /// a suit class. Icons at index 4 and above are on the selector's second line, which is shown
    /// first.
    /// </summary>
    private void BulkathSelectPalyer(string rid) {
        if (PlayerSelector.singleton == null || PlayerSelector.singleton.playerIcons == null) {
            return;
        }

        List<PlayerSelectorIcon> list = PlayerSelector.singleton.playerIcons;
        for (int i = 0; i < list.Count; i++) {
            PlayerSelectorIcon item = list[i];
            if (item == null || string.IsNullOrEmpty(item.rid)) {
                continue;
            }

            if (!string.IsNullOrEmpty(rid)) {
                if (item.rid != rid) {
                    continue;
                }
            }
            else {
                Char ob = Rid.FindObjectByRid(item.rid) as Char;
                if (!PetM.bulkathosClassID.Contains(ob.GetClassID())) {
                    continue;
                }
            }

            if (i > 3) {
                PlayerSelector.singleton.ShowSecondLine();
            }
            else {
                PlayerSelector.singleton.ShowFirstLine();
            }

            PlayerSelector.singleton.SelectRid(item.rid);
            break;
        }
    }

    /// <summary>
    /// WhoWear's array is [rid, pos] when some character wears the piece. Otherwise both stay
    /// empty, and a suit-class character is selected and the bag is searched instead.
    /// </summary>
    public void ShowForBulkath(int equipID)
    {
        LPC.LPCValue lpv = WhoWear(equipID);
        string playerRid = string.Empty, pos = string.Empty;
        if (lpv != null && lpv.AsArray.Count > 1) {
            playerRid = lpv.AsArray[0].AsString;
            pos = lpv.AsArray[1].AsString;
        }

        BulkathSelectPalyer(playerRid);
        BulkathSelectEquip(pos, equipID);
    }

    /// <summary>
    /// A worn piece is selected in the equip container; an unworn one must exist in the bag,
    /// otherwise a message naming it is shown.
    /// </summary>
    private void BulkathSelectEquip(string pos, int equipID) {
        if (equipID <= 0 || bec == null || PlayerSelector.singleton == null) {
            return;
        }

        if (!string.IsNullOrEmpty(pos)) {
            Coroutine.DispatchService(_SelectInEquip(pos), gameObject);
        }
        else {
            if (!BaggageM.IsExsitItem(equipID)) {
                MessageM.ShowMessage(string.Format(L.BaggageUI_0, EquipM.GetEquipmentName(equipID)));
                return;
            }

            Coroutine.DispatchService(_SelectInContainer(equipID), gameObject);
        }
    }

    /// <summary>
    /// Polls every 100 ms until the slot holds an item with a rid. User slots are found through
    /// pos2type; pet slots are named by pos itself.
    /// </summary>
    private IEnumerator _SelectInEquip(string pos) {
        Property ob = Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid);
        BaggageEquipItem equip = null;
        if (PropertyM.IsUser(ob)) {
            while (equip == null || string.IsNullOrEmpty(equip.rid)) {
                equip = U3DUtil.FindChild(bec.playerEquipContainer, BaggageEquipContainer.pos2type[pos] as string).GetComponent<BaggageEquipItem>();
                yield return new WaitForMSeconds(100);
            }
        }
        else {
            while (equip == null || string.IsNullOrEmpty(equip.rid)) {
                equip = U3DUtil.FindChild(bec.petEquipContainer, pos).GetComponent<BaggageEquipItem>();
                yield return new WaitForMSeconds(100);
            }
        }

        if (equip != null) {
            bec.selected = equip;
        }

        yield return null;
    }

    /// <summary>
    /// Scans the visible bag page for an item of the class. If none matches, it turns the page once
    /// per unvisited page and then only waits, so items loaded later can still be found.
    /// </summary>
    private IEnumerator _SelectInContainer(int equipID) {
        BaggageContainerUI container = instance.bc;
        BaggageItem equip = null;
        List<int> pages = new List<int>();
        yield return new WaitForMSeconds(100);
        while (equip == null || string.IsNullOrEmpty(equip.rid)) {
            bool hasFind = false;
            foreach (BaggageItem item in container.items) {
                if (item == null || string.IsNullOrEmpty(item.rid)) {
                    continue;
                }

                Property pro = Rid.FindObjectByRid(item.rid);
                if (pro == null) {
                    continue;
                }

                if (pro.GetClassID() == equipID) {
                    hasFind = true;
                    equip = item;
                    break;
                }
            }

            if (hasFind) {
                break;
            }

            if (pages.Contains(container.pageSwitch.page)) {
                yield return new WaitForMSeconds(100);
            }
            else {
                pages.Add(container.pageSwitch.page);
                container.pageSwitch.PageUp();
                yield return new WaitForMSeconds(100);
            }
        }

        if (equip != null && !string.IsNullOrEmpty(equip.rid)) {
            container.selected = equip;
        }

        yield return null;
    }

    /// <summary>
    /// Returns the rid and position of the first selector character wearing the class, as a
    /// two-element array, or an empty array. Users are checked across type2pos slots and pets
    /// across EquipM.petEquipPos.
    /// </summary>
    private LPC.LPCValue WhoWear(int classID) {
        if (PlayerSelector.singleton == null || PlayerSelector.singleton.playerIcons == null) {
            return null;
        }

        LPC.LPCValue lpv = LPC.LPCValueFactory.CreateArray();
        Dictionary<string, object> type2pos = BaggageEquipContainer.type2pos;
        List<PlayerSelectorIcon> list = PlayerSelector.singleton.playerIcons;
        foreach (PlayerSelectorIcon item in list) {
            if (item == null || string.IsNullOrEmpty(item.rid)) {
                continue;
            }

            Property ob = Rid.FindObjectByRid(item.rid);
            Container container = ob as Container;

            if (PropertyM.IsUser(ob)) {
                foreach (string type in type2pos.Keys) {
                    Property equip = container.baggage.GetCarryByPos(type2pos[type] as string);
                    if (equip == null || equip.GetClassID() != classID) {
                        continue;
                    }

                    lpv.AsArray.Add(LPC.LPCValueFactory.Create(item.rid));
                    lpv.AsArray.Add(LPC.LPCValueFactory.Create(type2pos[type] as string));
                    return lpv;
                }
            }
            else {
                for (int i = 0; i < EquipM.petEquipPos.Length; i++) {
                    string pos = EquipM.petEquipPos[i];
                    Property equip = container.baggage.GetCarryByPos(pos);
                    if (equip == null || equip.GetClassID() != classID) {
                        continue;
                    }

                    lpv.AsArray.Add(LPC.LPCValueFactory.Create(item.rid));
                    lpv.AsArray.Add(LPC.LPCValueFactory.Create(pos));
                    return lpv;
                }
            }
        }

        return lpv;
    }

    /// <summary>
    /// Shows the model panel, attaches an effect and polls every 100 ms for it to appear. After 30
    /// polls (3000 ms) without it, the model panel is closed, CmdApply is sent and a sound plays.
    /// hasRequest keeps that to one send per run.
    /// </summary>
    public IEnumerator _ShowEffect(Property itemOb, GameObject owner, Char ob, bool blueOrGlod) {
        NewbieModelPanel.ShowModel(true);
        EffectHintTool.Get(owner).AttachEffect("EffectPrefabs/ep_ef_ui_037", owner.transform, new Vector3(-660, -288, -2000));
        GameObject effectOb = null;
        int waitTime = 0;
        bool hasRequest = false;
        while (effectOb == null) {
            effectOb = EffectHintTool.Get(owner).effectOb;
            waitTime += 100;
            if (!hasRequest && waitTime >= 3000) {
                NewbieModelPanel.ShowModel(false);
                Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                hasRequest = true;
            }
            yield return new WaitForMSeconds(100);
        }

        // Skinned renderers take colors[i] for blue or colors[i + 2] for gold. With two skins,
        // blue uses indices 0 and 1 and gold uses 2 and 3. The plain mesh takes 4 or 5.
        List<Color> colors = new List<Color>() {
            new Color(0, 139f/255, 1, 0),
            new Color(68f/255, 224f/255, 1, 0),
            new Color(195f/255, 149f/255, 0, 0),
            new Color(1, 168f/255, 0, 0),
            new Color(0, 33f/255, 1, 0),
            new Color(1, 0.54f, 0, 0)
        };     // blue blue light gold gold gold2

        // 修饰特效颜色
        if (effectOb != null) {
            SkinnedMeshRenderer[] skins = effectOb.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skins != null) {
                for (int i = 0; i < skins.Length; i++) {
                    SkinnedMeshRenderer skin = skins[i];
                    if (skin != null) {
                        if (blueOrGlod) {
                            skin.renderer.materials[0].SetColor("_TintColor", colors[i]);
                        }
                        else {
                            skin.renderer.materials[0].SetColor("_TintColor", colors[i + 2]);
                        }
                    }
                }
            }

            MeshRenderer mesh = effectOb.GetComponentInChildren<MeshRenderer>();
            if (mesh != null) {
                if (blueOrGlod) {
                    mesh.renderer.materials[0].SetColor("_TintColor", colors[4]);
                }
                else {
                    mesh.renderer.materials[0].SetColor("_TintColor", colors[5]);
                }
            }

            Animation effect = effectOb.GetComponent<Animation>();
            if (effect != null) {
                // Waits frame by frame until the effect's animation ends, so the command below
                // follows the visible effect.
                while (effect.isPlaying) {
                    yield return null;
                }
            }
        }

        // Sends the command here only if the timeout path above did not.
        if (!hasRequest) {
            NewbieModelPanel.ShowModel(false);
            Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
            SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }
    }
    #endregion
    /// <summary>
    /// Generic form of the effect above with any prefab name and no tint. A zero pos or scale is
    /// replaced by the defaults below. The effect is destroyed once its animation ends, and
    /// CmdApply is sent once as above.
    /// </summary>
    public IEnumerator _ShowEffect(Property itemOb, GameObject owner, Char ob, string effectName, Vector3 pos, Vector3 scale) {
        if (pos == Vector3.zero) { pos = new Vector3(-870, -366, -2000); }
        if (scale == Vector3.zero) { scale = new Vector3(1, 1, 1); }
        NewbieModelPanel.ShowModel(true);
        EffectHintTool.Get(owner).AttachEffect("EffectPrefabs/" + effectName, owner.transform, pos, scale);
        GameObject effectOb = null;
        float waitTime = 0;
        bool hasRequest = false;
        while (effectOb == null) {
            effectOb = EffectHintTool.Get(owner).effectOb;
            waitTime += 100;
            if (!hasRequest && waitTime >= 3000) {
                NewbieModelPanel.ShowModel(false);
                Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                hasRequest = true;
            }
            yield return new WaitForMSeconds(100);
        }

        if (effectOb != null) {
            effectOb.transform.localEulerAngles = new Vector3(0, 0, 0);
            Animation effect = effectOb.GetComponent<Animation>();
            if (effect != null) {
                while (effect.isPlaying) {
                    yield return null;
                }
            }

            EffectHintTool.Destroy(owner);
        }

        if (!hasRequest) {
            NewbieModelPanel.ShowModel(false);
            Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
            SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }
    }
}
