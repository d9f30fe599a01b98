/*
 * Popup with an unequip button and a background that closes it. rid must be set before Show.
 * Unequip picks a free page-1 bag slot for the user, sends CmdUnequip, unloads the item locally
 * from the current baggage character and hides. It alerts instead when no slot is free.
 */
using UnityEngine;
using Logic;

public class EquipPopMenu : MonoBehaviour 
{
    public CButton unequip;
    public CButton background;

    public static EquipPopMenu instance;

    /// <summary>
    /// Write-only; only the unequip handler reads the stored rid.
    /// </summary>
    public string rid
    {
        set
        {
            _rid = value;
        }
    }

    private string _rid;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            background.ClickHandler += (sender) =>
            {
                Hide();
            };

            unequip.ClickHandler += (sender) =>
            {
                // The target slot is found before the server command is sent, so a full bag never
                // issues the command.
                string pos = ContainerM.GetFreePos(ME.user, 1);
                if (string.IsNullOrEmpty(pos))
                {
                    App.alart.Show("包裹已满无法卸载！");
                    return;
                }
                else
                {
                    Operation.CmdUnequip.Go(_rid, ME.GetRid(), pos);
					// The local unload follows the command directly, so the UI updates without
					// waiting for the server.
					Property ob = Rid.FindObjectByRid(_rid);
					(Rid.FindObjectByRid(BaggageUI.player) as Container).UnloadProperty(ob);
                    Hide();
                    NewBie.RecordNewbieOp("BaggageEquip", "Unload");
                }
            };
          
            instance = this;
            Hide();
        });
    }

    public static void Show()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(true);
        }
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
