/*
 * Loads the speaker portrait for the current menu into this object's UITexture. ShowTexture uses
 * the icon key directly as a monster half icon, or else looks up the object at target_address or
 * who. Users get a player texture by style, and other objects get a monster half icon by class_id.
 * A failed download falls back to a half icon named by the target's class_id, and that one falls
 * back to icon 1. When forbid_style is set, the object is shown without loading anything.
 */
using System;
using UnityEngine;
using Logic;

public class DialogTexture : MonoBehaviour
{
    public void ShowTexture()
    {
        string targetDomainAddress = string.Empty;
        if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("forbid_style"))
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            return;
        }
        if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("icon"))
        {
            // The icon value is read as an int and turned into the half-icon name.
            GetNotPlayerTexture(Logic.MenuM.CurrMenu.AsMapping["icon"].AsInt.ToString());
        }
        else
        {
            if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("target_address"))
            {
                targetDomainAddress = Logic.MenuM.CurrMenu.AsMapping["target_address"].AsString;
            }
            else if (Logic.MenuM.CurrMenu.AsMapping.ContainsKey("who"))
            {
                targetDomainAddress = Logic.MenuM.CurrMenu.AsMapping["who"].AsString;
            }
            else
            {
                // Without an icon key or a target key there is no portrait, so the object is
                // hidden.
                gameObject.SetActive(false);
                return;
            }
            Logic.Property targetObj = Logic.DomainAddress.FindObjectByDomainAddress(targetDomainAddress);
            // If no object is found, nothing is loaded, yet the object is still shown below.
            if (targetObj != null)
            {
                if (targetObj is Logic.User)
                {
                    ResourceCtr.DownLoad(TextureLoader.GetPlayerAttribTexture(targetObj.Query<int>("style")), delegate(UnityEngine.Object texture)
                    {
                        // The this check uses Unity's destroyed-object comparison, so a download
                        // that finishes after the dialog has closed does nothing.
                        if (this == null)
                        {
                            return;
                        }
                        // The alpha is set to 1 together with the texture, so the portrait becomes
                        // visible once it has loaded.
                        gameObject.GetComponent<UITexture>().mainTexture = texture as Texture;
                        gameObject.GetComponent<UITexture>().alpha = 1.0f;
                    }, delegate(UnityEngine.Object texture)
                    {
                        if (this == null)
                        {
                            return;
                        }
                        // The failure path retries with the target's class_id through
                        // GetNotPlayerTexture.
                        GetNotPlayerTexture(GetNotPlayerTextureName(targetDomainAddress));
                    }, ResourceCtr.PRIORITY.HIGHT, true, 0);
                }
                else
                {
                    ResourceCtr.DownLoad(TextureLoader.GetMonsterHalfIconbyClassId(targetObj.Query<int>("class_id")), delegate(UnityEngine.Object texture)
                    {
                        if (this == null)
                        {
                            return;
                        }
                        gameObject.GetComponent<UITexture>().mainTexture = texture as Texture;
                        gameObject.GetComponent<UITexture>().alpha = 1.0f;
                    }, delegate(UnityEngine.Object texture)
                    {
                        if (this == null)
                        {
                            return;
                        }
                        GetNotPlayerTexture(GetNotPlayerTextureName(targetDomainAddress));
                    }, ResourceCtr.PRIORITY.HIGHT, true, 0);
                }
            }
        }

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }
    string GetNotPlayerTextureName(string targetDomainAddress)
    {
        // An address that no longer resolves to a Logic.Char, or a class_id of 0, yields an empty
        // name.
        Logic.Char targetCharObj = DomainAddress.FindObjectByDomainAddress(targetDomainAddress) as Logic.Char;
        if (targetCharObj == null)
        {
			return string.Empty;
        }
        string textureName = targetCharObj.Query<int>("class_id").ToString();
        if (textureName == "0")
        {
			return string.Empty;
        }
		return textureName;
    }

    void GetNotPlayerTexture(string textureName)
    {
        if (textureName == string.Empty)
        {
            // An empty name falls back to half icon 1, so class_id 7 loads monsterhalficon_7 and
            // class_id 0 loads monsterhalficon_1.
            textureName = "1";
        }
        string picName = "Textures/monsterHalfIcon/monsterhalficon_" + textureName;
        ResourceCtr.DownLoad(picName, delegate(UnityEngine.Object texture)
        {
            if (this == null || gameObject == null)
            {
				return;
            }

            gameObject.GetComponent<UITexture>().mainTexture = texture as Texture;
            gameObject.GetComponent<UITexture>().alpha = 1.0f;
        },delegate(UnityEngine.Object texture)
        {
            // load defult monster icon
            string defultPicName = "Textures/monsterHalfIcon/monsterhalficon_1";
            // If the named icon fails, the default icon 1 is requested, with the same
            // destroyed-object checks.
            ResourceCtr.DownLoad(defultPicName, delegate(UnityEngine.Object o)
            {
                if (this == null || gameObject == null)
                {
                    return;
                }

                gameObject.GetComponent<UITexture>().mainTexture = o as Texture;
                gameObject.GetComponent<UITexture>().alpha = 1.0f;
            });
        }, ResourceCtr.PRIORITY.HIGHT, true, 0);
    }
}
