/*
 * Holds the static singleton for the function bar and the panel it has open. ClosePanel destroys
 * that panel, clears CurrPanel and selectedPath, closes the full-screen layer through
 * FullScreenUICtr and hides the bar.
 */
using UnityEngine;

/// <summary>
/// 功能选择条：打开的功能界面记在 CurrPanel，关掉时一起关
/// </summary>
public class FunctionSelect : MonoBehaviour
{
    public static FunctionSelect singleton;
    public static GameObject CurrPanel;
    public static string selectedPath;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        // Compared first, so a newer bar's singleton is not cleared by an older one's destruction.
        if (singleton == this)
            singleton = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClosePanel(GameObject sender)
    {
        if (CurrPanel != null)
            Destroy(CurrPanel);
        CurrPanel = null;
        selectedPath = null;
        FullScreenUICtr.Close();
        Hide();
    }
}
