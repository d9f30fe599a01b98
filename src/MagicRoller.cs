/*
 * Makes a sprite pulse its alpha between min and max while rotating it around Z. Both effects run
 * as endless coroutines started by Play.
 */
using UnityEngine;
using System.Collections;

public class MagicRoller : MonoBehaviour
{
    private UISprite sprite;
    public float min = 0.5f;
    public float max = 1.0f;
    public float internalValue = 0.01f;
    public float rollSpeed = 0.01f;

    void  OnEnable()
    {
        Scheduler.Call(() =>
        {
            sprite = gameObject.GetComponent<UISprite>();
            // Nothing plays if the object has no UISprite.
            if (sprite)
                Play();
        });
    }

    public void Play()
    {
        Coroutine.DispatchService(_Play(), this.gameObject);
        Coroutine.DispatchService(_MagicRoll(), this.gameObject);
    }

    IEnumerator _Play()
    {
        float t = internalValue;

        while (true)
        {
            // Direction turns down only when alpha equals max exactly; with max 1 the clamp to 1
            // makes that happen.
            if (sprite.alpha.Equals(max))
            {
                t = -internalValue;
            }

            // At or below min the step turns positive again. With the defaults alpha moves 0.01
            // per frame between 0.5 and 1.
            if (sprite.alpha <= min)
            {
                t = internalValue;
            }

            float temp = sprite.alpha + t;
            sprite.alpha = Mathf.Clamp(temp, 0, 1);

            yield return null;
        }
    }

    IEnumerator _MagicRoll()
    {
        while (true)
        {
            // Transform.Rotate takes degrees, so rollSpeed is degrees per second about the Z axis.
            gameObject.transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * rollSpeed);
            yield return null;
        }
    }
}
