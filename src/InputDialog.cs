/*
 * Two text-entry dialogs opened by static helpers. ShowInputDialog loads the InputDialog prefab
 * under "Model", subscribes the confirm callback, and chooses the prompt by whether the local
 * player leads a group. Confirm passes the input label's text to ConfirmHandler and cancel calls
 * CancelHandler; both destroy the dialog, as does a disconnect. ShowBoolInputDialog instead sets
 * up a BoolInputIntDialog from a separate prefab with a string callback, bType 1, a character
 * limit and the default keyboard.
 */
using UnityEngine;
using Util;
using Logic;

public class InputDialog : MonoBehaviour 
{
	public delegate void Confirm( string content );
	public delegate void Cancel();

	public event Confirm ConfirmHandler;
    public event Cancel CancelHandler;

	public UIInput input;
	public CButton confirmBtn;
	public CButton cancelBtn;
	public UILabel title;
	public UILabel prompt;

    void OnConfirmEventHandler( GameObject sender )
	{
		if( ConfirmHandler != null )
			ConfirmHandler.Invoke( input.label.text );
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
        // The disconnect subscription made here is removed in OnDestroy.
        Scheduler.Call(delegate
        {
		    confirmBtn.ClickHandler += OnConfirmEventHandler;
		    cancelBtn.ClickHandler += OnCancelEventHandler;
		    MsgM.eventDisconnect += DestroyDialog;
        });
	}
	
	void OnDestroy()
	{
		MsgM.eventDisconnect -= DestroyDialog;
    }
	
	void DestroyDialog()
	{
		Destroy( gameObject );
	}

	public static void ShowInputDialog( string title , Confirm confirm )
	{	
		GameObject rawGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/InputDialog");
		GameObject go = GameObjectLoader.Instantiate(rawGo, GameObject.Find("Model").transform);
		go.GetComponent<InputDialog>().ConfirmHandler += confirm;
		go.GetComponent<InputDialog>().title.text = title;
		if( !GroupM.IsGroupLeader() )
		{
			go.GetComponent<InputDialog>().prompt.text = L.InputDialog_1;
		}
		else
		{
			go.GetComponent<InputDialog>().prompt.text = L.InputDialog_2;
		}
	}
	
	public static void ShowBoolInputDialog( string content , int length, BoolInputIntDialog.StringConfirm confirm )
	{	
		GameObject rawGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/BoolInputDialog");
		GameObject go = GameObjectLoader.Instantiate(rawGo, GameObject.Find("Model").transform);
		BoolInputIntDialog dialog = go.GetComponent<BoolInputIntDialog>();
		dialog.stringConfirmHandler = confirm;
		dialog.tip.text = content;
		dialog.bType = 1;
		// length caps how many characters can be typed.
		dialog.input.maxChars = length;
		dialog.input.type = UIInput.KeyboardType.Default;
	}
}
