/*
 * Hosts a dialog screen. Show clears item rows left from a previous page, fills the speaker name
 * and portrait, and waits for the CommonMove to finish before the text starts. The static items
 * list is shared with DialogContent and DialogItem, which add rows to it and clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dialog : MonoBehaviour
{
	public CommonMove dialogTextureMsOb;
    public DialogContent dcOb;
    public DialogObName dcNameOb;
    public DialogTexture dtOb;

    public static List<GameObject> items = new List<GameObject>();
	void Awake(){
        SceneM.eventUnload += (string scene) => {
            MenuFactory.HideMenu();
        };
        //Stop walk
        if (InstanceUserMoveController.instance != null) 
				{
			InstanceUserMoveController.instance.CancelWalk();
		}
	}
    void Start()
    {
        Scheduler.Call(delegate
        {
            Show();
        });
    }
    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            if (items.Count > 0)
            {
                foreach (GameObject gb in items)
                {
                    Destroy(gb);
                }
                items.Clear();
            }
        });
    }
    public void Show()
    {
        if (items.Count > 0)
        {
            // items[0] is DialogContent's template row, reused for the first choice, so it is only
            // hidden; the later rows are clones and are destroyed.
            items[0].SetActive(false);
            for (int i = 1; i < items.Count; i++)
            {
                Destroy(items[i]);
            }
            items.Clear();
        }
        dcNameOb.ShowDialogObName();
        dtOb.ShowTexture();
        Coroutine.DispatchService(ShowContent(),gameObject);
    }
    IEnumerator ShowContent()
    {
        while (!dialogTextureMsOb.isFinished)
        {
            yield return null;
        }
        dcOb.ShowContent();
    }
}
