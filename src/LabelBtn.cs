/*
 * Relays Unity's OnPress, OnClick and OnSelect messages to three public events and to protected
 * virtual hooks that subclasses can override. It can also switch a pressMat object on and off to
 * show the state. Each callback runs the same three steps in order: the pressMat update, then the
 * event, then the hook.
 */
using UnityEngine;

public class LabelBtn : MonoBehaviour {

    public delegate void Click(GameObject sender);
    public delegate void Press(GameObject sender, bool pressed);
    public delegate void Select(GameObject sender, bool selected);

    public event Press PressHandler;
    public event Click ClickHandler;
    public event Select SelectHandler;
	
	public GameObject pressMat;
    public UILabel label;

    public bool canPress = false;
    public bool canSelected = false;

    /// <summary>
    /// pressMat follows the pressed state only when canPress is set, so it turns off again when the
    /// press ends.
    /// </summary>
    void OnPress(bool pressed) {
        if (pressMat != null && canPress) {
            pressMat.SetActive(pressed);
        }

        if (PressHandler != null) {
            PressHandler(this.gameObject, pressed);
        }

        OnPressEventHandler(pressed);
    }

    void OnClick() {
        // A click turns pressMat on, and never off, only when neither canPress nor canSelected
        // controls it.
        if (pressMat != null && canSelected == false && canPress == false) {
            pressMat.SetActive(true);
        }

        if (ClickHandler != null) {
            ClickHandler(this.gameObject);
        }

        OnClickEventHandler();
    }

    void OnSelect(bool selected) {
        if (pressMat != null && canSelected) {
            pressMat.SetActive(selected);
        }

        if (SelectHandler != null) {
            SelectHandler(this.gameObject, selected);
        }

        OnSelectEventHandler(selected);
    }

    protected virtual void OnPressEventHandler(bool pressed)
    {
    
    }

    protected virtual void OnClickEventHandler()
    {

    }

    protected virtual void OnSelectEventHandler(bool selected)
    {

    }
}
