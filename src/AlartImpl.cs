/*
 * Implements Alart by logging the message, then clearing and updating MessageM before showing
 * either a plain message or a titled icon message.
 */
using UnityEngine;
using Logic;

public class AlartImpl : Alart {
	public void Show(string msg){
        App.log.Trace("AlartImpl.cs", msg);
        MessageM.Clear();

		MessageM.Update();
		MessageM.ShowMessage(msg);
	}

    public void ShowIconDialog(string title, string cnt, string[] icon)
    {
        MessageM.Clear();
        MessageM.Update();
        MessageM.ShowIconMessage(title, cnt, icon);
    }
}
