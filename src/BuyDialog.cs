/*
 * Builds a purchase dialog from a reward array. ShowReward loads the prefab under the Model object
 * and hands the array to SetReward. SetReward fills the name and price labels from the first entry
 * and lays out one item copy per entry. The left and right buttons step a quantity kept between
 * minNum and maxNum and shown in countLabel. Confirm passes that quantity to BuyGoods, and every
 * button closes the dialog.
 */
using UnityEngine;
using Logic;

public class BuyDialog : MonoBehaviour {
    public GameObject item;
    public Transform panel;
    public CButton confirmBtn;
    public CButton cancelBtn;
    public CButton closeBtn;
    public CButton leftBtn;
    public CButton righttn;
    public UILabel label1;
    public UILabel label2;
    public UILabel countLabel;

    public LPC.LPCValue data;

    int cruNum = 1;
    private int minNum = 1,maxNum = 99;
    /// <summary>
    /// Starting x offsets, indexed by entry count minus one, that centre one to four items: three
    /// items sit at -90, 0 and 90.
    /// </summary>
    int[] firstPos = new int[] { 0, -45, -90, -135 };
	// Use this for initialization
	void Awake () {
        Scheduler.Call(delegate
        {
            countLabel.text = string.Format(L.BuyDialogCS_3,cruNum);
            confirmBtn.ClickHandler += delegate(GameObject sender)
            {
                BuyGoods(cruNum);
                Destroy(gameObject);
            };

            cancelBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };

            closeBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };

            leftBtn.ClickHandler += delegate(GameObject sender)
            {
                if (cruNum <= minNum)
                {
                    return;
                }
                countLabel.text = string.Format(L.BuyDialogCS_3, --cruNum);
            };

            righttn.ClickHandler += delegate(GameObject sender)
            {
                if (cruNum >= maxNum)
                {
                    return;
                }
                countLabel.text = string.Format(L.BuyDialogCS_3, ++cruNum);
            };

        });
        
	}
    void BuyGoods(int num)
    {
        
    }
    public static void ShowReward(LPC.LPCValue result)
    {
        GameObject frompfb = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/buyDialog");
        GameObject buyob = GameObjectLoader.InstantiateLayer(frompfb, GameObject.Find("Model").transform);
        BuyDialog script = buyob.GetComponent<BuyDialog>();
        script.SetReward(result);
    }
    public void SetReward(LPC.LPCValue reward)
    {
        Vector3 pos = item.transform.localPosition;
        int length = reward.AsArray.Count;
        // An empty reward array closes the dialog without showing anything.
        if (length <= 0)
        {
            Destroy(gameObject);
            return;
        }
        data = reward.AsArray[0];
        label1.text = string.Format("{0}{1}", "[b6ff83]", reward.AsArray[0].AsMapping["name"].AsString);
        // The discounted price is price times 0.8 truncated to int, so a price of 99 shows 79
        // beside it.
        label2.text = string.Format(L.BuyDialogCS_2, "[d9d9d9]", reward.AsArray[0].AsMapping["price"].AsInt, "[b6ff83]",(int)(reward.AsArray[0].AsMapping["price"].AsInt * 0.8), "[df624d]");

        for (int i = 0; i < length; i++)
        {
            // The item field is a template; each copy is activated and then filled by its
            // BuyDialogItem.
            GameObject _item = GameObjectLoader.InstantiateLayer(item, panel);
            _item.SetActive(true);
            _item.transform.localPosition = new Vector3(firstPos[length - 1] + 90 * i, pos.y, pos.z);
            _item.GetComponent<BuyDialogItem>().SetItem(reward.AsArray[i]);
        }
    }
	
}
