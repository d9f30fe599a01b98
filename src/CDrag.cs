/*
 * Turns NGUI press and drag messages into delegate calls: press down calls DragStartHandler,
 * release calls DragEndHandler, and each drag passes the movement delta to DragHandler.
 */
using UnityEngine;

/// <summary>
/// 拖动：把NGUI发来的按下、拖动、松开交给各自的处理函数
/// </summary>
public class CDrag : MonoBehaviour
{
    public delegate void Drag(GameObject sender, Vector2 delta);

    public delegate void DragState(GameObject sender);

    public Drag DragHandler;
    public DragState DragStartHandler;
    public DragState DragEndHandler;

    void OnPress(bool pressed)
    {
        DragState handler = pressed ? DragStartHandler : DragEndHandler;
        if (handler != null) handler(gameObject);
    }

    void OnDrag(Vector2 delta)
    {
        if (DragHandler != null) DragHandler(gameObject, delta);
    }
}
