/*
 * Builds a three-level guide window: a paged directory list, the titles under the chosen
 * directory, and a scrolling content column. Directory and title rows are pooled items, reused by
 * index and hidden when a page has fewer rows, with data from Logic.SystemMenuM as IRow records.
 * Selection drives the flow: selecting a directory item calls ShowTitles through the static
 * singleton, which selects the first title, and that selection calls ShowContent to rebuild the
 * content column. Each content row becomes stacked title, image and text objects placed by a
 * running vertical offset.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Module.Log;

public class GameStrategy : MonoBehaviour
{
    //目录列表
    public GameObject directoryItem;

	public UIGrid directoryGrid;
	//目录集合
    private List<StrategyListItem> directoryList = new List<StrategyListItem>();
	//标题列表
    public GameObject titleItem;

	public UIGrid titleGrid;
	//标题集合
    private List<StrategyTitleItem> titleList = new List<StrategyTitleItem>();
    public UILabel title;

    //右侧标题
    public UILabel rightTitle;

    //右侧滚动内容
    public GameObject labels;

    /// <summary>
    /// Zero-based directory page, kept between 0 and Logic.SystemMenuM.MaxDirectoryPage inclusive
    /// by the page buttons.
    /// </summary>
    int curPage = 0;

    //关闭按钮
    public CButton closeBtn;

    //目录向上翻页
    public CButton upPage;
    //目录向下翻页
    public CButton downPage;

    //标题预设
    public GameObject titlePrefab;
    //内容预设
    public GameObject contentPrefab;
    //图片预设
    public GameObject imagePrefab;


    void Awake()
    {
        Scheduler.Call(() =>
        {
            // The singleton must be set before any item is selected, because the items reach the
            // window only through it.
            singleton = this;
            title.text = L.GameStrategy_0;
            upPage.ClickHandler += UpPage;
            downPage.ClickHandler += DownPage;
            closeBtn.ClickHandler += (GameObject sender) =>
            {
                GameObject.DestroyObject(gameObject);
            };
        });
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            ShowDirectorys();
        });
    }

    /// <summary>
    /// Page buttons do nothing at either end, so ShowDirectorys only runs when the page actually
    /// changes.
    /// </summary>
    void DownPage(GameObject sender)
    {
        if (curPage >= Logic.SystemMenuM.MaxDirectoryPage) return;
        curPage++;
        ShowDirectorys();
    }

    void UpPage(GameObject sender)
    {
        if (curPage <= 0) return;
        curPage--;
        ShowDirectorys();
    }

    /// <summary>
    /// Each arrow takes the first sprite name when curPage is at that end, and the plain one when
    /// more pages lie that way. For example, with MaxDirectoryPage 0 both arrows take the first.
    /// </summary>
    void ArrowCtrl()
    {
        if (curPage == 0)
        {
            upPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
        }
        else
        {
            upPage.GetComponent<UISprite>().spriteName = "箭头";
        }
        if (curPage >= Logic.SystemMenuM.MaxDirectoryPage)
        {
            downPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
        }
        else
        {
            downPage.GetComponent<UISprite>().spriteName = "箭头";
        }
    }


    //生成目录
    void ShowDirectorys()
    {
        // A missing or empty page returns before anything is touched, leaving the previous items,
        // arrows and selection as they were.
        List<IRow> list = Logic.SystemMenuM.GetCurDirectory(curPage);
        if (list == null || list.Count <= 0)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            IRow row = list[i];
            if (row == null)
                continue;
            StrategyListItem listItem = null;
            // Items are created only when the pool is shorter than the page, and they are kept
            // afterwards. For example, a 5-row page after an 8-row page reuses items 0-4 and hides
            // 5-7. A null row is skipped and leaves the item at that index unchanged.
            if (directoryList == null || directoryList.Count <= i)
            {   //创建Item
                GameObject strItem = GameObjectLoader.InstantiateLayer(directoryItem, directoryGrid.transform);
                if (strItem != null)
                {
                    listItem = strItem.AddComponent<StrategyListItem>();
                    directoryList.Add(listItem);
                }
            }
            else
            {   //获取已存在的Item
                listItem = directoryList[i];
            }
            listItem.gameObject.SetActive(true);
            listItem.Init(row.Query<int>("id"), row.Query<string>("name"));
        }
        //失效多余的Item
        if (directoryList.Count > list.Count)
        {
            for (int i = list.Count; i < directoryList.Count; i++)
            {
                directoryList[i].gameObject.SetActive(false);
            }
        }
        directoryGrid.Reposition();
        ArrowCtrl();
        // selectedItem is cleared first because SetSelect returns early for the current selection.
        // Without this, a page change that reuses the same first item would not reload its titles.
        if (directoryList != null && directoryList.Count > 0)
        {
            if (StrategyListItem.selectedItem != null)
            {
                StrategyListItem.selectedItem.SetSelect(false);
                StrategyListItem.selectedItem = null;
            }
            directoryList[0].SetSelect(true);
        }
    }

    /// <summary>
    /// 生成指定目录下的标题栏
    /// </summary>
    /// <param name="listID"></param>
    public void ShowTitles(int listID)
    {
        // Uses the same pooling, hiding and first-item selection as ShowDirectorys, with group_id
        // as each title's id. Selecting the first title goes on to fill the content column.
        List<IRow> list = Logic.SystemMenuM.GetAllTitle(listID);
        if (list == null || list.Count <= 0)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            IRow row = list[i];
            if (row == null)
                continue;
            StrategyTitleItem titleListItem = null;
            if (titleList == null || titleList.Count <= i)
            {   //创建Item
                GameObject strItem = GameObjectLoader.InstantiateLayer(titleItem, titleGrid.transform);
                if (strItem != null)
                {
                    titleListItem = strItem.AddComponent<StrategyTitleItem>();
                    titleList.Add(titleListItem);
                }
            }
            else
            {   //获取已存在的Item
                titleListItem = titleList[i];
            }
            titleListItem.gameObject.SetActive(true);
            titleListItem.Init(row.Query<int>("group_id"), row.Query<string>("name"));
        }
        //失效多余的Item
        if (titleList.Count > list.Count)
        {
            for (int i = list.Count; i < titleList.Count; i++)
            {
                titleList[i].gameObject.SetActive(false);
            }
        }
        titleGrid.Reposition();
        if (titleList != null && titleList.Count > 0)
        {
            if (StrategyTitleItem.selectedItem != null)
            {
                StrategyTitleItem.selectedItem.SetSelect(false);
                StrategyTitleItem.selectedItem = null;
            }
            titleList[0].SetSelect(true);
        }
    }


    void ClearContent()
    {
        // Only active children are destroyed; inactive ones stay. Unity defers Destroy until after
        // the current update, so child indices stay valid during the loop.
        for (int i = 0; i < labels.transform.childCount; ++i)
        {
            Transform child = labels.transform.GetChild(i);
            if (child != null && child.gameObject.activeInHierarchy)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// The right title is set before the content check, so a title with no content rows still shows
    /// its name over an empty column.
    /// </summary>
    public void ShowContent(int titleID)
    {
        ClearContent();
        if (rightTitle != null)
        {
            rightTitle.text = Logic.SystemMenuM.GetTitleName(titleID);
        }
        List<IRow> list = Logic.SystemMenuM.GetAllContent(titleID);
        if (list == null || list.Count <= 0)
            return;
        // Blocks are laid out downward from y = 60, and each SetContent call reports the height it
        // used. For example, a row with a heading and two text lines uses 55 + 0 + 50 = 105, so
        // the next row starts at -45.
        int height = 60;
        for (int i = 0; i < list.Count; i++)
        {
            IRow row = list[i];
            int toH = 0;
            SetContent(row, height, out toH);
            height -= toH;
        }
        // ResetPosition runs after every object is placed, so the scroll view starts at the top of
        // the new content.
        labels.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void SetContent(IRow row, int height, out int nextHeight)
    {
        int titleH = 0;
        int imageH = 0;
        int contentH = 0;

        string title = string.Empty;
        string image = string.Empty;
        string content = string.Empty;
        Vector3 posi = Vector3.zero;
        // An rno above zero adds a numbered heading in a color tag; e.g. rno 3 with name X gives
        // "[b6ff83]3.X". A positive str selects the GameStrategy_1 format filled with four stats,
        // skill_desc and two color tags. Otherwise skill_desc is used as it is.
        if (row.Query<int>("rno") > 0)
        {
            title = string.Format("{0}{1}.{2}", "[b6ff83]", row.Query<int>("rno"), row.Query<string>("name"));
        }
        if (!string.IsNullOrEmpty(row.Query<string>("icon")))
        {
            image = TextureLoader.GetMonsterIcon(row.Query<string>("icon"));
        }
        if (row.Query<int>("str") > 0)
        {
            content = string.Format(L.GameStrategy_1, row.Query<int>("str"), row.Query<int>("int"), row.Query<int>("dex")
                , row.Query<int>("vit"), row.Query<string>("skill_desc"), "[46bfb8]", "[ffc75a]");
        }
        else
        {
            content = row.Query<string>("skill_desc");
        }
        //创建标题
        GameObject titleOb = GameObjectLoader.InstantiateLayer(titlePrefab, labels.transform);
        titleOb.SetActive(true);
        posi = titleOb.transform.localPosition;
        titleOb.transform.localPosition = new Vector3(posi.x, height, posi.z);
        titleOb.GetComponentInChildren<UILabel>().text = "\n" + title;
        if (!string.IsNullOrEmpty(title))
        {
            titleH = 55;
        }
        else
        {
            titleH = 20;
        }
        height -= titleH;

        //创建图片
        if (!string.IsNullOrEmpty(image))
        {
            // The image is placed before its texture arrives, and its height comes from icon_size
            // rather than from the texture, so layout never waits on the download.
            titleOb = GameObjectLoader.InstantiateLayer(imagePrefab, labels.transform);
            titleOb.SetActive(true);
            posi = titleOb.transform.localPosition;
            titleOb.transform.localPosition = new Vector3(posi.x, height, posi.z);
            DownLoadImage(titleOb, image);
            if (!string.IsNullOrEmpty(row.Query<string>("style")))
            {
                ShowPetFrame(titleOb, row.Query<string>("style"), row.Query<string>("race"));
            }
            imageH = row.Query<int>("icon_size");
            height -= imageH;
        }


        //创建内容
        if (!string.IsNullOrEmpty(content))
        {
            titleOb = GameObjectLoader.InstantiateLayer(contentPrefab, labels.transform);
            titleOb.SetActive(true);
            posi = titleOb.transform.localPosition;
            titleOb.transform.localPosition = new Vector3(posi.x, height, posi.z);
            // Literal backslash-n and real newlines both become '*', and AutoLinefeed may add
            // more. Height counts them: lines = number of '*' + 1, and height = lines * 20 + 10;
            // e.g. "ab*cd*ef" gives 3 lines and 70. Any '*' already in the data also counts as a
            // break.
            content = content.Replace("\\n", "*");
            content = content.Replace("\n", "*");
            content = AutoLinefeed(content);
            string tmpStr = content.Replace("*", string.Empty);
            contentH = (content.Length - tmpStr.Length + 1) * 20 + 10;
            titleOb.GetComponentInChildren<UILabel>().text = content.Replace("*", "\n");
        }
        nextHeight = titleH + imageH + contentH;
    }

    void DownLoadImage(GameObject image, string iconPath)
    {
        // image is tested for null because ClearContent or closing the window may destroy it
        // before the download finishes.
        ResourceCtr.DownLoad(iconPath, delegate(UnityEngine.Object ob)
        {
            if (image == null)
            {
                return;
            }
            UITexture texture = image.GetComponentInChildren<UITexture>();
            texture.mainTexture = ob as Texture;
            texture.MakePixelPerfect();
        });
    }

    /// <summary>
    /// Each of the five named children is optional. Those that exist are shown, and Style and Race
    /// receive the given text.
    /// </summary>
    void ShowPetFrame(GameObject ob, string style, string race)
    {
        GameObject frame = U3DUtil.FindChild(ob, "Frame");
        GameObject longframe = U3DUtil.FindChild(ob, "LongFrame");
        GameObject styleOb = U3DUtil.FindChild(ob, "Style");
        GameObject raceOb = U3DUtil.FindChild(ob, "Race");
        GameObject glassOb = U3DUtil.FindChild(ob, "Glass");
        if (frame != null)
        {
            frame.SetActive(true);
        }
        if (longframe != null)
        {
            longframe.SetActive(true);
        }
        if (glassOb != null)
        {
            glassOb.SetActive(true);
        }
        if (styleOb != null)
        {
            styleOb.GetComponent<UILabel>().text = style;
            styleOb.SetActive(true);
        }
        if (raceOb != null)
        {
            raceOb.GetComponent<UILabel>().text = race;
            raceOb.SetActive(true);
        }
    }


    /// <summary>
    /// 自动在约定处添加换行
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    string AutoLinefeed(string content)
    {
        // Each '*' segment longer than 34 characters gets one '*' inserted at index 34. A segment
        // whose trimmed text starts with '[' gets it at 42 instead, and only when it is longer
        // than 42. Only one break is added per segment, so a 100-character plain segment splits
        // into 34 and 66. Segments are rejoined with '*', but while the result is still empty no
        // separator is added.
        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }
        //约定一个Discript不得超过1个*,当前处理逻辑使用一下约定
        //前一段抛出后一段回车补齐
        //_描述格式#xxxxx超过语句
        string strdel = string.Empty;
        string[] strs = content.Split('*');
        for (int i = 0; i < strs.Length; i++)
        {
            string tmp = strs[i];
            if (tmp.Length > 34)
            {
                if (tmp.Trim().StartsWith("["))
                {
                    if (tmp.Length > 42)
                        tmp = tmp.Insert(42, "*");
                }
                else
                {
                    tmp = tmp.Insert(34, "*");
                }
            }

            if (string.IsNullOrEmpty(strdel))
            {
                strdel += tmp;
            }
            else
            {
                strdel = strdel + "*" + tmp;
            }
        }
        return strdel;
    }

    /// <summary>
    /// Set in Awake; StrategyListItem and StrategyTitleItem call into the window only through this
    /// field.
    /// </summary>
    public static GameStrategy singleton;
}


/// <summary>
/// Directory row: clicking it makes it the single static selection and loads its titles into the
/// window.
/// </summary>
public class StrategyListItem : MonoBehaviour
{
    public int listID;

    UILabel labName;

    GameObject selectOb;

	public static StrategyListItem selectedItem;

    /// <summary>
    /// Init may run many times on a pooled item. Each time it looks up the Label child again and
    /// prefixes a color tag to the name.
    /// </summary>
    public void Init(int listID, string name)
    {
        this.listID = listID;
        labName = U3DUtil.FindChild(gameObject, "Label").GetComponent<UILabel>();
        if (labName != null)
        {
            labName.text = "[ffc75a]" + name;
        }
    }

    void OnClick()
    {
        SetSelect(true);
    }

    /// <summary>
    /// Returns quietly if there is no Select child, and reselecting the current item does nothing.
    /// Otherwise the old selection is unselected first, then this item becomes selectedItem and
    /// loads titles. Unselecting only hides the highlight and leaves selectedItem to the caller.
    /// </summary>
    public void SetSelect(bool select)
    {
        selectOb = U3DUtil.FindChild(gameObject, "Select");
        if (selectOb == null)
        {
            return;
        }
        if (select)
        {
            if (selectedItem == this)
            {
                return;
            }
            if (selectedItem != null)
            {
                selectedItem.SetSelect(false);
            }
            selectedItem = this;
            if(GameStrategy.singleton != null)
            {
                GameStrategy.singleton.ShowTitles(listID);
            }
        }
        selectOb.SetActive(select);

    }
}

/// <summary>
/// Title row: works like StrategyListItem, but selecting it loads the content for titleID.
/// </summary>
public class StrategyTitleItem : MonoBehaviour
{
    public int titleID;

    UILabel labName;

    GameObject selectOb;
	//高亮的Item
	public static StrategyTitleItem selectedItem;

    public void Init(int titleID, string name)
    {
        this.titleID = titleID;
        labName = U3DUtil.FindChild(gameObject, "Label").GetComponent<UILabel>();
        if (labName != null)
        {
            labName.text = "[b6ff83]" + name; 
        }
    }

    void OnClick()
    {
        SetSelect(true);
    }

    public void SetSelect(bool select)
    {
        selectOb = U3DUtil.FindChild(gameObject, "Select");
        if (selectOb == null)
        {
            return;
        }
        if (select)
        {
            if (selectedItem == this)
            {
                return;
            }
            if (selectedItem != null)
            {
                selectedItem.SetSelect(false);
            }
            selectedItem = this;
            if(GameStrategy.singleton != null)
            {
                GameStrategy.singleton.ShowContent(titleID);
            }
        }
        selectOb.SetActive(select);
    }
}
