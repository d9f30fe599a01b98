/// <summary>
/// 容器的页：第0页是身上的装备，第1页是背包
/// </summary>
public static class ContainerConfig
{
    static int Page(string pos)
    {
        // The text before the dash is the page, so "1-3" gives page 1. Null, no dash or a leading
        // dash gives -1, which matches neither page.
        int i = pos == null ? -1 : pos.IndexOf('-');
        return i <= 0 ? -1 : Logic.GameUtil.atoi(pos.Substring(0, i));
    }

    public static bool IS_EQUIP_POS(string pos)
    {
        return Page(pos) == 0;
    }

    public static bool IS_ITEM_POS(string pos)
    {
        return Page(pos) == 1;
    }
}
