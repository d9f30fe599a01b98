/*
 * Marks a clickable UI object with a guide arrow for the newbie flow and removes it after a click.
 * A SetNewArrow call either adds a NewbieArrow component, or, if one is already attached, only
 * adds the click callback. The new component saves the object's layer, moves the object, its first
 * CButton and its UIPanels to a new layer (by default "model") and hangs the downloaded ui_Guide
 * prefab under it. Clicking that button runs the callbacks and then HideNewArrow, which restores
 * the saved layer and destroys the component, whose OnDestroy destroys the arrow.
 */
using UnityEngine;

public class NewbieArrow : MonoBehaviour
{
    /// <summary>
    /// Layer of the object before any change, captured in Awake, which runs inside AddComponent
    /// before AddArrow changes it.
    /// </summary>
    int layer;
    GameObject guide;
    public OnClickHandle onClickHandle;

    /// <summary>
    /// Receives the clicked object, or null when no arrow could be attached or the object has no
    /// CButton.
    /// </summary>
    public delegate void OnClickHandle(GameObject sender);

    void Awake()
    {
        layer = gameObject.layer;
    }

    void OnDestroy()
    {
        if (guide != null)
            Object.DestroyObject(guide);
    }

    public static void SetNewArrow(GameObject go, Vector3 offset, bool left)
    {
        SetNewArrow(go, offset, left, null);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, bool left)
    {
        SetNewArrow(go, offset, scale, left, null);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, bool left, OnClickHandle onClick)
    {
        SetNewArrow(go, offset, Vector3.one, left, onClick);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, bool left, OnClickHandle onClick)
    {
        SetNewArrow(go, offset, scale, LayerMask.NameToLayer("model"), left, onClick);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, int newLayer, bool left, OnClickHandle onClick)
    {
        if (go == null)
            return;

        // An object takes one arrow: later calls only chain onClick, and their offset, scale,
        // layer and direction are ignored.
        if (go.GetComponent<NewbieArrow>() != null)
        {
            go.GetComponent<NewbieArrow>().onClickHandle += onClick;
            return;
        }

        GuideUI.DIRS t;
        // The bool overloads allow only LeftDown or RightDown; the GuideUI.DIRS overloads take any
        // direction.
        if (left)
        {
            t = GuideUI.DIRS.LeftDown;
        }
        else
        {
            t = GuideUI.DIRS.RightDown;
        }

        go.AddComponent<NewbieArrow>().AddArrow(offset, scale, newLayer, t, onClick);
    }

    public static void SetNewArrow(GameObject go, Vector3 offset, GuideUI.DIRS dir)
    {
        SetNewArrow(go, offset, dir, null);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, GuideUI.DIRS dir)
    {
        SetNewArrow(go, offset, scale, dir, null);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, GuideUI.DIRS dir, OnClickHandle onClick)
    {
        SetNewArrow(go, offset, Vector3.one, dir, onClick);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, GuideUI.DIRS dir, OnClickHandle onClick)
    {
        SetNewArrow(go, offset, scale, LayerMask.NameToLayer("model"), dir, onClick);
    }
    public static void SetNewArrow(GameObject go, Vector3 offset, Vector3 scale, int newLayer, GuideUI.DIRS dir, OnClickHandle onClick)
    {
        if (go == null)
            return;

        if (go.GetComponent<NewbieArrow>() != null)
        {
            go.GetComponent<NewbieArrow>().onClickHandle += onClick;
            return;
        }

        go.AddComponent<NewbieArrow>().AddArrow(offset, scale, newLayer, dir, onClick);
    }

    public static void HideNewArrow(GameObject go)
    {
        NewbieArrow na = go.GetComponent<NewbieArrow>();
        if (na != null)
        {
            na.HideArrow();
            go.SetActive(false);
            go.SetActive(true);
            DestroyObject(na);
        }
    }

    void HideArrow()
    {
        // Every restored object gets the root's saved layer, not its own earlier layer.
        gameObject.layer = layer;

        CButton button = gameObject.GetComponentInChildren<CButton>();
        if (button != null)
        {
            button.gameObject.layer = layer;
        }

        UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panel in panels)
        {
            panel.gameObject.layer = layer;
        }
    }

    void AddArrow(Vector3 offset, Vector3 scale, int newLayer, GuideUI.DIRS dir, OnClickHandle onClick)
    {
        gameObject.SetActive(false);

        if (gameObject.GetComponent<UIPanel>() == null)
        {
            gameObject.AddComponent<UIPanel>();
        }

        onClickHandle = onClick;

        gameObject.SetActive(true);

        ResourceCtr.DownLoad("prefabs/MainMenu/ui_Guide",
            delegate(UnityEngine.Object prefab)
            {
                // If the component was destroyed before the prefab arrived, callers still get
                // their callback, with null.
                if (this == null || gameObject == null)
                {
                    if (onClickHandle != null)
                        onClickHandle(null);
                    return;
                }

                gameObject.layer = newLayer;

                guide = GameObjectLoader.InstantiateLayer(prefab as GameObject, gameObject.transform);
                guide.transform.localPosition = offset;
                guide.transform.localScale = scale;
                guide.GetComponent<GuideUI>().Dir = dir;

                CButton button = gameObject.GetComponentInChildren<CButton>();
                if (button != null)
                {
                    button.gameObject.layer = newLayer;
                    // The handler stays on the button after the component is gone; the this ==
                    // null check keeps later clicks from calling back or hiding again.
                    button.ClickHandler += delegate(GameObject sender)
                    {
                        if (this == null)
                            return;
                        // Callbacks run before HideNewArrow restores layers and destroys the
                        // component.
                        if (onClickHandle != null)
                            onClickHandle(sender);
                        if (this != null && gameObject != null)
                            HideNewArrow(gameObject);
                    };
                }
                else
                {
                    // With no button the arrow stays on screen, but callers are told at once by a
                    // null sender.
                    Debug.Log("NewbieArrow:按钮不存在");
                    if (onClickHandle != null)
                        onClickHandle(null);
                }

                // Includes the UIPanel that AddArrow may have added to the root itself.
                UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>();
                foreach (UIPanel panel in panels)
                {
                    panel.gameObject.layer = newLayer;
                }
            },
            ResourceCtr.PRIORITY.HIGHT, 300);
    }
}
