/*
 * Lifts an object onto the "model" layer with its colliders off while a NewbieModel is attached,
 * and restores the saved layer and re-enables the colliders when the component is destroyed.
 */
using UnityEngine;

public class NewbieModel : MonoBehaviour
{
    int layer;

    void Start()
    {
        // Saved before the change, so OnDestroy can put it back.
        layer = gameObject.layer;
        if (gameObject.GetComponent<UIPanel>() == null)
        {
            gameObject.AddComponent<UIPanel>();
        }

        gameObject.layer = LayerMask.NameToLayer("model");
        Collider[] cols = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider col in cols)
        {
            col.enabled = false;
        }
        ModelM.SetGameObjectLayer(gameObject, LayerMask.NameToLayer("model"));

        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (gameObject == null)
            return;
        gameObject.layer = layer;
        Collider[] cols = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider col in cols)
        {
            col.enabled = true;
        }
        ModelM.SetGameObjectLayer(gameObject, layer);
    }

    /// <summary>
    /// Adds at most one component, so a second call cannot save "model" as the original layer.
    /// </summary>
    public static void ShowModel(GameObject go)
    {
        if (go != null && go.GetComponent<NewbieModel>() == null)
        {
            go.AddComponent<NewbieModel>();
        }
    }

    public static void HideModel(GameObject go)
    {
        if (go == null)
            return;
        NewbieModel nm = go.GetComponent<NewbieModel>();
        if (nm != null)
        {
            // Destroying the component runs OnDestroy, which does the restoring.
            DestroyObject(nm);
        }
    }
}
