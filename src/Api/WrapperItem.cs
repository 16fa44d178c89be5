/*
 * Delegates an item to another one: every overridden member reads from, writes to or calls
 * ChildItem, so the wrapper behaves like the wrapped item while being a separate type. ChildItem
 * must be assigned before any of these members is used, since none of them checks for null.
 * Loading state, children and parent all live on ChildItem, so the wrapper and the wrapped item
 * share one IsLoading flag and one place in the tree.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NordaLix.Api
{
	public class WrapperItem : Item
	{
		public WrapperItem()
		{
		}

		/// <summary>
		/// Replacing this switches every forwarded value to the new item at once.
		/// </summary>
		public Item ChildItem { get; set; }

		public override string Prefix
		{
			get
			{
				return ChildItem.Prefix;
			}
			set
			{
				ChildItem.Prefix = value;
			}
		}
		public override string Suffix
		{
			get
			{
				return ChildItem.Suffix;
			}
			set
			{
				ChildItem.Suffix = value;
			}
		}
		public override string Id
		{
			get
			{
				return ChildItem.Id;
			}
			set
			{
				ChildItem.Id = value;
			}
		}
		public override string Title
		{
			get
			{
				return ChildItem.Title;
			}
			set
			{
				ChildItem.Title = value;
			}
		}
		/// <summary>
		/// Excerpt is not forwarded: its inherited getter uses the wrapper's own excerpt field
		/// first, then falls back to this forwarded Body.
		/// </summary>
		public override string Body
		{
			get
			{
				return ChildItem.Body;
			}
			set
			{
				ChildItem.Body = value;
			}
		}
		public override string Link
		{
			get
			{
				return ChildItem.Link;
			}
			set
			{
				ChildItem.Link = value;
			}
		}
		public override string Icon
		{
			get
			{
				return ChildItem.Icon;
			}
			set
			{
				ChildItem.Icon = value;
			}
		}
		public override string Image
		{
			get
			{
				return ChildItem.Image;
			}
			set
			{
				ChildItem.Image = value;
			}
		}
		public override DateTime Created
		{
			get
			{
				return ChildItem.Created;
			}
			set
			{
				ChildItem.Created = value;
			}
		}
		public override DateTime Updated
		{
			get
			{
				return ChildItem.Updated;
			}
			set
			{
				ChildItem.Updated = value;
			}
		}
		public override Item Owner
		{
			get
			{
				return ChildItem.Owner;
			}
			set
			{
				ChildItem.Owner = value;
			}
		}
		public override object Raw
		{
			get
			{
				return ChildItem.Raw;
			}
			set
			{
				ChildItem.Raw = value;
			}
		}
		/// <summary>
		/// Forwarded like the other members, so the child's rule applies: an unset map reads as a
		/// fresh empty one that is not kept.
		/// </summary>
		public override HashMap<string, object> Meta
		{
			get
			{
				return ChildItem.Meta;
			}
			set
			{
				ChildItem.Meta = value;
			}
		}
		public override object GetMeta(string key)
		{
			return ChildItem.GetMeta(key);
		}
		public override List<string> Tags
		{
			get
			{
				return ChildItem.Tags;
			}
			set
			{
				ChildItem.Tags = value;
			}
		}
		public override bool DataLoaded
		{
			get
			{
				return ChildItem.DataLoaded;
			}
		}
		/// <summary>
		/// There is one shared flag, so a load started through the wrapper and one started on the
		/// child directly block each other.
		/// </summary>
		public override bool IsLoading
		{
			get
			{
				return ChildItem.IsLoading;
			}
			set
			{
				ChildItem.IsLoading = value;
			}
		}
		public override async Task<bool> LoadDataImplementation()
		{
			return await ChildItem.LoadDataImplementation();
		}
		public override async Task<bool> ReLoadData()
		{
			return await ChildItem.ReLoadData();
		}
		/// <summary>
		/// Goes straight to the child's LoadData, so the child's own DataLoaded check, loading
		/// guard and LoadAdditional run in place of this class's inherited versions.
		/// </summary>
		public override async Task<bool> LoadData()
		{
			return await ChildItem.LoadData();
		}
		public override async Task<bool> MaybeLoadData()
		{
			return await ChildItem.MaybeLoadData();
		}
		public override Item Parent
		{
			get
			{
				return ChildItem.Parent;
			}
			set
			{
				// When a menu adds the wrapper, Item.AddChild sets Parent here, so the wrapped
				// item's Parent becomes the menu.
				ChildItem.Parent = value;
			}
		}
		public override List<Item> Children
		{
			get
			{
				return ChildItem.Children;
			}
			set
			{
				ChildItem.Children = value;
			}
		}
		public override void AddChild(Item item)
		{
			// Added items get the wrapped item, not the wrapper, as their Parent, because the
			// child's AddChild assigns itself.
			ChildItem.AddChild(item);
		}
		public override void AddChildren(List<Item> items)
		{
			ChildItem.AddChildren(items);
		}
		public override bool IsList
		{
			get
			{
				return ChildItem.IsList;
			}
			set
			{
				ChildItem.IsList = value;
			}
		}
		public override bool IsSingle
		{
			get
			{
				return ChildItem.IsSingle;
			}
			set
			{
				ChildItem.IsSingle = value;
			}
		}
		public override async Task<List<Item>> GetNextChildrenImplementation()
		{
			return await ChildItem.GetNextChildrenImplementation();
		}
		public override List<Item> GetNextChildrenSync()
		{
			return ChildItem.GetNextChildrenSync();
		}
		public override async Task<List<Item>> GetNextChildren()
		{
			return await ChildItem.GetNextChildren();
		}
		public override long HandleChildren
		{
			get
			{
				return ChildItem.HandleChildren;
			}
			set
			{
				ChildItem.HandleChildren = value;
			}
		}
		public override long HandleLinks
		{
			get
			{
				// The fallback to a parent's HandleChildren is evaluated on the wrapped item and
				// uses that item's parent.
				return ChildItem.HandleLinks;
			}
			set
			{
				ChildItem.HandleLinks = value;
			}
		}
		public override void Clear()
		{
			// For a StaticItem child this does nothing, since StaticItem.Clear keeps its content.
			ChildItem.Clear();
		}
		public override bool IsSearch
		{
			get
			{
				return ChildItem.IsSearch;
			}
			set
			{
				ChildItem.IsSearch = value;
			}
		}
		public override string SearchTerm
		{
			get
			{
				return ChildItem.SearchTerm;
			}
			set
			{
				ChildItem.SearchTerm = value;
			}
		}
		public override async Task<bool> Search(string searchterm)
		{
			return await ChildItem.Search(searchterm);
		}
		public override string EmbedUrl
		{
			get
			{
				return ChildItem.EmbedUrl;
			}
		}
		public override string Embed
		{
			get
			{
				return ChildItem.Embed;
			}
		}
		public override string Html
		{
			get
			{
				return ChildItem.Html;
			}
		}
	}
}
