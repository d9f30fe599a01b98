/*
 * Shows a usage and a secrecy agreement, each with its own checkbox, and records acceptance in
 * PlayerPrefs "agreement" as the current agreement version only when both are ticked. Awake
 * publishes the static instance, shows panel, hides twPanel and wires the buttons. Start fills the
 * labels, sets both checkboxes from the stored version and starts UpdateAgreement. That coroutine
 * reads a ';'-separated URL string: the first entry feeds the usage text and the second the
 * secrecy text, each falling back to a bundled resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Logic;

public class AgreementUI : MonoBehaviour
{
    public CButton okBtn;
    public CButton cancelBtn;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public UICheckbox checkbox1;
    public UICheckbox checkbox2;
    public UILabel title;
    public UILabel agreement1Title;
    public UILabel agreement2Title;
    public UILabel checkbox1Label;
    public UILabel checkbox2Label;
    public UIScrollTextList agreement1;
    public UIScrollTextList agreement2;
    public GameObject panel;
    public GameObject twPanel;
	
    /// <summary>
    /// Set to this component when the scheduled call in Awake runs.
    /// </summary>
    public static AgreementUI instance;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            instance = this;
            // This component always starts on panel, with twPanel hidden.
            panel.SetActive(true);
            twPanel.SetActive(false);

            okBtn.ClickHandler += (GameObject sender) =>
                {
                    if (GrayCtr.IsGray(sender))
                        return;

                    // Both boxes must be ticked; with either unticked the click does nothing.
                    if (checkbox1.isChecked && checkbox2.isChecked)
                    {
                        PlayerPrefs.SetInt("agreement", GameSetting.GetAgreementVersion());
                        // Destroys this component's own object.
                        GameObject.Destroy(this.gameObject);
                    }
                };

            cancelBtn.ClickHandler += (GameObject sender) =>
                {
                    if (GrayCtr.IsGray(sender))
                        return;
                    // Writing 0 withdraws acceptance for any positive version, and both boxes are
                    // cleared.
                    PlayerPrefs.SetInt("agreement", 0);
                    checkbox1.isChecked = false;
                    checkbox2.isChecked = false;
                };
        });
    }

    // Use this for initialization
    void Start()
    {
        Scheduler.Call(() =>
            {
                title.text = L.AgreementUI_1;
                agreement1Title.text = L.AgreementUI_2;
                agreement2Title.text = L.AgreementUI_3;
                checkbox1Label.text = L.AgreementUI_4;
                checkbox2Label.text = L.AgreementUI_5;
                okLabel.text = L.AgreementUI_6;
                cancelLabel.text = L.AgreementUI_7;

                // Both boxes come from the same comparison, so they start either both ticked or
                // both unticked.
                checkbox1.isChecked = PlayerPrefs.GetInt("agreement", 0) >= GameSetting.GetAgreementVersion();
                checkbox2.isChecked = PlayerPrefs.GetInt("agreement", 0) >= GameSetting.GetAgreementVersion();

                StartCoroutine(UpdateAgreement());
            });
    }

    IEnumerator UpdateAgreement()
    {
        yield return null;
        string agreementURL = GameSetting.GetAgreementUrl();
        string[] urls = null;
        if (string.IsNullOrEmpty(agreementURL))
        {
            urls = new string[0];
        }
        else
        {
            urls = agreementURL.Split(';');
        }

        List<string> useInfo = new List<string>();

        // An empty first entry or one without "://" uses the bundled usage text.
        if (urls.Length < 1 || string.IsNullOrEmpty(urls[0]) || urls[0].IndexOf("://") < 0)
        {
            foreach (string line in FileUtil2.ReadResourceLines("etc/Agreement/useAgreement"))
                useInfo.Add(line);
        }
        else
        {
            using (WWW www = new WWW(urls[0]))
            {
                // Polls once per frame until the download finishes.
                while (!www.isDone)
                    yield return null;
                // On error the list stays empty and the agreement is shown blank.
                if (string.IsNullOrEmpty(www.error))
                {
                    string[] lines = www.text.Split('\n');
                    useInfo.AddRange(lines);
                }
            }
        }

        // The usage text is shown before the secrecy download starts, so it appears while the
        // second one loads.
        agreement1.UpdateText(useInfo);

        List<string> secrecyInfo = new List<string>();

        // Length is checked first so urls[1] is read only when it exists.
        if (urls.Length < 2 || string.IsNullOrEmpty(urls[1]) || urls[1].IndexOf("://") < 0)
        {
            foreach (string line in FileUtil2.ReadResourceLines("etc/Agreement/secrecyAgreement"))
                secrecyInfo.Add(line);
        }
        else
        {
            using (WWW www = new WWW(urls[1]))
            {
                while (!www.isDone)
                    yield return null;
                if (string.IsNullOrEmpty(www.error))
                {
                    string[] lines = www.text.Split('\n');
                    secrecyInfo.AddRange(lines);
                }
            }
        }

        // Gets the bundled secrecy lines, the downloaded lines, or an empty list after a failed
        // download.
        agreement2.UpdateText(secrecyInfo);
    }

    private void UpdateButton()
    {
        // OK is enabled only with both boxes ticked; Cancel is greyed only when neither is ticked.
        if (checkbox1.isChecked && checkbox2.isChecked)
        {
            GrayCtr.StopGray(okBtn.gameObject);
        }
        else
        {
            PlayerPrefs.SetInt("agreement", 0);
            GrayCtr.StartGray(okBtn.gameObject);
        }

        if (!checkbox1.isChecked && !checkbox2.isChecked)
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
