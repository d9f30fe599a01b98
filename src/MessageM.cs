/*
 * Static queue of popup texts shown one at a time in a single dialog. ShowMessage appends a text
 * and opens the dialog only when none is up and no scene is loading; later texts wait in the
 * queue. The open dialog's Update calls ForceUpdate, which adds frame time to a timer and, after
 * 3600 seconds, moves on to the next text or removes the dialog when the queue is empty. After a
 * scene load Recover shows the head text again without restarting its timer. ShowIconMessage
 * replaces any current dialog with an icon dialog that does not use the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class MessageM
{
    /// <summary>
    /// The current dialog object, either the text dialog or the icon dialog; null means neither is
    /// shown.
    /// </summary>
    static public GameObject dialog = null;

    /// <summary>
    /// Index 0 is the text on screen; entries after it are waiting.
    /// </summary>
    static private List<string> _text_list = new List<string>();
    static private float _time_stamp = 0;
    static private float _persist_secs = 3600;

    static MessageM()
    {
        // Runs once, when the class is first used, so Recover is hooked to every later scene load.
        SceneM.eventLoaded += OnLoaded;
    }

    static void OnLoaded(string scene)
    {
        Recover();
    }

    static public void ShowMessage(string text)
    {
        _text_list.Add(text);
        // During a scene load the text only waits; Recover shows it after the load.
        if (dialog == null && !SceneM.IsLoading)
        {
            ShowMessage();
        }
    }

    //如果有人侵更新倒计时
    static public void UpdataText(string text)
    {
        if (dialog == null) return;
        MessageDialog dialogScript = dialog.GetComponent<MessageDialog>();
        if (dialogScript == null) return;
        //必须是人侵类消息
        if (dialogScript.contentOb.text.IndexOf(L.HumanInvade_0) == -1) return;
        dialogScript.contentOb.text = text;
    }

    //back kindly to update the MsgDialog.
    static public void Update()
    {
        //the shown text has been displayed, so remove it.
        if (_text_list.Count > 0)
        {
            _text_list.RemoveAt(0);
        }
        ShowMessage();
    }

    //updates for a new msg
    static public void ForceUpdate()
    {
        _time_stamp += Time.deltaTime;
        // The timer resets whenever a text is shown, so each text lasts up to 3600 seconds of
        // frame time unless dismissed earlier.
        if (_time_stamp < _persist_secs) return;

        Update();
    }

    //try to restore the persist the msg = = ~
    static public void Recover()
    {
        if (_text_list.Count < 1) return;

        // Showing resets the timer, so the elapsed time is saved and put back: 1200 seconds shown
        // before a load leaves 2400 seconds after it.
        if (_time_stamp < _persist_secs && dialog == null)
        {
            float restore = _time_stamp;
            ShowMessage();
            _time_stamp = restore;
        }
    }

    static public void Clear()
    {
        _text_list.Clear();
    }

    static void ShowMessage()
    {
        //  如无消息则返回
        if (_text_list.Count < 1)
        {
            if (dialog != null)
            {
                // An empty queue also closes the dialog, so Update on the last text removes the
                // popup.
                Object.Destroy(dialog);
                dialog = null;
            }
            return;
        }

        string text = _text_list[0];
        // An existing dialog is reused and only its text is swapped; a new one is instantiated
        // under the "Model" object.
        if (dialog == null)
        {
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/msgDialog");
            dialog = GameObjectLoader.Instantiate(prefab, GameObject.Find("Model").transform);
            MessageDialog dialogScript = dialog.GetComponent<MessageDialog>();
            if (dialogScript == null) throw new System.Exception("missing component");

            //  设置文本
            dialogScript.contentOb.text = text;

            _time_stamp = 0;
        }
        else
        {
            MessageDialog dialogScript = dialog.GetComponent<MessageDialog>();
            if (dialogScript == null) throw new System.Exception("missing component");

            //  设置文本
            dialogScript.contentOb.text = text;

            _time_stamp = 0;
        }
    }

    static public void ShowIconMessage(string title, string cnt, string[] icon)
    {
        if (dialog != null)
        {
            Object.Destroy(dialog);
            dialog = null;
        }

        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/msgIconDialog");
        dialog = GameObjectLoader.Instantiate(prefab, GameObject.Find("Model").transform);
        MessageIconDialog dialogScript = dialog.GetComponent<MessageIconDialog>();
        if (dialogScript == null) throw new System.Exception("missing component");

        //  设置文本
        dialogScript.infoTitle.text = title;
        dialogScript.contentOb.text = cnt;

        GameObject basIcon = dialogScript.funIcon.gameObject;

        List<GameObject> icons = new List<GameObject>() { basIcon };
        for (int i = 1; i < icon.Length; i++)
        {
            // Clones the prefab icon for every path after the first, giving one icon per entry of
            // icon.
            icons.Add(GameObjectLoader.InstantiateLayer(basIcon, basIcon.transform.parent));
        }

        //重新设置icon的位置
        for (int i = 0; i < icons.Count; i++)
        {
            int index = i;
            int offsetX = 0;

            // Icons are spread 70 units apart around x = 0: three icons get -70, 0 and 70, two get
            // -35 and 35, and four get -105, -35, 35 and 105.
            if (icons.Count % 2 == 1 && index == Mathf.FloorToInt(icons.Count / 2f))
                offsetX = 0;
            else if (index < Mathf.FloorToInt(icons.Count / 2f))
                offsetX = -35 * (icons.Count - 1 - index * 2);
            else if (icons.Count % 2 == 1)
                offsetX = 35 * (index - Mathf.FloorToInt(icons.Count / 2f)) * 2;
            else
                offsetX = 35 * ((index + 1 - Mathf.FloorToInt(icons.Count / 2f)) * 2 - 1);

            icons[index].transform.localPosition = new Vector3(offsetX, icons[index].transform.localPosition.y, icons[index].transform.localPosition.z);
            ResourceCtr.DownLoad(icon[index], delegate(UnityEngine.Object obj)
            {
                // A failed load leaves the icon's existing texture in place.
                if (obj != null)
                    icons[index].GetComponent<UITexture>().mainTexture = (Texture)obj;
            }, ResourceCtr.PRIORITY.HIGHT, 300);
        }
    }
}
