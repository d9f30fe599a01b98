/*
 * Builds and resolves addresses of the form rid or ownerRid/position. The second form is used for
 * objects whose domain_address names a container.
 */
namespace Logic
{
    /// <summary>
    /// 域地址：容器里的对象是 "主人rid/位置"，其他对象就是它的rid
    /// </summary>
    public static class DomainAddress
    {
        public static string Make(Property ob)
        {
            string master = ob.Query<string>("domain_address", string.Empty);
            // Only the rid part of the stored value is used. For example, a stored "u1/2-0-3" with
            // current position 1-0-0 gives "u1/1-0-0".
            return master == string.Empty ? ob.GetRid() : GetRidByDomainAddress(master) + "/" + ob.move.GetPos();
        }

        public static string GetRidByDomainAddress(string address)
        {
            int i = address.IndexOf('/');
            return i < 0 ? address : address.Substring(0, i);
        }

        public static Property FindObjectByDomainAddress(string address)
        {
            // Splits at the first '/', and the rest is the baggage position. An unknown owner, or
            // one that is not a Container, gives null.
            int i = address.IndexOf('/');
            if (i < 0)
                return Rid.FindObjectByRid(address);
            Container master = Rid.FindObjectByRid(address.Substring(0, i)) as Container;
            return master == null ? null : master.baggage.GetCarryByPos(address.Substring(i + 1));
        }
    }
}
