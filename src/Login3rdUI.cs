/*
 * Drives the third-party SDK login screen and exposes itself through the static instance. Awake
 * hides the whole object unless SdkBase.is3rd is set. Otherwise it wires the start button and
 * hides the other three buttons. The start button's grayed parent doubles as a busy lock:
 * OnStartGame grays it before calling Sdk3rd.instance.Connect. Any doAuthResult or EnableStartBtn
 * call clears it. _Start waits for the sprites to load and then sizes them pixel-perfect.
 */
using UnityEngine;
using System.Collections;
using Logic;

/// <summary>
/// 登陆界面控制
/// </summary>
public class Login3rdUI : MonoBehaviour
{
    public static Login3rdUI instance;

    public CButton startButton;
    public CButton modifyPwdButton;
    public CButton btnSwitchAccount91;
    public CButton btnEnter91;

    public UISprite startSprite;

    void Awake()
    {
        Scheduler.Call(delegate()
            {
                // The instance is assigned before the is3rd check, so it is set even when the
                // screen hides itself.
                instance = this;

                //发行版本
                if (!SdkBase.is3rd)
                {
                    gameObject.SetActive(false);
                    return;
                }

                startButton.ClickHandler += delegate(GameObject sender)
                {
                    // Clicks are ignored while the parent is grayed, which stops repeated connects
                    // during a pending login.
                    if (GrayCtr.IsGray(startButton.gameObject.transform.parent.gameObject))
                    {
                        return;
                    }

                    PhoneTool.OnLogin("开始登录游戏");
                    OnStartGame();
                };



                btnEnter91.gameObject.SetActive(false);
                btnSwitchAccount91.gameObject.SetActive(false);
                modifyPwdButton.gameObject.SetActive(false);

                if (btnEnter91.gameObject.activeInHierarchy && !btnSwitchAccount91.gameObject.activeInHierarchy)
                {
                    btnEnter91.transform.position = btnSwitchAccount91.transform.position;
                }


                PlatformSupport.doAuthResult += (int status, System.Collections.Generic.IDictionary<string, string> args) =>
                {
                    // Any auth result re-enables the button, whatever the status.
                    GrayCtr.StopGray(startButton.transform.parent.gameObject);
                };
            });
    }

    IEnumerator _Start()
    {
        // Waits frame by frame until both sprites are valid and have a texture, because
        // MakePixelPerfect needs the texture's size.
        while (startSprite.isValid == false || startSprite.mainTexture == null || startButton.GetComponent<UISprite>().isValid == false || startButton.GetComponent<UISprite>().mainTexture == null)
        {
            yield return null;
        }

        startSprite.MakePixelPerfect();
        startButton.GetComponent<UISprite>().MakePixelPerfect();
    }

    void Start()
    {
        Coroutine.DispatchService(_Start(), gameObject, null, string.Empty);
    }

    public void OnStartGame()
    {
        GrayCtr.StartGray(startButton.transform.parent.gameObject);
        // The second argument is false here and true in OnSwitchAccount, which otherwise follows
        // the same path.
        Sdk3rd.instance.Connect(startButton.transform.parent.gameObject, false);
    }

    public void EnableStartBtn()
    {
        if (startButton != null)
        {
            GrayCtr.StopGray(startButton.transform.parent.gameObject);
        }
    }
  
    void OnSwitchAccount()
    {
        GrayCtr.StartGray(startButton.transform.parent.gameObject);
        Sdk3rd.instance.Connect(startButton.transform.parent.gameObject, true);
    }

    public static string Platform
    {
        get
        {
            return "android";
        }
    }

    /// <summary>
    /// Grays the button, waits 3 seconds, then waits frame by frame while the connection stays up
    /// before ungraying it.
    /// </summary>
    IEnumerator _CheckGray()
    {
        GrayCtr.StartGray(startButton.transform.parent.gameObject);
        yield return new WaitForSeconds(3);
        while (Communicate.IsConnected())
        {
            yield return null;
        }
        GrayCtr.StopGray(startButton.transform.parent.gameObject);
    }
}
