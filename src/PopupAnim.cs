/*
 * Plays a scale pop from factor times the current scale up to the current scale, or the reverse
 * when isRevert is set. It starts on its own at Start unless isAuto is off, in which case a caller
 * must invoke StartPopup.
 */
using UnityEngine;

public class PopupAnim : MonoBehaviour 
{
    public float delay;
    public float factor = 0.5f;
    public float time = 0.5f;
    public bool isRevert;
    public bool isAuto = true;

    private Vector3 orginScale;
    private Vector3 destScale;

    public iTween.EaseType type = iTween.EaseType.easeOutBack;

    void Awake()
    {
        // Deactivating and then reactivating runs the OnDisable and OnEnable callbacks of the
        // object's components once more.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void Start()
    {
        Scheduler.Call(() =>
            {
                if(isAuto)
                StartPopup();
            });
    }

    private void Init()
    {
        if(isRevert)
        {
            orginScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            destScale = orginScale * factor;
        }
        else
        {
            destScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            orginScale = destScale * factor;
        }

        // The start scale is applied at once rather than on the first tween update; for example,
        // scale 1 with factor 0.5 jumps to 0.5 and then grows back to 1.
        transform.localScale = orginScale;
    }

    public void StartPopup()
    {
        Init();

        iTween.ValueTo(gameObject, iTween.Hash(
             "from", orginScale
            , "to", destScale
            , "easetype", type
            , "delay", delay
            , "time", time
            , "onupdate", "OnPopupUpdate"
            ));
    }

    void OnPopupUpdate(Vector3 size)
    {
        gameObject.transform.localScale = size;
    }
}
