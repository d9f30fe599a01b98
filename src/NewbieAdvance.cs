/*
 * Shows a fading hint label that follows NewBie.Step: Update compares the step each frame and,
 * when it changes, starts SetEffect with the text chosen for the new step. SetEffect waits for any
 * running fade on the label's NGUI_Fade, fades the old text out, swaps the text and fades it back
 * in. Start must run before the first step change, because SetEffect reads the fade component it
 * caches there.
 */
using UnityEngine;
using System.Collections;

public class NewbieAdvance : MonoBehaviour {
    public UILabel lable;
    /// <summary>
    /// Last step seen; it starts at 0, so no hint runs until NewBie.Step differs from 0.
    /// </summary>
    int step;
    NGUI_Fade fade;

         void Start() {
             fade = lable.gameObject.GetComponent<NGUI_Fade>();
         }

         void Update()
         {
             if (NewBie.Step != step)
             {
                 step = NewBie.Step;
                 // Step 40 uses NewbieAdvance_1; 50, 70, 100, 110, 120, 140, 150, 160 and 170 use
                 // NewbieAdvance_2; 60, 130 and 180 use NewbieAdvance_3; 190 hides the whole
                 // object; any other step uses NewbieAdvance_4.
                 switch (step)
                 {
                     case 40:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_1)), gameObject, null, string.Empty);
                         break;
                     case 50:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 70:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 100:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 110:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 120:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 140:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 150:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 160:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 170:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_2)), gameObject, null, string.Empty);
                         break;
                     case 60:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_3)), gameObject, null, string.Empty);
                         break;
                     case 130:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_3)), gameObject, null, string.Empty);
                         break;
                     case 180:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_3)), gameObject, null, string.Empty);
                         break;
                     case 190:
                         gameObject.SetActive(false);
                         break;
                     default:
                         Coroutine.DispatchService(SetEffect(string.Format("[ffc75a]{0}", L.NewbieAdvance_4)), gameObject, null, string.Empty);
                         break;
                 }
             }
         }

    IEnumerator SetEffect(string text) {
        // Compares against the formatted text, colour prefix included, so going from step 50 to 70
        // (both NewbieAdvance_2) skips the fade entirely.
        if (text == lable.text) {
            yield break;
        }

        // Lets a fade started by an earlier SetEffect finish before this one starts its own.
        while (!fade.isEnd) {
            yield return null;
        }

        fade.startAlpha = 1f;
        fade.endAlpha = 0f;
        fade.Play();

        // Stops waiting early when the label is empty, so the first hint does not wait on a
        // fade-out of blank text.
        while (!fade.isEnd && !string.IsNullOrEmpty(lable.text)) {
            yield return null;
        }

        // Example: at step 40 the label becomes the colour prefix followed by NewbieAdvance_1,
        // then fades from alpha 0 to 1.
        lable.text = text;
        fade.startAlpha = 0f;
        fade.endAlpha = 1f;
        fade.Play();

        while (!fade.isEnd) {
            yield return null;
        }
    }
}
