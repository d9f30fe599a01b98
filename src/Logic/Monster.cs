/*
 * Monster is a Char built either from an existing Dbase or from a raw mapping wrapped in a new
 * Dbase.
 */
namespace Logic
{
    /// <summary>
    /// 怪物（宠物）
    /// </summary>
    public class Monster : Char
    {
        public Monster(Dbase dbase)
            : base(dbase)
        {
        }

        public Monster(Logic.LPC.LPCMapping data)
            : base(new Dbase(data))
        {
        }
    }
}
