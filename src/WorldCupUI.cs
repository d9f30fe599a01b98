/*
 * The return button is wired in Awake to destroy the screen; Show opens the prefab through
 * FullScreenUICtr and attaches it with FullScreenHardPoint.Attack.
 */
using UnityEngine;

/// <summary>
/// 世界杯界面：Show 打开它，返回关掉它
/// </summary>
public class WorldCupUI : MonoBehaviour
{
    public GameObject returnBtn;

    void Awake()
    {
        returnBtn.GetComponent<CButton>().ClickHandler += delegate { Destroy(gameObject); };
    }

    public static void Show()
    {
        FullScreenUICtr.Open("prefabs/WorldCup/ui_WorldCup", delegate(GameObject prefab)
        {
            FullScreenHardPoint.Attack(prefab);
        });
    }
}
