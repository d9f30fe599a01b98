/*
 * A single-line text entry dialog. ShowChatDialog loads the prefab under "Model", subscribes the
 * caller's confirm callback, sets the title and caption, and caps input at 80 characters. Confirm
 * stays grayed until the input holds non-whitespace text. Confirming passes input.text to
 * ConfirmHandler and cancelling calls CancelHandler; both then destroy the dialog. The static
 * isActive flag is raised while a dialog exists and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using Util;
using Logic;

public class ChatDialog : MonoBehaviour 
{
	public delegate void Confirm( string content );
	public delegate void Cancel();

	public event Confirm ConfirmHandler;
    public event Cancel CancelHandler;

	public UIInput input;
	public CButton confirmBtn;
	public CButton cancelBtn;
	public UILabel title;
	public UILabel content;

    public static bool isActive = false;

    void OnConfirmEventHandler( GameObject sender )
	{
        // Button clicks are ignored while confirm is grayed; the Return key passes null as the
        // sender, so the gray check does not apply to it.
        if (sender != null && GrayCtr.IsGray(sender)) {
            return;
        }
		if( ConfirmHandler != null )
			ConfirmHandler.Invoke( input.text );
		Destroy( gameObject );
	}

	void OnCancelEventHandler( GameObject sender )
	{
        if( CancelHandler != null )
            CancelHandler.Invoke();
		Destroy( gameObject );
    }
	
	void Awake()
	{
		confirmBtn.ClickHandler += OnConfirmEventHandler;
		cancelBtn.ClickHandler += OnCancelEventHandler;
		MsgM.eventDisconnect += DestroyDialog;
		GrayCtr.StartGray(confirmBtn.gameObject);
		// Both typing and submitting re-run the empty-text check on the confirm button.
		input.onChanged += delegate(string inputString)
		{
			 EnableConfirmBtn ();
		};
		input.onSubmit += delegate(string inputString)
		{
			EnableConfirmBtn();
		};
	}
	
	IEnumerator Start()
	{
        isActive = true;

		// Waits one frame, then enables and focuses the input that ShowChatDialog left disabled.
		yield return 1;

		input.enabled = true;
        input.selected = true;
	}
	
	void OnDestroy()
	{
		MsgM.eventDisconnect -= DestroyDialog;
        isActive = false;
    }
	
	void DestroyDialog()
	{
		Destroy( gameObject );
	}
	
	void EnableConfirmBtn()
	{
		// Whitespace-only text counts as empty; for example, "  " keeps confirm grayed.
		if (input.text.Trim ().Length > 0) 
		{
			GrayCtr.StopGray(confirmBtn.gameObject);
		}
		else
		{
			GrayCtr.StartGray(confirmBtn.gameObject);
		}
	}

    void Update()
    {
        Scheduler.Call(delegate
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCancelEventHandler(null);
            }
			if(Input.GetKeyDown(KeyCode.Return) ){
				OnConfirmEventHandler(null);
			}
        });
    }
	
	public static void ShowChatDialog( string title , string content , Confirm confirm)
	{	
		GameObject parent = GameObject.Find("Model");
		GameObject rawGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/ChatDialog");
		GameObject go = GameObjectLoader.Instantiate(rawGo, parent.transform);
		go.GetComponent<ChatDialog>().ConfirmHandler += confirm;
		// A null or empty title falls back to the localized default.
		go.GetComponent<ChatDialog>().title.text = string.IsNullOrEmpty(title) ? L.CHATDIALOG_1 : title;
        go.GetComponent<ChatDialog>().content.text = content;
		go.GetComponent<ChatDialog>().input.enabled = false;
		go.GetComponent<ChatDialog>().input.maxChars = 80;
        isActive = true;
	}
}
