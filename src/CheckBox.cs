/*
 * A toggle box: clicking the CButton flips the selected state, which shows or hides the UISprite
 * mark and raises OnBoxSelectedEvent with the new value.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour
{
    public UISprite go;
    public CButton box;
    private bool isSelected = false;
    public bool isEnable = true;

    public delegate void OnBoxSelectedHandler(bool isSelected);
    public event OnBoxSelectedHandler OnBoxSelectedEvent;
    /// <summary>
    /// Every assignment refreshes the mark and fires the event, even when the value is unchanged,
    /// so setting it from code notifies listeners too.
    /// </summary>
    public bool IsSelected { get { return isSelected; } set { isSelected = value; SetGoActive(IsSelected); if (OnBoxSelectedEvent != null) OnBoxSelectedEvent(isSelected); } }

    void Awake()
    {
        go.gameObject.SetActive(false);
    }

    void Start()
    {
        box.ClickHandler += delegate(GameObject sender)
        {
            // When isEnable is false clicks are ignored, but IsSelected can still be set from
            // code.
            if (!isEnable) return;
            IsSelected = !IsSelected;
        };
    }

    void SetGoActive(bool isActive)
    {
        go.gameObject.SetActive(isActive);
    }
}
