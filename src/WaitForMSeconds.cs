/*
 * Computes an end time in real-time seconds when constructed. MoveNext stays true until that time
 * passes, so a coroutine yielding it resumes then; 1500 ms adds 1.5 s. Because it reads
 * realtimeSinceStartup, time scale does not affect the wait.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 等待若干毫秒；作为嵌套的IEnumerator，在Unity协程和Coroutine里都可以yield
/// </summary>
public class WaitForMSeconds : IEnumerator
{
    float end;

    public WaitForMSeconds(float ms)
    {
        end = Time.realtimeSinceStartup + ms / 1000f;
    }

    public object Current { get { return null; } }

    public bool MoveNext()
    {
        return Time.realtimeSinceStartup < end;
    }

    public void Reset()
    {
    }
}
