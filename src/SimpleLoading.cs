/*
 * Loading indicator that survives scene loads and starts hidden. Show activates it and runs a
 * coroutine that spins gear1 and gear2 in opposite directions.
 */
using UnityEngine;
using System.Collections;

public class SimpleLoading : MonoBehaviour {
    public Transform gear1;
    public Transform gear2;
    public static SimpleLoading singleton;
    public float speed = 50;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Hide();
        singleton = this;
    }
    public void Show()
    {
        gameObject.SetActive(true);
        Coroutine.DispatchService(Play(),gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    IEnumerator Play()
    {
        while (true)
        {
            // Time.deltaTime * speed turns degrees per second into a per-frame step: at speed 50
            // and 60 fps, each gear turns about 0.83 degrees a frame.
            gear1.localEulerAngles = new Vector3(0, 0, gear1.localEulerAngles.z + Time.deltaTime * speed);
            gear2.localEulerAngles = new Vector3(0, 0, gear2.localEulerAngles.z - Time.deltaTime * speed);
            yield return null;
        }
    }
}
