/*
 * A StaticItem tagged with the nordalix prefix and the owner suffix. The id-only and parameterless
 * constructors fill these in, and the three-argument constructor lets callers choose both.
 */
using NordaLix.Utils;
using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public class OwnerItem : StaticItem
	{
		public static string SUFFIX_OWNER = "owner";
		
		public OwnerItem():this(null, Item.PREFIX_NORDALIX, SUFFIX_OWNER)
		{
		}

		public OwnerItem(string id):this(id, Item.PREFIX_NORDALIX, SUFFIX_OWNER)
		{
		}

		public OwnerItem(string id, string prefix, string suffix):base(id, prefix, suffix)
		{
		}
	}
}
