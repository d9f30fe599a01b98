/*
 * Runs the character creation screen. Awake builds the info panel, background and title under the
 * child "Panel". It wires the buttons, grays out the portraits of locked professions and starts a
 * slide-in coroutine for each of the six portraits. When portrait 0 finishes sliding, it is
 * selected through SetSelPlayerStyle, which plays the enlarge and reduce animations, fills the
 * info panel from UserM.GetNewUserConfig and rolls a random name. Update then shows the selection
 * background once the enlarge animation ends. Creating a character sends CmdCreateNewChar and
 * waits up to 15 seconds for "msg_existed_char_list".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using NS_Map;
using static Logic.Operation;
using Logic.Derived;
using Logic.Shared;

/// <summary>
/// 创建角色
/// </summary>
public class CharCreate : MonoBehaviour
{
    /// <summary>
    /// 排列是为了美术做效果方便，不一定按照职业优先级
    /// </summary>
    int[] aryProfession = new int[] { 4, 1, 5, 3, 2, 6 };
    /// <summary>
    /// Loops index both objHalfIcons and aryProfession with 0..MAX_USER_NUM-1, so both arrays need
    /// at least this many entries.
    /// </summary>
    private const int MAX_USER_NUM = 6;

    public GameObject[] objHalfIcons;//半身人模型
    public UIInput edtName;
    public CButton btnRandomName;
    public Texture btnCreatePlayer;
    public Texture btnReturn;
    public Texture titleIcon;

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    /// <summary>
    /// This is a position in aryProfession and objHalfIcons, not a profession id: index 0 means
    /// profession 4.
    /// </summary>
    private int iSelIndex = 0;
    /// <summary>
    /// Holds the "half" sprite enlarged last, so the next selection can play its Reduce and Update
    /// can poll its Enlarge.
    /// </summary>
    private UISprite sprLastSel;
    /// <summary>
    /// Set when an enlarge starts and cleared by Update once that enlarge reports isEnd, so selBg
    /// is shown only once per selection.
    /// </summary>
    private bool bCheckUpdateSel = false;
    /// <summary>
    /// While true, selection changes keep the typed name instead of rolling a random one.
    /// </summary>
    private bool bIsUserModifyName = false;

    private CommonTitle title;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            GameObject infoPanelObj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject instancePanelObj = GameObjectLoader.InstantiateLayer(infoPanelObj, transform.FindChild("Panel"));
            infoPanel = instancePanelObj.GetComponent<ScrollInfoPanel>();
            infoPanel.AddButton(btnReturn, delegate(int index)
            {
                BtnReturnClick();
            });
            infoPanel.AddButton(btnCreatePlayer, delegate(int index)
                {
                    BtnCreatePlayerClick();
                });

            // The onSubmit and onChanged delegates are attached only further down, after the
            // initial GetRandomName call.
            bIsUserModifyName = false;

            btnRandomName.gameObject.SetActive(true);
            btnRandomName.ClickHandler += BtnRandomNameClick;
            btnRandomName.gameObject.AddComponent<CButtonLightEffect>();
            btnRandomName.gameObject.AddComponent<ButtonClickEffect>();

            // iSelIndex is still 0 here, so the name comes from key "3".
            GetRandomName();

            GameObject backGround = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(backGround, transform.FindChild("Panel"));

            GameObject titlePrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
            instancePanelObj = GameObjectLoader.InstantiateLayer(titlePrefab, transform.FindChild("Panel"));
            title = instancePanelObj.GetComponent<CommonTitle>();
            title.SetTitle(titleIcon, L.CharCreate_1, string.Empty);

            //限制文本数量
            edtName.GetComponent<UIInput>().maxChars = 12;

            //半身人特效
            for (int i = 0; i < MAX_USER_NUM; ++i)
            {
                GameObject objHalfIcon = objHalfIcons[i];

                if (objHalfIcon == null) continue;

                // A profession p is unlocked when bit p-1 of iCanCreateMummy is set. For index 0,
                // profession 4 tests bit 3 (mask 8).
                if (((GameInitCtr.iCanCreateMummy >> (aryProfession[i] - 1)) & 1) == 0) GrayCtr.StartGray(objHalfIcon);
                else GrayCtr.StopGray(objHalfIcon);

                CButton comButton = U3DUtil.GetComponentInChildren<CButton>(objHalfIcon);
                if (comButton != null)
                {
                    comButton.ClickHandler += BtnHalfIconClick;
                }

                // This gives symmetric start offsets: i=0 gives (0-2)*128-64 = -320, i=2 gives
                // -64, i=3 gives 64 and i=5 gives 320.
                float fAddOffset = (i - 2) * 128f - 64f;
                Coroutine.DispatchService(_eff_init(i, fAddOffset), gameObject, null, string.Empty);

            }

            // Both submit and every edit go through EdtInputName, so the flag tracks the current
            // text.
            edtName.onSubmit = delegate(string inputString)
            {
                EdtInputName(inputString);
            };

            edtName.onChanged = delegate(string inputString)
            {
                EdtInputName(inputString);
            };

            // Color takes 0-1 components, so each byte value is divided by 255.
            edtName.activeColor = new Color(255f / 255f, 199f / 255f, 90f / 255f, 1f);//ffc75a
        });
    }

    void Update()
    {
        Scheduler.Call(delegate()
            {
                if (bCheckUpdateSel && sprLastSel != null && sprLastSel.GetComponent<Enlarge>().isEnd)
                {
                    bCheckUpdateSel = false;

                    // SetSelPlayerStyle hid every selBg, so only the selected portrait's
                    // background comes back here.
                    foreach (UISprite item in U3DUtil.GetComponentsInChildren<UISprite>(objHalfIcons[iSelIndex]))
                    {
                        if (item.name == "selBg")
                        {
                            item.gameObject.SetActive(true);
                        }
                    }
                }
            });
    }

    void EdtInputName(string inputString)
    {
        // Clearing the field resets the flag, which lets random names fill it again on the next
        // selection.
        bIsUserModifyName = !string.IsNullOrEmpty(inputString);
    }

    void BtnRandomNameClick(GameObject sender)
    {
        bIsUserModifyName = false;
        GetRandomName();
    }

    /// <summary>
    /// Returns true and shows a message when the profession at selIndex is locked, which blocks the
    /// caller. The cases switch on the selection index, not the profession id: index 4 gets
    /// CharCreate_4 and the other listed indexes get CharCreate_6.
    /// </summary>
    bool LockTip(int selIndex)
    {
        if (((GameInitCtr.iCanCreateMummy >> (aryProfession[selIndex] - 1)) & 1) == 1) return false;
        string strTip = string.Empty;
        switch (selIndex)
        {
            case 0://剑士
            case 1://神官
            case 2://法师
            case 3://刀客
            case 5://德鲁伊
                strTip = L.CharCreate_6;
                break;
            case 4:
                strTip = L.CharCreate_4;
                break;
        }
        MessageM.ShowMessage(strTip);
        return true;
    }

    void BtnHalfIconClick(GameObject sender)
    {
        // The clicked button's parent name "profN" maps to index N. Only prof0 to prof5 set an
        // index.
        string objName = sender.transform.parent.name;
        int iCurSelIndex = -1;
        if (objName == "prof0")
        {
            iCurSelIndex = 0;
        }
        else if (objName == "prof1")
        {
            iCurSelIndex = 1;
        }
        else if (objName == "prof2")
        {
            iCurSelIndex = 2;
        }
        else if (objName == "prof3")
        {
            iCurSelIndex = 3;
        }
        else if (objName == "prof4")
        {
            iCurSelIndex = 4;
        }
        else if (objName == "prof5")
        {
            iCurSelIndex = 5;
        }

        if (LockTip(iCurSelIndex)) return;

        // Clicking the portrait that is already selected changes nothing.
        if (iCurSelIndex != iSelIndex)
        {
            // The assignment inside the argument updates iSelIndex before styling, so
            // GetRandomName inside SetSelPlayerStyle uses the new index.
            SetSelPlayerStyle(iSelIndex = iCurSelIndex);
        }
    }

    /// <summary>
    /// Slides the portrait 32 units per frame toward the sign of fAddOffset until its absolute
    /// value is used up. For example, -320 takes 10 frames and 64 takes 2. Portrait 0 then calls
    /// SetSelPlayerStyle, which makes the first selection once it has slid in.
    /// </summary>
    public IEnumerator _eff_init(int iIndex, float fAddOffset)
    {
        Vector3 vOldPos = objHalfIcons[iIndex].transform.localPosition;

        float fOffset = Mathf.Abs(fAddOffset);
        float fAddValue = 32f;
        while (fOffset > 0)
        {
            fOffset -= fAddValue;

            if (fAddOffset > 0) vOldPos.x += fAddValue;
            else vOldPos.x -= fAddValue;

            objHalfIcons[iIndex].transform.localPosition = vOldPos;

            yield return null;
        }

        if (iIndex == 0)
        {
            iSelIndex = iIndex;
            SetSelPlayerStyle(iSelIndex);
        }
    }

    void BtnCreatePlayerClick()
    {
        if (LockTip(iSelIndex)) return;

        // Surrounding whitespace is dropped. A blank name focuses the field and shows CharCreate_2
        // instead of sending.
        string charName = edtName.text.Trim();

        if (string.IsNullOrEmpty(charName))
        {
            edtName.selected = true;
            App.alart.Show(L.CharCreate_2);
            return;
        }

        if (iSelIndex < 0 || iSelIndex >= MAX_USER_NUM) return;

        // The profession id is both the config key and the style sent to the server.
        int prof = aryProfession[iSelIndex];

        Dictionary<string, object> profData = UserM.GetNewUserConfig()[prof];
        int gender = (int)profData["gender"];
        int model = (int)profData["model"];
        int style = prof;

        LPCValue newChannels = LPCValueFactory.CreateMapping();
        newChannels.AsMapping["model"] = LPCValueFactory.Create(model);
        newChannels.AsMapping["style"] = LPCValueFactory.Create(style);

        // An RCCID, when present, becomes the source. Otherwise the channel name fills it, so
        // "source" is always set.
        if (GameSetting.GetRCCID() != null)
        {
            newChannels.AsMapping["source"] = LPCValueFactory.Create(GameSetting.GetRCCID());
        }

        if (!newChannels.AsMapping.ContainsKey("source"))
        {
            newChannels.AsMapping["source"] = LPCValueFactory.Create(LoginUtil.ChannelName);
        }

        CmdCreateNewChar.Go(charName, gender, newChannels);
        // OnCreateSucc runs when the list message arrives, and OnTimeOut runs if it has not
        // arrived within 15 seconds.
        Communicate.GSConnector.WaitMsgArrival("msg_existed_char_list", 15f, new Task(OnCreateSucc), new Task(OnTimeOut));
    }

    void BtnReturnClick()
    {
        SceneM.Instance.Load("Login", true, null, false);
    }

    void OnCreateSucc(object para, object[] list)
    {
        Scheduler.Call(delegate()
        {
            if (Communicate.CurrInfo.ContainsKey("char_list"))
            {
                List<string> charList = Communicate.CurrInfo["char_list"] as List<string>;//立刻转换类型为List列表
                if (charList != null)
                {
                    // The last entry of char_list is taken as the new character. If char_list is
                    // missing or not a List<string>, the tracking below runs with an empty name.
                    string name = charList[charList.Count - 1];//获取刚创建的角色
                    ADSupport.ActivateAD("CharCreate", ME.serverID.ToString(), Communicate.AccountInfo.Query("account", string.Empty), name);
                    ADSupport.TrackEvent("CreateChar", string.Empty, string.Empty);//创建角色统计
                    return;
                }
            }
            ADSupport.ActivateAD("CharCreate", ME.serverID.ToString(), Communicate.AccountInfo.Query("account", string.Empty), string.Empty);

            ADSupport.TrackEvent("CreateChar", string.Empty, string.Empty);//创建角色统计
        });
    }

    void OnTimeOut(object para, object[] list)
    {
        App.alart.Show(L.CharCreate_3);
    }

    //选择半身人特效
    void SetSelPlayerStyle(int iIndex)
    {
        // Hides every selBg, enlarges the chosen "half" sprite and reduces the previous one. It
        // then shows that profession's description and skills, and sets the title clue.
        for (int i = 0; i < MAX_USER_NUM; i++)
        {
            GameObject objHalfIcon = objHalfIcons[i];
            if (objHalfIcon == null) continue;

            bool bEnlarge = false;
            if (i == iIndex)
            {
                //放大选中项
                bEnlarge = true;
            }

            foreach (UISprite item in U3DUtil.GetComponentsInChildren<UISprite>(objHalfIcon))
            {
                if (item.name == "selBg")
                {
                    item.gameObject.SetActive(false);
                }

                if (item.name == "half")
                {
                    if (bEnlarge)
                    {
                        bCheckUpdateSel = true;
                        item.GetComponent<Enlarge>().Play();
                        if (sprLastSel != null)
                        {
                            sprLastSel.GetComponent<Reduce>().Play();
                        }
                        // Recorded so the next selection reduces this sprite and Update polls its
                        // Enlarge.
                        sprLastSel = item;
                    }
                }
            }
        }


        //属性
        int prof = aryProfession[iIndex];

        Dictionary<string, object> profData = UserM.GetNewUserConfig()[prof];
        string desc = (string)profData["desc"];
        string physkill = (string)profData["physkill"];
        string magskill = (string)profData["magskill"];

        List<string> talks = new List<string>();

        // The description gets a colour tag prefix. It is followed by an empty spacer line and two
        // indented skill lines.
        talks.Add(string.Format("{0}{1}", "[d9d9d9]", desc));
        talks.Add(string.Empty);
        talks.Add(string.Format("  {0}", physkill));
        talks.Add(string.Format("  {0}", magskill));
        infoPanel.UpdateText(talks);
        title.ChangeClue(PlayerStyle.DescCN(aryProfession[iIndex]));

        // On iOS and Android the field is not focused, so no keyboard pops up by itself.
        if (edtName != null && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)//因为iOS设备的虚拟键盘谈出需要点击，所以不自动弹起
        {
            edtName.selected = true;
        }

        if (!bIsUserModifyName) GetRandomName();
    }

    /// <summary>
    /// Maps the selection index to a name-list key. The keys do not equal profession ids: index 0
    /// uses "3" while its profession is 4. An index outside 0-5 leaves the key empty and the text
    /// untouched.
    /// </summary>
    void GetRandomName()
    {
        string key = string.Empty;
        switch (iSelIndex)
        {
            case 2:
                key = "1";
                break;
            case 3:
                key = "5";
                break;
            case 0:
                key = "3";
                break;
            case 4:
                key = "2";
                break;
            case 1:
                key = "4";
                break;
            case 5:
                key = "6";
                break;
            default:
                break;
        }

        if (string.IsNullOrEmpty(key)) return;

        edtName.text = NpcRandomNameM.GetRandomNameByKey(key);
    }
}
