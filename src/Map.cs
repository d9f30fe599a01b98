/*
 * Holds static map state: the scale used by the camera clamp, and a bInit flag that Init sets and
 * Leave clears; Leave also runs when this component is destroyed.
 */
using UnityEngine;
using Logic;

public class Map : MonoBehaviour
{
    public Transform ground;
    public Transform building;
    public Transform mask;
    public static float scale = 2f;
    public static bool bInit;
    void OnDestroy()
    {
        Scheduler.Call(()=>
        {
            Leave();
        });
        
    }
    public static bool Init()
    {
        bInit = true;
        return bInit;
    }
    public static void Leave()
    {
        bInit = false;
    }

    public static void Update()
    {
    }
}
