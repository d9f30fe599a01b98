/*
 * Each frame, also in the editor, scales the object to a 1024x768 base size, enlarging it
 * uniformly on screens wider than 4:3.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CityBackgroundSizeCtr : MonoBehaviour
{
    void Update()
    {
        Scheduler.Call(()=>
        {
            Vector3 size = new Vector3(1024.0f, 768.0f, 1.0f);//这个是Bacground的原始大小，和Bacground里面设置的一样，制作背景相关模型的时候应该根据实际大小设定
            float width = Screen.width; float height = Screen.height;
            if (width / height <= 4.0f / 3.0f)
                transform.localScale = size;
            else transform.localScale = size * (width / (height / 768 * 1024));
        });
        
    }
}
