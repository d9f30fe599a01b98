/*
 * Shows a UITexture with a texture loaded from path. Show activates the object at alpha 0 and
 * applies the texture and alpha once the download arrives; Hide clears the texture and deactivates
 * the object.
 */
using UnityEngine;
[RequireComponent(typeof(UITexture))]
public class MapTextureLoader : MonoBehaviour
{
    public float x;
    public float y;
    public float w;
    public float h;
    public string path = string.Empty;
    public float alpha = 1f;

    public void Show()
    {
        // Show does nothing on an already active object, so at most one download starts per
        // hide-and-show cycle.
        if (gameObject.activeInHierarchy)
            return;
        gameObject.SetActive(true);
        GetComponent<UITexture>().alpha = 0;
        ResourceCtr.DownLoad(path, (texture) =>
        {
            // If Hide ran before the download finished, the object is inactive and the texture is
            // dropped.
            if (this == null || !gameObject.activeInHierarchy)
                return;
            GetComponent<UITexture>().mainTexture = texture as Texture;
            GetComponent<UITexture>().alpha = alpha;
        });
    }

    public void Hide()
    {
        GetComponent<UITexture>().mainTexture = null;
        gameObject.SetActive(false);
    }

    public void Save()
    {
    }
}
