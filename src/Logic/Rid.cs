/*
 * Holds a shared dictionary from rid to object. FindObjectByRid returns null for a null or unknown
 * rid instead of throwing.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// rid到对象的索引
    /// </summary>
    public static class Rid
    {
        public static Dictionary<string, Property> objects = new Dictionary<string, Property>();

        public static Property FindObjectByRid(string rid)
        {
            Property p;
            return rid != null && objects.TryGetValue(rid, out p) ? p : null;
        }
    }
}
