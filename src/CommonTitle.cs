/*
 * Fills an icon texture, a title label and a clue label. The two-argument SetTitle leaves the clue
 * as it was.
 */
using UnityEngine;

public class CommonTitle : MonoBehaviour {

    public UITexture icon;
    public UILabel title;
    public UILabel clue;

    public void SetTitle(Texture icon , string title , string clue)
    {
        ChangeIcon(icon);
        ChangeTitle(title);
        ChangeClue(clue);
    }

    public void SetTitle(Texture icon, string title)
    {
        ChangeIcon(icon);
        ChangeTitle(title);
    }

    public void ChangeIcon(Texture icon)
    {
        this.icon.mainTexture = icon;
    }

    public void ChangeTitle(string title)
    {
        this.title.text = title;

        // Runs after the text is set so the label is sized for the new text.
        this.title.MakePixelPerfect();
    }

    public void ChangeClue(string clue)
    {
        // The clue gets an NGUI colour tag only for that one title text, so ChangeTitle must run
        // before ChangeClue.
        if (this.title.text == "神迹")
        {
            this.clue.text = string.Format("[ff6600]{0}", clue);
        }
        else
        {
            this.clue.text = clue;
        }
    }
    
}
