/*
 * Shows a pre-charge panel listing the rewards computed by the CALC_ACTIVITY_REWARD formula.
 * Awake, through Scheduler.Call, wires the close, charge and activity buttons and fetches the
 * reward array. Start sets the four label texts and fills one item slot per reward entry, hiding
 * the unused slots. Each button closes the panel; the charge button then starts VipUI.Charge, and
 * the open button first loads the activity screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class ChargeBefore : MonoBehaviour {
	public CButton closeBtn;
	public CButton chargeBtn;
	public CButton openBtn;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;
    public List<GameObject> items;
	private LPC.LPCValue data;
	void Awake(){
        Scheduler.Call(delegate
        {
            closeBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };

            chargeBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
                VipUI.Charge();
            };

            openBtn.ClickHandler += delegate(GameObject sender)
            {
                FullScreenUICtr.Open("prefabs/Activity/ActivityUI", delegate(GameObject prefab) 
                {
                    Transform layer = FullScreenHardPoint.instance.transform;
                    // The panel may be destroyed before the full-screen prefab arrives; the this
                    // check uses Unity's destroyed-object comparison.
                    if (layer != null && this != null)
                    {
                        GameObjectLoader.InstantiateLayer(prefab, layer);
                    }

                    Destroy(gameObject);
                });
            };
            data = ScriptM.Formula<LPC.LPCValue>("CALC_ACTIVITY_REWARD");
        });
	}
    void Start()
    {
        label1.text = L.ChargeBefore_1;
        label2.text = L.ChargeBefore_2;
        label3.text = L.ChargeBefore_3;
        label4.text = L.ChargeBefore_4;

        SetData();
    }
    void SetData()
    {
        // A missing or non-array result leaves every slot as it was placed in the prefab.
        if (data == null || !data.IsArray)
        {
            return;
        }
        // Entry i goes into slot i, so items needs at least as many slots as there are rewards.
        for (int i = 0; i < data.AsArray.Count; i++)
        {
            LPC.LPCValue item = data.AsArray[i];
            items[i].SetActive(true);
            SetItem(items[i],item);
        }

        for (int i = data.AsArray.Count; i < items.Count; i++)
        {
            items[i].SetActive(false);
        }
    }
    void SetItem(GameObject ob,LPC.LPCValue v)
    {
        UITexture icon = U3DUtil.FindChildDeep(ob, "Icon").GetComponent<UITexture>();
        UISprite color = U3DUtil.FindChildDeep(ob, "Color").GetComponent<UISprite>();
        
        string iconName = v.AsMapping["icon"].AsString;

        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), delegate(Object tex)
        {
            if (icon == null || tex == null)
            {
                return;
            }
            icon.mainTexture = tex as Texture;
        }, ResourceCtr.PRIORITY.NORMAL, 0);

        // The colour frame is shown only for entries with a color key, and its sprite name is
        // built from that value.
        if (v.AsMapping.ContainsKey("color") && color != null)
        {
            color.gameObject.SetActive(true);
            color.spriteName = string.Format("图标（{0}）", v.AsMapping["color"].AsString);
        }
    }
}
