/*
 * Tweens the object's position with iTween from where it stands at Start to destPos, in world
 * space when isWorld is set and in local space otherwise. Start overwrites orginPos with the
 * current position, so only destPos needs setting, and OnMoveUpdate writes each value back into
 * the same space.
 */
using UnityEngine;

public class MoveAnim : MonoBehaviour 
{
    public float delay;
    public float factor = 0.5f;
    public float time = 0.5f;
    public bool isWorld = false;

    public Vector3 orginPos;
    public Vector3 destPos;

    public iTween.EaseType type = iTween.EaseType.easeOutBack;

    void Start()
    {
        Scheduler.Call(() =>
            {
                if (isWorld) {
                    orginPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                }
                else{
                    orginPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
                }
                StartMove();
            });
    }

    public void StartMove()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
             "from", orginPos
            , "to", destPos
            , "easetype", type
            , "delay", delay
            , "time", time
            , "onstart", "OnStart"
            , "onupdate", "OnMoveUpdate"
            ));
    }

    /// <summary>
    /// Kept empty as the receiver named by the onstart callback.
    /// </summary>
    void OnStart()
    {
    }

    void OnMoveUpdate(Vector3 size)
    {
        if (isWorld)
        {
            gameObject.transform.position = size;
        }
        else
        {
            gameObject.transform.localPosition = size;
        }
    }
}
