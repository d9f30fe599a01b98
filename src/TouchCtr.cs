/*
 * Keeps a table from name to swipe callback; registering a name again replaces its handler, and
 * removing an absent name does nothing. IsLeft only compares the direction value.
 */
using System.Collections.Generic;

/// <summary>
/// 手机上的滑动：界面按名字登记滑动的处理
/// </summary>
public static class TouchCtr
{
    public enum DIR
    {
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    public delegate void TouchHandler(DIR dir);

    static Dictionary<string, TouchHandler> handlers = new Dictionary<string, TouchHandler>();

    public static void Register(string name, TouchHandler handler)
    {
        handlers[name] = handler;
    }

    public static void Remove(string name)
    {
        handlers.Remove(name);
    }

    public static bool IsLeft(DIR dir)
    {
        return dir == DIR.LEFT;
    }
}
