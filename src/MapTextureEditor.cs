/*
 * Editor-mode marker that requires a UITexture and a MapTextureLoader on the same object; its
 * Update does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(MapTextureLoader))]
[ExecuteInEditMode]
public class MapTextureEditor : MonoBehaviour
{
    void Update()
    {
    }
}
