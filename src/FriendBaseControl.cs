/*
 * Base for paged friend lists. Subclasses set TotalNum and PageSize and override the hooks. The
 * base computes the page count, shows a reused set of PageSize slots and keeps the arrows and page
 * label in step. Setting CurPage calls RefreshItemList, which recomputes TotalPage, activates the
 * slots for that page and updates the arrows. Subclasses must call InitOnAwake to wire the arrow
 * handlers, while InitOnStart and ClearOnDestroy run deferred through Scheduler.
 */
using System;
using UnityEngine;
using Logic;

public class FriendBaseControl : MonoBehaviour {
    public CButton leftArrow;
    public CButton rightArrow;
    public UILabel pageCounter;
    public UIGrid grid;
    public GameObject itemPrefab;

    protected int totalPage = 1;
    protected int curPage = 1;
    protected int TotalNum = 0;

    public int PageSize;

    public bool isActive = false;

    public int TotalPage
    {
        get { return totalPage; }
        set { totalPage = value; }
    }

    public int CurPage
    {
        get { return curPage; }
        // The setter refreshes even when the value is unchanged; OpenPanel relies on this to
        // redraw the current page.
        set { curPage = value; UpdatePage(value); }
    }
    
	// Use this for initialization
	void Start () {
        Scheduler.Call(delegate() {
            InitOnStart();
        });
	}
	
	void OnDestroy () {
        Scheduler.Call(delegate() {
            ClearOnDestroy();
        });
	}

    public virtual void InitOnAwake()
    {
        leftArrow.ClickHandler += OnLeftArrowEventHandler;
        rightArrow.ClickHandler += OnRightArrowEventHandler;
    }

    public virtual void InitOnStart()
    {

    }

    public virtual void ClearOnDestroy()
    {

    }

    public virtual void OpenPanel()
    {
        isActive = true;
        gameObject.SetActive(true);
        // With no entries the page becomes 0, which also drives the page label.
        if (TotalNum == 0)
        {
            CurPage = 0;
        }
        else
        {
            CurPage = curPage;
        }
    }

    public virtual void ClosePanel()
    {
        isActive = false;
        gameObject.SetActive(false);
    }

    public virtual void OnLeftArrowEventHandler(GameObject sender)
    {
        // On the first page a click only grays the left arrow's sprite and leaves the page as it
        // is.
        if (CurPage <= 1)
        {
            leftArrow.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            return;
        }
        CurPage--;
    }

    public virtual void OnRightArrowEventHandler(GameObject sender)
    {
        if (CurPage == TotalPage)
        {
            rightArrow.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            return;
        }
        CurPage++;
    }

    public string GetPageDesc()
    {
        // The format string comes from localization and takes the page, the total and a color tag.
        return String.Format("${L:FriendBaseControl_1}", CurPage, TotalPage, "[ffc75a]");
    }

    protected void UpdatePage(int page)
    {
        RefreshItemList(page);
    }

    protected virtual void RefreshItemList(int page)
    {
        // Ceiling division, so PageSize must be non-zero. Example: TotalNum 23 with PageSize 10
        // gives 3 pages, 20 gives 2 and 0 gives 0.
        if (TotalNum % PageSize != 0)
        {
            TotalPage = TotalNum / PageSize + 1;
        }
        else
        {
            TotalPage = TotalNum / PageSize;
        }

        CreateSlots(GetFriendNumOnPage(page));
        InitArrow();
    }

    private void CreateSlots(int size)
    {
        grid.GetComponent<UIGrid>().enabled = false;
        int childCount = grid.transform.childCount;
        // PageSize slots, named "0" to PageSize-1, are created once and reused for every page.
        if (childCount == 0)//第一次初始化格子
        {
            for (int index = 0; index < PageSize; ++index)
            {
                GameObject item = GameObjectLoader.InstantiateLayer(itemPrefab.gameObject, grid.transform);
                item.name = index.ToString();
            }
        }
        grid.GetComponent<UIGrid>().enabled = true;
        grid.sorted = true;
        grid.repositionNow = true;
        grid.Reposition();
        childCount = grid.transform.childCount;

        // Otherwise each slot is found by its name and shown when its index is below size, hidden
        // when it is not.
        if (childCount <= size)
        {
            for (int index = 0; index < size; ++index)
            {
                grid.transform.GetChild(index).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int index = PageSize - 1; index >= 0; --index)
            {
                if (index >= size)
                {
                    grid.transform.FindChild(index.ToString()).gameObject.SetActive(false);
                }
                else
                {
                    grid.transform.FindChild(index.ToString()).gameObject.SetActive(true);
                }
            }
        }
    }

    protected int GetFriendNumOnPage(int page)
    {
        if (TotalPage == 0)
        {
            return 0;
        }
        // A single page returns TotalNum directly, whatever page is asked for.
        if (TotalPage == 1)
        {
            return TotalNum;
        }
        if (page < TotalPage)
        {
            return PageSize;
        }

        // The last page holds the remainder. Example: 23 items, PageSize 10 and page 3 give 23 -
        // 20 = 3.
        return TotalNum - (page - 1) * PageSize;
    }

    //初始化左右箭头状态
    protected void InitArrow()
    {
        string arrowLight = "箭头";
        string arrowGray = "箭头（置灰）";

        //初始化左右箭头
        leftArrow.GetComponent<UISprite>().spriteName = arrowLight;
        rightArrow.GetComponent<UISprite>().spriteName = arrowLight;

        pageCounter.text = GetPageDesc();
        // Sprite and GrayCtr state change together. Both arrows are gray with no entries or a
        // single page, the left one on page 1 and the right one on the last page.
        if (TotalNum == 0)
        {
            leftArrow.GetComponent<UISprite>().spriteName = arrowGray;
            GrayCtr.StartGray(leftArrow.gameObject);
            rightArrow.GetComponent<UISprite>().spriteName = arrowGray;
            GrayCtr.StartGray(rightArrow.gameObject);
        }
        else
        {
            if (TotalPage == 1)
            {
                leftArrow.GetComponent<UISprite>().spriteName = arrowGray;
                GrayCtr.StartGray(leftArrow.gameObject);
                rightArrow.GetComponent<UISprite>().spriteName = arrowGray;
                GrayCtr.StartGray(rightArrow.gameObject);
            }
            else if (CurPage == 1)
            {
                leftArrow.GetComponent<UISprite>().spriteName = arrowGray;
                GrayCtr.StartGray(leftArrow.gameObject);
                rightArrow.GetComponent<UISprite>().spriteName = arrowLight;
                GrayCtr.StopGray(rightArrow.gameObject);
            }
            else if (CurPage == TotalPage)
            {
                leftArrow.GetComponent<UISprite>().spriteName = arrowLight;
                GrayCtr.StopGray(leftArrow.gameObject);
                rightArrow.GetComponent<UISprite>().spriteName = arrowGray;
                GrayCtr.StartGray(rightArrow.gameObject);
            }
            else
            {
                leftArrow.GetComponent<UISprite>().spriteName = arrowLight;
                GrayCtr.StopGray(leftArrow.gameObject);
                rightArrow.GetComponent<UISprite>().spriteName = arrowLight;
                GrayCtr.StopGray(rightArrow.gameObject);
            }
        }
    }
}
