/*
 * Holds chat text items keyed by a running index and creates prefab instances for them under a
 * parent, stacked along z at a fixed offset, for an AutoIncreasable scroll view. The constructor
 * subscribes to the view's init, show and hide callbacks, and Close unsubscribes them. Open builds
 * one item per initial string. InitScroll rebuilds the instances from the lowest key downward.
 * InsertItem appends an item below the current bottom and wires its drag to the scroll view. Past
 * 100 items it drops the oldest, then refreshes the view's bounds and slider and scrolls down.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChatScrollableContainer 
{
	private const int MAX_ITEM_NUM = 100;
	private string[] _textStrs;
	private Transform ScrollableParent;
	private GameObject ScrollItemPrefab;
	private AutoIncreasable _ai_ob;
	private float  _z_offset = 0.8f;
	private int    _init_count = 5;
	/// <summary>
	/// topIndex is the oldest kept item; it is set when the first instance is built and advanced by
	/// DeleteItem. bottomIndex is the last index handed out, so indexes run 0, 1, 2 and so on.
	/// </summary>
	private int topIndex = -1;
	private int bottomIndex = -1;
	/// <summary>
	/// Maps each live instance's Transform back to its item index. _scrollableItems holds the data
	/// items, including those with no instance.
	/// </summary>
	private Dictionary<Transform, int> _transform_table = new Dictionary<Transform, int>();
	private Dictionary<int, ScrollableItem> _scrollableItems = new Dictionary<int, ScrollableItem>();
	public ChatScrollableContainer(GameObject item_prefab, AutoIncreasable ai_ob, float z_offset, int init_count, Transform parent, string[] textStrs)
	{
		_ai_ob = ai_ob;
		ScrollItemPrefab = item_prefab;
		_z_offset = z_offset;
		_init_count = init_count;
		ScrollableParent = parent;
		_textStrs = textStrs;
		_ai_ob.InitScrollHandler += InitScroll;
		_ai_ob.ShowItemHandler += ShowItem;
		_ai_ob.HideItemHandler += HideItem;
	}

	public Dictionary<int, ScrollableItem> scrollableItems
	{
		get
		{
			return _scrollableItems;
		}
	}

	/// <summary>
	/// Returns the count added. Keys count from 0, matching the indexes CreateScrollableItem gives
	/// while bottomIndex starts at -1.
	/// </summary>
	public virtual int Open()
	{
		int i = 0;
		foreach (string s in _textStrs)
		{
			TextScrollableItem si = (TextScrollableItem)CreateScrollableItem();
			if (si == null)
			{
				continue;
			}
			si.content = s;
			scrollableItems.Add(i, si);
			i++;
		}
		return i;
	}

	public void Close()
	{
		 _ai_ob.InitScrollHandler -= InitScroll;
		_ai_ob.ShowItemHandler -= ShowItem;
		_ai_ob.HideItemHandler -= HideItem;
		// Items that still have data are told to Disappear. Instances with no matching item are
		// destroyed directly.
		foreach (Transform t in _transform_table.Keys)
		{
			if (t == null)
			{
				continue;
			}
			int index = _transform_table[t];
			ScrollableItem item = GetScrollableItem(index);
			if (item == null)
			{
				GameObject.Destroy(t.gameObject);
			}
			else
			{
				item.Disappear();
			}
		}
		_transform_table.Clear();
		scrollableItems.Clear();
	}

	public ScrollableItem GetScrollableItem(int index)
	{
		if (scrollableItems.ContainsKey(index))
		{
			return scrollableItems[index];
		}
		return null;
	}
	
	public GameObject InstantiateScrollableItemGameObject(Vector3 pos)
	{
		GameObject go = GameObjectLoader.Instantiate(ScrollItemPrefab, ScrollableParent);
		go.transform.position = pos;
		return go;
	}

	public virtual ScrollableItem CreateScrollableItem()
	{
		bottomIndex ++;
		return new TextScrollableItem(){ index = bottomIndex};
	}

	public ScrollableItem GetNextItem(int bottomIndex)
	{
		if (scrollableItems.ContainsKey(bottomIndex + 1))
		{
			return scrollableItems[bottomIndex + 1];
		}
		return null;
	}

	protected Transform CreateFirstOne()
	{
		// The smallest key is the top item. With no items, first stays int.MaxValue and the lookup
		// gives null.
		int first = int.MaxValue;
		foreach (int k in scrollableItems.Keys)
		{
			if (k < first)
			{
				first = k;
			}
		}
		ScrollableItem item = GetScrollableItem(first);
		if (item == null)
		{
			return null;
		}
		GameObject go = GameObjectLoader.Instantiate(ScrollItemPrefab, ScrollableParent);
		go.name = first.ToString();
		_transform_table.Add(go.transform, first);
		item.itemGameObject = go;
		item.Appear();
		topIndex = first;
		return go.transform;
	}

	protected Transform CreateAtBottom(Transform current_bottom)
	{
		if (!_transform_table.ContainsKey(current_bottom))
		{
			return null;
		}
		int index = _transform_table[current_bottom];
		ScrollableItem item = GetNextItem(index);
		if (item == null)
		{
			return null;
		}
		// When the bottom instance is not visible, its child named by its instance ID plus "yOb"
		// supplies the position instead.
		if (!U3DUtil.IsVisible (current_bottom.gameObject)) {
			current_bottom = current_bottom.FindChild (current_bottom.gameObject.GetInstanceID () + "yOb");
		}
		// Each new instance sits _z_offset further along z than the one above it.
		Vector3 newPos = new Vector3(current_bottom.position.x, current_bottom.position.y, current_bottom.position.z + _z_offset);
		GameObject go = InstantiateScrollableItemGameObject(newPos);
		go.name = item.index.ToString();
		_transform_table.Add(go.transform, item.index);
		item.itemGameObject = go;
		item.Appear();
		return go.transform;
	}

	private void ShowAtTop(Transform current_top)
	{
		if (! _transform_table.ContainsKey(current_top))
		{
			return;
		}
		int index = _transform_table[current_top]; 
		ScrollableItem item = GetScrollableItem(index);
		item.Show();
	}

	private void ShowAtBottom(Transform current_bottom)
	{
		if (!_transform_table.ContainsKey(current_bottom))
		{
			return;
		}
		int index = _transform_table[current_bottom];
		ScrollableItem item = GetScrollableItem(index);
		item.Show();
	}
	
	/// <summary>
	/// A Transform not in the table is destroyed outright rather than hidden.
	/// </summary>
	private void HideAtTop(Transform current_top)
	{
		if (! _transform_table.ContainsKey(current_top))
		{
			GameObject.Destroy(current_top.gameObject);
			return;
		}
		int index = _transform_table[current_top]; 
		ScrollableItem item = GetScrollableItem(index);
		item.Hide();
	}

	private void HideAtBottom(Transform current_bottom)
	{
		if (! _transform_table.ContainsKey(current_bottom))
		{
			GameObject.Destroy(current_bottom.gameObject);
			return;
		}
		int index = _transform_table[current_bottom];
		ScrollableItem item = GetScrollableItem(index);
		item.Hide();
	}

	public ScrollableItem InsertItem()
	{
		// The new item goes below the item with the last handed-out index. With none, it is
		// created without an explicit position.
		ScrollableItem last = GetScrollableItem(bottomIndex);
		Transform current_bottom = last == null ? null : last.itemGameObject.transform;
		ScrollableItem item = CreateScrollableItem();
		if (item == null)
		{
			return null;
		}
		GameObject go;
		if (current_bottom == null)
		{
			go = GameObjectLoader.Instantiate(ScrollItemPrefab, ScrollableParent);
		}
		else
		{
			if (!U3DUtil.IsVisible (current_bottom.gameObject)) {
				current_bottom = current_bottom.FindChild (current_bottom.gameObject.GetInstanceID () + "yOb");
			}
			Vector3 newPos = new Vector3(current_bottom.position.x, current_bottom.position.y, current_bottom.position.z + _z_offset);
			go = InstantiateScrollableItemGameObject(newPos);
		}
		go.name = item.index.ToString();
		_transform_table.Add(go.transform, item.index);
		item.itemGameObject = go;
		CDrag dg = go.GetComponent<CDrag>();
		if (dg == null)
		{
			dg = go.AddComponent<CDrag>();
		}
		dg.DragHandler 	    += _ai_ob.scrollableOb.DragHandler;
		dg.DragEndHandler   += _ai_ob.scrollableOb.DragEndHandler;
		dg.DragStartHandler += _ai_ob.scrollableOb.DragStartHandle;
		_scrollableItems.Add(item.index, item);
		// The 101st item removes the oldest, keeping at most 100.
		if (scrollableItems.Count > MAX_ITEM_NUM)
		{
			DeleteItem();
		}
		// Bounds are refreshed after any trim so the scroll range matches the remaining instances.
		_ai_ob.scrollableOb.bounds = GetBounds();
		_ai_ob.UpdateSlider();
		_ai_ob.SetScrollDown();
		return item;
	}

	private void DeleteItem()
	{
		ScrollableItem si = GetScrollableItem(topIndex);
		if (si == null)
		{
			return;
		}
		_transform_table.Remove(si.itemGameObject.transform);
		scrollableItems.Remove(si.index);
		si.Disappear();
		// Every remaining instance moves back by _z_offset to close the gap left at the top.
		foreach ( Transform t in _transform_table.Keys )
        {
            t.position = new Vector3(t.position.x, t.position.y, t.position.z - _z_offset);
        }
        topIndex++;
    }

	public void ShowItem (Transform t, bool isTop)
	{
		if (t == null)
		{
			return;
		}
		if (isTop)
		{
			ShowAtTop(t);
		}
		else
		{
			ShowAtBottom(t);
		}
	}

	public void HideItem(Transform t, bool isTop)
	{
		if (t == null)
		{
			return;
		}
		if (isTop)
		{
			HideAtTop(t);
		}
		else
		{
			HideAtBottom(t);
		}
	}

	public virtual void InitScroll()
	{
		// Same teardown as Close, but the data items are kept so they can be rebuilt.
		foreach (Transform t in _transform_table.Keys)
		{
			if (t == null)
			{
				continue;
			}
			int index = _transform_table[t];
			ScrollableItem item = GetScrollableItem(index);
			if (item == null)
			{
				GameObject.Destroy(t.gameObject);
			}
			else
			{
				item.Disappear();
			}
		}
		_transform_table.Clear();
		if (scrollableItems.Count == 0)
		{
			return;
		}
		CreateItems ();
	}
	
	protected virtual void CreateItems()
	{
		// Walks down from the first item until maxCount instances exist or the next index has no
		// item. For example, 3 items with _init_count 5 still build only 3.
		int maxCount  = Mathf.Max(_init_count, scrollableItems.Count);
		Transform lastTransform = CreateFirstOne();
		for ( int i = 1; i < maxCount; i ++)
		{
			lastTransform = CreateAtBottom(lastTransform);
			if (lastTransform == null)
			{
				break;
			}
		}
		_ai_ob.scrollableOb.bounds = GetBounds();
	}

	/// <summary>
	/// Union of the colliders of every direct child of the parent. With no children, it returns a
	/// zero-size box at the origin.
	/// </summary>
	public Bounds GetBounds()
	{
		Bounds b = new Bounds();
		foreach (Transform vc in ScrollableParent)
		{
			if (b.extents == Vector3.zero)
			{
				b = vc.collider.bounds;
			}
			else
			{
				b.Encapsulate(vc.collider.bounds);
			}
		}
		return b;
	}
}
