/*
 * Holds two in-game system menus and the resolution dialog that one of them opens. The menus offer
 * actions such as returning to the game, logging out, binding an account, contacting support,
 * opening the strategy page, changing resolution and clearing the cache. SystemMenu and
 * ResolutionSettings register their click handlers inside a Scheduler.Call callback. They also
 * subscribe to SceneM.eventUnload, so each closes itself when a scene unloads. Actions that open
 * another panel request its prefab and then destroy the menu straight away, so the load callbacks
 * only use values they captured. The dialog keeps the chosen mode in a static field and calls
 * Screen.SetResolution only on confirm.
 */
using UnityEngine;
public class NGLSystemMenu : MonoBehaviour
{
    public UIGrid grid;//菜单层
    public Transform background;//背景板
    public CButton returnGameBtn;//返回游戏
    public CButton logoutBtn;//退出登录
    public CButton logoffBtn;

    public CButton UnRegisterBtn;
    public CButton uidBtn;
    public CButton CAFEBtn;
    public CButton GMBtn;
    public CButton bindAccountBtn;

    void Start()
    {
        Scheduler.Call(() =>
        {
        });
    }
    private void ReturnGame(GameObject sender)
    {
        // Destroys the parent object rather than this one, so the whole hierarchy holding this
        // menu is removed.
        Destroy(gameObject.transform.parent.gameObject);
    }
    private void Logout(GameObject sender)
    {
        // Logout runs only from the confirm callback of the yes/no dialog; declining leaves the
        // session as it was.
        MenuFactory.ShowBoolDialog(L.SystemMenu_3, null, (dialog) =>
        {
            Logout();
        });
    }
    private void Logout()
    {
        ReconnectCtr.normalDisconnect = true;
        Logic.Operation.CmdLogout.Go();
        Destroy(gameObject);
    }

    private void ShowBindAccount(GameObject sender)
    {
        // The parent is looked up before the download starts and captured by the callback. This
        // menu is destroyed at the end of the method, so the callback must not touch its fields.
        GameObject parent = GameObject.Find("Model");

        ResourceCtr.DownLoad("prefabs/SystemMenu/ui_bindAccount", (prefab) =>
        {
            GameObjectLoader.Instantiate(prefab as GameObject, parent.transform);
        },
        ResourceCtr.PRIORITY.HIGHT);

        Destroy(gameObject);
    }
}
public class ResolutionSettings : MonoBehaviour
{
    public CButton fullScreen;
    public CButton DPI_1440;
    public CButton DPI_960;
    public CButton confirmBtn;
    public CButton closeBtn;

    /// <summary>
    /// Static, so the last picked mode outlives the dialog and is seen by the next instance;
    /// curType belongs to each instance.
    /// </summary>
    static private string selectedType;
    private string curType;

    /// <summary>
    /// The marker children of the button currently highlighted, kept so setSelected can hide them
    /// before lighting the next button.
    /// </summary>
    private GameObject selectPoint;
    private GameObject selectGround;
    // Use this for initialization
    void Start()
    {
        Scheduler.Call(() =>
        {
            fullScreen.ClickHandler += ShowFullScreen;
            DPI_1440.ClickHandler += ShowDPI1440;
            DPI_960.ClickHandler += ShowDPI960;
            confirmBtn.ClickHandler += confirmEvent;
            closeBtn.ClickHandler += CloseEvent;
            SceneM.eventUnload += (scene) =>
            {
                // Unity's overloaded comparison reports a destroyed component as null, so Destroy
                // is skipped when the dialog was already closed.
                if (this != null)
                {
                    Destroy(gameObject);
                }
            };
        });
    }

    /// <summary>
    /// Called by SystemMenu right after creating the dialog, to highlight the mode the screen is
    /// already in. The size tests run before the full-screen test, so a full-screen 1440x960 screen
    /// counts as "1440". A windowed size matching neither pair leaves curType unset, and nothing is
    /// highlighted.
    /// </summary>
    public void ShowCurSetting()
    {
        if (Screen.width == 1440 && Screen.height == 960)
        {
            curType = "1440";
        }
        else if (Screen.width == 960 && Screen.height == 640)
        {
            curType = "960";
        }
        else if (Screen.fullScreen)
        {
            curType = "full";
        }

        if (!string.IsNullOrEmpty(curType))
        {
            setSelected(curType);
        }
    }

    private void CloseEvent(GameObject sender)
    {
        Destroy(gameObject);
    }

    private void confirmEvent(GameObject sender)
    {
        // Re-reads the screen state instead of trusting curType, so a change made while the dialog
        // was open is taken into account.
        string preType = string.Empty;
        if (Screen.width == 1440 && Screen.height == 960)
        {
            preType = "1440";
        }
        else if (Screen.width == 960 && Screen.height == 640)
        {
            preType = "960";
        }
        else if (Screen.fullScreen)
        {
            preType = "full";
        }

        if (curType != preType)
        {
            curType = preType;
        }

        // An empty selectedType means no mode was ever picked, so confirm just closes. Example:
        // windowed 1440x960 with "960" selected calls SetResolution(960, 640, false); with "1440"
        // selected nothing is applied.
        if (!string.IsNullOrEmpty(selectedType) && !selectedType.Equals(curType))
        {
            switch (selectedType)
            {
                case "full":
                    // Full screen is entered at 960x640. If the screen is already full screen,
                    // nothing changes, whatever its size.
                    if (!Screen.fullScreen)
                    {
                        Screen.SetResolution(960, 640, true);
                    }
                    break;
                case "1440":
                    Screen.SetResolution(1440, 960, false);
                    break;
                case "960":
                    Screen.SetResolution(960, 640, false);
                    break;
            }
        }

        Destroy(gameObject);//destroy the dialog
    }

    private void ShowFullScreen(GameObject sender)
    {
        setSelected("full");
    }

    private void ShowDPI1440(GameObject sender)
    {
        setSelected("1440");
    }

    private void ShowDPI960(GameObject sender)
    {
        setSelected("960");
    }

    /// <summary>
    /// Stores the choice and moves the highlight: it hides the previous button's SelectPoint and
    /// SelectGround children, then finds and shows those on the new button. A type other than the
    /// three known ones still updates selectedType but leaves the highlight where it was.
    /// </summary>
    private void setSelected(string type)
    {
        if (!type.Equals(selectedType))
        {
            selectedType = type;
        }

        CButton btn = type.Equals("full") ? fullScreen : type.Equals("1440") ? DPI_1440 : type.Equals("960") ? DPI_960 : null;

        if (btn != null)
        {
            if (selectPoint != null)
            {
                selectPoint.gameObject.SetActive(false);
            }
            if (selectGround != null)
            {
                selectGround.gameObject.SetActive(false);
            }
            selectPoint = U3DUtil.FindChild(btn.gameObject, "SelectPoint");
            selectGround = U3DUtil.FindChild(btn.gameObject, "SelectGround");

            if (selectPoint != null)
            {
                selectPoint.gameObject.SetActive(true);
            }
            if (selectGround != null)
            {
                selectGround.gameObject.SetActive(true);
            }
        }
    }
}
public class SystemMenu : MonoBehaviour
{
    public GameObject panel;

    public GameObject NGLPanel;

    public UIGrid grid;//菜单层
    public Transform background;//背景板
    public CButton returnGameBtn;//返回游戏
    public CButton contactServiceBtn;//联系客服
    public CButton gameStrategyBtn;//游戏攻略
    public CButton DPISettingsBtn;//分辨率设置
    public CButton clearMemBtn;//清除内存
    public CButton logoutBtn;//退出登录
    public CButton bindAccountBtn;//绑定账号
    // Use this for initialization

    void Awake()
    {
        // Fixes which panel is visible and hides the bind-account button before Start runs; Start
        // still registers that button's handler.
        panel.SetActive(true);
        NGLPanel.SetActive(false);
        bindAccountBtn.gameObject.SetActive(false);
        CheckBtnHint();
    }
    /// <summary>
    /// 检查按钮提示点
    /// </summary>
    void CheckBtnHint()
    {
        if (U3DUtil.GetComponentInChildren<LocalizeCtr>(contactServiceBtn.gameObject) != null)
        {
            for (int i = 0; i < SystemBtnHint.CheckBtnHint().Count; i++)
            {
                if (SystemBtnHint.CheckBtnHint()[i] == L._(U3DUtil.GetComponentInChildren<LocalizeCtr>(contactServiceBtn.gameObject).r))
                {
                    AddEffect(contactServiceBtn.gameObject);
                }
            }
        }
    }

    void AddEffect(GameObject ob)
    {
        // A grayed button has its hint effect removed instead of getting one attached.
        if (GrayCtr.IsGray(ob))
        {
            EffectHintTool.Destroy(ob);
            return;
        }
        EffectHintTool.Get(ob).AttachEffect("EffectPrefabs/ep_ef_ui_041", ob.transform, new Vector3(0, 0, 0), new Vector3(140, 100, 1));
    }

    void Start()
    {
        Scheduler.Call(() =>
            {
                returnGameBtn.ClickHandler += ReturnGame;
                contactServiceBtn.ClickHandler += ContactService;
                gameStrategyBtn.ClickHandler += GameStrategy;
                GrayCtr.StopGray(contactServiceBtn.gameObject);
                GrayCtr.StopGray(gameStrategyBtn.gameObject);
                DPISettingsBtn.ClickHandler += ShowDPISettings;
                clearMemBtn.ClickHandler += ClearMem;
                logoutBtn.ClickHandler += Logout;
                bindAccountBtn.ClickHandler += ShowBindAccount;
                SceneM.eventUnload += (scene) =>
                {
                    if (this != null)
                    {
                        Destroy(gameObject);
                    }
                };
            });

        UpdateBtns();

    }


    /// <summary>
    /// Hides grayed grid entries and repositions the grid. It then shrinks the y-scale of every
    /// background child by 55 for each inactive grid entry. Example: two hidden entries take 110
    /// off each background child's localScale.y. The count uses activeInHierarchy, so entries
    /// inactive for any reason are counted, not only the grayed ones.
    /// </summary>
    void UpdateBtns()
    {
        foreach (Transform child in grid.transform)
        {
            if (GrayCtr.IsGray(child.gameObject))
            {
                child.gameObject.SetActive(false);
            }
        }

        // Runs after the hiding pass so that the remaining entries close the gaps.
        grid.Reposition();

        int hideNum = 0;
        foreach (Transform child in grid.transform)
        {
            if (!child.gameObject.activeInHierarchy)
            {
                hideNum++;
            }
        }

        foreach (Transform child in background)
        {
            child.localScale -= new Vector3(0, 55 * hideNum, 0);
        }
    }



    private void ReturnGame(GameObject sender)
    {
        Destroy(gameObject);
    }

    private void ShowShortcut(GameObject sender)
    {
        ResourceCtr.DownLoad("prefabs/shortcut/Shortcut", (prefab) =>
        {
            GameObjectLoader.Instantiate(prefab as GameObject, Camera.main.transform);
        },
        ResourceCtr.PRIORITY.HIGHT);

        Destroy(gameObject);

    }

    private void ShowBindAccount(GameObject sender)
    {
        GameObject parent = GameObject.Find("Model");

        ResourceCtr.DownLoad("prefabs/SystemMenu/ui_bindAccount", (prefab) =>
        {
            GameObjectLoader.Instantiate(prefab as GameObject, parent.transform);
        },
        ResourceCtr.PRIORITY.HIGHT);

        Destroy(gameObject);
    }

    /// <summary>
    /// Web player builds ignore the click and mobile builds only show a message. Other platforms
    /// load the resolution dialog under the object named Model.
    /// </summary>
    private void ShowDPISettings(GameObject sender)
    {
        if (Application.isWebPlayer)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            App.alart.Show(L.SystemMenu_1);
            return;
        }

        GameObject _DPISettings = new GameObject();

        ResourceCtr.DownLoad("prefabs/SystemMenu/ui_ResolutionSettings", (prefab) =>
        {
            GameObject parent = GameObject.Find("Model");
            _DPISettings = GameObjectLoader.Instantiate(prefab as GameObject, parent.transform);

            ResolutionSettings resol = _DPISettings.GetComponent<ResolutionSettings>();
            if (resol == null)
            {
                // The prefab must carry ResolutionSettings; without it the callback throws before
                // ShowCurSetting is called.
                throw new System.Exception("missing component");
            }

            // Highlights the current mode, so the dialog opens showing the screen's present state.
            resol.ShowCurSetting();
        },
        ResourceCtr.PRIORITY.HIGHT);

        if (_DPISettings != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 清除内存
    /// </summary>
    private void ClearMem(GameObject sender)
    {
        // A click on a grayed button is ignored.
        if (GrayCtr.IsGray(sender))
        {
            return;
        }
        MenuFactory.ShowBoolDialog(L.SystemMenu_4, null, dialog =>
        {
            // The cache is cleared only after the user confirms, and a notice follows.
            ZipBundleCtr.ClearCache();
            App.alart.Show(L.SystemMenu_5);
        });
    }

    private void ReturnCharSelect(GameObject sender)
    {
        MenuFactory.ShowBoolDialog(L.SystemMenu_2, null, new MenuFactory.MenuBtnProcessor(
            dialog =>
            {
                Relogin();
            }));
    }
    private void Relogin()
    {
        Logic.Operation.CmdRelogin.Go();
    }

    private void Logout(GameObject sender)
    {
        MenuFactory.ShowBoolDialog(L.SystemMenu_3, null, new MenuFactory.MenuBtnProcessor(
                dialog =>
                {
                    Logout();
                }));
    }

    private void Logout()
    {
        // Resets two global values, then signs out of the third-party SDK when one is present, and
        // of the FaceBook and DataEye helpers. Only after that is the logout command sent and the
        // menu destroyed.
        Logic.OptionM.evocationMode = 0;
        WorldBossUI.isShow = false;
        // Set before CmdLogout.Go, so the flag is already in place when the logout runs.
        ReconnectCtr.normalDisconnect = true;
        if (null != Sdk3rd.instance && SdkBase.is3rd)
        {
            Sdk3rd.instance.Logout();
        }
        FaceBookApi.Logout();
        DataEyeSupport.Logout();
        Logic.Operation.CmdLogout.Go();
        Destroy(gameObject);
    }

    private void ContactService(GameObject sender)
    {
        if (GrayCtr.IsGray(sender))
        {
            return;
        }

        // When customer-service hints are pending, the service UI opens with selectDefault 2 and
        // the hints are deleted; otherwise it opens with selectDefault 0.
        if (SystemBtnHint.csNum > 0)
        {
            CustomerServiceUI.selectDefault = 2;
            SystemBtnHint.DeleteCS();
        }
        else
        {
            CustomerServiceUI.selectDefault = 0;
        }

        FullScreenUICtr.Open("prefabs/CustomerService/ui_CustomerService", prefab =>
        {

            var fread = FullScreenHardPoint.instance.gameObject;
            GameObjectLoader.InstantiateLayer(prefab, fread.transform);
        });
        // The menu is destroyed immediately. The open callback only uses FullScreenHardPoint, not
        // this menu.
        Destroy(gameObject);
    }

    private void GameStrategy(GameObject sender)
    {

        if (GrayCtr.IsGray(sender))
        {
            return;
        }

        ResourceCtr.DownLoad("prefabs/SystemMenu/ui_GameStrategy", (prefab) =>
        {
            GameObject parent = GameObject.Find("Model");
            GameObjectLoader.Instantiate(prefab as GameObject, parent.transform);
        },
        ResourceCtr.PRIORITY.HIGHT);

        Destroy(gameObject);
    }
}
