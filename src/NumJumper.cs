/*
 * Counts a label up from 0 to a target, one step per interval after an initial delay. It can
 * optionally show a fixed denominator as "i/secNum".
 */
using UnityEngine;
using System.Collections;

public class NumJumper : MonoBehaviour
{
    public float delay;
    public float internalTime = 0.01f;
    public UILabel label;
    /// <summary>
    /// A value of 0 or less shows only the count; a positive value shows "i/secNum".
    /// </summary>
    private int secNum = -1;

    public void Jump(int num)
    {
        if (!label)
            return;

        Coroutine.DispatchService(_Jump(num), this.gameObject);
    }

    public void Jump(int firstNum, int secNum)
    {
        // Stored before the label check, so it is kept even when no animation runs.
        this.secNum = secNum;

        if (!label)
            return;

        Coroutine.DispatchService(_Jump(firstNum), this.gameObject);
    }

    IEnumerator _Jump(int num)
    {
        yield return new WaitForMSeconds(delay*1000);
        // Inclusive loop: num 3 gives four updates (0 to 3), and a negative num writes nothing.
        for (int i=0; i <= num; ++i)
        {
            yield return new WaitForMSeconds(internalTime * 1000);
            if (secNum > 0)
            {
                label.text = string.Format("{0}/{1}", i, secNum);
            }
            else
            {
                label.text = i.ToString();
            }
        }
    }
}
