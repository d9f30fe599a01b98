/*
 * A modal quantity picker. A static ShowDialog call loads the prefab under the "Model" object,
 * stores the caller's callbacks and passes the texts and limits to Show, which seeds the count.
 * The left, right and max buttons move curNum between minNum and maxNum. Every change goes through
 * UpdateNum, which keeps the count label, the formatted second line and the grayed buttons in
 * step. Confirm passes curNum to ConfirmHandler and cancel (button or Escape) calls CancelHandler,
 * then the dialog is destroyed; a disconnect event also destroys it but calls neither callback.
 */
using UnityEngine;
using Util;
using Logic;

public class BuyInputDialog : MonoBehaviour 
{
    public delegate void Confirm( int count );
    public delegate void Cancel();

    /// <summary>
    /// Optional callbacks; when left null, confirm and cancel still close the dialog.
    /// </summary>
    public Confirm ConfirmHandler = null;
    public Cancel CancelHandler = null;

    public UILabel lbContent1;
    public UILabel lbContent2;
    public UILabel lbTip;
	public UILabel lbConfirm;
    public UILabel lbCount;

    public CButton maxBtn;
    public UILabel maxBtnLabel;
    public CButton confirmBtn;
    public CButton cancelBtn;
    public CButton leftBtn;
    public CButton rightBtn;

    /// <summary>
    /// Format string for lbContent2, whose {0} receives curNum * changeRate.
    /// </summary>
    string content2;
    /// <summary>
    /// unitNum is the step used by the arrow buttons, curNum the shown count, and minNum/maxNum its
    /// bounds.
    /// </summary>
    int unitNum;
    int curNum;
    int minNum;
    int maxNum;
    double changeRate;

    void Start()
    {
        // The disconnect subscription is removed in OnDestroy, so the static event does not keep
        // calling a destroyed dialog.
        Scheduler.Call(delegate
        {
            confirmBtn.ClickHandler += ConfirmClickHandler;
            cancelBtn.ClickHandler += CancelClickHandler;
            maxBtn.ClickHandler += MaxClickHandler;
            leftBtn.ClickHandler += LeftClickHandler;
            rightBtn.ClickHandler += RightClickHandler;
            MsgM.eventDisconnect += DestroyDialog;
        });
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape takes the same path as the cancel button, so CancelHandler runs before
                // the dialog is destroyed.
                CancelClickHandler(null);
            }
        });
    }

    void OnDestroy()
    {
        MsgM.eventDisconnect -= DestroyDialog;
    }

    void DestroyDialog()
    {
        // Runs on disconnect and closes the dialog without calling either callback.
        SoundPlay.Play("ef_btn_001", false, false);
        Destroy( gameObject );
    }

    public static void ShowDialog( string tip, string content1, string content2, string max, string confirm, int unit, int minNum, int maxNum, double changeRate, Confirm ok, Cancel cancel = null )
    {
        GameObject rawGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/BuyInputDialog");
        GameObject go = GameObjectLoader.InstantiateLayer(rawGo, GameObject.Find("Model").transform);
        BuyInputDialog dialog = go.GetComponent<BuyInputDialog>();
        if ( ok != null ) dialog.ConfirmHandler = ok;
        if ( cancel != null ) dialog.CancelHandler = cancel;
        dialog.Show( tip, content1, content2, max, confirm, unit, minNum, maxNum, changeRate );
    }

    public static void ShowDialogDelOKSound(string tip, string content1, string content2, string max, string confirm, int unit, int minNum, int maxNum, double changeRate, Confirm ok, Cancel cancel = null)
    {
        GameObject rawGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/BuyInputDialog");
        GameObject go = GameObjectLoader.InstantiateLayer(rawGo, GameObject.Find("Model").transform);
        BuyInputDialog dialog = go.GetComponent<BuyInputDialog>();
        // Same as ShowDialog, except the confirm button's BtnSound has its soundName cleared.
        dialog.confirmBtn.GetComponent<BtnSound>().soundName = null;
        if (ok != null) dialog.ConfirmHandler = ok;
        if (cancel != null) dialog.CancelHandler = cancel;
        dialog.Show(tip, content1, content2, max, confirm, unit, minNum, maxNum, changeRate);
    }
    public void Show( string tip, string content1, string content2, string max, string confirm, int unitNum, int minNum, int maxNum, double changeRate )
    {
        lbTip.text = tip;
        lbContent1.text = content1;
        this.content2 = content2;
        maxBtnLabel.text = max;
		lbConfirm.text = confirm;
        this.unitNum = unitNum;
        this.minNum = minNum;
        this.maxNum = maxNum;
        this.changeRate = changeRate;
        // The count starts at one unit, capped by maxNum; for example, unit 10 and max 5 give 5.
        this.curNum = Mathf.Min( unitNum, maxNum );
        UpdateNum();
    }

    void UpdateNum()
    {
        lbCount.text = curNum.ToString();
        // For example, curNum 20 and changeRate 0.5 format {0} as 10.
        lbContent2.text = string.Format(content2, curNum * changeRate);
		// Left is grayed at or below minNum; right and max are grayed at or above maxNum.
		if (curNum <= minNum) 
		{
			GrayCtr.StartGray(leftBtn.gameObject);
		} 
		else
		{
			GrayCtr.StopGray(leftBtn.gameObject);
		}
		
		if (curNum >= maxNum) 
		{
			GrayCtr.StartGray(rightBtn.gameObject);
			GrayCtr.StartGray(maxBtn.gameObject);
		}
		else
		{
			GrayCtr.StopGray(rightBtn.gameObject);
			GrayCtr.StopGray(maxBtn.gameObject);
		}
    }

    void ConfirmClickHandler( GameObject button )
    {
        if( ConfirmHandler != null )
            ConfirmHandler( curNum );
        Destroy( gameObject );
    }

    void CancelClickHandler( GameObject button )
    {
        if( CancelHandler != null )
            CancelHandler();
        Destroy( gameObject );
    }

    void LeftClickHandler( GameObject button )
    {
        if( curNum <= minNum )
            return;
        // Steps down by unitNum while the count is above one unit, otherwise by minNum. For
        // example, with unit 10 and min 1 the count goes 30, 20, 10, 9, 8 and stops at 1.
        if( curNum > unitNum )
            curNum -= unitNum;
        else
            curNum -= minNum;
        UpdateNum();
    }

    void RightClickHandler( GameObject button )
    {
        if( curNum >= maxNum )
            return;
        // Steps up by unitNum but lands exactly on maxNum when less than a full unit remains; for
        // example, with max 55 the count goes from 50 to 55, not 60.
        if( maxNum - curNum > unitNum )
            curNum += unitNum;
        else
            curNum = maxNum;
        UpdateNum();
    }

    void MaxClickHandler( GameObject button )
    {
        // Jumps straight to the upper bound, whatever the step size.
        curNum = maxNum;
        UpdateNum();
    }
}
