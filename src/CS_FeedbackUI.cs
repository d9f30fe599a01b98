/*
 * Shows the player's open feedback records five to a page and lets them select one to read its
 * reply thread, append to it, mark it resolved or remove it. Record pages live in
 * CustomerServiceUI.instance.feedbackData and are requested with GetFeedbackData only when the
 * list holds fewer pages than the one being shown. A row click records the selection, fetches the
 * thread with GetDesc unless desc already caches it, and ShowDesc writes it into the shared info
 * panel. OnEnable sets the panel's width, title position and three action buttons; OnDisable
 * restores the defaults and clears the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CS_FeedbackUI : MonoBehaviour
{
	/// <summary>
	/// Rows per page; a record's page is its global index divided by this, e.g. global index 7 sits
	/// on page 1 in slot 2.
	/// </summary>
	const int PAGE_SIZE = 5;
	public Texture deleteIcon;
	public Texture addToIcon;
	public Texture disposeIcon;
	public CButton pageUp;
	public CButton pageDown;
	public UILabel pageLabel;
	/// <summary>
	/// Must hold exactly PAGE_SIZE rows, since SetData indexes slots 0 to 4 and Init pairs each row
	/// with icons by the same index.
	/// </summary>
	public List<GameObject> items;
	/// <summary>
	/// Each row's "Desc" label, filled by Init in the same order as items, so titles[i] belongs to
	/// items[i].
	/// </summary>
	List<UILabel> titles = new List<UILabel>();
	List<string> icons = new List<string> { "31003", "30093", "31002", "31009", "31007" };
	/// <summary>
	/// Maps a record's "type" value to its label; SetData looks up the raw value, so a value other
	/// than "0", "1" or "2" throws there.
	/// </summary>
	Dictionary<string, string> types = new Dictionary<string, string>
	{
		{"0" , L.CS_AskUI_1}, {"1" , L.CS_AskUI_2}, {"2" , L.CS_AskUI_3}
	};
	/// <summary>
	/// Slot of the selected row on the page where it was picked, or -1 when nothing is selected.
	/// </summary>
	int selectIndex = -1;
	/// <summary>
	/// The "Selected" marker child of the selected row, shown or hidden as pages change.
	/// </summary>
	GameObject selectOb;
	/// <summary>
	/// Global index of the selection, slot + pageIndex * PAGE_SIZE, or -1; the selection counts as
	/// active only while this falls on the current page.
	/// </summary>
	int dataIndex = -1;
	int pageIndex = 0;
	/// <summary>
	/// Threads built by GetDesc, keyed by record pid; a cached entry also marks the reply as read,
	/// which keeps SetData from attaching the hint effect.
	/// </summary>
	Dictionary<string, string> desc = new Dictionary<string, string>();
	public static CS_FeedbackUI instance = null;
	int pageCount = 1;

	void Awake()
	{
		instance = this;
		Init();
		// Rounds up so a partial last page counts, e.g. 12 records give ceil(2.4) = 3 pages; 0
		// records give 0 pages.
		pageCount = Mathf.CeilToInt(CustomerServiceUI.instance.feedbackDataCount * 1.0f / PAGE_SIZE);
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
			// Pages load lazily: the server is asked only when this page is not loaded yet; the
			// redraw above already ran with whatever is loaded.
			if (CustomerServiceUI.instance.feedbackData.Count <= pageIndex)
			{
				CustomerServiceUI.instance.GetFeedbackData(pageIndex);
			}
		};
	}

	void OnEnable()
	{
		// Narrows the shared text area and raises the title for this view; OnDisable puts back 890
		// and the lower position.
		CustomerServiceUI.instance.infoPanel.scrollText.maxWidth = 530.0f;
		CustomerServiceUI.instance.title.transform.localPosition = new Vector3(-10f, -26f, 0f);
		if (CustomerServiceUI.instance.feedbackData.Count <= pageIndex)
		{
			CustomerServiceUI.instance.GetFeedbackData(pageIndex);
		}
		// Append button: opens an input dialog and, for non-empty input, sends the trimmed text
		// wrapped in a localized format through OnSubmit.
		CustomerServiceUI.instance.infoPanel.AddButton(addToIcon, index =>
		{
			ChatDialog.ShowChatDialog(L.CS_FeedbackUI_10, L.CS_FeedbackUI_11, content =>
				{
					if (string.IsNullOrEmpty(content))
						return;
					Coroutine.DispatchService(OnSubmit(string.Format(L.CS_FeedbackUI_4, content.Trim())));
				});
		});
		// Delete button: after confirmation runs CarryOut with type 2.
		CustomerServiceUI.instance.infoPanel.AddButton(deleteIcon, index =>
		{
			MenuFactory.ShowBoolDialog(L.CS_FeedbackUI_5, string.Empty, dialog =>
				{
					Coroutine.DispatchService(CarryOut(2));
				});
		});
		// Resolve button: after confirmation runs CarryOut with type 1.
		CustomerServiceUI.instance.infoPanel.AddButton(disposeIcon, index =>
		{
			MenuFactory.ShowBoolDialog(L.CS_FeedbackUI_6, string.Empty, dialog =>
				{
					Coroutine.DispatchService(CarryOut(1));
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
	/// Drops the selection and recomputes pageCount from the current record total before redrawing
	/// the given page.
	/// </summary>
	public void Refresh(int page)
	{
		selectIndex = -1;
		dataIndex = -1;
		pageIndex = page;
		pageCount = Mathf.CeilToInt(CustomerServiceUI.instance.feedbackDataCount * 1.0f / PAGE_SIZE);
		PageUpdate();
	}

	void PageUpdate()
	{
		// Shows a 1-based page number, except that with no pages the label reads 0 of 0 rather
		// than 1 of 0.
		pageLabel.text = string.Format(L.CS_FeedbackUI_12, pageIndex + (pageCount > 0 ? 1 : 0), pageCount);
		if (pageIndex <= 0)
		{
			GrayCtr.StartGray(pageUp.gameObject);
		}
		else
		{
			GrayCtr.StopGray(pageUp.gameObject);
		}
		// With pageCount 0, pageIndex 0 >= -1 holds, so both page buttons are grayed.
		if (pageIndex >= pageCount - 1)
		{
			GrayCtr.StartGray(pageDown.gameObject);
		}
		else
		{
			GrayCtr.StopGray(pageDown.gameObject);
		}
		// The marker reappears only on the page holding dataIndex, e.g. dataIndex 7 shows on page
		// 1 (indices 5 to 9) and is hidden on page 0.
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
		// Does nothing until the info panel reports buttons 1, 2 and 3.
		if (!CustomerServiceUI.instance.infoPanel.isExsitButton(1) || !CustomerServiceUI.instance.infoPanel.isExsitButton(2)
			|| !CustomerServiceUI.instance.infoPanel.isExsitButton(3))
			return;
		// The buttons are usable only while the current page is loaded and the selection lies on
		// it.
		if (CustomerServiceUI.instance.feedbackData.Count > pageIndex && pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex)
		{
			CustomerServiceUI.instance.infoPanel.EnableButton(1, true, false);
			CustomerServiceUI.instance.infoPanel.EnableButton(2, true, false);
			CustomerServiceUI.instance.infoPanel.EnableButton(3, true, false);
		}
		else
		{
			CustomerServiceUI.instance.infoPanel.EnableButton(1, false, false);
			CustomerServiceUI.instance.infoPanel.EnableButton(2, false, false);
			CustomerServiceUI.instance.infoPanel.EnableButton(3, false, false);
		}
	}

	void SetData()
	{
		for (int i = 0; i < PAGE_SIZE; ++i)
		{
			// Hides slots beyond the loaded records, e.g. a last page of 3 records hides slots 3
			// and 4; an unloaded page hides all five.
			if (CustomerServiceUI.instance.feedbackData.Count <= pageIndex || CustomerServiceUI.instance.feedbackData[pageIndex].Count <= i)
			{
				items[i].SetActive(false);
			}
			else
			{
				items[i].SetActive(true);
				titles[i].text = string.Format(L.CS_FeedbackUI_2, types[CustomerServiceUI.instance.feedbackData[pageIndex][i]["type"].ToString()],
					CustomerServiceUI.instance.feedbackData[pageIndex][i]["title"].ToString());
				// A replied record ("is_reply" of "1") whose thread is not cached gets the hint
				// effect on its Icon child; otherwise an existing effect is detached.
				if (!desc.ContainsKey(CustomerServiceUI.instance.feedbackData[pageIndex][i]["pid"].ToString())
					&& string.Equals("1", CustomerServiceUI.instance.feedbackData[pageIndex][i]["is_reply"].ToString()))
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
			// Icons load asynchronously; the callback captures this iteration's tex, so each
			// texture lands on its own row when it arrives.
			ResourceCtr.DownLoad(urlPath, icons[i], icon =>
			{
				if (tex != null)
				{
					tex.mainTexture = icon as Texture;
				}
			});
			UILabel title = U3DUtil.FindChild(items[i], "Desc").GetComponent<UILabel>();
			titles.Add(title);
			items[i].GetComponent<CButton>().ClickHandler += ItemClickHandler;
		}
	}

	void ItemClickHandler(GameObject sender)
	{
		// Ignores a click on the record already selected, compared by global index, and on rows
		// SetData has hidden.
		if (dataIndex == items.IndexOf(sender) + pageIndex * PAGE_SIZE || !sender.activeInHierarchy)
			return;
		// Hides the previous selection's marker before moving it.
		if (selectIndex >= 0)
		{
			selectOb = U3DUtil.FindChild(items[selectIndex], "Selected");
			selectOb.SetActive(false);
		}
		selectIndex = items.IndexOf(sender);
		dataIndex = selectIndex + pageIndex * PAGE_SIZE;
		selectOb = U3DUtil.FindChild(items[selectIndex], "Selected");
		selectOb.SetActive(true);
		EnableButton();
		// A cached thread shows at once; otherwise GetDesc loads it and calls ShowDesc when done.
		if (!desc.ContainsKey(CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString()))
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
		// Nothing to display while the current page is not loaded.
		if (CustomerServiceUI.instance.feedbackData.Count <= pageIndex)
		{
			CustomerServiceUI.instance.infoPanel.Clear();
			return;
		}
		if (pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex &&
			desc.ContainsKey(CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString()))
		{
			CustomerServiceUI.instance.infoPanel.UpdateText(desc[CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString()]);
		}
		else
		{
			CustomerServiceUI.instance.infoPanel.Clear();
		}
		// When the selected thread is cached and its row still has an EffectHintTool, the effect
		// is removed and, for a replied record, the unread counter drops by one, clamped at 0,
		// before hint 2 is refreshed.
		if (pageIndex * PAGE_SIZE <= dataIndex && (pageIndex + 1) * PAGE_SIZE > dataIndex && desc.ContainsKey(CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString())
			&& items[selectIndex].GetComponent<EffectHintTool>() != null)
		{
			EffectHintTool.Get(items[selectIndex]).DetachEffect();
			if (string.Equals("1", CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["is_reply"].ToString()))
			{
				CustomerServiceUI.instance.feedbackReply--;
				CustomerServiceUI.instance.feedbackReply = Mathf.Max(CustomerServiceUI.instance.feedbackReply, 0);
				CustomerServiceUI.instance.SetHint(2);
			}
		}
	}

	// 获取回复内容
	IEnumerator GetDesc()
	{
		string platform = Logic.CustomerServiceM.platform3rd;
		string server = Logic.ME.serverID.ToString();
		// Each request names the player by account with '#' replaced by '@'.
		string account = Logic.ME.user.Query<string>("account").Replace("#", "@");
		string gameid = SdkBase.GetConfig("common")["id"];
		string pid = CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString();
		// The flag sent with every request is the md5 of a fixed prefix followed by gameid and
		// server.
		string flag = Logic.WebUrlM.md5(string.Concat("CUSTOMER_SERVICE_SALT", gameid, server));
		// GET of the "dealinfo" thread for the selected pid, built on the webgm base address.
		string url = string.Format("{6}query/platform/{0}/server/{1}/account/{2}/gameid/{3}/pid/{4}/type/dealinfo/flag/{5}", platform, server, account, gameid, pid, flag, Logic.CustomerServiceM.webgm);
		WWW www = new WWW(url.Trim());
		// Polls once per frame until the download finishes.
		while (!www.isDone)
		{ yield return null; }
		// An error, an empty body or a body containing "ret":0 ends the load without touching the
		// cache, so nothing new is shown.
		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
			yield break;
		if (www.text.Contains("\"ret\":0"))
			yield break;
		var json = JsonMapper.ToObject(www.text.Trim());
		if (json == null)
			yield break;
		string text = string.Empty;
		// Walks the array from last to first: the last entry opens the thread with the row title
		// as header and its content beneath, and later entries use the GM format when "is_gm" is
		// "1" or the player format otherwise.
		for (int i = json.Count - 1; i >= 0; --i)
		{
			DateTime date = new DateTime(1970, 1, 1);
			// posttime counts seconds from 1 Jan 1970; only month and day are printed.
			date = date.AddSeconds(Convert.ToInt32(json[i]["posttime"].ToString()));
			if (i == json.Count - 1)
			{
				text = text + string.Format(L.CS_FeedbackUI_3, date.Month, date.Day, titles[selectIndex].text ) + "\n";
				text = text + json[i]["content"].ToString() + "\n";
			}
			else if (string.Equals(json[i]["is_gm"].ToString(), "1"))
			{
				text = text + string.Format(L.CS_FeedbackUI_7, date.Month, date.Day, json[i]["content"].ToString()) + "\n";
			}
			else
			{
				text = text + string.Format(L.CS_FeedbackUI_3, date.Month, date.Day, json[i]["content"].ToString()) + "\n";
			}
		}
		// Cached under the first entry's pid, so ShowDesc finds it only when that matches the
		// selected record's pid.
		desc[json[0]["pid"].ToString()] = text;
		ShowDesc();
	}

	// 追加内容
	IEnumerator OnSubmit(string desc)
	{
		string platform = Logic.CustomerServiceM.platform3rd;
		string server = Logic.ME.serverID.ToString();
		string account = Logic.ME.user.Query<string>("account").Replace("#", "@");
		// Reads the selected record, so selectIndex must point at a loaded row when this starts.
		string pid = CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString();
		string type = CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["type"].ToString();
		string title = CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["title"].ToString();
		string gameid = SdkBase.GetConfig("common")["id"];
		string flag = Logic.WebUrlM.md5(string.Concat("CUSTOMER_SERVICE_SALT", gameid, server));
		string rolename = Logic.ME.user.GetName();
		WWWForm form = new WWWForm();
		form.AddField("platform", platform);
		form.AddField("server", server);
		form.AddField("account", account);
		form.AddField("pid", pid);
		form.AddField("type", type);
		form.AddField("title", title);
		form.AddField("desc", desc);
		form.AddField("flag", flag);
		form.AddField("gameid", gameid);
		form.AddField("rolename", rolename);
		WWW www = new WWW(Logic.CustomerServiceM.webgm.Trim() + "send", form);
		while (!www.isDone)
		{ yield return null; }
		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
			yield break;
		// On "ret":1 the thread is fetched again so the appended text appears.
		if (www.text.Contains("\"ret\":1"))
		{
			Coroutine.DispatchService(GetDesc());
		}
	}

	//问题处理(1已解决/2remove)
	IEnumerator CarryOut(int type)
	{
		string platform = Logic.CustomerServiceM.platform3rd;
		string server = Logic.ME.serverID.ToString();
		string account = Logic.ME.user.Query<string>("account").Replace("#", "@");
		string gameid = SdkBase.GetConfig("common")["id"];
		string pid = CustomerServiceUI.instance.feedbackData[pageIndex][selectIndex]["pid"].ToString();
		string flag = Logic.WebUrlM.md5(string.Concat("CUSTOMER_SERVICE_SALT", gameid, server));
		string url = string.Format("{7}execute/platform/{0}/server/{1}/account/{2}/flag/{3}/gameid/{4}/pid/{5}/type/{6}", platform, server, account, flag, gameid, pid, type, Logic.CustomerServiceM.webgm);
		WWW www = new WWW(url.Trim());
		while (!www.isDone)
		{ yield return null; }
		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
			yield break;
		if (!www.text.Contains("\"ret\":1"))
			yield break;
		// Picks a page that still exists once one record is gone: 6 records while on page 1 give
		// ceil((6 - 1) / 5) - 1 = 0, so page 0 is requested; the result is never below 0.
		int page = Mathf.Min(pageIndex, Mathf.CeilToInt((CustomerServiceUI.instance.feedbackDataCount * 1.0f - 1) / PAGE_SIZE) - 1);
		page = Mathf.Max(page, 0);
		CustomerServiceUI.instance.GetFeedbackData(page);
		// Resolving also clears the history cache so that view requests its pages again.
		if (type == 1)
		{
			App.alart.Show(L.CS_FeedbackUI_8 + L.CS_FeedbackUI_9);
			CustomerServiceUI.instance.historyData.Clear();
		}
	}
}
