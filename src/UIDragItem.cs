/*
 * Relays drag-and-drop between icons through two events. The drop target raises dropItemEvent when
 * a draggable UIDragItem is dropped on it. The dragged item raises dragEnd when its drag finishes.
 */
using UnityEngine;

/// <summary>
/// 可拖动的图标：拖到另一个 UIDragItem 上松开时，那个物体收到 dropItemEvent(被拖的物体, 自己)
/// </summary>
public class UIDragItem : MonoBehaviour
{
    public delegate void DragEndHandler(GameObject sender);
    public delegate void DropItemHandler(GameObject item, GameObject sender);

    public bool canDrag = true;
    public UITexture icon;
    public Vector2 size = new Vector2(60f, 60f);
    public event DragEndHandler dragEnd;
    public event DropItemHandler dropItemEvent;

    void OnDrop(GameObject item)
    {
        UIDragItem from = item == null ? null : item.GetComponent<UIDragItem>();
        // Drops from objects without UIDragItem, or with canDrag off, are ignored; the target's
        // own canDrag is not checked.
        if (from == null || !from.canDrag)
            return;
        if (dropItemEvent != null)
            dropItemEvent(item, gameObject);
    }

    void OnDragEnd()
    {
        if (canDrag && dragEnd != null)
            dragEnd(gameObject);
    }
}
