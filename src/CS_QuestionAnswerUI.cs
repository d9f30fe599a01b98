/*
 * Lists question-and-answer rows from GameConfig_answers either by one of four category tabs or by
 * a typed title search, reusing a pool of AnswersItem entries under a grid. A tab click or a
 * search replaces data; SetData grows the pool to fit, and Redraw fills the visible entries and
 * hides the rest. Switching tabs or searching clears the shared selection. A search also deselects
 * the active tab, so that tab can be picked again.
 */
using static Logic.Operation;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CS_QuestionAnswerUI : MonoBehaviour {
    public List<GameObject> options;
    public GameObject prefab;
    public UIGrid grid;
    public UIScrollBar bar;
    public UIInput input;
    public GameObject queryBtn;

    private int selectIndex = -1;
    private List<GameObject> items = new List<GameObject>();
    private List<IRow> data;
    /// <summary>
    /// typesName and types run parallel to options: index i gives the label for tab i and the
    /// config type value queried for it. options must therefore hold no more than four entries.
    /// </summary>
    private List<string> typesName = new List<string>() { L.CS_QuestionAnswerUI_1, L.CS_QuestionAnswerUI_2, L.CS_QuestionAnswerUI_3, L.CS_QuestionAnswerUI_4 };
    private List<string> types = new List<string>() { L.CS_QuestionAnswerUI_5, L.CS_QuestionAnswerUI_6, L.CS_QuestionAnswerUI_7, L.CS_QuestionAnswerUI_8 };
    private void Awake() {
        Scheduler.Call(delegate() {
            InitOption();
            OptionClickHandler(options[0]);
            input.onChanged += onChanged;
            input.onSubmit += onChanged;
            queryBtn.GetComponent<CButton>().ClickHandler += QueryClickHandler;
            onChanged(string.Empty);
        });
    }
    /// <summary>
    /// Calling SetSelected(true) on the entry that is already selected deselects and reselects it,
    /// which refills the info panel that OnDisable cleared.
    /// </summary>
    void OnEnable() {
        if (AnswersItem.selectedItem != null) {
            AnswersItem.selectedItem.SetSelected(true);
        }
    }
    void OnDisable() {
        CustomerServiceUI.instance.infoPanel.Clear();
    }

    private void InitOption() {
        for (int i = 0; i < options.Count; ++i) {
            UILabel label = U3DUtil.FindChild(options[i], "Label").GetComponent<UILabel>();
            label.text = typesName[i];

            // The button sits under the option object, so its parent is the object that options
            // contains and that IndexOf can find.
            options[i].GetComponentInChildren<CButton>().ClickHandler += delegate(GameObject sender) {
                OptionClickHandler(sender.transform.parent.gameObject);
            };
        }
    }

    private void OptionClickHandler(GameObject sender) {
        // ignore click when select the same one
        if (selectIndex == options.IndexOf(sender)) {
            return;
        }

        // unselect the origin select
        if (selectIndex >= 0) {
            U3DUtil.FindChild(options[selectIndex], "Mask").SetActive(false);
            U3DUtil.FindChild(options[selectIndex], "Selected").SetActive(false);
        }

        // select 
        selectIndex = options.IndexOf(sender);
        U3DUtil.FindChild(options[selectIndex], "Mask").SetActive(true);
        U3DUtil.FindChild(options[selectIndex], "Selected").SetActive(true);

        // reset scroll bar
        bar.scrollValue = 0;

        if (AnswersItem.selectedItem != null) {
            AnswersItem.selectedItem.SetSelected(false);
        }

        data = GameConfig_answers.GetAllByKey("type", types[selectIndex]);
        SetData();
        Redraw();
    }

    /// <summary>
    /// The pool only grows. With 5 rows and 3 items it creates two entries named "4" and "5";
    /// surplus items are left for Redraw to hide.
    /// </summary>
    private void SetData() {
        for (int i = 0; i < data.Count; ++i) {
            if (i >= items.Count) {
                GameObject newItem = GameObjectLoader.InstantiateLayer(prefab, grid.transform);
                newItem.AddComponent<AnswersItem>();
                items.Add(newItem);
                newItem.name = items.Count.ToString();
            }
        }
    }

    private void Redraw() {
        for (int i = 0; i < items.Count; i++) {
            if (i >= data.Count) {
                items[i].SetActive(false);
            } else {
                items[i].SetActive(true);

                AnswersItem item = items[i].GetComponent<AnswersItem>();
                if (item == null) {
                    item = items[i].AddComponent<AnswersItem>();
                }
                item.Init(data[i]);
            }
        }

        grid.Reposition();
    }

    private void onChanged(string text) {
        // A search needs at least two non-space characters. " a " trims to one character and keeps
        // the button gray, and QueryClickHandler checks that gray state before searching.
        if (text.Trim().Length < 2) {
            GrayCtr.StartGray(queryBtn);
        } else {
            GrayCtr.StopGray(queryBtn);
        }
    }

    private void QueryClickHandler(GameObject sender) {
        if (GrayCtr.IsGray(sender)) {
            return;
        }

        // change data and setdata
        data = GameConfig_answers.GetAllByValue("title", input.text.Trim());
        input.text = string.Empty;

        // Regrays the query button to match the now empty input.
        onChanged(string.Empty);

        SetData();
        Redraw();

        // cancel the select state
        if (selectIndex >= 0) {
            U3DUtil.FindChild(options[selectIndex], "Mask").SetActive(false);
            U3DUtil.FindChild(options[selectIndex], "Selected").SetActive(false);
            selectIndex = -1;
        }

        // reset scroll bar
        bar.scrollValue = 0;
        if (AnswersItem.selectedItem != null) {
            AnswersItem.selectedItem.SetSelected(false);
        }

        if (data.Count <= 0) {
            App.alart.Show(L.CS_QuestionAnswerUI_12);
        }
    }
}
