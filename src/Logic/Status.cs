namespace Logic
{
    /// <summary>
    /// 对象身上的状态（战斗、竞技场……），存放在数据库 status 下
    /// </summary>
    public class Status
    {
        Property owner;

        public Status(Property owner)
        {
            this.owner = owner;
        }

        public bool CheckStatus(string name)
        {
            return owner.Query("status/" + name) != null;
        }
    }
}
