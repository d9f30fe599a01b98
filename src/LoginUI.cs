/*
 * Drives the login screen. It wires the buttons that switch among the login, register and quick
 * panels. It keeps the account and password in PlayerPrefs behind two check boxes. It sends either
 * an account login or a device-derived quick login. Awake does all wiring inside Scheduler.Call
 * and stores the component in the static instance, which StartLogin and CheckVersionUpdate later
 * rely on. The start button, the Enter key and StartLogin all pass through CheckVersionUpdate,
 * which may show an update dialog before it dispatches OnLogin. A gray state on the start button's
 * parent blocks further logins until the connection ends. LoginUtil supplies the platform string,
 * the channel name and whether the official screen shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Logic;

public class LoginUI : MonoBehaviour 
{
    public GameObject loginUI;
    public GameObject registerUI;
    public GameObject quickUI;
    public GameObject switchUI;
    public GameObject bindUI;
    public UIInput accountInput;
    public UIInput passwordInput;
    public CButton registerBtn;
    public CButton quick2Btn;
    public CButton startBtn;
    public CButton quickBtn;
    public CButton accountBtn;//返回的账号登录按钮
    public CButton modifyPwdBtn;    // 修改密码入口
    public CButton bindBtn;//社交绑定
    public CButton quick3Btn;//快速登录绑定
    public CButton fbgoogleBindBtn;//FB,Google绑定
    public CButton play8BindBtn;//Play-184绑定
    public CButton bindSwitchBackBtn;//返回登录界面
    /// <summary>
    /// Account name from the latest attempt; OnLogin stores it with @ turned into #, and
    /// OnQuickLogin stores the generated quick account.
    /// </summary>
    public static string uid;
    /// <summary>
    /// Remember-account flag; while true, OnLogin saves the account under the "account" key.
    /// </summary>
    private bool accountChecked = true;
    /// <summary>
    /// Remember-password flag; unticking the account box also clears it and deletes the saved
    /// password, so a password is not kept without its account.
    /// </summary>
    private bool passwordCheched = true;
    public GameObject accountCheckBox;
    public GameObject passwordCheckBox;
    public GameObject accountCheck;
    public GameObject passwordCheck;

    public UILabelClick agreementBtn;

    public static bool isQuickLogin = false;  //该标识代表游戏本次登陆是否为快速登陆，用于判断数据统计中的登陆方式

    public CButton fbBtn;
    public CButton qgFBBtn;
    public CButton gameCenterBtn;
    public CButton qgGameCenterBtn;
    public CButton amazonBtn;
    public CButton googlePlusBtn;

    public static bool showRegisterUI = false; //< 是否显示注册账号界面

    private void Awake()
    {
        // Setup runs inside this callback, and instance is set only here; StartLogin does nothing
        // while instance is still null.
        Scheduler.Call(() =>
            {
                instance = this;
                // With a third-party SDK active (showOfficial false) the whole screen is hidden,
                // but the handlers below are still wired.
                if (!LoginUtil.showOfficial)
                {
                    gameObject.SetActive(false);
                }
                // GetString returns an empty string for a missing key, and SetDefault then puts
                // that empty value into the inputs.
                string account = PlayerPrefs.GetString("account");
                string password = PlayerPrefs.GetString("password");
                // showRegisterUI is a one-shot request: it opens the register panel once and is
                // reset, so the next load shows the login panel.
                if (LoginUI.showRegisterUI)
                {
                    loginUI.SetActive(false);
                    registerUI.SetActive(true);
                    LoginUI.showRegisterUI = false;
                }
                else
                {
                    loginUI.SetActive(true);
                    registerUI.SetActive(false);
                }
                SetDefault(account, password);

                // The back button uses the account and password read at Awake, not later saves;
                // with no saved account it opens the register panel instead of login.
                accountBtn.ClickHandler += delegate(GameObject sender)
                {
                    quickUI.SetActive(false);
                    if (string.IsNullOrEmpty(account))
                    {
                        loginUI.SetActive(false);
                        registerUI.SetActive(true);
                    }
                    else
                    {
                        loginUI.SetActive(true);
                        registerUI.SetActive(false);
                        SetDefault(account, password);
                    }
                };
                startBtn.ClickHandler += delegate(GameObject sender)
                {
                    CheckVersionUpdate();
                };
                // Clicks are ignored while the register button's parent is grayed.
                registerBtn.ClickHandler += delegate(GameObject sender) {
                    GameObject parent = registerBtn.transform.parent.gameObject;
                    if (GrayCtr.IsGray(parent))
                    {
                        return;
                    }
                    loginUI.SetActive(false);
                    registerUI.SetActive(true);
                };
                quickBtn.ClickHandler += delegate(GameObject sender) {
                    // Runs the quick login coroutine on quickUI and passes a callback that clears
                    // the gray on the quick button's parent.
                    Coroutine.DispatchService(OnQuickLogin(), quickUI, delegate() {
                        GameObject parent = quickBtn.transform.parent.gameObject;
                        GrayCtr.StopGray(parent);
                    }, string.Empty);
                };
                quick2Btn.ClickHandler += delegate(GameObject sender) {
                    quickUI.SetActive(true);
                    loginUI.SetActive(false);
                    registerUI.SetActive(false);
                };

                #region qg新增
                quick2Btn.transform.parent.transform.gameObject.SetActive (false);
                registerBtn.transform.parent.transform.gameObject.SetActive (true);               
                #endregion
                accountCheckBox.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
                    // Ticking saves the current account with # turned back into @, the reverse of
                    // OnLogin's mapping; unticking also unticks and hides the password box and
                    // deletes both saved keys.
                    accountChecked = !accountChecked;
                    if (accountChecked)
                    {
                        accountCheck.SetActive(true);
                        passwordCheckBox.SetActive(true);
                        PlayerPrefs.SetString("account", accountInput.text.Trim().Replace("#", "@"));
                    }
                    else
                    {
                        passwordCheckBox.SetActive(false);
                        accountCheck.SetActive(false);
                        PlayerPrefs.DeleteKey("account");
                        passwordCheched = false;
                        passwordCheck.SetActive(false);
                        passwordCheckBox.SetActive(false);
                        PlayerPrefs.DeleteKey("password");

                    }
                };
                passwordCheckBox.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
                    // Ticking saves the password as it is typed now, trimmed; this box is visible
                    // only while the account box is ticked.
                    passwordCheched = !passwordCheched;
                    if (passwordCheched)
                    {
                        passwordCheck.SetActive(true);
                        PlayerPrefs.SetString("password", passwordInput.text.Trim());
                    }
                    else
                    {
                        passwordCheck.SetActive(false);
                        PlayerPrefs.DeleteKey("password");
                    }
                };
                
                // 社交平台登陆
                Vector3 fbPos = registerBtn.transform.parent.localPosition;
                // The social login rows sit 72 units above the register row; fbBtn and qgFBBtn
                // share that spot and run the same login.
                fbPos += Vector3.up * 72;

                fbBtn.transform.parent.gameObject.transform.localPosition = fbPos;
                fbBtn.transform.parent.gameObject.SetActive(true);
                fbBtn.ClickHandler += delegate(GameObject sender) {
                    // Nothing happens when no FaceBookSupport exists in the scene; otherwise the
                    // login is marked as not quick, a wait notice is shown and that component's
                    // login starts.
                    FaceBookSupport fb = FindObjectOfType<FaceBookSupport>();
                    if (fb != null)
                    {
                        LoginUI.isQuickLogin = false;
                        App.alart.Show(L.CmdLoginAAA_5); 
                        fb.FaceBookLogin();
                    }
                };

                qgFBBtn.transform.parent.gameObject.transform.localPosition = fbPos;
                qgFBBtn.transform.parent.gameObject.SetActive(true);
                qgFBBtn.ClickHandler += delegate(GameObject sender) {
                    FaceBookSupport fb = FindObjectOfType<FaceBookSupport>();
                    if (fb != null)
                    {
                        LoginUI.isQuickLogin = false;
                        App.alart.Show(L.CmdLoginAAA_5);
                        
                        fb.FaceBookLogin ();
                        
                    }
                    
                };

                if (modifyPwdBtn != null)
                    modifyPwdBtn.transform.parent.gameObject.SetActive(false);

                // The agreement link appears only when the settings require it; its click ignores
                // the url argument and loads the agreement prefab instead.
                if (agreementBtn != null
                  && (Logic.GameSetting.NeedShowAgreement()))
                {
                    agreementBtn.gameObject.SetActive(true);
                    agreementBtn.SetLabel(L.AgreementUI_8);
                    agreementBtn.onUILabekClicked += delegate(string url) {
                        this.ShowAgreement();
                    };
                }

                // 登陆异常弹窗
                PlatformSupport.doAuthResult += delegate(int status, IDictionary<string, string> args) {
                    GameObject parent = startBtn.transform.parent.gameObject;
                    GrayCtr.StopGray(parent);
                };
                
            }
        );

    }

    /// <summary>
    /// Start is called just before any of the
    /// Update methods is called the first time.
    /// </summary>
    private void Start()
    {
		// Syncs the tick marks with both flags after SetDefault has forced the account flag on.
		accountCheck.SetActive(accountChecked);
        passwordCheck.SetActive(passwordCheched);
    }
    
    void Update()
    {
        Scheduler.Call(() =>
            {
                // Both inputs are re-trimmed every frame, so leading or trailing spaces do not
                // remain in the fields.
                if (accountInput.text != accountInput.text.Trim())
                {
                    accountInput.text = accountInput.text.Trim();
                }
                
                if (passwordInput.text != passwordInput.text.Trim())
                {
                    passwordInput.text = passwordInput.text.Trim();
                }
                
                // Tab swaps focus between the two fields only when one of them is already
                // selected.
                if (Input.GetKeyDown(KeyCode.Tab))
                {
                    if (accountInput.selected)
                    {
                        accountInput.selected = false;
                        passwordInput.selected = true;
                    }
                    else if (passwordInput.selected)
                    {
                        accountInput.selected = true;
                        passwordInput.selected = false;
                    }
                }
                
                // Enter takes the same path as the start button, including the version check.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    CheckVersionUpdate();
                }
            }
        );
    }
    
    private void ShowAgreement()
    {        
        // The prefab loads at high priority. The callback creates nothing when there is no Model
        // object or an AgreementUI already exists, so repeated clicks do not stack copies.
        ResourceCtr.DownLoad("prefabs/Agreement/ui_Agreement", delegate(UnityEngine.Object prefab)
        {
            GameObject model = GameObject.Find("Model");
            if (model == null || AgreementUI.instance != null)
                return;  
            GameObjectLoader.InstantiateLayer(prefab as GameObject, model.transform);
            
        },ResourceCtr.PRIORITY.HIGHT);
    }

    /// <summary>
    /// Puts the saved values into the inputs and forces the account box ticked. The password box is
    /// ticked only when a password is saved; otherwise the password flag keeps its previous value
    /// and the password field is left untouched.
    /// </summary>
    private void SetDefault(string account, string password)
    {
        
		accountChecked = true;
        accountCheck.SetActive(true);
        
        accountInput.text = account;
        if (accountChecked)
        {
            accountCheck.SetActive(true);
            if (!string.IsNullOrEmpty(password)) 
            {
                passwordCheched = true;
                passwordCheck.SetActive(true);
                passwordInput.text = password;
            }

            if(passwordCheched)
            {
                passwordCheck.SetActive(true);
            }
        }
        else
        {
            passwordCheckBox.SetActive(false);
        }
    }

    /// <summary>
    /// 检查是否有版本更新
    /// </summary>
    private void CheckVersionUpdate()
    {
        // A negative CompareTo means the client version orders before the version reported by the
        // server list.
        if (App.ver.CompareTo(Logic.ServerListM.Ver) < 0)
        {
            string url = string.Empty;
            url = string.Format("market://details?id={0}", PhoneTool.GetBundleName());
            if (!string.IsNullOrEmpty(url))
            {
                // Confirming opens the store page for this bundle and calls AutoQuit(1000).
                // Cancelling shows a notice and calls AutoQuit(5000) when the update is forced,
                // and otherwise logs in anyway.
                MenuFactory.ShowBoolDialog(L.VER_UPDATE_CLUE2, string.Empty, delegate(GameObject dialog)
                {
                    Application.OpenURL(url);

                    GameInitCtr.AutoQuit(1000);
                }, delegate(GameObject dialog)
                {
                    if (Logic.ServerListM.ForceUpdate)
                    {
                        App.alart.Show(L.VER_CANCEL);
                        GameInitCtr.AutoQuit(5000);
                    }
                    else
                    {
                        Coroutine.DispatchService(OnLogin(), instance.gameObject); 
                    }
                });

                return;
            }
        }

        // With no newer version, login runs directly, and the coroutine is hosted on the stored
        // instance.
        Coroutine.DispatchService(OnLogin(), instance.gameObject);

    }

    private IEnumerator OnLogin()
    {
        GameObject parent = startBtn.transform.parent.gameObject;
        // A grayed start button means a login is already in flight, so this attempt is dropped.
        if (GrayCtr.IsGray(parent))
        {            
            yield break;
        }
        
        isQuickLogin = false;
        
        string account = accountInput.text.Trim();
        
        if ( account == string.Empty )
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR);
            yield break;
        }
                
        account = account.Replace("@", "#");
        string password = passwordInput.text.Trim();
        if(string.IsNullOrEmpty(password)) {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR);
            yield break;
        }
        Sdk3rd.RecordLoginPlatform(string.Empty);
        uid = account;
        string ip = Logic.GameSetting.GetAAAIp();
        int port = Logic.GameSetting.GetAAAPort();

        string platform = Logic.GameSetting.Get3rdPlatform();
        string isTakeOver = Logic.GameSetting.GetIsTakeOver();
        
        Logic.LPC.LPCValue extraData;
        // The third-party platform and take-over values are sent only when both settings are
        // non-empty.
        if (platform.Length > 0 && isTakeOver.Length > 0)
        {
            extraData = Logic.Operation.PackArgs("client", LoginUtil.platform, "3rdplatform", platform, "is_take_over", isTakeOver);
        } 
        else
        {
            extraData = Logic.Operation.PackArgs("client", LoginUtil.platform);
        }
        
        Logic.Operation.CmdLoginAAA.Go(account, password, ip, port, App.ver, extraData);
        
        // Saving happens right after the command is sent, without waiting for its result.
        if (accountChecked)
        {
            PlayerPrefs.SetString("account", account.Replace("#", "@"));
        }
        if (passwordCheched)
        {
            PlayerPrefs.SetString("password", password);
        }

        // Grays the start button, waits 3000 through WaitForMSeconds, then keeps the gray while
        // Communicate reports a connection; doAuthResult may clear it sooner.
        GrayCtr.StartGray(parent);
        yield return new WaitForMSeconds(3000);
        while (Logic.Communicate.IsConnected())
        {
            yield return null;
        }
        GrayCtr.StopGray(parent);
    }

    /// <summary>
    /// Lets other code log in with the saved credentials. It reloads them into the inputs and runs
    /// the normal version check and login path.
    /// </summary>
    public static void StartLogin()
    {
        if (instance == null)
            return;
        string account = PlayerPrefs.GetString("account");
        string password = PlayerPrefs.GetString("password");
        instance.SetDefault(account, password);
        // Sets the password field even when the saved value is empty, which SetDefault skips, so a
        // typed password is replaced.
        instance.passwordInput.text = password;
        instance.CheckVersionUpdate();
    }

    /// <summary>
    /// Derives the account from the config id and an md5 over the device id, and the password from
    /// an md5 over that account, so one device yields the same credentials each time.
    /// </summary>
    private IEnumerator OnQuickLogin()
    {
        isQuickLogin = true;	//表示本次登陆为快速登陆
		
		string account = "qg" + Convert.ToInt32(SdkBase.GetConfig("common")["id"]) + Logic.WebUrlM.md5(string.Format("{0}{1}", PhoneTool.getDeviceId(), "wellevel"));
        string password = Logic.WebUrlM.md5(string.Format("{0}{1}", account, "QUICK_LOGIN_SALT"));
        string quickLoginUrl = LocalConfigM.GetConfigValue("QuickGameLoginURL");
        string source = LoginUtil.ChannelName;
        App.alart.Show(L.CmdLoginAAA_1);
        // The URL template from local config gets the id, the escaped account and password, the
        // channel name and the platform as placeholders 0 to 4.
        using (WWW www = new WWW(string.Format(quickLoginUrl, Convert.ToInt32(SdkBase.GetConfig("common")["id"]), WWW.EscapeURL(account),
                                         WWW.EscapeURL(password), source, LoginUtil.platform)))
        {
            Debug.Log(quickLoginUrl);
            // Polls once per frame until the request finishes.
            while (!www.isDone)
            {
                yield return null;//等待远程获取快速登录信息         
            }

            // A failed request or a result other than "ok" ends the coroutine without a login
            // command; a success logs in flagged as a quick game.
            if (string.IsNullOrEmpty(www.error))
            {
                JsonReader jr = new JsonReader(www.text.Trim());
                JsonData data = JsonMapper.ToObject(jr);
                
                if (data["result"].Equals("ok"))
                {
                    //成功登录AAA，可以访问Area

                    System.Collections.IDictionary dic = data;
                    string ip = Logic.GameSetting.GetAAAIp();
                    int port = Logic.GameSetting.GetAAAPort();

                    uid = account;
                    Logic.Operation.CmdLoginAAA.Go(account, password, ip, port, App.ver, Logic.Operation.PackArgs("client", LoginUtil.platform, "3rdplatform", "qc", "quickgame", 1));
                    
                    // A reg value of "1" marks a newly created account, which is reported for
                    // statistics.
                    if (dic.Contains("reg") && "1" == dic["reg"].ToString())
                    {
                        //统计发送账户注册成功信息
                        DataAnalyzeSupport.OnRegisterOK(account);
                    }
                }
                else//没有返回成功
                {
                    Debug.Log(data.ToString());
                }
            }
        }
    }
    /// <summary>
    /// Set in Awake's callback; used by the static StartLogin and as the host object for login
    /// coroutines.
    /// </summary>
    private static LoginUI instance;
}

public class LoginUtil
{
    /// <summary>
    /// The official login screen shows only when no third-party SDK is active.
    /// </summary>
    public static bool showOfficial
    {
        get
        {
			return !SdkBase.is3rd;
        }
    }

	public static string platform
	{
		get
		{
			return "android";
		}
	}

    /// <summary>
    /// Returns the configured RCC id when one is set; otherwise it returns a fixed channel string
    /// built from four parts.
    /// </summary>
    public static string ChannelName
    {
        get
        {
           
			string id = Logic.GameSetting.GetRCCID();
			if (!string.IsNullOrEmpty(id))
			{
				return id;
			}
			
			id = string.Empty;
			id += "QC_";
			id += "EMLM_";
			id += "GOOGLEPLAY_";
			id += "CN";
			return id;
			
        }
    }
}
