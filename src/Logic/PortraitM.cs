namespace Logic
{
    /// <summary>
    /// 头像：玩家选的头像在 portrait_id（portrait 表的编号），没选为0
    /// </summary>
    public static class PortraitM
    {
        public static int GetMyId()
        {
            return ME.user.Query<int>("portrait_id");
        }
    }
}
