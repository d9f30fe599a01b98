/*
 * Shows the speaker name for the current menu, taken from the name key or else from the character
 * found at target_address or who. It hides itself when forbid_style is set, when no source key
 * exists or when no name results.
 */
using UnityEngine;

public class DialogObName : MonoBehaviour
{
    public UILabel stOb;
    public void ShowDialogObName()
    {
        string objName = string.Empty;
        if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("forbid_style"))
        {
            gameObject.SetActive(false);
            return;
        }
        if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("name"))
        {
            objName = Logic.MenuM.CurrMenu.AsMapping["name"].AsString;
        }
        else if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("target_address"))
        {
            string targetDomainAddress = Logic.MenuM.CurrMenu.AsMapping["target_address"].AsString;
            // A missing object, or one that is not a Logic.Char, leaves objName empty, which hides
            // the label below.
            Logic.Char targetObj = Logic.DomainAddress.FindObjectByDomainAddress(targetDomainAddress) as Logic.Char;
            if (targetObj != null)
            {
                objName = targetObj.Query<string>("name");
            }
        }
        else if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("who"))
        {
            string targetDomainAddress = Logic.MenuM.CurrMenu.AsMapping["who"].AsString;
            Logic.Char targetObj = Logic.DomainAddress.FindObjectByDomainAddress(targetDomainAddress) as Logic.Char;
            if (targetObj != null)
            {
                objName = targetObj.Query<string>("name");
            }
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }
        if (objName == string.Empty)
        {
            gameObject.SetActive(false);
            return;
        }

        // The name is written with the same grey colour tag as the dialog text.
        stOb.text = "[d9d9d9]" + objName;
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }
}
