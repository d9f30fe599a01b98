/*
 * Popup with a title, text and icons built by MessageM.ShowIconMessage. It closes on any click or
 * Return, on login success, on disconnect, or on a click on the background button. Unlike
 * MessageDialog it is destroyed at once, without an end animation, and it plays the button sound
 * as it is destroyed. Destruction clears MessageM's text queue and removes both event hooks.
 */
using UnityEngine;
using Logic;

public class MessageIconDialog : MonoBehaviour
{
    public GameObject bgChangeOb;
    public UILabel infoTitle;
    public UILabel contentOb;
    public UITexture funIcon;
    public delegate void OnDestroyHandler();
    public OnDestroyHandler OnDestroyEvent;

    public static MessageIconDialog instance;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            
            ME.eventLoginOK += DestroyDialog;
            MsgM.eventDisconnect += DestroyDialog;

            //  点击其他任何位置后销毁自己
            CButton cbutton = bgChangeOb.GetComponent<CButton>();
            cbutton.ClickHandler += ClickHandler;
        });
    }

    void Update()
    {
        Scheduler.Call(delegate()
        {
            MessageM.ForceUpdate();
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
            {
                DestroyDialog();
            }
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            // Played from OnDestroy, so the sound also plays when the dialog is closed by login or
            // disconnect events.
            SoundPlay.Play("ef_btn_001", false, false);

            MessageM.Clear();
            ME.eventLoginOK -= DestroyDialog;
            MsgM.eventDisconnect -= DestroyDialog;
        });
    }

    void DestroyDialog()
    {
        if (OnDestroyEvent != null)
        {
            OnDestroyEvent();
        }

        Destroy(gameObject);
    }

    void ClickHandler(GameObject ob)
    {
        // Lets MessageM drop the head of its queue and show the next text, or remove its dialog
        // when none is left, before this one goes.
        MessageM.Update();
        DestroyDialog();
    }
}
