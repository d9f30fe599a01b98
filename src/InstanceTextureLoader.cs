/*
 * Downloads a texture from instance_texture, or from its low folder, into the sibling UITexture.
 * It sets loaded when the callback runs.
 */
using UnityEngine;

/// <summary>
/// 副本地图上的一块贴图：位置（x, y）和大小（w, h），Show 载入高清的图，ShowLow 载入低清的图
/// </summary>
public class InstanceTextureLoader : MonoBehaviour
{
    public string texture;
    public float x, y, w, h;
    public bool loaded;

    void Load(string path)
    {
        UITexture target = GetComponent<UITexture>();
        ResourceCtr.DownLoad(path, delegate(Object tex)
        {
            // Unity's overloaded == makes a destroyed component equal null, so late callbacks
            // return here.
            if (this == null)
                return;
            if (target != null && tex != null)
                target.mainTexture = tex as Texture;
            loaded = true;
        });
    }

    public void Show()
    {
        Load("instance_texture/" + texture);
    }

    public void ShowLow()
    {
        Load("instance_texture/low/" + texture);
    }
}
