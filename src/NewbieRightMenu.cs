/*
 * Locks a menu button until NewBie.Step reaches step: until then it shows the "damBoard" sprite
 * with its BoxCollider off. Afterwards it restores the saved sprite, plays an unlock sound and
 * effect if it had been locked, and disables itself.
 */
using UnityEngine;

public class NewbieRightMenu : MonoBehaviour {
    public int step;
    string initIcon;
    UISprite ob;

    void Start() {
        ob = GetComponent<UISprite>();
    }

    void Update() {
        Scheduler.Call(() =>
        {
            if (ob == null)
                return;

            if (NewBie.Step >= step)
            {
                if (ob.spriteName == "damBoard")
                {
                    SoundPlay.Play("ef_npc_022", false, false);
                    EffectHintTool.Get(ob.gameObject).AttachEffect("EffectPrefabs/ep_ef_ui_020", ob.transform, new Vector3(0, 0, -10));
                    ob.spriteName = initIcon;
                }

                GetComponent<BoxCollider>().enabled = true;
                enabled = false;
            }
            else
            {
                // Saves the real icon once, skipping "damBoard" so a locked sprite is never saved.
                if (string.IsNullOrEmpty(initIcon) && ob.spriteName != "damBoard")
                {
                    initIcon = ob.spriteName;
                }

                ob.spriteName = "damBoard";
                GetComponent<BoxCollider>().enabled = false;
            }
        });
    }
}
