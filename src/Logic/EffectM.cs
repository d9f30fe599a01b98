/*
 * Holds a global switch for interface effects, set in Init from the device performance flag.
 */
namespace Logic
{
    /// <summary>
    /// 特效：性能好的机器才显示界面特效
    /// </summary>
    public static class EffectM
    {
        public static bool showEffect = true;

        public static void Init()
        {
            showEffect = PhoneTool.IsHigh;
        }
    }
}
