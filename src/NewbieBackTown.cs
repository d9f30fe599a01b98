/*
 * Keeps the last woken instance in the static instance field; both coroutines end at once without
 * doing anything.
 */
using UnityEngine;
using System.Collections;
using Logic;

public class NewbieBackTown : MonoBehaviour
{
    public static NewbieBackTown instance;

    private static GameObject effect = null;
    private static GameObject me = null;

    public  bool    IsPlaying;
    
    void Awake()
    {
        instance = this;
    }

    public IEnumerator _UserBackTown()
    {
        yield break;
    }

    public IEnumerator _UserGoBack()
    {
        yield break;
    }
}
