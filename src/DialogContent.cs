/*
 * Types the current menu's text into a label one character at a time, then lays out its choice
 * rows. ShowContent reads content, tip, speed and sound from MenuM.CurrMenu and starts a
 * coroutine. The coroutine copies colour tags whole, stops waiting once the background is clicked
 * or Escape is pressed, and finally calls ShowItems. ShowItems either hands a lone close or
 * confirm entry to the next-page button, or fills the dialogItemOb template plus clones. It
 * registers those rows in Dialog.items and moves the grid below the text.
 */
using System;
using UnityEngine;
using System.Collections;

public class DialogContent : MonoBehaviour
{
    public UILabel stOb;
    public NextPageButton nextPageButton;
	public GameObject dialogItemOb;
    public GameObject dialogBgOb;
    public UIGrid grid;
    public float time = 0.01f;

    private bool isWriting = false;
    // Define the lastSoundName to make sure it can stop sound correctly.
    private static string lastSoundName = null;
    void Awake()
    {
        Scheduler.Call(delegate
        {
            stOb.text = string.Empty;
            CButton cb = dialogBgOb.GetComponent<CButton>();
            cb.ClickHandler += ClickHandler;
        });
    }
    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            Dialog.items.Clear();
        });
    }
    public void ShowContent()
    {
        string content = Logic.MenuM.CurrMenu.AsMapping["content"].AsString;
        string tip = Logic.MenuM.CurrMenu.AsMapping["tip"].AsString;
        // With the default time of 0.01, a speed of 1000 gives a wait of 10 per character.
        float speed = 1000f;
        string soundName = string.Empty;
        // A custom speed and voice apply only while NewBie.Step is below 1100.
        if (NewBie.Step < 1100)
        {
            if (Logic.MenuM.CurrMenu.AsMapping["speed"] != null && Logic.MenuM.CurrMenu.AsMapping["speed"].IsFloat)
            {
                speed = Logic.MenuM.CurrMenu.AsMapping["speed"].AsFloat;
            }

            if (Logic.MenuM.CurrMenu.AsMapping["sound"] != null && Logic.MenuM.CurrMenu.AsMapping["sound"].IsString)
            {
               soundName = Logic.MenuM.CurrMenu.AsMapping["sound"].AsString;
            }
            // A sound_id is looked up only when no sound name was given; a matching config row
            // then supplies both the speed and the sound name.
            if (string.IsNullOrEmpty(soundName) && Logic.MenuM.CurrMenu.AsMapping["sound_id"] != null)
            {
               int soundId = Logic.MenuM.CurrMenu.AsMapping["sound_id"].AsInt;
               
               if (soundId > 0)
               {
                IRow sound_row = GameConfig_newbie_talk_sound.instance.FindByKey("sound_id", soundId);
                   if (sound_row != null)
                   {
                        speed = sound_row.Query<int>("content_speed") * 1.0f;
                        soundName = sound_row.Query<string>("sound_name");
                   }
               }
            }
        }

        if (tip.Length > 0)
        {
            content += L.DialogContent_1 + tip;
        }
        Coroutine.DispatchService(ShowContent(content, speed,soundName),gameObject);
    }
    void ClickHandler(GameObject ob)
    {
        // Clearing isWriting makes the typing loop append the rest of the text without waiting.
        isWriting = false;
        if (!string.IsNullOrEmpty(lastSoundName))
        {
            SoundPlay.Stop(lastSoundName);
        }
    }
    IEnumerator ShowContent(string content, float playSpeed, string soundName)
    {
        isWriting = true;
        if (!string.IsNullOrEmpty(lastSoundName))
        {
            SoundPlay.Stop(lastSoundName);
        }
        if (!string.IsNullOrEmpty(soundName))
        {
            lastSoundName = soundName;
            SoundPlay.Play(soundName);
        }
        string text = "[d9d9d9]" + content;

        yield return null;
        int count = text.Length;
        for (int i = 0; i < count; ++i)
        {
             stOb.text += text[i];
             // A tag from [ to ] is copied in one step, so markup is never shown half written; an
             // unclosed tag ends the coroutine before ShowItems runs.
             if (text[i] == '[')
             {
                 do
                 {
                     ++i;
                     if (i >= count)
                     {
                         yield break;
                     }
                     stOb.text += text[i];
                 } while (text[i] != ']');
             }
             else if (i < count - 1 && text[i] == '\\' && text[i + 1] == 'n')
             {
                 // A backslash followed by n is copied as a pair, so the escape is not split
                 // across frames.
                 i++;
                 stOb.text += text[i];
             }
             // Escape skips the rest of the typing and stops this page's sound.
             if (Input.GetKeyDown(KeyCode.Escape))
             {
                 isWriting = false;
                 if (!string.IsNullOrEmpty(soundName))
                 {
                    SoundPlay.Stop(soundName);
                 }
             }
             if (isWriting)
             {
                 yield return new WaitForMSeconds(time * playSpeed);
             }
        }
        isWriting = false;

        yield return null;
        ShowItems();
    }

    private void ShowItems()
    {
        if (Logic.MenuM.CurrMenu == null)
        {
			return;
        }

        Logic.LPC.LPCValue items = Logic.MenuM.CurrMenu.AsMapping["items"];
        // With no choices, only the text is shown.
        if (items.AsArray.Count == 0)
        {
			return;
        }

        // A single close or confirm entry becomes the next-page button instead of a row.
        if (items.AsArray.Count == 1)
        {
            Logic.LPC.LPCValue item = items.AsArray[0].AsMapping["type"];
            if (item != null)
            {
				if (item.AsString == "close" || item.AsString == "confirm")
				{
					nextPageButton.Show(items.AsArray[0]);
					return;
				}
            }
        }

        for (var i = 0; i < items.AsArray.Count; i++)
        {
            GameObject item_ob = dialogItemOb;
            if (i > 0)
            {
                Vector3 formerPosition = dialogItemOb.transform.localPosition;
                Quaternion formerRotation = dialogItemOb.transform.localRotation;
                Vector3 formerScale = dialogItemOb.transform.localScale;

                // Later rows are clones parented beside the template and given its local position,
                // rotation and scale.
                item_ob = UnityEngine.Object.Instantiate(dialogItemOb) as GameObject;

                item_ob.transform.parent = dialogItemOb.transform.parent;
                item_ob.transform.localPosition = formerPosition;
                item_ob.transform.localRotation = formerRotation;
                item_ob.transform.localScale = formerScale;
            }
            else
            {
                // The template itself becomes the first row, lifted by 10.5 and placed one unit in
                // front of this object's z.
                item_ob.transform.localPosition = new Vector3(item_ob.transform.localPosition.x, item_ob.transform.localPosition.y + 10.5f, transform.localPosition.z - 1);
            }
			DialogItem item_script = item_ob.GetComponent<DialogItem>();
            item_script.ShowItem(items.AsArray[i], i);
            Dialog.items.Add(item_ob);
        }

        Vector3 cruPos = grid.transform.localPosition;
        // Line count estimate: 100 characters at 18 each over a lineWidth of 600 gives 3 lines, so
        // the grid goes 3*18+58=112 below the label, but its y never drops below 25.
        float lineCnt = (stOb.text.ToCharArray().Length * 18 / (float)stOb.lineWidth);
        int cnt = Mathf.CeilToInt(lineCnt);
        float newY = Mathf.Max(25, stOb.transform.localPosition.y - (cnt * 18) - 58);
        grid.transform.localPosition = new Vector3(cruPos.x, newY, cruPos.z);
        grid.repositionNow = true;
    }

}
