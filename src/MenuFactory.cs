/*
 * Builds and shows the game's menu dialogs. ShowMenu reads the current menu mapping and stamps it
 * with a running cookie. It then answers a confirmation flag directly, declines menus for another
 * scene or ones already shown, and otherwise hands the mapping to ShowOtherDialog or
 * ShowNpcTalkDialog. The public helpers each build a mapping on the client, store it under
 * "current_menu/parsed" in ME.dbase and call ShowMenu. They then attach their handlers to the
 * object left in the shared static `dialog`. Only one dialog exists at a time, because every show
 * destroys the previous one through HideMenu.
 */
using System;
using UnityEngine;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class MenuFactory
{
    /// <summary>
    /// Receives the freshly instantiated dialog so a caller can fill it in before its show method
    /// returns.
    /// </summary>
    public delegate void CallBackShowDlg(GameObject dialog);
    /// <summary>
    /// Button callback for the bool dialogs; it is passed the static `dialog` as it stands at click
    /// time.
    /// </summary>
    public delegate void MenuBtnProcessor(GameObject dialog);
    /// <summary>
    /// The single open dialog shared by every method here; null when none is open, and replaced on
    /// each successful show.
    /// </summary>
    public static GameObject dialog;
    /// <summary>
    /// One-shot callback that ShowOtherDialog invokes after instantiating a prefab; the input
    /// helpers set it only around their own ShowMenu call.
    /// </summary>
    static CallBackShowDlg showDialog;
    /// <summary>
    /// Running counter written into each shown menu as "menu_cookie"; post-incremented, so the
    /// first menu gets 0, the next 1, and so on.
    /// </summary>
    static int cookie;

    public MenuFactory()
    {
    }

    static MenuFactory()
    {
        // Closing the menu elsewhere destroys the dialog through the same path that ShowMenu uses
        // before each show.
        MenuM.MenuClosedHandler += HideMenu;
    }
    public static bool ShowMenu()
    {

		LPCValue parsed = MenuM.CurrMenu;
        // A missing or non-mapping menu shows nothing and leaves any open dialog in place, since
        // HideMenu runs only after this check.
        if (parsed == null || parsed.IsMapping == false) return false;

        parsed.AsMapping["menu_cookie"] = LPCValueFactory.Create(cookie++);
        // Runs before every branch below, so even the paths that return false have already
        // destroyed the previous dialog.
        HideMenu();

        if (parsed.AsMapping.ContainsKey("sure_flag"))
        {

            // A confirmation request is answered at once with answer 1 and no UI; Convert.ToInt32
            // throws FormatException if the flag's string is not numeric.
            int flag = Convert.ToInt32(parsed.AsMapping["sure_flag"].AsString);
            int answer = 1;
            CmdUserSureResult.Go(answer, flag);
            return true;

        }
        else if (parsed.AsMapping.ContainsKey("scene")
        && parsed.AsMapping["scene"].AsString != SceneM.CurrScene)
        {
            // Menus tagged for a scene other than SceneM.CurrScene are not shown.
            return false;
        }
        else if (parsed.AsMapping.ContainsKey("had_shown"))
        {
            // The mark set below makes a second ShowMenu on the same mapping return false instead
            // of opening the dialog again.
            return false;
        }

        // Marked before building the UI, so the menu counts as shown even if no dialog object is
        // created afterwards.
        parsed.AsMapping["had_shown"] = LPCValueFactory.Create(1);

        // The "extend" key selects a special dialog type; without it the menu is shown as an NPC
        // talk dialog.
        if (parsed.AsMapping.ContainsKey("extend"))
        {
            ShowOtherDialog(parsed.AsMapping);
            return true;
        }


        ShowNpcTalkDialog(parsed.AsMapping);


        return true;
        
       
    }

    public static void HideMenu()
    {
        if (dialog != null)
        {
           
            GameObject.DestroyImmediate(dialog);
          
            dialog = null;
        }
    }

    static void ShowNpcTalkDialog(LPCMapping data)
    {
        // Reuses an existing object that carries a Dialog component by calling Show on it instead
        // of building a new one.
        if (dialog != null && dialog.GetComponent<Dialog>() != null)
        {

            dialog.GetComponent<Dialog>().Show();

            return;
        }

        HideMenu();
        // The dialog is parented to the object named "Model"; if none exists, no dialog is built
        // and `dialog` stays null, which callers check for.
        GameObject player = GameObject.Find("Model");
        if (player == null)
        {
            return;
        }
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/dialog");

        dialog = GameObjectLoader.Instantiate(prefab, player.transform);
    }


    static void ShowOtherDialog(LPCMapping data)
    {


        string prefabName = string.Empty;
        // Maps the "extend" value to a prefab under prefabs/dialog/. The "exit", "hide" and
        // unmatched values return early, so only the three named prefab cases reach the
        // instantiation below.
        switch (data["extend"].AsString)
        {
            case "confirm_and_cancel":
                prefabName = "boolDialog";
                break;
            case "InputDialog":
                prefabName = "InputDialog";
                break;
            case "confirm_and_cancel_int":
                prefabName = "BoolInputDialog";
                break;
            case "exit":
                {
                    // Exit menus create no UI; the first item is sent back immediately with a room
                    // path attached.
                    TryToExitInstance(data);

                    return;
                }
            case "hide":
                // "hide" only logs and creates no dialog, so `dialog` stays null for the caller.
                App.log.Trace("MenuFactory.cs", "隐藏菜单，不显示");

                return;
            default:
                // Any other value, such as "sellAndBuyInputInt", falls back to the NPC talk
                // dialog.
                ShowNpcTalkDialog(data);
                return;
        }
        
        HideMenu();
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/" + prefabName);

        dialog = GameObjectLoader.Instantiate(prefab, GameObject.Find("Model").transform);



        // Lets ShowInputDialog and ShowSellAndBuyInputIntDialog fill in the new dialog before
        // their ShowMenu call returns and the callback is cleared.
        if (showDialog != null)
        {
            showDialog(dialog);
        }

        // Only mappings without the "client" key get these handlers. The client helpers add
        // "client" and set their own handlers after ShowMenu returns.
        if (data["extend"].AsString == "confirm_and_cancel" && !data.ContainsKey("client"))
        {
            BoolDialog boolDlg = dialog.GetComponent<BoolDialog>();

            // Confirm sends the first menu item and cancel the second; both read MenuM.CurrMenu at
            // click time rather than the `data` captured here.
            boolDlg.ConfirmHandler = delegate()
            {
               
                LPCValue def = MenuM.CurrMenu;
                if (def == null || def.AsMapping["items"] == null)
                {
                    HideMenu();
                    return;
                }
                CmdSelectMenuItem.Go(def.AsMapping["items"].AsArray[0]);
                HideMenu();
            };

            boolDlg.CancelHandler = delegate()
            {
                LPCValue def = MenuM.CurrMenu;
                if (def == null || def.AsMapping["items"] == null)
                {
                    HideMenu();
                    return;
                }
                CmdSelectMenuItem.Go(def.AsMapping["items"].AsArray[1]);
                HideMenu();
            };
        }



    }


    static void TryToExitInstance(LPCMapping info)
    {
        // The exit menu's first item becomes the selection; an empty item list sends nothing.
        LPCValue menu = info["items"];

        if (menu.AsArray.Count == 0)
        {
            return;
        }

        LPCValue value = menu.AsArray[0];
        Dbase dbase = new Dbase(value);

        // The current room number defaults to 0 when the around-data has no "current_room/rno".
        int cur_rno = AroundM.dbase.Query("current_room/rno", 0);
        int exit_rno = Convert.ToInt32(dbase.Query("exit_rno", string.Empty));
        // Builds a two-element path from the current room to the exit. For example, current room 3
        // and exit 7 give the array (3, 7), saved as a string under "path" in the item before it
        // is sent.
        LPCValue val = LPCValueFactory.CreateArray();
        val.AsArray.Add(LPCValueFactory.Create(cur_rno)); //当前所在房间
        val.AsArray.Add(LPCValueFactory.Create(exit_rno)); //出口位置
        dbase.Set("path", LPCSaveString.SaveToString(val));

        // Sends the whole item mapping, now including "path", as the chosen menu item.
        CmdSelectMenuItem.Go(new LPCValue() { AsMapping = dbase.QueryEntireDbase() });
    }

    public static GameObject ShowBoolDialog(string content, string tip, MenuBtnProcessor ok)
    {
        // Content and tip variant: title, time and button names are empty, the dialog hides
        // itself, and there is no cancel callback.
        return ShowBoolDialog(string.Empty, content, tip, string.Empty, string.Empty, string.Empty, null, true, ok, null, null);
    }

    public static GameObject ShowBoolDialogAltSound(string content, string tip, MenuBtnProcessor ok, string okSound)
    {
        return ShowBoolDialog(string.Empty, content, tip, string.Empty, string.Empty, string.Empty, null, true, ok, null, okSound);
    }

    public static GameObject ShowBoolDialog(string content, string tip, MenuBtnProcessor ok, MenuBtnProcessor cancel)
    {
        return ShowBoolDialog(string.Empty, content, tip, string.Empty, string.Empty, string.Empty, null, true, ok, cancel, null);
    }

    /// <summary>
    /// This overload fills title, tip and time and leaves content empty, unlike the (content, tip,
    /// ok) overloads above that share its first parameter position.
    /// </summary>
    public static GameObject ShowBoolDialog(string title, string tip, string time, MenuBtnProcessor ok)
    {
        return ShowBoolDialog(title, string.Empty, tip, time, string.Empty, string.Empty, null, true, ok, null, null);
    }

    public static GameObject ShowBoolDialogAltSound(string title, string tip, string time, MenuBtnProcessor ok, string okSound)
    {
        return ShowBoolDialog(title, string.Empty, tip, time, string.Empty, string.Empty, null, true, ok, null, okSound);
    }

    /// <summary>
    /// Builds the bool dialog on the client. The "client" key stops ShowOtherDialog from installing
    /// its own item-sending handlers, so the handlers set here are the only ones. Returns the
    /// dialog, or null when ShowMenu built none.
    /// </summary>
    public static GameObject ShowBoolDialog(string title, string content, string tip, string time, string okName, string cancelName, LPCValue reward, bool doHide, MenuBtnProcessor ok, MenuBtnProcessor cancel = null, string okSound = null)
    {
        LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("time", LPCValueFactory.Create(time));
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(content));
        lpcValue.AsMapping.Add("tip", LPCValueFactory.Create(tip));
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("confirm_and_cancel"));
        lpcValue.AsMapping.Add("client", LPCValueFactory.Create(1));
        lpcValue.AsMapping.Add("okName", LPCValueFactory.Create(okName));
        lpcValue.AsMapping.Add("cancelName", LPCValueFactory.Create(cancelName));
        lpcValue.AsMapping.Add("title", LPCValueFactory.Create(title));
        if (reward != null)
        {
            lpcValue.AsMapping.Add("reward", reward);
        }
        
        // "doHide" is written only when it is false, as 0; when doHide is true the key is absent.
        if (!doHide)
        {
            lpcValue.AsMapping.Add("doHide", LPCValueFactory.Create(0));
        }

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();

        // `dialog` can be null here, for example when no "Model" object exists, so no handlers are
        // attached and null is returned.
        if (null == dialog)
        {
            return null;
        }

        // Nothing happens on confirm, not even a sound, when `ok` is null. A null okSound plays
        // the default click, an empty okSound plays nothing, and any other value plays that sound.
        dialog.GetComponent<BoolDialog>().ConfirmHandler = () =>
        {
            if (ok != null)
            {
                if (okSound == null)
                {
                    SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
                else
                {
                    if (!string.IsNullOrEmpty(okSound))
                    {
                        SoundPlay.Play(okSound, false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                    }
                }
                ok(dialog);
            }
        };
        // The cancel handler only forwards to `cancel`; neither handler calls HideMenu itself.
        dialog.GetComponent<BoolDialog>().CancelHandler = () =>
        {
            if (cancel != null)
            {
                cancel(dialog);
            }
        };

        return dialog;
    }

    public static void ShowMoneyExcDialog(string strContent = null, GameObject mParent = null, GameObject mParentHandPoint = null)
    {
        // A null text falls back to the localized L.MenuFactory_4 string; an empty string is kept
        // as given.
        if (strContent == null)
        {
            strContent = L.MenuFactory_4;
        }

        LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(string.Empty));
        lpcValue.AsMapping.Add("tip", LPCValueFactory.Create(strContent));
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("confirm_and_cancel"));
        lpcValue.AsMapping.Add("client", LPCValueFactory.Create(1));
        lpcValue.AsMapping.Add("okName", LPCValueFactory.Create(L.DIALOG_7));

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();

        // The sound is queued even when no dialog was created, since it plays before the null
        // check.
        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.QUEUE);
        if (null == dialog)
        {
            return;
        }

        dialog.GetComponent<BoolDialog>().ConfirmHandler = () =>
        {
            // On confirm the caller's parent window is destroyed first, then the bank UI is
            // opened.
            if (null != mParent)
            {
                GameObject.Destroy(mParent);
            }
            // The UnityEngine.Object bool check is false for both null and destroyed objects. With
            // a live hand point, the full-screen UI is closed and the bank prefab is downloaded
            // into it. Otherwise the bank opens as a full-screen UI under FullScreenHardPoint.
            if (mParentHandPoint)
            {
                FullScreenUICtr.Close();
                ResourceCtr.DownLoad("prefabs/Bank/ui_BankUI", (ResourceCtr.DownLoadHook)((UnityEngine.Object prefab) =>
                {
                    GameObjectLoader.InstantiateLayer(prefab as GameObject, mParentHandPoint.transform);
                }), ResourceCtr.PRIORITY.HIGHT, 300);
            }
            else
            {
                FullScreenUICtr.Open("prefabs/Bank/ui_BankUI", delegate(GameObject prefab)
                {
                    GameObject goParnet = FullScreenHardPoint.instance.gameObject;
                    GameObjectLoader.InstantiateLayer(prefab, goParnet.transform);
                    
                });
            }
        };
    }

    public static void ShowRechargeDialog()
    {
        // Both wrappers show the same recharge dialog and differ only in the localized text.
        ShowRechargeDialog(L.MenuFactory_1);
    }

    public static void ShowEvocationDialog()
    {
        ShowRechargeDialog(L.MenuFactory_3);
    }
    public static void ShowRechargeDialog(string info)
    {
        LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(string.Empty));
        lpcValue.AsMapping.Add("tip", LPCValueFactory.Create(info));
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("confirm_and_cancel"));
        lpcValue.AsMapping.Add("client", LPCValueFactory.Create(1));
        lpcValue.AsMapping.Add("okName", LPCValueFactory.Create(L.DIALOG_3));

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();

        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.QUEUE);
        if (null == dialog)
        {
            return;
        }

        // Only confirm is wired; it starts the charge flow through VipUI.Charge.
        dialog.GetComponent<BoolDialog>().ConfirmHandler = () =>
        {
            VipUI.Charge();
        };
    }

    public static GameObject ShowBoolInputIntDialog(string tip, BoolInputIntDialog.Confirm confirm = null, BoolInputIntDialog.Cancel cancel = null)
    {
        LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(tip));
        // "confirm_and_cancel_int" loads the BoolInputDialog prefab; ShowOtherDialog's
        // item-sending handlers apply only to "confirm_and_cancel", so the handlers set below are
        // the only ones.
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("confirm_and_cancel_int"));

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();

        if (null == dialog)
        {
            return null;
        }

        BoolInputIntDialog inputIntDialog = dialog.GetComponent<BoolInputIntDialog>();
        // Null confirm or cancel callbacks are stored as given.
        inputIntDialog.cancelHandler = cancel;
        inputIntDialog.confirmHandler = confirm;
        inputIntDialog.tip.text = tip;

        return dialog;
    }

	public static GameObject ShowSellAndBuyInputIntDialog(string content, int price, int number, int maxNumber, CallBackShowDlg showDlg)
	{
		LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(content));
		lpcValue.AsMapping.Add("price", LPCValueFactory.Create(price));
		lpcValue.AsMapping.Add("number", LPCValueFactory.Create(number));
		lpcValue.AsMapping.Add("maxNumber", LPCValueFactory.Create(maxNumber));
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("sellAndBuyInputInt"));
        // Set only for the span of this ShowMenu call and cleared afterwards, so later menus do
        // not reach this caller's callback.
        showDialog = showDlg;

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();
        // The returned `dialog` is whatever ShowMenu left there, which may be null.
        showDialog = null;

        return dialog;
	}

    public static GameObject ShowInputDialog(string title, string content, int maxLength, CallBackShowDlg showDlg)
    {
        LPCValue lpcValue = LPCValueFactory.CreateMapping();
        lpcValue.AsMapping.Add("title", LPCValueFactory.Create(title));
        lpcValue.AsMapping.Add("content", LPCValueFactory.Create(content));
        lpcValue.AsMapping.Add("maxLength", LPCValueFactory.Create(maxLength));
        lpcValue.AsMapping.Add("extend", LPCValueFactory.Create("InputDialog"));
        // ShowOtherDialog calls showDlg with the new InputDialog before ShowMenu returns; it is
        // cleared right after, so only this show uses it.
        showDialog = showDlg;

        ME.dbase.Set("current_menu/parsed", lpcValue);
        ShowMenu();
        showDialog = null;

        return dialog;
    }
}
