/*
 * Editor tool that turns child effects into strings and back. Save takes each InstanceEffectPath
 * that U3DUtil.GetComponentsInChildren returns, writes "path|x&y&z|x&y&z|x&y&z" for local
 * position, rotation and scale, destroys the child and stores the strings in effects. AddEffect
 * parses one such string and, once ResourceCtr has downloaded the prefab at that path,
 * instantiates it under this transform with those values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[ExecuteInEditMode]
public class MapEffectEditor : MonoBehaviour
{
    public String[] effects;
    void Start()
    {
    }

    public void Save()
    {
        List<String> effectList = new List<string>();
        InstanceEffectPath[] list = U3DUtil.GetComponentsInChildren<InstanceEffectPath>(this.gameObject);
        foreach (var effect in list)
        {
            String str = effect.path;
            // "0.##" keeps at most two decimals and drops trailing zeros, so 1.256 is stored as
            // "1.26" and 3.0 as "3"; any finer precision is lost.
            str += String.Format("|{0:0.##}&{1:0.##}&{2:0.##}",
                effect.transform.localPosition.x,
                effect.transform.localPosition.y,
                effect.transform.localPosition.z);
            str += String.Format("|{0:0.##}&{1:0.##}&{2:0.##}",
                effect.transform.localEulerAngles.x,
                effect.transform.localEulerAngles.y,
                effect.transform.localEulerAngles.z);
            str += String.Format("|{0:0.##}&{1:0.##}&{2:0.##}",
                effect.transform.localScale.x,
                effect.transform.localScale.y,
                effect.transform.localScale.z);
            effectList.Add(str);
            // Passing true removes the child at once, so after Save the effects exist only as
            // strings.
            DestroyImmediate(effect.gameObject, true);
        }        
        effects = effectList.ToArray();
    }

    void AddEffect(string str)
    {
        // Expects four '|' fields, the last three holding three '&' parts each; fewer parts throw
        // on indexing.
        string[] arr = Logic.GameUtil.Explode(str, "|");
        string url = arr[0];
        string[] arr1 = Logic.GameUtil.Explode(arr[1], "&");
        Vector3 pos = new Vector3(Convert.ToSingle(arr1[0]), Convert.ToSingle(arr1[1]), Convert.ToSingle(arr1[2]));
        arr1 = Logic.GameUtil.Explode(arr[2], "&");
        Vector3 rotate = new Vector3(Convert.ToSingle(arr1[0]), Convert.ToSingle(arr1[1]), Convert.ToSingle(arr1[2]));
        arr1 = Logic.GameUtil.Explode(arr[3], "&");
        Vector3 scale = new Vector3(Convert.ToSingle(arr1[0]), Convert.ToSingle(arr1[1]), Convert.ToSingle(arr1[2]));

        ResourceCtr.DownLoad(url, (ob) =>
        {
            // The callback runs later; this check stops it from instantiating under an editor
            // object that has since been destroyed.
            if (this == null)
                return;
            
            GameObject g = GameObjectLoader.InstantiateLayer(ob as GameObject,transform);
            if (g == null)
                return;
            g.transform.localPosition = pos;
            g.transform.localEulerAngles = rotate;
            g.transform.localScale = scale;
        }, ResourceCtr.PRIORITY.LOW);
    }
}
