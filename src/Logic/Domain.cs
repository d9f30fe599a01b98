/*
 * Per-object helper that rebuilds its owner's domain address through DomainAddress on every call.
 */
namespace Logic
{
    /// <summary>
    /// 对象的域地址
    /// </summary>
    public class Domain
    {
        Property owner;

        public Domain(Property owner)
        {
            this.owner = owner;
        }

        public string GetDomainAddress()
        {
            return DomainAddress.Make(owner);
        }
    }
}
