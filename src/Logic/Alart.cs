/*
 * Abstracts the UI that shows plain messages and titled dialogs with icons.
 */
namespace Logic
{
    /// <summary>
    /// 提示框接口（App.alart）
    /// </summary>
    public interface Alart
    {
        void Show(string msg);

        void ShowIconDialog(string title, string cnt, string[] icon);
    }
}
