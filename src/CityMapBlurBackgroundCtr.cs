/*
 * In the editor, pins this texture at local depth 100 with a bottom-left pivot every frame; once
 * the game is playing, the object deactivates itself instead.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CityMapBlurBackgroundCtr : MonoBehaviour {
    void Update()
    {
        Scheduler.Call(()=>
        {
            if (Application.isPlaying)
            {
                this.gameObject.SetActive(false);
                return;
            }
            transform.localPosition = new Vector3(0, 0, 100);
            GetComponent<UITexture>().pivot = UIWidget.Pivot.BottomLeft;
        });        
    }
}
