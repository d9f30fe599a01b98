/*
 * Closes a text-input dialog through its ok and cancel buttons. Ok passes the input as an int when
 * bType is 0, or as a string otherwise, to whichever handler is set, swallowing any exception.
 * Both buttons then destroy the dialog object.
 */
using System;
using Logic;
using UnityEngine;

public class BoolInputIntDialog : MonoBehaviour
{
	public BoolInputIntDialog.Confirm confirmHandler;
	public BoolInputIntDialog.StringConfirm stringConfirmHandler;
	public BoolInputIntDialog.Cancel cancelHandler;

	public CButton ok;

	public CButton cancel;

	public UILabel tip;

	public UIInput input;

	/// <summary>
	/// 0 selects the int handler; any other value selects the string handler.
	/// </summary>
	public int bType;

	private void Awake()
	{
		// Registered in Awake, so ok and cancel must already be assigned on the prefab.
		this.ok.ClickHandler += delegate(GameObject sender)
		{
			if (this.bType == 0)
			{
				if (this.confirmHandler != null)
				{
					try
					{
						// Text that Convert.ToInt32 cannot parse throws here and is swallowed, so
						// the handler is not called but the dialog still closes.
						this.confirmHandler(Convert.ToInt32(this.input.text));
					}
					catch
					{
					}
				}
			}
			else if (this.stringConfirmHandler != null)
			{
				try
				{
					this.stringConfirmHandler(this.input.text);
				}
				catch
				{
				}
			}
			UnityEngine.Object.Destroy(base.gameObject);
		};
		this.cancel.ClickHandler += delegate(GameObject sender)
		{
			if (this.cancelHandler != null)
			{
				this.cancelHandler();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		};
	}

	public delegate void Confirm(int num);

    public delegate void StringConfirm(string text);

	public delegate void Cancel();
}
