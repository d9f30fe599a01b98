/*
 * Shows a scrolling notice banner: messages queue in the static mNoticeList and scroll right to
 * left, one at a time, inside a clipped UIPanel. ShowPanel loads the prefab under "/新界面" when no
 * instance exists, and Awake then stores itself as the static instance. On enable with a queue,
 * the background and chat icon slide down to the panel's clip y and ShowInfo scrolls the first
 * message. When that message has scrolled out it is dequeued: the next one plays, or the object
 * destroys itself on an empty queue. Scene events hide the banner on unload and bring it back
 * through Recover on load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NoticeMsgUI : MonoBehaviour {

    public UILabel cnt;
    public UISprite bgTexture;
    public UISprite bgChatIcon;
    public UISprite bgRightMask;
    /// <summary>
    /// Static, so queued messages outlive any one instance and survive its destruction.
    /// </summary>
    private static List<string> mNoticeList = new List<string>();
    private string curNoticeDec;
    public float speed = 32.0F;
    private float bgSpeed = 150.0F;
    private Vector3 startPos;
    private Vector3 bgStartPos;
    /// <summary>
    /// Static scroll position of the current message; Vector3.zero means start from startPos. It
    /// lets a message resume where it stopped after the object is disabled and enabled again.
    /// </summary>
    private static Vector3 curPos = Vector3.zero;
    public static NoticeMsgUI instance;

    /// <summary>
    /// Runs once for the type, so the scene handlers are attached only once, however many instances
    /// are created.
    /// </summary>
    static NoticeMsgUI()
    {
        SceneM.eventLoaded += OnLoaded;
        SceneM.eventUnload += OnUnLoaded;
    }

    public bool IsPlaying
    {
        get;
        set;
    }

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            instance = this;
            IsPlaying = false;
            cnt.text = string.Empty;
            startPos = cnt.transform.localPosition;
            bgStartPos = bgTexture.transform.localPosition;
        });
    }

    static void OnUnLoaded(string scene)
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    static void OnLoaded(string scene)
    {
        Recover();
    }
	
    /// <summary>
    /// Only queues the message; unlike ShowPanel, it starts no display.
    /// </summary>
    public void setNoticeData(string noticeMsg)
    {
        mNoticeList.Add(noticeMsg);
    }

    public static void ShowPanel(string noticeMsg)
    {
        mNoticeList.Add(noticeMsg);
        ShowPanel();
    }

    public static void ShowPanel()
    {
        if (instance == null)
        {
            // While NewBie.Step is below 380 nothing is loaded; the message stays queued for a
            // later ShowPanel or Recover.
            if (NewBie.Step >= 380)
            {
                ResourceCtr.DownLoad("prefabs/MainMenu/NoticeMsgUI", delegate(Object prefab)
                {
                    GameObject root = GameObject.Find("/新界面");
                    if (root != null)
                    {
                        GameObjectLoader.InstantiateLayer(prefab as GameObject, root.transform);
                        instance.gameObject.SetActive(true);
                    }

                    // The banner goes to one fixed local position in the "Combat" scene and to
                    // another everywhere else.
                    if (SceneM.CurrScene == "Combat")
                    {
                        instance.gameObject.transform.localPosition = new Vector3(0.5F, 50.5F, +0);
                    }
                    else
                    {
                        instance.gameObject.transform.localPosition = new Vector3(45.5F, -40.5F, +1000);
                    }
                });
            }
        }
    }

    private void OnEnable()
    {
        if (mNoticeList.Count < 1)
        {
            return;
        }

        SetCntList();
    }
    void SetCntList()
    {
        if (mNoticeList.Count < 1)
        {
            return;
        }
        // The background slide starts only from its start position; otherwise nothing is started
        // here.
        if (this.bgTexture.transform.localPosition == bgStartPos)
        {
            MoveBgTextur();
            MoveBgChatIcon();
        }
    }

    void MoveBgTextur()
    {        
        Coroutine.DispatchService(_MoveBgTextur(), gameObject);
    }

    IEnumerator _MoveBgTextur()
    {
        // The target height is the panel's clip range y, and the clamp on the next lines stops the
        // background exactly there instead of overshooting.
        float high = gameObject.GetComponent<UIPanel>().clipRange.y;
        while (bgTexture != null && bgTexture.transform.localPosition.y > high)
        {
            Vector3 pos = new Vector3(bgTexture.transform.localPosition.x, bgTexture.transform.localPosition.y - Time.deltaTime * bgSpeed, bgTexture.transform.localPosition.z);
            if (pos.y < high)
                pos.y = high;
            bgTexture.transform.localPosition = pos;
            yield return null;
        }
        ShowInfo();
    }

    void MoveBgChatIcon()
    {        
        Coroutine.DispatchService(_MoveBgChatIcon(), gameObject);
    }

    IEnumerator _MoveBgChatIcon()
    {
        float high = gameObject.GetComponent<UIPanel>().clipRange.y;
        while (bgChatIcon != null && bgChatIcon.transform.localPosition.y > high)
        {
            // The chat icon takes the background's y each frame rather than moving on its own.
            Vector3 pos = new Vector3(bgChatIcon.transform.localPosition.x, bgTexture.transform.localPosition.y, bgChatIcon.transform.localPosition.z);
            if (pos.y < high)
                pos.y = high;
            bgChatIcon.transform.localPosition = pos;
            yield return null;
        }
        // Both slide coroutines end by calling ShowInfo; the IsPlaying check makes whichever
        // finishes second do nothing while the first message plays.
        ShowInfo();
    }

    void ShowInfo()
    {
        if (IsPlaying)
            return;
        IsPlaying = true;
        // The completion callback clears IsPlaying so that a later ShowInfo can start again.
        Coroutine.DispatchService(_ShowInfo(), gameObject, delegate()
        {  
            IsPlaying = false;
        });
    }

    IEnumerator _ShowInfo()
    {
        bgRightMask.gameObject.SetActive(true);
        IsPlaying = true;
        cnt.text = string.Empty;
        // Always shows the head of the queue; it is removed only after it has fully scrolled out.
        cnt.text = mNoticeList[0];

        if (string.IsNullOrEmpty(cnt.text))
            yield return null;

        if (curPos != Vector3.zero)
        {
            cnt.transform.localPosition = curPos;
        }
        // The printed size times the dynamic font size gives the text's width. The loop below runs
        // until x passes -width - 200, so the whole string plus a 200-unit margin has left view.
        float width = cnt.font.CalculatePrintedSize(cnt.text, true, UIFont.SymbolStyle.Colored).x * cnt.font.dynamicFontSize;
        while (cnt != null && cnt.transform.localPosition.x > -width - 200)
        {
            // deltaTime is scaled by Time.timeScale, so dividing by it keeps scroll speed the same
            // under slow motion. The x value is rounded up to a whole number.
            curPos = new Vector3(Mathf.CeilToInt(cnt.transform.localPosition.x - Time.deltaTime * speed / Time.timeScale), cnt.transform.localPosition.y, cnt.transform.localPosition.z);
            cnt.transform.localPosition = curPos;
            yield return null;
        }

        if (mNoticeList.Count > 0)
            mNoticeList.RemoveAt(0);
        curPos = Vector3.zero;

        IsPlaying = false;
        if (mNoticeList.Count == 0)
        {
            // With the queue empty, the banner destroys itself; the next ShowPanel or Recover
            // loads a new instance.
            Destroy(gameObject);
            yield return null;
        }
        else
        {
            // Resets the label to its start position before chaining to the next queued message.
            cnt.transform.localPosition = startPos;
            ShowInfo();
        }
        
    }

    public static void Recover()
    {
        // With nothing queued, neither the existing banner nor a new one is shown.
        if (mNoticeList.Count == 0)
            return;

        if (instance != null)
            instance.gameObject.SetActive(true);
        else
            ShowPanel();
    }
}
