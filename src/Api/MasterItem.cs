/*
 * Defines an item type built with the master suffix, defaulting the prefix to PREFIX_NORDALIX and
 * marking every instance as not single.
 */
namespace NordaLix.Api
{
    public class MasterItem : StaticItem
    {
        public static string SUFFIX_MASTER = "master";

        public MasterItem() : this(null)
        {
        }

        public MasterItem(string id) : this(id, PREFIX_NORDALIX)
        {
        }

        public MasterItem(string id, string prefix) : base(id, prefix, SUFFIX_MASTER)
        {
            IsSingle = false;
        }
    }
}
