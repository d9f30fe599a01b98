/*
 * Scrolling list whose entries are children of a UIGrid and are tracked in the items list.
 * AddItemList rebuilds the list from strings: it clears the old entries, creates one prefab copy
 * per string with the text written into its "text" child, and repositions once at the end. Clear
 * and RemoveItem destroy entries immediately; Clear and AddItemList reposition the grid, while
 * RemoveItem leaves that to the caller through Redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewInfoPanel : MonoBehaviour
{
    public GameObject perfabItem;

    public UIGrid grid;

    public UIDraggablePanel dragPanel;
    protected List<GameObject> items = new List<GameObject>();

    public GameObject GetItem(int index)
    {
        // Out-of-range indexes, negative ones included, give null.
        if (index < 0 || index >= items.Count)
            return null;
        else
            return items[index];
    }

    public GameObject GetItem(string name)
    {
        foreach (GameObject child in items)
        {
            // Returns the first entry with a matching name, so duplicate names hide later entries.
            if (child.name == name)
                return child;
        }
        return null;
    }

    public void AddItem(GameObject item)
    {
        items.Add(item);
        // Changing transform.parent keeps the world transform and alters the local values, so
        // these are saved and restored to keep the item's own layout values.
        var pos = item.transform.localPosition;
        var rot = item.transform.localRotation;
        var scl = item.transform.localScale;
        item.transform.parent = grid.transform;
        item.transform.localPosition = pos;
        item.transform.localRotation = rot;
        item.transform.localScale = scl;
    }

    public void AddItemList(List<string> contents)
    {
        Clear();
        // Null or empty input leaves the panel empty; Clear has already repositioned it.
        if (contents == null || contents.Count == 0)
            return;

        foreach (string content in contents)
        {
            GameObject item = GameObjectLoader.Instantiate(perfabItem, grid.transform);

            StyledText text = U3DUtil.FindChildDeep(item, "text").GetComponent<StyledText>();
            text.refreshText(content);

            AddItem(item);
        }
        Redraw();
    }

    public void RemoveItem(GameObject item)
    {
        items.Remove(item);
        // Does not reposition; call Redraw afterwards to close the gap.
        DestroyImmediate(item);
    }

    public void Clear()
    {
        foreach (GameObject item in items)
        {
            // Entries destroyed elsewhere compare equal to null in Unity and are skipped.
            if (item != null)
            {
                DestroyImmediate(item);
            }

        }
        items.Clear();
        Redraw();
    }
    
    public void Redraw()
    {
        grid.Reposition();

        if (dragPanel != null)
        {
            // Also resets the scroll position, so every redraw returns the view to the start.
            dragPanel.ResetPosition();
        }
    }
}
