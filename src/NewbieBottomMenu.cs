/*
 * Hides this object at start if NewBie.Step is below the configured step.
 */
using UnityEngine;

public class NewbieBottomMenu : MonoBehaviour {
    public int step;

    void Start()
    {
        if (NewBie.Step < step)
        {
            gameObject.SetActive(false);
            return;
        }
    }
}
