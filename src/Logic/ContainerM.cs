namespace Logic
{
    /// <summary>
    /// 容器的空位
    /// </summary>
    public static class ContainerM
    {
        public static string GetFreePos(Container who, int page)
        {
            return who.baggage.GetFreePos(page);
        }

        public static int GetFreePosCount(Container who, int page)
        {
            return who.baggage.GetPageSize(page) - who.baggage.GetPageCarry(page).Count;
        }
    }
}
