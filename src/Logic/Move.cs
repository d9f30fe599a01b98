/*
 * Reads and writes an item's pos field, keeping its owning container in step.
 */
namespace Logic
{
    /// <summary>
    /// 对象在容器里的位置（"页-行-列"），位置变了容器跟着换
    /// </summary>
    public class Move
    {
        Property owner;

        public Move(Property owner)
        {
            this.owner = owner;
        }

        public string GetPos()
        {
            return owner.Query<string>("pos", string.Empty);
        }

        public void SetPos(string pos)
        {
            // The container is found from domain_address through its rid; the item is removed
            // before pos changes and carried again afterwards with the new pos in place, and with
            // no container only pos is set.
            Container master = Rid.FindObjectByRid(DomainAddress.GetRidByDomainAddress(owner.Query<string>("domain_address", string.Empty))) as Container;
            if (master != null)
                master.baggage.Remove(owner);
            owner.Set("pos", pos);
            if (master != null)
                master.baggage.Carry(owner);
        }
    }
}
