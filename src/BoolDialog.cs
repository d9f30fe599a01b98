/*
 * Drives a yes/no dialog whose text, button labels, optional reward preview and hide behaviour
 * come from the mapping in MenuM.CurrMenu. Start finds the child widgets by name, fills them, and
 * wires the buttons and the disconnect hook. Confirm and cancel clicks, or the Return and Escape
 * keys, run a caller-set delegate when one is assigned. Otherwise they select entry 0 or entry 1
 * of the menu's "items" array. When the menu has a "time" value, ShowTime refreshes the content
 * label every 0.1 seconds until the dialog is destroyed.
 */
using System;
using Logic;
using UnityEngine;
using Logic.LPC;

public class BoolDialog : MonoBehaviour
{
	/// <summary>
	/// Optional overrides; when left null, the click handlers fall back to selecting an entry from
	/// the menu's "items" array.
	/// </summary>
	public BoolDialog.Confirm ConfirmHandler;
	public BoolDialog.Cancel CancelHandler;

	private GameObject itemOb;

	private GameObject contentOb;

	private GameObject tipOb;

	private GameObject confirmButton;

	private GameObject cancelButton;

	private GameObject confirmName;

	private GameObject cancelName;

	private GameObject title;
	public CButton checkButton;
	public GameObject checkSprite ;
	public bool isCheck ;
	/// <summary>
	/// Read only by ConfirmClickHandler; cancel always hides the menu whatever this holds.
	/// </summary>
	private bool doHide = true;

	private void Start()
	{
		Scheduler.Call(delegate
		{
			// Children are looked up by exact name anywhere under this object, so renaming a child
			// in the prefab leaves its field null and the later GetComponent calls fail.
			this.contentOb = U3DUtil.FindChildDeep(base.gameObject, "content");
			this.tipOb = U3DUtil.FindChildDeep(base.gameObject, "tip");
			this.confirmButton = U3DUtil.FindChildDeep(base.gameObject, "confirmButton");
			this.cancelButton = U3DUtil.FindChildDeep(base.gameObject, "cancelButton");
			this.confirmName = U3DUtil.FindChildDeep(base.gameObject, "confirm");
			this.cancelName = U3DUtil.FindChildDeep(base.gameObject, "cancel");
			this.title = U3DUtil.FindChildDeep(base.gameObject, "Title");
			this.itemOb = U3DUtil.FindChildDeep(base.gameObject, "Item");
			LPCValue currMenu = MenuM.CurrMenu;
			// With no current menu the dialog hides itself and returns before any button is wired,
			// so it cannot be clicked.
			if (currMenu == null)
			{
				MenuFactory.HideMenu();
				return;
			}
            if (currMenu.AsMapping["time"] != null && !string.IsNullOrEmpty(currMenu.AsMapping["time"].AsString))
            {
                // The "time" string must parse as an int; ShowTime starts at once and then repeats
                // every 0.1 seconds.
                this.time = int.Parse(currMenu.AsMapping["time"].AsString);
                base.InvokeRepeating("ShowTime", 0f, 0.1f);
            }
            if (currMenu.AsMapping["time"] != null && !string.IsNullOrEmpty(currMenu.AsMapping["time"].AsString))
            {
                this.time = int.Parse(currMenu.AsMapping["time"].AsString);
                base.InvokeRepeating("ShowTime", 0f, 0.1f);
            }
            if (currMenu.AsMapping["title"] != null && !string.IsNullOrEmpty(currMenu.AsMapping["title"].AsString))
            {
                this.title.GetComponent<UILabel>().text = currMenu.AsMapping["title"].AsString;
            }
            else
            {
                this.title.GetComponent<UILabel>().text = L.BoolDIALOG_1;
            }
            if (currMenu.AsMapping["okName"] != null && !string.IsNullOrEmpty(currMenu.AsMapping["okName"].AsString))
            {
                this.confirmName.GetComponent<UILabel>().text = currMenu.AsMapping["okName"].AsString;
            }
            else
            {
                this.confirmName.GetComponent<UILabel>().text = L.DIALOG_1;
            }
            if (currMenu.AsMapping["cancelName"] != null && !string.IsNullOrEmpty(currMenu.AsMapping["cancelName"].AsString))
            {
                this.cancelName.GetComponent<UILabel>().text = currMenu.AsMapping["cancelName"].AsString;
            }
            else
            {
                this.cancelName.GetComponent<UILabel>().text = L.DIALOG_2;
            }
			// If a timer was started above, ShowTime overwrites this text on its next tick.
			this.contentOb.GetComponent<UILabel>().text = currMenu.AsMapping["content"].AsString;
            // Leading newlines are stripped from the tip, e.g. "\n\nabc" shows as "abc".
            this.tipOb.GetComponent<UILabel>().text = this.deleteHeadChar(currMenu.AsMapping["tip"].AsString, '\n');
            // Hiding on confirm is turned off only when "doHide" is present and equals 0; a
            // missing key keeps the default of true.
            if (currMenu.AsMapping.ContainsKey("doHide") && currMenu.AsMapping["doHide"].AsInt == 0)
            {
                this.doHide = false;
            }
            else
            {
                this.doHide = true;
            }
			if (currMenu.AsMapping.ContainsKey ("reward") && currMenu.AsMapping ["reward"].IsMapping) {
				itemOb.SetActive(true);
                string bonusType = currMenu.AsMapping["reward"].AsMapping["bonus_type"].AsString;
                UITexture icon = U3DUtil.FindChildDeep(itemOb, "Icon").GetComponent<UITexture>();
                string iconName = RewardM.GetIconName(bonusType);
                // The texture arrives asynchronously; the null check skips the assignment when the
                // icon object is gone by then.
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), delegate(UnityEngine.Object texture)
                {
                    if (icon != null)
                    {
                        icon.mainTexture = (texture as Texture);
                    }
                }, ResourceCtr.PRIORITY.NORMAL, 0);
                // The label is a colour tag, the target name and the amount, e.g. amount 50 gives
                // the tag, the name, then " +50".
                U3DUtil.FindChildDeep(itemOb, "Name").GetComponent<UILabel>().text = string.Format("{0}{1} +{2}", new object[]
				{
					"[ffc75a]",
                    RewardM.GetTargetName(bonusType),
					currMenu.AsMapping["reward"].AsMapping["amount"].AsInt
				});
				UISprite sprite = U3DUtil.FindChildDeep(itemOb, "Color").GetComponent<UISprite>();
				LPCValue lPCValue = currMenu.AsMapping["reward"].AsMapping["color"];
				// Without a "color" entry this default tag falls to the switch's default case,
				// which hides the frame sprite.
				string a = "[d9d9d9]";
				if (lPCValue != null)
				{
					a = ColorLPC.GetNGUIColor(lPCValue.AsInt);
				}
				// Only these four colour tags show a frame sprite, each with its own sprite name;
				// any other tag hides it.
				switch (a)
				{
			    case "[46bfb8]":
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "图标（蓝）";
					break;
				case "[e4751b]":
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "图标（暗金）";
					break;
				case "[ffc75a]":
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "图标（黄）";
					break;
				case "[b6ff83]":
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "图标（绿）";
					break;
				default:
					sprite.gameObject.SetActive(false);
					break;
				}
			}
			else
            {
				this.itemOb.SetActive(false);
            }
            // Effects and handlers are added on each Start, so the button objects are expected to
            // be fresh for each dialog instance.
            this.confirmButton.AddComponent<CButtonLightEffect>();
            this.cancelButton.AddComponent<CButtonLightEffect>();
            this.confirmButton.AddComponent<ButtonClickEffect>();
            this.cancelButton.AddComponent<ButtonClickEffect>();
            CButton cButton = this.confirmButton.GetComponent<CButton>();
            cButton.ClickHandler = (CButton.Click)Delegate.Combine(cButton.ClickHandler, new CButton.Click(this.ConfirmClickHandler));
            cButton = this.cancelButton.GetComponent<CButton>();
            cButton.ClickHandler = (CButton.Click)Delegate.Combine(cButton.ClickHandler, new CButton.Click(this.CancelClickHandler));
            // Paired with the removal in OnDestroy; a lost connection destroys the dialog instead
            // of leaving it open.
            MsgM.eventDisconnect += new MsgM.DisconnectHook(this.DestroyDialog);
		});
	}

    /// <summary>
    /// Returns srcStr without its leading run of srcChar; null or empty input gives an empty
    /// string, and a string made only of srcChar also gives an empty string.
    /// </summary>
    private string deleteHeadChar(string srcStr, char srcChar)
    {
        if (string.IsNullOrEmpty(srcStr))
        {
            return string.Empty;
        }
        string text = string.Empty;
        int i;
        for (i = 0; i < srcStr.Length; i++)
        {
            if (srcStr[i] != srcChar)
            {
                break;
            }
        }
        while (i < srcStr.Length)
        {
            text += srcStr[i];
            i++;
        }
        return text;
    }

    	/// <summary>
    	/// Set from the menu's "time" entry in Start and formatted by ShowTime.
    	/// </summary>
    	private int time;
	
	/// <summary>
	/// Invoked repeatedly by InvokeRepeating; when the local hour is 5 it destroys
	/// MenuFactory.dialog and stops repeating, otherwise it rewrites the content label from the
	/// time value.
	/// </summary>
	private void ShowTime()
	{
		int hour = DateTime.Now.Hour;
		if (hour == 5)
		{
            UnityEngine.Object.Destroy(MenuFactory.dialog);
            base.CancelInvoke("ShowTime");
            return;
		}
		this.contentOb.GetComponent<UILabel>().text = string.Format(L.HumanInvade_26, GameUtil.GetTimeSpan(this.time));
	}

	private void OnDestroy()
	{
		// A fresh delegate removes the one added in Start because delegate equality compares the
		// target and the method.
		MsgM.eventDisconnect -= new MsgM.DisconnectHook(this.DestroyDialog);
	}

	private void DestroyDialog()
	{
		UnityEngine.Object.Destroy(base.gameObject);
       	// Stops the repeating ShowTime so it does not run on a destroyed label.
       	base.CancelInvoke("ShowTime");
	}

	private void Update()
	{
        Scheduler.Call(delegate
        {
            // Escape acts as the cancel button and plays the button sound; Return acts as confirm
            // without a sound.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CancelClickHandler(null);
                SoundPlay.Play("ef_btn_001",false);
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                ConfirmClickHandler(null);
            }
        });
	}

	private void ConfirmClickHandler(GameObject button)
	{
        // Confirm hides the menu before running the handler, while cancel hides it after, so the
        // handlers see different menu states.
        if (this.doHide)
        {
            MenuFactory.HideMenu();
        }
        if (this.ConfirmHandler != null)
		{
			this.ConfirmHandler();
		}
		else
		{
			this.DefaultComfirmHandle();
		}
	}

	private void CancelClickHandler(GameObject button)
	{
        if (this.CancelHandler != null)
		{
			this.CancelHandler();
		}
		else
		{
			this.DefaultCancelHandle();
		}
		MenuFactory.HideMenu();
	}

	/// <summary>
	/// Falls back to the first entry of "items"; it does nothing when there is no menu or no
	/// "items" entry.
	/// </summary>
	private void DefaultComfirmHandle()
	{
		LPCValue currMenu = MenuM.CurrMenu;
		if (currMenu == null || currMenu.AsMapping["items"] == null)
		{
			return;
		}
		Operation.CmdSelectMenuItem.Go(currMenu.AsMapping["items"].AsArray[0]);
	}

	private void DefaultCancelHandle()
	{
		LPCValue currMenu = MenuM.CurrMenu;
        if (currMenu == null || currMenu.AsMapping["items"] == null)
		{
			return;
		}
		// Cancel selects the second entry, so a menu relying on the defaults needs at least two
		// items.
		Operation.CmdSelectMenuItem.Go(currMenu.AsMapping["items"].AsArray[1]);
	}

	public delegate void Confirm();

	public delegate void Cancel();
}
