/*
 * Full-screen message popup driven by MessageM. While open it advances MessageM's display timer
 * every frame and closes on a mouse click or Return. Closing calls OnDestroyEvent, plays the end
 * animation and destroys the object only when that animation calls back. Destruction clears
 * MessageM's queue and drops the login hook.
 */
using UnityEngine;
using Logic;

public class MessageDialog : MonoBehaviour
{
    public GameObject bgChangeOb;
    public UILabel contentOb;
    public SwfChangeScale scaleScript;
    public delegate void OnDestroyHandler();
    public OnDestroyHandler OnDestroyEvent;

    public static MessageDialog instance;

	void Awake ()
	{
        Scheduler.Call(delegate()
        {
            instance = this;
            // Kept across scene loads, so it closes only by input, by login success or by
            // MessageM.
            DontDestroyOnLoad(gameObject);
            
            ME.eventLoginOK += DestroyDialog;
        });
	}

    void Update()
    {
        Scheduler.Call(delegate()
        {
            MessageM.ForceUpdate();
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
            {
                SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.QUEUE);
                DestroyDialog();
            }
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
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

        // Destruction is deferred: SwfChangeScale is given the method name "OnEndAnimation", which
        // destroys the object once the animation ends.
        scaleScript.StartEndAnimation(gameObject, "OnEndAnimation");
    }

    void OnEndAnimation()
    {
        Destroy(gameObject);
    }
}
