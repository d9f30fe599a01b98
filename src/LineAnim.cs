/*
 * Tweens the object's local scale with iTween, starting on its own once Start runs. With destLong
 * at zero only x changes, growing from factor times the current width to the current width: scale
 * (2,1,1) with factor 0.5 animates from (1,1,1) to (2,1,1). Otherwise x goes from the current
 * width to destLong. OnUpdate applies each tweened value.
 */
using UnityEngine;

public class LineAnim : MonoBehaviour 
{
    public float delay;
    public float factor = 0.5f;
    public float time = 0.5f;
    public float destLong;

    private Vector3 orginScale;
    private Vector3 destScale;
    
    public iTween.EaseType type = iTween.EaseType.easeOutBack;

    void Start()
    {
        Scheduler.Call(() =>
            {
                if (0 == destLong)
                {
                    destScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    orginScale = new Vector3(destScale.x * factor, destScale.y, destScale.z);
                }
                else
                {
                    orginScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    destScale = new Vector3(destLong, orginScale.y, orginScale.z);
                }

                StartMove();
            });
    }

    public void StartMove()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
             "from", orginScale
            , "to", destScale
            , "easetype", type
            , "delay", delay
            , "time", time
            , "onstart", "OnStart"
            , "onupdate", "OnUpdate"
            ));
    }

    /// <summary>
    /// Kept empty as the receiver named by the onstart callback.
    /// </summary>
    void OnStart()
    {
    }

    void OnUpdate(Vector3 size)
    {
        gameObject.transform.localScale = size;
    }
}
