/*
 * Pops an icon in by starting it larger than its set scale and tweening it back down. Alpha stays
 * low until the tween's first update.
 */
using UnityEngine;

public class MagicItemAnim : MonoBehaviour
{
    private Vector3 orginIconScale;
    private Vector3 destIconScale;
    public float iconDelay = 0.1f;
    public float iconFactor = 2f;
    public iTween.EaseType iconAnimType = iTween.EaseType.easeOutBack;
    public float iconTime = 0.2f;

    void Start()
    {
        Scheduler.Call(() =>
            {
                //back show
                destIconScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                // With the default factor 2 the icon starts at double size and shrinks to its
                // original scale.
                orginIconScale = destIconScale * iconFactor;
                gameObject.transform.localScale = orginIconScale;
                // Keeps the icon faint during the delay; OnSizeEventHandler restores full alpha on
                // the first update.
                gameObject.GetComponent<UISprite>().alpha = 0.1f;


                //animation
                iTween.ValueTo(gameObject, iTween.Hash("delay", iconDelay,
                    "from", orginIconScale,
                    "to", destIconScale,
                    "easetype", iconAnimType, "onstart", "init",
					"onupdate", "OnSizeEventHandler",
                    "time", iconTime));
            });
    }

    /// <summary>
    /// Target of the tween's "onstart" callback.
    /// </summary>
    void init()
    {
    }

    /// <summary>
    /// Called by iTween each update with the interpolated scale.
    /// </summary>
    private void OnSizeEventHandler(Vector3 size)
    {
        gameObject.GetComponent<UISprite>().alpha = 1;
        gameObject.transform.localScale = size;
    }
}
