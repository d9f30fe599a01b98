/*
 * Keeps the current bag page, wrapping at both ends, updates the "page/total" label and redraws
 * the bag container after each change; page is 0-based and shown plus 1.
 */
using UnityEngine;

public class BaggagePageSwitch : MonoBehaviour
{
	public int MAX_PAGE = 3;

    public CButton pageUp;
    public CButton pageDown;
    public UILabel pageIndex;

	public int page = 0;
	
	public BaggageContainerUI baggage;

	private void Awake()
	{
		Scheduler.Call(() =>
		{
			InitMaxPage();
			pageUp.ClickHandler += (sender) => {
				PageUp();
			};
			pageDown.ClickHandler += (sender) => {
				PageDown();
			};
		});
	}

	
	/// <summary>
	/// The page count is the bag capacity divided by 12, rounded up: 30 slots give 3 pages, and so
	/// do 36.
	/// </summary>
	private void InitMaxPage()
	{
		int capacity = Logic.ME.user.baggage.GetPageSize(1);
        MAX_PAGE = Mathf.CeilToInt(capacity / 12f);
		pageIndex.text = string.Format("{0}/{1}", page + 1, MAX_PAGE);
	}
	
	/// <summary>
	/// From the last index, MAX_PAGE - 1, this wraps to 0; PageDown from 0 wraps to MAX_PAGE - 1.
	/// </summary>
	public void PageUp()
    {
        page++;
        if (page >= MAX_PAGE)
        {
            page = 0;
        }
        pageIndex.text = string.Format("{0}/{1}", page + 1, MAX_PAGE);
        baggage.Redraw();
    }
    
    private void PageDown()
    {
        page--;
        if (page < 0)
        {
            page = MAX_PAGE - 1;
        }
        pageIndex.text = string.Format("{0}/{1}", page + 1, MAX_PAGE);
        baggage.Redraw();
    }
}
