/*
 * Plays a short two-part banner: on enable two side sprites slide in from x=±500 to ±150 while
 * fading in, the word object then stretches open vertically, holds for waitTime, collapses, and
 * the sides slide back out and fade away. Each stage is chained to the next by iTween onComplete
 * callbacks and coroutines. The last step deactivates the object, so enabling it again replays the
 * whole effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoublePointEffect : MonoBehaviour {

    public UISprite leftOb, rightOb;
    public GameObject wordOb;

    public float time = 0.1f;
    public float waitTime = 0.1f;
    public float endTime = 0.1f;

    /// <summary>
    /// Resetting positions and word height before starting lets every re-enable replay from the
    /// closed state.
    /// </summary>
    void OnEnable()
    {
        leftOb.transform.localPosition = new Vector3(-500, 0, -100);
        rightOb.transform.localPosition = new Vector3(500, 0, -100);
        wordOb.transform.localScale = new Vector3(272, 0, 1f);
        EffectStar();
    }

    void EffectStar()
    {
        iTween.MoveTo(leftOb.gameObject, iTween.Hash("position", new Vector3(-150, 0, -100), "islocal", true, "easeType", iTween.EaseType.easeOutBack, "time", time));
        iTween.MoveTo(rightOb.gameObject, iTween.Hash("position", new Vector3(150f, 0, -100), "islocal", true, "easeType", iTween.EaseType.easeOutBack, "time", time));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "OnUpdateAlpha"));
        // The delay equals time, so the word opens only after the sides have arrived; with the
        // defaults it starts at 0.1 s and finishes at 0.2 s.
        iTween.ScaleTo(wordOb, iTween.Hash("scale", new Vector3(272, 47, 1), "easeType", iTween.EaseType.linear, "time", time, "delay", time, "onComplete", "WaitEffectEnd", "onCompleteTarget", this.gameObject));
    }

    void WaitEffectEnd()
    {
        Coroutine.DispatchService(_WaitEffectEnd(), this.gameObject, null, string.Empty);
    }

    System.Collections.IEnumerator _WaitEffectEnd()
    {
        // WaitForMSeconds takes milliseconds, so the seconds field is multiplied by 1000, e.g. 0.1
        // becomes 100.
        yield return new WaitForMSeconds(waitTime * 1000);//等待
        EffectEnd();
    }

    void EffectEnd()
    {
        iTween.ScaleTo(wordOb, iTween.Hash("scale", new Vector3(272, 0, 1f), "easeType", iTween.EaseType.linear, "time", time));
        iTween.MoveTo(leftOb.gameObject, iTween.Hash("position", new Vector3(-500, 0, -100), "islocal", true, "easeType", iTween.EaseType.linear, "time", time, "delay", time));
        iTween.MoveTo(rightOb.gameObject, iTween.Hash("position", new Vector3(500, 0, -100), "islocal", true, "easeType", iTween.EaseType.linear, "time", time, "delay", time));
        // The fade and slide-out start after the word has collapsed, and this tween's completion
        // is what triggers Over.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", time,"delay", time, "onupdate", "OnUpdateAlpha", "onComplete", "Over", "onCompleteTarget", this.gameObject));
    }

    void Over()
    {
        Coroutine.DispatchService(_Over(), this.gameObject, null, string.Empty);
    }

    System.Collections.IEnumerator _Over()
    {
        yield return new WaitForMSeconds(endTime * 1000);//等待
        this.gameObject.SetActive(false);
    }


    void OnUpdateAlpha(float alpha)
    {
        leftOb.alpha = alpha;
        rightOb.alpha = alpha;
    }
}
