/*
 * Keeps the current menu as the raw msg_menu_opened payload under current_menu/parsed in ME.dbase,
 * where CurrMenu reads it back.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 当前菜单（NPC对话、确认框）在 ME.dbase 的 current_menu/parsed：
    /// 服务器的 msg_menu_opened 和客户端自己的对话框都放在这里，选了一项就关掉
    /// </summary>
    public static class MenuM
    {
        public delegate void MenuClosedHook();

        public static LPCValue CurrMenu
        {
            get { return ME.dbase.Query("current_menu/parsed"); }
        }
        public static event MenuClosedHook MenuClosedHandler;

        public class MenuOpened : MsgHandler
        {
            public string GetName()
            {
                return "msg_menu_opened";
            }

            public void Go(LPCValue para)
            {
                ME.dbase.Set("current_menu/parsed", para);
            }
        }

        public static void SelectMenuItem(LPCValue item)
        {
            // The selection command goes out before MenuClosedHandler fires, so listeners run
            // after the choice has been sent.
            Operation.CmdSelectMenuItem.Go(item);
            if (MenuClosedHandler != null)
                MenuClosedHandler();
        }
    }
}
