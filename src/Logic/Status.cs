/*
 * Tests statuses on an object by whether status/name exists in its data. A numeric status id is
 * first turned into its alias through the status table, and an unknown id or a missing table gives
 * false.
 */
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
            // Only the presence of the entry counts; its value is never read.
            return owner.Query("status/" + name) != null;
        }

        // 按状态编号：status 表里该编号的别名（alias）就是状态名
        public bool CheckStatus(int id)
        {
            IRow row = GameConfig_status.instance == null ? null : GameConfig_status.instance.FindByKey("status", id);
            return row != null && CheckStatus(row.Query<string>("alias"));
        }
    }
}
