/*
 * Hosts the customer service screen: a row of menu buttons that toggle matching panels, a shared
 * info panel with a return button, and paged ticket data fetched over HTTP. Awake sets the static
 * instance, builds the background and info panel, then requests page 0 of both the "deal" and
 * "close" lists. Start wires the menus and opens menus[selectDefault]. GetData parses each reply
 * into per-page lists, counts and reply totals, updates the menu hint badges, and refreshes
 * CS_FeedbackUI or CS_HistoryUI when that view is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

using Logic;
using static Logic.Operation;

public class CustomerServiceUI : MonoBehaviour {
    public static CustomerServiceUI instance;
    /// <summary>
    /// Static, so it can be set before this object exists. It indexes both menus and panels, which
    /// are matched by position.
    /// </summary>
    public static int selectDefault = 0;
    public List<GameObject> menus;
    public List<GameObject> panels;
    public GameObject title;
    public UnityEngine.Texture returnIcon;

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    [HideInInspector]
    public List<LitJson.JsonData> feedbackData = new List<LitJson.JsonData>();
    [HideInInspector]
    public List<LitJson.JsonData> historyData = new List<LitJson.JsonData>();

    [HideInInspector]
    public int feedbackDataCount = 0;
    [HideInInspector]
    public int historyDataCount = 0;

    [HideInInspector]
    public int feedbackReply = 0;
    [HideInInspector]
    public int historyReply = 0;

    private int selectIndex = -1;

    void Awake() {
        Scheduler.Call(delegate() {
            // Other screens, such as AnswersItem, reach infoPanel through this static instance.
            instance = this;
            ChatUI.inputActive = false;
            // add background
            GameObject background = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(background, GetComponentInChildren<UIPanel>().transform);

            // add info panel
            GameObject targetPanel = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject _infoPanel = GameObjectLoader.InstantiateLayer(targetPanel, GetComponentInChildren<UIPanel>().transform);
            infoPanel = _infoPanel.GetComponent<ScrollInfoPanel>();

            DefaultButton();
            GetFeedbackData(0);
            GetHistoryData(0);
        });
    }

    void Start() {
        Scheduler.Call(delegate() {
            InitMenu();
            MenuClickHandler(menus[selectDefault]);
        });
    }

    void OnDestroy() {
        ChatUI.inputActive = true;
    }

    private void InitMenu() {
        foreach (GameObject menu in menus) {
            menu.GetComponent<CButton>().ClickHandler += MenuClickHandler;
        }
    }

    private void MenuClickHandler(GameObject sender) {
        if (selectIndex == menus.IndexOf(sender)) {
            return;
        }

        if (selectIndex >= 0) {
            U3DUtil.FindChild(menus[selectIndex], "Mask").SetActive(false);
            panels[selectIndex].SetActive(false);
        }

        selectIndex = menus.IndexOf(sender);

        U3DUtil.FindChild(menus[selectIndex], "Mask").SetActive(true);
        panels[selectIndex].SetActive(true);
    }

    /// <summary>
    /// Removes any buttons the panel already had and leaves only return, which destroys the whole
    /// screen. OnDestroy then turns chat input back on.
    /// </summary>
    public void DefaultButton() {
        infoPanel.ClearButton();

        infoPanel.AddButton(returnIcon, delegate(int index) {
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// Only menu 2 (feedback) and menu 3 (history) have counts; any other index yields 0 and hides
    /// its badge. A menu without a Hint child is skipped.
    /// </summary>
    public void SetHint(int index) {
        GameObject hintOb = U3DUtil.FindChildDeep(menus[index], "Hint");
        if (hintOb == null) {
            return;
        }
        int num = 0;
        if (index == 2) {
            num = feedbackReply;
        } else if(index == 3) {
            num = historyReply;
        }

        if (num <= 0) {
            hintOb.SetActive(false);
            return;
        }

        U3DUtil.GetComponentInChildren<UILabel>(hintOb).text = num.ToString();
        hintOb.SetActive(true);
    }

    public void GetFeedbackData(int page) {
        Coroutine.DispatchService(GetData("deal", page), gameObject, null, string.Empty);
    }

    public void GetHistoryData(int page) {
        Coroutine.DispatchService(GetData("close", page), gameObject, null, string.Empty);
    }

    private IEnumerator GetData(string type, int page) {
        string platform = CustomerServiceM.platform3rd;
        string server = Logic.ME.serverID.ToString();
        // A # in the account name is sent as @.
        string account = Logic.ME.user.Query<string>("account").Replace("#", "@");

        // get gameid
        string gameid = SdkBase.GetConfig("common")["id"];

        // add Flag
        string flag = WebUrlM.md5("CUSTOMER_SERVICE_SECRET" + gameid + server);
        // The service prefix is placeholder {7}, and the page is sent one-based, so page 0
        // requests p/1.
        string url = string.Format(
            "{7}query/platform/{0}/server/{1}/account/{2}/gameid/{3}/type/{4}/p/{5}/flag/{6}", 
            platform, server, account, gameid, type, page + 1, flag, CustomerServiceM.webgm
        );

        WWW www = new WWW(url.Trim());
        // Polls once per frame until the request completes.
        while (!www.isDone) {
            yield return null;
        }

        // the connect error
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim())) {
            yield break;
        }

        // ret: 0 error         ret: 1 success
        if (www.text.Contains("\"ret\":0")) {
            yield break;
        }

        JsonData json = JsonMapper.ToObject(www.text.Trim());
        if (json == null) {
            yield break;
        }
        if (string.Equals(type, "deal")) {
            if (json.Contains("count")) {
                // If a response omits count, the value from the previous reply is kept.
                feedbackDataCount = Convert.ToInt32(json["count"].ToString());
            }

            // there is not any datas
            if (feedbackDataCount <= 0) {
                feedbackData.Clear();
                feedbackReply = 0;

                SetHint(2);

                if (CS_FeedbackUI.instance != null && CS_FeedbackUI.instance.gameObject.activeInHierarchy) {
                    CS_FeedbackUI.instance.Refresh(0);
                }
                yield break;
            }

            if (json.Contains("reply")) {
                feedbackReply = Convert.ToInt32(json["reply"].ToString());
                SetHint(2);
            }

            // Drops this page and every later one before appending, so feedbackData[page] holds
            // the new desc. For example, with 3 pages stored and page 1 fetched, two entries are
            // removed and the count ends at 2.
            if (feedbackData.Count > page) {
                feedbackData.RemoveRange(page, feedbackData.Count - page);
            }

            if (json.Contains("desc")) {
                feedbackData.Add(json["desc"]);
            }

            if (CS_FeedbackUI.instance != null && CS_FeedbackUI.instance.gameObject.activeInHierarchy) {
                CS_FeedbackUI.instance.Refresh(page);
            }
        } else if (string.Equals(type, "close")) {
            if (json.Contains("count")) {
                historyDataCount = Convert.ToInt32(json["count"].ToString());
            }

            // there is not any datas
            if (historyDataCount <= 0) {
                historyData.Clear();
                historyReply = 0;

                SetHint(3);

                if (CS_HistoryUI.instance != null && CS_HistoryUI.instance.gameObject.activeInHierarchy) {
                    CS_HistoryUI.instance.Refresh(0);
                }
                yield break;
            }

            if (json.Contains("reply")) {
                historyReply = Convert.ToInt32(json["reply"].ToString());
                SetHint(3);
            }

            // Same truncation as the deal branch, so historyData[page] holds the newest copy of
            // that page.
            if (historyData.Count > page) {
                historyData.RemoveRange(page, historyData.Count - page);
            }

            if (json.Contains("desc")) {
                historyData.Add(json["desc"]);
            }


            if (CS_HistoryUI.instance != null && CS_HistoryUI.instance.gameObject.activeInHierarchy) {
                CS_HistoryUI.instance.Refresh(page);
            }
        }
    }
}
