/*
 * Character type that adds nothing to Container.
 */
namespace Logic
{
    /// <summary>
    /// 角色
    /// </summary>
    public class Char : Container
    {
        public Char(Dbase dbase)
            : base(dbase)
        {
        }
    }
}
