/*
 * Shows one agreement text with a single checkbox and stores acceptance in PlayerPrefs under
 * "agreement" as the current agreement version. Awake wires the buttons and Start fills the
 * labels, sets the checkbox from the stored value and starts UpdateAgreement. UpdateAgreement
 * loads the text from the configured URL or, failing that, from a bundled resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Logic;

public class AgreementOneUI : MonoBehaviour
{
    public CButton okBtn;
    public CButton cancelBtn;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public UICheckbox checkbox;
    public UILabel title;
    public UILabel agreementTitle;
    public UILabel checkboxLabel;
    public UIScrollTextList agreement;


    void Awake()
    {
        // Both handlers first check GrayCtr.IsGray, so a greyed button ignores clicks.
        Scheduler.Call(() =>
        {
            okBtn.ClickHandler += (GameObject sender) =>
            {
                if (GrayCtr.IsGray(sender))
                    return;

                if (checkbox.isChecked)
                {
                    // Storing the version rather than a flag makes a later version bump invalidate
                    // acceptance: stored 3 against current 4 fails the check in Start.
                    PlayerPrefs.SetInt("agreement", GameSetting.GetAgreementVersion());
                    // Destroys the parent object, so the whole dialog goes, not just this
                    // component's object.
                    GameObject.Destroy(this.transform.parent.gameObject);
                }
            };

            cancelBtn.ClickHandler += (GameObject sender) =>
            {
                if (GrayCtr.IsGray(sender))
                    return;
                // Zero fails the Start comparison for any positive version, so acceptance is
                // withdrawn.
                PlayerPrefs.SetInt("agreement", 0);
                checkbox.isChecked = false;
            };
        });
    }

    // Use this for initialization
    void Start()
    {
        Scheduler.Call(() =>
        {
            title.text = L.AgreementUI_1;
            agreementTitle.text = L.AgreementUI_2;
            checkboxLabel.text = L.AgreementUI_4;
            okLabel.text = L.AgreementUI_6;
            cancelLabel.text = L.AgreementUI_7;

            // Ticked only when the stored version is at least the current one, e.g. stored 4,
            // current 4 gives ticked.
            checkbox.isChecked = PlayerPrefs.GetInt("agreement", 0) >= GameSetting.GetAgreementVersion();
            StartCoroutine(UpdateAgreement());
        });
    }

    IEnumerator UpdateAgreement()
    {
        // Waits one frame before reading the URL.
        yield return null;
        string agreementURL = GameSetting.GetAgreementUrl();
        List<string> useInfo = new List<string>();

        // Null, empty or any value without "://" falls back to the bundled resource lines.
        if (string.IsNullOrEmpty(agreementURL) || agreementURL.IndexOf("://") < 0)
        {
            foreach (string line in FileUtil2.ReadResourceLines("etc/Agreement/useAgreement"))
                useInfo.Add(line);
        }
        else
        {
            using (WWW www = new WWW(agreementURL))
            {
                // Polls once per frame until the request finishes.
                while (!www.isDone)
                    yield return null;
 
                // On a download error useInfo stays empty, and an empty list is passed to
                // UpdateText.
                if (string.IsNullOrEmpty(www.error))
                {
                    // Splits on '\n' only, so a '\r' from CRLF text stays at the end of each line.
                    string[] lines = www.text.Split('\n');
                    useInfo.AddRange(lines);
                }
            }
        }

        agreement.UpdateText(useInfo);
    }

    private void UpdateButton()
    {
        if (checkbox.isChecked)
        {
            GrayCtr.StopGray(okBtn.gameObject);
        }
        else
        {
            PlayerPrefs.SetInt("agreement", 0);
            GrayCtr.StartGray(okBtn.gameObject);
        }

        if (!checkbox.isChecked)
        {
            GrayCtr.StartGray(cancelBtn.gameObject);
        }
        else
        {
            PlayerPrefs.SetInt("agreement", 0);
            GrayCtr.StopGray(cancelBtn.gameObject);
        }
    }
}
