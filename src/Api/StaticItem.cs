/*
 * An item whose content is set in code rather than fetched. Loading always succeeds, the item
 * always counts as loaded, and Clear keeps its fields, so reloads leave it unchanged.
 */
using System;
using System.Threading.Tasks;
using NordaLix.UI;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public class StaticItem : Item
	{
		public StaticItem():this(null)
		{
		}

		public StaticItem(string id):this(id, Item.PREFIX_NORDALIX)
		{
		}

		public StaticItem(string id, string prefix):this(id, prefix, SUFFIX_STATIC)
		{
		}

		public StaticItem(string id, string prefix, string suffix):base(id, prefix, suffix)
		{
			// Both dates are set to default(DateTime), which is DateTime.MinValue.
			Created = default(DateTime);
			Updated = Created;
		}

		public static string SUFFIX_STATIC = "static";
	
		public override async Task<bool> LoadDataImplementation()
		{
			return true;
		}

		public override bool DataLoaded
		{
			get
			{
				return true;
			}
		}

		public override void Clear()
		{
			// do nothing
		}

		public string html;

		public override string Html
		{
			get
			{
				return html;
			}
		}
	}
}
