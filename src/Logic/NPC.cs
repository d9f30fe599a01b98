/*
 * A Char built from a Dbase, with no members of its own.
 */
namespace Logic
{
    /// <summary>
    /// 场景里的NPC
    /// </summary>
    public class NPC : Char
    {
        public NPC(Dbase dbase)
            : base(dbase)
        {
        }
    }
}
