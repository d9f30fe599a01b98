/*
 * Holds a persistent overlay panel reached through the static singleton. It has a collider that
 * ShowModel turns on for at most ten seconds, a mask object, and a black texture that fades in.
 */
using UnityEngine;
using System.Collections;

public class NewbieModelPanel : MonoBehaviour 
{
    public static NewbieModelPanel singleton;

    Collider col;
    public UITexture black;
    public GameObject mask;
    /// <summary>
    /// Static countdown in seconds; Update disables the collider once it reaches 0.
    /// </summary>
    static float maxTime = 10;

    void Awake()
    {
        singleton = this;
        col = GetComponent<Collider>();
        DontDestroyOnLoad(gameObject);
    }
	
	void Update()
	{
        // Example: ShowModel(true) sets 10, and after about 10 seconds of frames the collider
        // turns itself off.
        if (maxTime > 0 && col.enabled)
        {
            maxTime -= Time.deltaTime;
            if (maxTime <= 0)
                col.enabled = false;
        }
	}

    public static void ShowMask()
    {
        singleton.mask.SetActive(true);
    }

    public static void HideMask()
    {
        singleton.mask.SetActive(false);
    }

    public static void ShowModel(bool show)
    {
        if (singleton != null && singleton.col != null)
        {
            if (show)
                maxTime = 10;
            else
                maxTime = 0;

            singleton.col.enabled = show;
        }
    }

    public static void ShowBlack()
    {
        if (singleton == null || singleton.black == null)
            return;

        singleton.StartShowBlack();
    }

    public static void HideBlack()
    {
        if (singleton == null || singleton.black == null)
            return;
        singleton.black.gameObject.SetActive(false);
    }

    private void StartShowBlack()
    {
        Coroutine.DispatchService(_ShowBlack(), gameObject, null, string.Empty);
    }

    IEnumerator _ShowBlack()
    {
        black.gameObject.SetActive(true);
        UITexture tex = singleton.black;
        tex.alpha = 0;
        // Alpha rises by 0.8 per second, so the fade takes about 1.25 seconds; HideBlack only
        // hides the object and does not stop this coroutine.
        while (tex.alpha <= 1)
        {
            tex.alpha += Time.deltaTime * 0.8f;
            yield return null;
        }
    }
}
