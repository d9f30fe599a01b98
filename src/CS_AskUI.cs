/*
 * Runs a customer-service question form: the player picks one of the category options, fills in a
 * title and a description, and sends them as a web form POST. Awake defers its setup through
 * Scheduler.Call, wiring the option buttons and making each text change or submit re-check whether
 * the submit button may be enabled. OnEnable adds the submit button to the shared info panel and
 * resets the form, and OnDisable restores the panel's default buttons. The submit coroutine greys
 * the button, posts the fields, and on a success reply resets the form and clears the cached
 * feedback data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;public class CS_AskUI : MonoBehaviour 
{
	public Texture								submitIcon;
	public UIInput								titleInput;
	public UIInput 								descInput;
	public List<GameObject>						options;
	
	/// <summary>
	/// Index into options of the highlighted category, -1 before the first selection; the same
	/// index is sent as the question type.
	/// </summary>
	int 										selectIndex = -1;
	/// <summary>
	/// Display labels for the options, matched by index in InitOption, so options must not hold
	/// more entries than this list.
	/// </summary>
	List<string> 								types = new List<string>{
	L.CS_AskUI_1, 
	L.CS_AskUI_2, 
	L.CS_AskUI_3};
	
	private void Awake()
	{
		Scheduler.Call(() => {
			InitOption();
			
			titleInput.maxChars = 18;
			descInput.maxChars = 170;
			
			titleInput.label.text = L.CS_AskUI_13;
			descInput.label.text = L.CS_AskUI_14;
			
			// Change and submit events on both inputs all re-run EnableSubmitBtn, so the button
			// always follows the current text.
			titleInput.onChanged += (string inputString) => {
				EnableSubmitBtn();
			};
			
			descInput.onChanged += (string inputString) => {
				EnableSubmitBtn();
			};
			
			titleInput.onSubmit += (string inputString) => {
				EnableSubmitBtn();
			};
			
			descInput.onSubmit += (string inputString) => {
				EnableSubmitBtn();
			};
		});
	}
	
	private void OnEnable()
	{
		// The callback gets the button's index and looks its GameObject up again, so the coroutine
		// greys exactly that button.
		CustomerServiceUI.instance.infoPanel.AddButton(submitIcon, (int index) => {
			Coroutine.DispatchService(OnSubmit(CustomerServiceUI.instance.infoPanel.GetButton(index)));
		});
		
		// Each time the form is shown it returns to the first category with both inputs empty, so
		// EnableSubmitBtn leaves submit disabled.
		OptionClickHandler(options[0]);
		titleInput.text = string.Empty;
		descInput.text = string.Empty;
		EnableSubmitBtn();
		
		CustomerServiceUI.instance.infoPanel.UpdateText(string.Format("{0}{1}{2}{3}{4}", L.CS_AskUI_4, L.CS_AskUI_5, L.CS_AskUI_6, L.CS_AskUI_7, L.CS_AskUI_8));
	}
	
	private void OnDisable()
	{
		CustomerServiceUI.instance.DefaultButton();
		CustomerServiceUI.instance.infoPanel.Clear();
	}
	
	private void InitOption()
	{
		for (int i = 0; i < options.Count; i++) {
			UILabel label = U3DUtil.FindChild(options[i], "Label").GetComponent<UILabel>();
			label.text = types[i];
			// The click comes from the CButton child, so its parent, the option root, is the
			// object OptionClickHandler looks for in options.
			options[i].GetComponentInChildren<CButton>().ClickHandler += (GameObject sender) =>{
				OptionClickHandler(sender.transform.parent.gameObject);	
			};
		}
	}
	
	private void OptionClickHandler(GameObject sender)
	{
		// Clicking the option that is already selected does nothing; otherwise the old option's
		// Mask and Selected children are hidden before the new one's are shown.
		if (selectIndex == options.IndexOf(sender))
			return;
		if (selectIndex >= 0) {
			U3DUtil.FindChild(options[selectIndex], "Mask").SetActive(false);
			U3DUtil.FindChild(options[selectIndex], "Selected").SetActive(false);
		}	
		
		selectIndex = options.IndexOf(sender);
		U3DUtil.FindChild(options[selectIndex], "Mask").SetActive(true);
		U3DUtil.FindChild(options[selectIndex], "Selected").SetActive(true);
	}
	
	private void EnableSubmitBtn()
	{
		// Does nothing until the panel has a button at index 1; that button is enabled only when
		// both trimmed fields are non-empty, so input made only of spaces keeps it disabled.
		if (!CustomerServiceUI.instance.infoPanel.isExsitButton(1))
			return;
		
		if (titleInput.text.Trim().Length > 0 && descInput.text.Trim().Length > 0) {
			CustomerServiceUI.instance.infoPanel.EnableButton(1, true);
		} else {
			CustomerServiceUI.instance.infoPanel.EnableButton(1, false);
		}
	}
	
	private IEnumerator OnSubmit(GameObject sender)
	{				
		GrayCtr.StartGray(sender);
		string platform = 	Logic.CustomerServiceM.platform3rd;
		string server 	= 	ME.serverID.ToString();
		string account 	= 	ME.user.Query<string>("account").Replace("#", "@");
		string type 	=	selectIndex.ToString();
		string title 	= 	titleInput.text.Trim();
		string desc 	= 	descInput.text.Trim();
		string gameid	= SdkBase.GetConfig("common")["id"];
		// flag is WebUrlM.md5 of a fixed prefix followed by the game id and the server id, e.g.
		// game id 7 and server 3 hash the prefix plus "73".
		string flag		= Logic.WebUrlM.md5("CUSTOMER_SERVICE_SALT" + gameid + server);
		string rolename = ME.user.GetName();
				
		WWWForm form = new WWWForm();
		form.AddField("platform", platform);
		form.AddField("server", server);
		form.AddField("account", account);
		form.AddField("type", type);
		form.AddField("title", title);
		form.AddField("desc", desc);			
		form.AddField("flag", flag);
		form.AddField("gameid", gameid);		
		form.AddField("rolename", rolename);
		
		WWW www = new WWW(Logic.CustomerServiceM.webgm.Trim() + "send", form);
	
		// Polls once per frame until the request finishes.
		while (!www.isDone)
			yield return null;

		// A transport error or a blank body ends the coroutine after un-greying the button.
		// Otherwise success is only a substring test for "ret":1 in the reply text, not a parsed
		// field.
		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim())) {
			GrayCtr.StopGray(sender);
			yield break;
		}
			
		if (www.text.Contains("\"ret\":1")) {
			OptionClickHandler(options[0]);
			titleInput.text = string.Empty;
			descInput.text = string.Empty;
			EnableSubmitBtn();
			 			
			// On success the form is reset as in OnEnable and the button stays greyed; only the
			// failure paths call StopGray.
			App.alart.Show(L.CS_AskUI_9 + L.CS_AskUI_10);
			CustomerServiceUI.instance.feedbackData.Clear();
		} else {
			GrayCtr.StopGray(sender);
		}
	}
}
