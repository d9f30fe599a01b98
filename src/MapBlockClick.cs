/*
 * Receives press events on a map block and takes no action on them.
 */
using UnityEngine;
public class MapBlockClick : MonoBehaviour
{
    void OnPress(bool press)
    {
    }
}
