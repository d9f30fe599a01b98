/*
 * Stores a color (white by default) and an alpha (1 by default).
 */
using UnityEngine;

public class InstancePcDark : MonoBehaviour {

    public Color color = Color.white;
    public float alpha = 1;
    void Awake() {
    }
}
