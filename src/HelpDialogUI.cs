/*
 * Builds a help dialog listing description rows for one function ID; some rows show copies of real
 * UI objects as pictures. Show(int) downloads the prefab, places it under "Model" and sets
 * functionID and parent on the static instance. Start then runs Init, which builds one row per
 * description in order. It makes a picture row when every image key resolves, otherwise a text
 * row, and waits for each row before starting the next. posY runs more negative as rows stack
 * down, and at the end the collider on trans is stretched to cover them.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class HelpDialogUI : MonoBehaviour
{
    public GameObject item;
    public GameObject imgItem;
    public CButton okBtn;
    public Transform trans;

    private int functionID;
    private GameObject parent;
    private UIPanel panel;
    /// <summary>
    /// The number of picture rows placed since the last text row; 0 makes the next picture row add
    /// an extra gap.
    /// </summary>
    private int count;
    /// <summary>
    /// The running vertical position of the next row, growing more negative downward.
    /// </summary>
    private int posY;

    private List<GameObject> items = new List<GameObject>();
    private Vector3 pOffset = new Vector3(76f, 0);
    private Vector3 pIconTemp = new Vector3(0f, 0, -20f);
    /// <summary>
    /// Written by IsImgItem for each key and read by SetImgItem, so icons without "p" or "s" get
    /// the values left by the last key checked.
    /// </summary>
    private Vector3 pIconOffset = Vector3.zero;
    private Vector3 sIconOffset = Vector3.one;
    public static HelpDialogUI instance;

    void Awake()
    {
        Scheduler.Call(delegate
                       {
                           panel = GetComponent<UIPanel>();
                           okBtn.ClickHandler += delegate
                                                 {
                                                     Destroy(gameObject);
                                                 };
                       });
    }

    void Start()
    {
        Coroutine.DispatchService(Init(), gameObject);
    }


    private void SetPanel()
    {
        panel.widgetsAreStatic = true;
    }

    IEnumerator Init()
    {
        var desc = HelpDialogUIM.GetDesc(functionID);

        // Read in parallel with desc, so info needs at least as many entries as there are
        // descriptions.
        var info = HelpDialogUIM.GetImgInfo(functionID).AsArray;

        items.Clear();
        for (var i = 0; i < desc.Count; i++)
        {
            var icons = new Dictionary<string, GameObject>();
            if (IsImgItem(icons, info[i].AsMapping))
            {
                SetImgItem(icons, info[i].AsMapping, desc[i]);
            }
            else
            {
                Coroutine.DispatchService(SetItem(desc[i]), gameObject);
            }

            // Picture rows are added at once, but text rows only after their font loads. Waiting
            // until row i exists and is active keeps items and posY in description order.
            while (items.Count <= i || items[i] == null || items[i].activeInHierarchy == false)
            {
                yield return null;
            }
        }

        var box = trans.GetComponent<BoxCollider>();
        // posY is negative here. For -400, the center moves down by 200 and the height grows by
        // 400.
        box.center += Vector3.up*posY*0.5f;
        box.size += Vector3.up*(-posY);
    }

    bool IsImgItem(Dictionary<string, GameObject> icons, LPC.LPCMapping info)
    {
        // Without a parent the result is always false, and an empty mapping also gives false,
        // which produces a text row.
        var isImg = false;
        if (parent != null)
        {
            foreach (var name in info.Keys)
            {
                sIconOffset = Vector3.one;
                pIconOffset = pIconTemp;

                GameObject ob = null;
                // Keys with "HMenu" are searched under the object named in the first Find call,
                // with the prefix removed. Keys with "HNPC" are mapped through name2NpcBtn and
                // drawn at 0.4 scale. Failing these, the key and then key plus "(clone)" are
                // searched under parent.
                if (name.Contains("HMenu"))
                {
                    ob = U3DUtil.FindChildDeep(GameObject.Find("主界面"), name.Replace("HMenu", string.Empty));
                }
                else if (name.Contains("HNPC") && GameObject.Find("新界面") != null)
                {
                    ob = U3DUtil.FindChildDeep(GameObject.Find("新界面"),
                        HelpDialogUIM.name2NpcBtn[name.Replace("HNPC", string.Empty)]);
                    sIconOffset = new Vector3(0.4f, 0.4f, 1);
                    pIconOffset = pIconTemp;
                }

                if (ob == null)
                {
                    ob = U3DUtil.FindChildDeep(parent, name);
                }

                if (ob == null)
                {
                    ob = U3DUtil.FindChildDeep(parent, name + "(clone)");
                }


                if (ob == null)
                {
                    // One key that cannot be found makes the whole row text; icons may still hold
                    // earlier matches, but the caller discards them.
                    isImg = false;
                    break;
                }

                isImg = true;
                icons.Add(name, ob);
            }
        }

        return isImg;
    }

    void SetImgItem(Dictionary<string, GameObject> icons, LPC.LPCMapping info, string desc)
    {
        var o = GameObjectLoader.InstantiateLayer(imgItem, trans);
        var label = U3DUtil.GetComponentInChildren<UILabel>(o);
        if (label == null)
        {
            return;
        }
        items.Add(o);

        // The first picture row after a text row drops an extra 50, and each picture row then
        // takes 100. For example, posY of -135 places the row at -185, offset 76 to the right, and
        // leaves -285.
        if (count == 0)
        {
            posY -= 50;
        }

        o.transform.localPosition = Vector3.up*posY + pOffset;
        label.text = desc;
        posY += -100;

        count++;

        foreach (var name in icons.Keys)
        {
            var ob = GameObjectLoader.InstantiateLayer(icons[name], o.transform);
            ob.name = name;
            ob.SetActive(true);

            // Each copy is made inert: hint and hover children and frame-swapping or animated
            // children are hidden, colliders are disabled, and every component on the copy's root
            // except Transform and UIWidget types is destroyed.
            if (U3DUtil.FindChildDeep(ob, "Hint") != null)
            {
                U3DUtil.FindChildDeep(ob, "Hint").SetActive(false);
            }

            if (U3DUtil.FindChildDeep(ob, "hoverMat") != null)
            {
                U3DUtil.FindChildDeep(ob, "hoverMat").SetActive(false);
            }

            var aBox = U3DUtil.GetComponentsInChildren<SwfChangeFrame>(ob);
            foreach (var each in aBox)
            {
                if (each != null)
                {
                    each.gameObject.SetActive(false);
                }
            }

            var anims = U3DUtil.GetComponentsInChildren<Animation>(ob);
            foreach (var anim in anims)
            {
                if (anim != null)
                {
                    anim.gameObject.SetActive(false);
                }
            }

            var boxs = U3DUtil.GetComponentsInChildren<BoxCollider>(ob);
            foreach (var box in boxs)
            {
                if (box != null)
                {
                    box.enabled = false;
                }
            }

            var components = ob.GetComponents<Component>();
            foreach (var component in components)
            {
                if (component != null && !(component is Transform) && !(component is UIWidget))
                {
                    Destroy(component);
                }
            }

            // "p", "r" and "s" give position, rotation and scale as three-number arrays. Without
            // them the icon falls back to the offsets, zero rotation and the stored scale.
            if (info[name].AsMapping.ContainsKey("p"))
            {
                ob.transform.localPosition = new Vector3(
                    info[name].AsMapping["p"].AsArray[0].AsFloat,
                    info[name].AsMapping["p"].AsArray[1].AsFloat,
                    info[name].AsMapping["p"].AsArray[2].AsFloat);
            }
            else
            {
                ob.transform.localPosition = pIconOffset;
            }

            if (info[name].AsMapping.ContainsKey("r"))
            {
                ob.transform.localEulerAngles = new Vector3(
                    info[name].AsMapping["r"].AsArray[0].AsFloat,
                    info[name].AsMapping["r"].AsArray[1].AsFloat,
                    info[name].AsMapping["r"].AsArray[2].AsFloat);
            }
            else
            {
                ob.transform.localEulerAngles = Vector3.zero;
            }


            if (info[name].AsMapping.ContainsKey("s"))
            {
                ob.transform.localScale = new Vector3(
                    info[name].AsMapping["s"].AsArray[0].AsFloat,
                    info[name].AsMapping["s"].AsArray[1].AsFloat,
                    info[name].AsMapping["s"].AsArray[2].AsFloat);
            }
            else
            {
                ob.transform.localScale = sIconOffset;
            }
        }

        o.SetActive(true);
    }

    private IEnumerator SetItem(string desc)
    {
        var o = GameObjectLoader.InstantiateLayer(item, trans);
        o.SetActive(true);
        var label = U3DUtil.GetComponentInChildren<UILabel>(o);
        if (label == null)
        {
            yield break;
        }

        // The label is not measured until its font exists, because relativeSize is used for the
        // height.
        while (label.font == null)
        {
            yield return null;
        }

        // Hidden while it is positioned and shown again at the end, which is the active state Init
        // waits for.
        o.SetActive(false);
        items.Add(o);


        // A text row after picture rows moves up 30.
        if (count > 0)
        {
            posY += 30;
        }
        
        o.transform.localPosition = Vector3.up*posY;
        label.text = desc;
        // For example, a relativeSize.y of 2 gives (2+1)*-20-35, which is -95.
        posY += ((int)label.relativeSize.y + 1)*(-20) - 35;

        // Resets count so that a following picture row gets its extra 50 gap.
        count = 0;

        o.SetActive(true);
    }

    public static IEnumerator _Show(string name, GameObject parent = null)
    {
        // Nothing is shown before newbie step 2000 or for an unknown name.
        if (NewBie.Step < 2000 || HelpDialogUIM.name2ID.ContainsKey(name) == false)
        {
            yield break;
        }

        int id = HelpDialogUIM.name2ID[name];
        // Bit id-1 of firstFlag marks a dialog as already shown; for example, id 3 uses bit 2,
        // value 4. The updated flag is sent with CmdMenuFirstClick before the 300 wait and the
        // display.
        if ((HelpDialogUIM.firstFlag & (1 << id - 1)) > 0)
        {
            yield break;
        }

        HelpDialogUIM.firstFlag |= 1 << (id - 1)%32;
        Operation.CmdMenuFirstClick.Go(HelpDialogUIM.firstFlag);
        yield return new WaitForMSeconds(300);
        Show(id, parent);
    }

    public static void Show(string name, GameObject parent)
    {
        // Unlike _Show, this path honours the help-dialog setting and leaves firstFlag unchanged.
        if (SystemMenuM.IsShowHelpDialog == false)
        {
            return;
        }

        if (HelpDialogUIM.name2ID.ContainsKey(name) == false)
        {
            return;
        }

        Show(HelpDialogUIM.name2ID[name], parent);
    }

    private static void Show(int id, GameObject parent)
    {
        // Checked both before and after the download because the download is asynchronous and
        // overlapping requests could otherwise create two dialogs. Once the OK button destroys the
        // dialog, Unity's null comparison treats instance as null again.
        if (instance != null)
            return;
        ResourceCtr.DownLoad("prefabs/dialog/ui_HelpDialog", delegate(Object prefab)
                                                             {
                                                                 if (instance != null)
                                                                     return;
                                                                 
                                                                 var mm = GameObject.Find("Model");
                                                                 // Without an object named "Model", no dialog is
                                                                 // created.
                                                                 if (mm == null)
                                                                     return;
                                                                 
                                                                 var dialog = GameObjectLoader.InstantiateLayer
                                                                         (prefab as GameObject, mm.transform);
                                                                 instance = dialog.GetComponent<HelpDialogUI>();
                                                                 instance.functionID = id;
                                                                 instance.parent = parent;
                                                             },
                                                             ResourceCtr.PRIORITY.HIGHT);
    }
}
