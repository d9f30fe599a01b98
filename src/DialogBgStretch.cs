/*
 * Widens this object for screen aspect ratios above 1.5, checking each frame for a change;
 * narrower screens reset it to unit scale.
 */
using UnityEngine;

public class DialogBgStretch : MonoBehaviour {
    float ratio = 1.5f;
    float lastRatio;
    // Use this for initialization
    void Start()
    {
        Scheduler.Call(delegate
        {
            lastRatio = ratio = (float)Screen.width / (float)Screen.height;
            UpdateScale();
        });
    }

    // Update is called once per frame
    void Update()
    {
        Scheduler.Call(delegate
        {
            ratio = (float)Screen.width / (float)Screen.height;
            if (ratio != lastRatio)
            {
                UpdateScale();
                lastRatio = ratio;
            }
        });
    }
    void UpdateScale()
    {
        if (ratio >= 1.5f)
        {
            // A 16:9 screen gives a ratio of about 1.778, so the x scale is about 1.185.
            transform.localScale = new Vector3(ratio / 1.5f, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
