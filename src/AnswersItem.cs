/*
 * Displays one answer row from the config table as a clickable list entry, and keeps a single
 * selection across all entries through the static selectedItem. A click deselects the previous
 * entry, shows this entry's marker and sends the formatted type, title and description to the
 * customer service info panel.
 */
using UnityEngine;
using Logic;
using static Logic.Operation;
using LitJson;

public class AnswersItem : MonoBehaviour {
    GameObject SelectOb;
    UILabel title;
    IRow data;

    /// <summary>
    /// Shared by every entry. CS_QuestionAnswerUI reselects it on enable and clears it whenever the
    /// list changes.
    /// </summary>
    public static AnswersItem selectedItem;

    void Awake() {
        title = U3DUtil.FindChildDeep(gameObject, "Label").GetComponent<UILabel>();
        SelectOb = U3DUtil.FindChildDeep(gameObject, "Selected");
    }

    void OnClick() {
        SetSelected(true);
        SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Selecting the entry that is already selected first deselects it, which clears the panel, and
    /// then reselects it, which refills the panel text.
    /// </summary>
    public void SetSelected(bool enabled) {
        if (enabled) {
            if (selectedItem != null) {
                selectedItem.SetSelected(false);
            }

            selectedItem = this;
            selectedItem.SelectOb.SetActive(true);

            string desc = string.Format(L.CS_QuestionAnswerUI_9, selectedItem.data.Query<string>("type"), selectedItem.data.Query<string>("title"), selectedItem.data.Query<string>("desc"));
            CustomerServiceUI.instance.infoPanel.UpdateText(desc);
        } else {
            selectedItem.SelectOb.SetActive(false);
            CustomerServiceUI.instance.infoPanel.Clear();
            selectedItem = null;
        }
    }

    public void Init(IRow data) {
        if (data == null) {
            gameObject.SetActive(false);
            return;
        }

        // update row data
        this.data = data;

        // update label
        title.text = data.Query<string>("title");          
    }
}
