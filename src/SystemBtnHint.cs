/*
 * Shows a customer service reply marker with a count on the system button. On a scheduled Awake it
 * registers itself as the static instance and starts GetData, which queries the web GM endpoint
 * for replies, stores the clamped count in csNum and calls CheckHint; DeleteCS clears the count
 * afterwards. CheckBtnHint lets other menus list this button while a reply is pending.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SystemBtnHint:MonoBehaviour {
    public GameObject hint;
    public UILabel numLabel;
    /// <summary>
    /// Running total shown on the label; CheckHint adds csNum each time it runs, so it returns to 0
    /// only through DeleteCS.
    /// </summary>
    int tatol = 0;
    public static int csNum = 0;
    public static SystemBtnHint instance;

    public static bool showHint = false;
    
    public static List<string> CheckBtnHint(){
        List<string> hintBtn = new List<string>();

        if(!showHint) return hintBtn;
        if(csNum>0){
            hintBtn.Add(L.SystemMenuBtn_15);
        }
       
        return hintBtn;
    }

    public static void DeleteCS(){
        csNum = 0;
        // The total is reset before CheckHint, so with csNum now 0 the marker is hidden.
        if(instance==null) return;
        instance.tatol = 0;
        instance.CheckHint();
    }// end DeleteCS

    void Awake()
    {
        Scheduler.Call(
        () =>
        {
            instance = this;
            hint.SetActive(false);

            Coroutine.DispatchService(GetData("deal" ,0),gameObject );

        });
    }

    private void CheckHint()
    {
        tatol += csNum;

        if (tatol > 0)
        {
            showHint = true;
            numLabel.text = tatol.ToString();
        }
        else
        {
            showHint = false;

        }
        hint.SetActive(showHint);

    }

    IEnumerator GetData(string type, int page)
    {
        string platform = CustomerServiceM.platform3rd;
        string server = ME.serverID.ToString();
        string account = ME.user.Query<string>("account").Replace("#", "@");
        string gameid = SdkBase.GetConfig("common")["id"];
        // The flag is an MD5 of a fixed prefix, the game id and the server, sent with the query;
        // the page number is sent one-based.
        string flag = Logic.WebUrlM.md5("CUSTOMER_FLAG_SALT" + gameid + server);
        string url = string.Format("{7}query/platform/{0}/server/{1}/account/{2}/gameid/{3}/type/{4}/p/{5}/flag/{6}",
        platform,
        server,
        account,
        gameid,
        type,
        page + 1,
        flag,
        CustomerServiceM.webgm
        );
        WWW www = new WWW(url.Trim());
        // Polls once per frame until the request finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
        {
            yield break;
        }
        // A body containing "ret":0 ends the check without changing the marker.
        if (www.text.Contains("\"ret\":0"))
        {
            yield break;
        }
        JsonData json = JsonMapper.ToObject(www.text.Trim());
        if (json == null)
        {
            yield break;
        }
        if (((IDictionary)json).Contains("reply"))
        {
            csNum = Convert.ToInt32(json["reply"].ToString());
        }
        // Caps the count at 1, so a reply of 5 shows as 1; a missing reply key leaves csNum at its
        // previous value.
        csNum = Mathf.Min(1, csNum);
        CheckHint();
    }
}
