/*
 * Shows the recommended server on the login screen and opens the server picker when its button is
 * clicked. Awake works through Scheduler.Call: it sets the static instance, hides both hint labels
 * and draws once. PhoneServerUI calls Redraw again after a server is confirmed.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class PhoneRecommendServer : MonoBehaviour 
{
    public UILabel label;
    public CButton button;
    
    public UILabel labelClue;
    public UILabel labelAnti;
    
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        Scheduler.Call(() =>
                       {
                           instance = this;

                           button.ClickHandler += delegate(GameObject sender) {
                               PhoneServerUI.Open();
                           };

                           if (labelClue != null)
                               labelClue.gameObject.SetActive(false);
                           if (labelAnti != null)
                               labelAnti.gameObject.SetActive(false);

                           Redraw();
                       });
    }

    public void Redraw()
    {
        Dictionary<string, string> server = GameSetting.RecommendServer;

        // The URL-escaped dist is stored even when GroupName is missing, so a server can be saved
        // while the label stays empty.
        if (server != null && server.ContainsKey("dist"))
            PlayerPrefs.SetString("recommend_server", WWW.EscapeURL(server["dist"]));

        if (server != null && server.ContainsKey("GroupName") && server.ContainsKey("dist"))
        {
            label.text = string.Format("{0} {1}", server["GroupName"], server["dist"]);
        }
        else
        {
            label.text = string.Empty;    
        }
    }
    
    public static PhoneRecommendServer instance;
}
