/*
 * Shows closed support records five to a page from CustomerServiceUI.instance.historyData,
 * requesting pages with GetHistoryData only when they are not loaded, and lets the player read a
 * record's thread or delete it. A row click stores the selection, fetches the thread with GetDesc
 * unless desc caches it, and ShowDesc prints it in the shared info panel. Refresh resets the
 * selection and page count and redraws a given page. OnEnable sets a 700-wide text area, the title
 * position and a single delete button; OnDisable restores the defaults and clears the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CS_HistoryUI : MonoBehaviour
{
    const int PAGE_SIZE = 5;
    public Texture deleteIcon;
    public CButton pageUp;
    public CButton pageDown;
    public UILabel pageLabel;
    /// <summary>
    /// Must hold PAGE_SIZE rows, since SetData indexes slots 0 to 4 and Init pairs each row with
    /// icons by index.
    /// </summary>
    public List<GameObject> items;
    List<UILabel> titles = new List<UILabel>();
    /// <summary>
    /// Icon names per slot, appended to the texture path in Init; their order matches items.
    /// </summary>
    List<string> icons = new List<string> { "31003", "30093", "31002", "31009", "31007" };
    /// <summary>
    /// Label per record "type"; SetData looks up the raw value, so any value other than "0", "1" or
    /// "2" throws there.
    /// </summary>
    Dictionary<string, string> types = new Dictionary<string, string>
	{
		{"0" , L.CS_AskUI_1}, {"1" , L.CS_AskUI_2}, {"2" , L.CS_AskUI_3}
	};
    /// <summary>
    /// Slot of the selected row on its page, or -1.
    /// </summary>
    int selectIndex = -1;
    GameObject selectOb;
    /// <summary>
    /// Global record index of the selection, slot + pageIndex * PAGE_SIZE, or -1.
    /// </summary>
    int dataIndex = -1;
    int pageIndex = 0;
    /// <summary>
    /// Thread text per pid built by GetDesc; an entry also marks the reply as read for the hint
    /// effect.
    /// </summary>
    Dictionary<string, string> desc = new Dictionary<string, string>();
    public static CS_HistoryUI instance = null;
    int pageCount = 1;

    void Awake()
    {
        instance = this;
        Init();
        // Rounded up: 11 records give ceil(2.2) = 3 pages.
        pageCount = Mathf.CeilToInt(CustomerServiceUI.instance.historyDataCount * 1.0f / PAGE_SIZE);
        PageUpdate();
        pageUp.ClickHandler += sender =>
        {
            if (pageIndex <= 0)
                return;
            --pageIndex;
            PageUpdate();
        };
        pageDown.ClickHandler += sender =>
        {
            if (pageIndex >= pageCount - 1)
                return;
            ++pageIndex;
            PageUpdate();
            // Requests the newly shown page only if it is not loaded yet; the redraw above uses
            // what is already loaded.
            if (CustomerServiceUI.instance.historyData.Count <= pageIndex)
            {
                CustomerServiceUI.instance.GetHistoryData(pageIndex);
            }
        };
    }

    void OnEnable()
    {
        CustomerServiceUI.instance.infoPanel.scrollText.maxWidth = 700.0f;
        CustomerServiceUI.instance.title.transform.localPosition = new Vector3(-10f, -26f, 0f);
        if (CustomerServiceUI.instance.historyData.Count <= pageIndex)
        {
            CustomerServiceUI.instance.GetHistoryData(pageIndex);
        }
        // The only panel button in this view: delete, confirmed, then CarryOut(2).
        CustomerServiceUI.instance.infoPanel.AddButton(deleteIcon, index =>
        {
            MenuFactory.ShowBoolDialog(L.CS_HistoryUI_3, string.Empty, dialog =>
                {
                    Coroutine.DispatchService(CarryOut(2));
                });
        });
        EnableButton();
        ShowDesc();
    }

    void OnDisable()
    {
        CustomerServiceUI.instance.infoPanel.scrollText.maxWidth = 890.0f;
        CustomerServiceUI.instance.title.transform.localPosition = new Vector3(-10f, -70f, 0f);
        CustomerServiceUI.instance.DefaultButton();
        CustomerServiceUI.instance.infoPanel.Clear();
    }

    /// <summary>
    /// Drops the selection and recomputes the page total before redrawing the given page.
    /// </summary>
    public void Refresh(int page)
    {
        selectIndex = -1;
        dataIndex = -1;
        pageIndex = page;
        pageCount = Mathf.CeilToInt(CustomerServiceUI.instance.historyDataCount * 1.0f / PAGE_SIZE);
        PageUpdate();
    }

    void PageUpdate()
    {
        // With pageCount 0 the label shows 0 of 0; otherwise the page number is 1-based.
        pageLabel.text = string.Format(L.CS_HistoryUI_5, pageIndex + (pageCount > 0 ? 1 : 0), pageCount);
        if (pageIndex <= 0)
        {
            GrayCtr.StartGray(pageUp.gameObject);
        }
        else
        {
            GrayCtr.StopGray(pageUp.gameObject);
        }
        // With pageCount 0, pageIndex 0 >= -1 holds, so both page buttons gray out.
        if (pageIndex >= pageCount - 1)
        {
            GrayCtr.StartGray(pageDown.gameObject);
        }
        else
        {
            GrayCtr.StopGray(pageDown.gameObject);
        }
        // The marker reappears only on the page holding dataIndex, e.g. 12 shows on page 2
        // (indices 10 to 14).
        if (pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex)
        {
            selectOb.SetActive(true);
        }
        else if (selectOb != null)
        {
            selectOb.SetActive(false);
        }
        SetData();
        EnableButton();
        ShowDesc();
    }

    void EnableButton()
    {
        // Waits until the panel reports button 1.
        if (!CustomerServiceUI.instance.infoPanel.isExsitButton(1))
            return;
        // Button 1 is usable only with a loaded page and a selection on it.
        if (CustomerServiceUI.instance.historyData.Count > pageIndex && pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex)
        {
            CustomerServiceUI.instance.infoPanel.EnableButton(1, true, false);
        }
        else
        {
            CustomerServiceUI.instance.infoPanel.EnableButton(1, false, false);
        }
    }

    void SetData()
    {
        for (int i = 0; i < PAGE_SIZE; ++i)
        {
            // Slots past the loaded records of the page are hidden; an unloaded page hides all
            // five.
            if (CustomerServiceUI.instance.historyData.Count <= pageIndex || CustomerServiceUI.instance.historyData[pageIndex].Count <= i)
            {
                items[i].SetActive(false);
            }
            else
            {
                items[i].SetActive(true);
                titles[i].text = string.Format(L.CS_HistoryUI_2, types[CustomerServiceUI.instance.historyData[pageIndex][i]["type"].ToString()], CustomerServiceUI.instance.historyData[pageIndex][i]["title"].ToString());
                // Replied records whose thread is not cached get the hint effect on the Icon
                // child; otherwise an existing effect is detached.
                if (!desc.ContainsKey(CustomerServiceUI.instance.historyData[pageIndex][i]["pid"].ToString()) 
                    && string.Equals("1", CustomerServiceUI.instance.historyData[pageIndex][i]["is_reply"].ToString()))
                {
                    EffectHintTool.Get(items[i]).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", U3DUtil.FindChild(items[i], "Icon").transform);
                }
                else if (items[i].GetComponent<EffectHintTool>() != null)
                {
                    EffectHintTool.Get(items[i]).DetachEffect();
                }
            }
        }
    }

    void Init()
    {
        string urlPath = "Textures/monsterIcon/monstericon_";
        for (int i = 0; i < items.Count; ++i)
        {
            UITexture tex = U3DUtil.GetComponentInChildren<UITexture>(items[i]);
            // The closure captures this iteration's tex, so each icon lands on its own row when
            // the load finishes.
            ResourceCtr.DownLoad(urlPath, icons[i], icon =>
            {
                if (tex != null)
                    tex.mainTexture = icon as Texture;
            });
            UILabel title = U3DUtil.FindChild(items[i], "Desc").GetComponent<UILabel>();
            titles.Add(title);
            // Every row shares ItemClickHandler, which finds the slot through items.IndexOf.
            items[i].GetComponent<CButton>().ClickHandler += ItemClickHandler;
        }
    }

    void ItemClickHandler(GameObject sender)
    {
        // Re-clicking the selected record or a hidden row does nothing.
        if (dataIndex == items.IndexOf(sender) + pageIndex * PAGE_SIZE || !sender.activeInHierarchy)
            return;
        if (selectIndex >= 0)
        {
            // Hides the previous selection's marker before the new one is set.
            selectOb = U3DUtil.FindChild(items[selectIndex], "Selected");
            selectOb.SetActive(false);
        }
        selectIndex = items.IndexOf(sender);
        dataIndex = selectIndex + pageIndex * PAGE_SIZE;
        selectOb = U3DUtil.FindChild(items[selectIndex], "Selected");
        selectOb.SetActive(true);
        EnableButton();
        // Cached threads show at once; others are fetched and shown when GetDesc finishes.
        if (!desc.ContainsKey(CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString()))
        {
            Coroutine.DispatchService(GetDesc(), sender);
        }
        else
        {
            ShowDesc();
        }
    }

    void ShowDesc()
    {
        // With the page not loaded there is nothing to display.
        if (CustomerServiceUI.instance.historyData.Count <= pageIndex)
        {
            CustomerServiceUI.instance.infoPanel.Clear();
            return;
        }
        if (pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex &&
            desc.ContainsKey(CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString()))
        {
            CustomerServiceUI.instance.infoPanel.UpdateText(desc[CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString()]);
        }
        else
        {
            CustomerServiceUI.instance.infoPanel.Clear();
        }
        // Reading a cached thread whose row still has an EffectHintTool removes the effect and,
        // for replied records, lowers historyReply by one, never below 0, then refreshes hint 3.
        if (pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex && desc.ContainsKey(CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString())
            && items[selectIndex].GetComponent<EffectHintTool>() != null)
        {
            EffectHintTool.Get(items[selectIndex]).DetachEffect();
            if (string.Equals("1", CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["is_reply"].ToString()))
            {
                CustomerServiceUI.instance.historyReply--;
                CustomerServiceUI.instance.historyReply = Mathf.Max(CustomerServiceUI.instance.historyReply, 0);
                CustomerServiceUI.instance.SetHint(3);
            }
        }
    }

    // 获取回复内容
    IEnumerator GetDesc()
    {
        string platform = Logic.CustomerServiceM.platform3rd;
        string server = Logic.ME.serverID.ToString();
        string account = Logic.ME.user.Query<string>("account").Replace("#", "@");
        string gameid = SdkBase.GetConfig("common")["id"];
        string pid = CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString();
        // The flag is the md5 of a fixed prefix followed by gameid and server.
        string flag = Logic.WebUrlM.md5(string.Concat("CUSTOMER_SERVICE_SALT", gameid, server));
        // Same query shape as the feedback view but for the "closeinfo" thread.
        string url = string.Format("{6}query/platform/{0}/server/{1}/account/{2}/gameid/{3}/pid/{4}/type/closeinfo/flag/{5}", platform, server, account, gameid, pid, flag, Logic.CustomerServiceM.webgm);
        WWW www = new WWW(url.Trim());
        // Yields one frame at a time until the request completes.
        while (!www.isDone)
        { yield return null; }
        // Failure, an empty body or "ret":0 abandon the load without touching the cache.
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
            yield break;
        if (www.text.Contains("\"ret\":0"))
            yield break;
        var json = JsonMapper.ToObject(www.text.Trim());
        if (json == null)
            yield break;
        string text = string.Empty;
        // Walks the array backwards: the last entry opens the thread with the row title as header
        // and its content beneath, and later entries use the GM format when "is_gm" is "1" and the
        // player format otherwise.
        for (int i = json.Count - 1; i >= 0; --i)
        {
            DateTime date = new DateTime(1970, 1, 1);
            // posttime counts seconds from 1 Jan 1970; only month and day are printed.
            date = date.AddSeconds(Convert.ToInt32(json[i]["posttime"].ToString()));
            if (i == json.Count - 1)
            {
                text = text + string.Format(L.CS_HistoryUI_6, date.Month, date.Day, titles[selectIndex].text ) + "\n";
                text = text + json[i]["content"].ToString() + "\n";
            }
            else if (string.Equals(json[i]["is_gm"].ToString(), "1"))
            {
                text = text + string.Format(L.CS_HistoryUI_4, date.Month, date.Day, json[i]["content"].ToString()) + "\n";
            }
            else
            {
                text = text + string.Format(L.CS_HistoryUI_6, date.Month, date.Day, json[i]["content"].ToString()) + "\n";
            }
        }
        // The cache key is the first entry's pid, which ShowDesc matches against the selected
        // record.
        desc[json[0]["pid"].ToString()] = text;
        ShowDesc();
    }

    // 批处理(1已解决/2remove)
    IEnumerator CarryOut(int type)
    {
        string platform = Logic.CustomerServiceM.platform3rd;
        string server = Logic.ME.serverID.ToString();
        string account = Logic.ME.user.Query<string>("account").Replace("#", "@");
        string gameid = SdkBase.GetConfig("common")["id"];
        // Reads the selected record, so selectIndex must point at a loaded row.
        string pid = CustomerServiceUI.instance.historyData[pageIndex][selectIndex]["pid"].ToString();
        string flag = Logic.WebUrlM.md5(string.Concat("CUSTOMER_SERVICE_SALT", gameid, server));
        string url = string.Format("{7}execute/platform/{0}/server/{1}/account/{2}/flag/{3}/gameid/{4}/pid/{5}/type/{6}", platform, server, account, flag, gameid, pid, type, Logic.CustomerServiceM.webgm);
        WWW www = new WWW(url.Trim());
        while (!www.isDone)
        { yield return null; }
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
            yield break;
        // Any response without "ret":1 leaves the list as it is.
        if (!www.text.Contains("\"ret\":1"))
            yield break;
        // Requests a page that survives the removal: 11 records while on page 2 give ceil((11 - 1)
        // / 5) - 1 = 1, so page 1 is loaded; never below 0.
        int page = Mathf.Min(pageIndex, Mathf.CeilToInt((CustomerServiceUI.instance.historyDataCount*1.0f - 1)/PAGE_SIZE)-1);
        page = Mathf.Max(page, 0);
        CustomerServiceUI.instance.GetHistoryData(page);
    }
}
