/*
 * Base component for a paged world map whose items are grouped by page number. Changing the page
 * lets the current page's items decide their own visibility through SetVisible and deactivates all
 * others. Awake, Start and OnDestroy hand off through Scheduler.Call to virtual hooks that
 * subclasses override.
 */
using System;
using UnityEngine;

using Logic;

public class WorldMap : MonoBehaviour
{
	private int curPage = 1;
	private int totalPage = 0;
	public WorldMapList mapItemlist;
	
	public int TotalPage
	{
		get
		{
			// At least 1 even with no list or no items; otherwise the largest item page.
			int total = 1;
			if (mapItemlist != null)
			{
				foreach (WorldMapItem item in  mapItemlist.itemList)
				{
					if (item.page > total)
					{
						total = item.page;
					}
				}
			}

			return total;
		}
	}
	
	public int CurPage
	{
		get
		{
			return curPage;
		}
		set
		{
			// UpdatePage runs only on a change, so assigning the initial value 1 does nothing.
			if (curPage != value)
			{
				curPage = value;
				UpdatePage(curPage);
			}
		}
	}
	
	private void Awake()
	{
		Scheduler.Call(delegate()
		{
			InitOnAwake();
		});
	}
	
	private void Start()
	{
		Scheduler.Call(delegate()
		{
			InitOnStart();
		});
	}
	
	private void OnDestroy()
	{
		Scheduler.Call(delegate()
		{
			ClearOnDestroy();
		});
	}
	
	//初始化
	public virtual void InitOnAwake()
	{
	}
	
	public virtual void InitOnStart()
	{
	}
	
	//清理
	public virtual void ClearOnDestroy()
	{
	}
	
	
	public virtual void OpenMap()
	{
	}
	
	public virtual void CloseMap()
	{
	}
	
	public virtual bool IsAllActive(int page)
	{
		// Returns true for a page with no items.
		var list = mapItemlist.itemList.FindAll(delegate(WorldMapItem c) { return c.page == page;  });
		foreach (WorldMapItem item in list)
		{
			if (!item.isActive)
				return false;
		}
		return true;
	}
	
	public virtual int lastPage()
	{
		// Falls back to the first chapter when the user has no chapter_cp or it is empty.
		string newChapter = (ME.user.Query("chapter_cp") == null || string.IsNullOrEmpty(ME.user.Query("chapter_cp").AsString))
			? InstanceM.GetFirstChapterCnName()
			: ME.user.Query("chapter_cp").AsString;

		if (string.IsNullOrEmpty(newChapter)) return -1;
		
		// Converts the chapter name through the two parallel lists by index, then returns the page
		// of the first item with that name, or -1 when none matches.
		newChapter = InstanceM.chapterEnList[InstanceM.chapterCnList.IndexOf(newChapter)];
		var list = mapItemlist.itemList.FindAll(delegate(WorldMapItem c) { return c.instanceName == newChapter;  });
		if (list == null || list.Count == 0) return -1;
		
		return list[0].page;
	}
	
	protected virtual void UpdatePage(int page)
	{
		if (mapItemlist == null)
			return;
		var list = mapItemlist.itemList.FindAll(delegate(WorldMapItem c) { return c.page == page; });

		foreach (WorldMapItem item in mapItemlist.itemList)
		{
			if (list.Contains(item))
			{
				// Items on the page are not forced active; SetVisible may still hide them.
				item.SetVisible();
				continue;
			}

			item.gameObject.SetActive(false);
			item.isActive = false;
		}
	}

    /// <summary>
    /// Returns the existing component of type T on the object, adding one if absent.
    /// </summary>
    public static T Get<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();

        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }

        return comp;
    }
}
