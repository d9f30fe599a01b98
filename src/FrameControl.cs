/*
 * Caps the frame rate at 30 and keeps the object across scene loads. At least once a second, it
 * stores in the static frame the frames counted per 1000 Tick units since the last sample.
 */
using UnityEngine;
using System.Collections;

public class FrameControl : MonoBehaviour {

    private int frameCount;
    private int startTime;
    void Awake()
    {
        Application.targetFrameRate = 30;
        DontDestroyOnLoad(gameObject);
        frameCount = Time.frameCount;
        startTime = Logic.GameUtil.Tick;
        
        if (frame == 0)
        {
            frame = 0; 
        }
        StartCoroutine(CalcFrame());
    }
    private IEnumerator CalcFrame()
    {
        while(true)
        {
            yield return new WaitForSeconds(1.0f);
            // Waits until Tick has moved at least one unit, so the division below never has a zero
            // divisor.
            while (Logic.GameUtil.Tick - startTime < 1)
            {
                yield return null;
            }
            // For example, 30 frames over 1000 ticks gives 30.
            frame = (Time.frameCount - frameCount) * 1000 / (Logic.GameUtil.Tick - startTime);
            frameCount = Time.frameCount;
            startTime = Logic.GameUtil.Tick;
        }
    }
    //暂时放这里。
    public static int frame = 0;
}
