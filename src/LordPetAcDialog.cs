/*
 * Promotional dialog for a lord pet activity. Awake queues the icon downloads, and Start fills the
 * labels and wires the buttons through Scheduler.Call. Start also stops InstanceTouchMove
 * listening and OnDestroy starts it again, so touch movement is paused for as long as the dialog
 * exists. The details button opens the activity screen on the "LordPetReward" menu and closes this
 * dialog; the close button only closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class LordPetAcDialog : MonoBehaviour
{
    public UILabel labTopTitle;
    public UILabel labContent;
    public UILabel labViewDetails;
    public UITexture halfIcon;
    /// <summary>
    /// Slot i receives ActivityM.lordPetAcIcons[i], so that array needs at least as many entries as
    /// this list.
    /// </summary>
    public List<UITexture> icons;
    public CButton btnViewDetails;
    public CButton btnClose;
    
    void Awake()
    {
        Scheduler.Call(delegate()
        {
            DownLoadIcons();
        });
    }

    void Start()
    {
        Scheduler.Call(delegate()
        {
            if (labTopTitle != null)
            {
                labTopTitle.text = L.LordPetAcDialog_1;
            }

            if (labContent != null)
            {
                // The two colour tags are passed as format arguments to the localized text, which
                // places them.
                labContent.text = string.Format(L.LordPetAcDialog_2, "[b6ff83]", "[ffc75a]" );
            }

            if (labViewDetails != null)
            {
                labViewDetails.text = L.LordPetAcDialog_3;
            }

            if (btnViewDetails != null)
            {
                btnViewDetails.ClickHandler += GoToViewDetails;
            }

            if (btnClose != null)
            {
                btnClose.ClickHandler += delegate(GameObject sender)
                {
                    Destroy( gameObject );
                };
            }
            
            // Paired with StartListen in OnDestroy; either way the dialog closes ends up in
            // OnDestroy, so listening always resumes.
            InstanceTouchMove.StopListen();
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            InstanceTouchMove.StartListen();
        });
    }

    #region private method

    void DownLoadIcons()
    {
        if (halfIcon != null)
        {
            // Kept invisible until its texture arrives, so no empty frame shows during loading.
            halfIcon.alpha = 0;
            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + ActivityM.lordPetAcHalfIcon, delegate(UnityEngine.Object ob)
                {
                    // The dialog can be destroyed before the download completes; the callback then
                    // does nothing.
                    if (halfIcon == null)
                    {
                        return;
                    }
                    halfIcon.mainTexture = ob as Texture;
                    halfIcon.alpha = 1;
                }, ResourceCtr.PRIORITY.NORMAL, 0);
        }

        if (icons != null)
        {
            for (int i = 0; i < icons.Count; ++ i)
            {
                // Copies the loop variable so each callback writes its own slot and not the final
                // value of i.
                int index = i;
                ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_" + ActivityM.lordPetAcIcons[index], delegate(UnityEngine.Object ob)
                    {
                        // Skips the write when the list has been cleared or shortened since the
                        // download started.
                        if (icons == null || icons.Count <= index)
                        {
                            return;
                        }
                        icons[index].mainTexture = ob as Texture;
                    }, ResourceCtr.PRIORITY.NORMAL, 0);
            }
        }
    }

    void GoToViewDetails(GameObject sender)
    {
        // Set before the screen is opened so the selection is in place when ActivityUI is
        // instantiated.
        ActivityUI.quickSelectMenu = "LordPetReward";
        FullScreenUICtr.Open("prefabs/Activity/ActivityUI", delegate(GameObject prefab)
        {
            GameObject obj = FullScreenHardPoint.instance.gameObject;
            GameObjectLoader.Instantiate(prefab, obj.transform);
        });

        // The dialog closes at once; the load callback only needs FullScreenHardPoint, not this
        // object.
        Destroy( gameObject );
    }

    #endregion
}
