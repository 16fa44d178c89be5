/*
 * Base model for every content node: it holds display fields, a parent and children tree, and the
 * loading protocol that subclasses plug into. LoadData and ReLoadData go through MaybeLoadData to
 * the overridable LoadDataImplementation and then LoadAdditional, while paging goes through
 * GetNextChildren to GetNextChildrenImplementation. Both paths share the IsLoading flag, so while
 * one runs the other returns false or null instead of starting. Clear drops loaded state so that
 * the next LoadData fetches again, and Search is built on Clear and LoadData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using NordaLix.Utils;

namespace NordaLix.Api
{
	public abstract class Item
	{
		public static string PREFIX_NORDALIX = "nordalix";

		protected string prefix;
		protected string suffix;
		protected string id;
		protected string title;
		protected string body;
		public string excerpt;
		protected string link;
		protected string icon;
		protected string image;
		protected DateTime created;
		protected DateTime updated;
		protected Item owner;
		protected object raw;
		public HashMap<string,object> meta;
		public List<string> tags;
		protected bool isloading = false;

		public virtual string Prefix
		{
			get
			{
				return prefix;
			}
			set
			{
				prefix = value;
			}
		}

		public virtual string Suffix
		{
			get
			{
				return suffix;
			}
			set
			{
				suffix = value;
			}
		}

		public virtual string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public virtual string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public virtual string Body
		{
			get
			{
				return body;
			}
			set
			{
				body = value;
			}
		}

		public virtual string Excerpt
		{
			get
			{
				// An explicitly set excerpt wins; otherwise it is derived from Body through
				// StringUtils.LineFeeds, and it is null when both are null.
				if (excerpt != null) return excerpt;
				if (Body != null) return Utils.StringUtils.LineFeeds(Body);
				return null;
			}
			set
			{
				excerpt = value;
			}
		}

		public virtual string Link
		{
			get
			{
				return link;
			}
			set
			{
				link = value;
			}
		}

		public virtual string Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

		public virtual string Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		public virtual DateTime Created
		{
			get
			{
				return created;
			}
			set
			{
				created = value;
			}
		}

		public virtual DateTime Updated
		{
			get
			{
				return updated;
			}
			set
			{
				updated = value;
			}
		}

		public virtual Item Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		public virtual object Raw
		{
			get
			{
				return raw;
			}
			set
			{
				raw = value;
			}
		}

		public virtual object GetMeta(string key)
		{
			return Meta.Get(key);
		}
		
		public virtual HashMap<string,object> Meta
		{
			get
			{
				// When unset, each read returns a new empty map that is not stored, so entries put
				// into it are lost; assign Meta to keep values. Tags behaves the same way.
				if (meta != null) return meta;
				return new HashMap<string,object>();
			}
			set
			{
				meta = value;
			}
		}

		public virtual List<string> Tags
		{
			get
			{
				if (tags != null) return tags;
				return new List<string>();
			}
			set
			{
				tags = value;
			}
		}

		public virtual bool DataLoaded
		{
			get
			{
				// Loaded means Raw has been set; subclasses set Raw when they parse their source,
				// and Clear sets it back to null.
				return Raw != null;
			}
		}

		public virtual bool IsLoading
		{
			get
			{
				return isloading;
			}
			set
			{
				isloading = value;
			}
		}

		public virtual async System.Threading.Tasks.Task<bool> LoadDataImplementation()
		{
			return false;
		}

		public virtual async Task<bool> ReLoadData()
		{
			// Unlike LoadData, this attempts a load even when data is already present, then runs
			// LoadAdditional whatever the load returned.
			await MaybeLoadData();
			return await LoadAdditional();
		}

		public virtual async Task<bool> LoadAdditional()
		{
			return true;
		}

		public virtual async Task<bool> LoadData()
		{
			// Fetching is skipped once Raw is set, but LoadAdditional still runs on every call.
			if (!DataLoaded) await MaybeLoadData();
			return await LoadAdditional();
		}

		public virtual async Task<bool> MaybeLoadData()
		{
			// A call made while a load or a paging request is in progress returns false at once
			// rather than starting a second fetch.
			if (IsLoading) return false;
			IsLoading = true;
			try
			{
				var loaded = await LoadDataImplementation();
				// The flag is reset on both the success path and the failure path so that a failed
				// load does not leave the item marked as loading; the exception still reaches the
				// caller.
				IsLoading = false;
				return loaded;
			}
			catch (Exception e)
			{
				IsLoading = false;
				throw e;
			}
		}

		protected bool islist = true;

		public virtual bool IsList
		{
			get
			{
				return islist;
			}
			set
			{
				islist = value;
			}
		}

		protected bool issingle = true;

		public virtual bool IsSingle
		{
			get
			{
				return issingle;
			}
			set
			{
				issingle = value;
			}
		}

		protected Item parent;

		public virtual Item Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		protected List<Item> children;

		public virtual List<Item> Children
		{
			get
			{
				// Unlike Meta and Tags, the list is created and kept on first read, so adding to
				// Children works on a fresh item.
				if (children == null) children = new List<Item>();
				return children;
			}
			set
			{
				children = value;
			}
		}

		public virtual void AddChild(Item item)
		{
			// Parent is set before the add so that HandleLinks on the child can fall back to this
			// item's HandleChildren.
			item.Parent = this;
			Children.Add(item);
		}

		public virtual void AddChildren(List<Item> items)
		{
			foreach (Item item in items)
			{
				AddChild(item);
			}
		}

		protected long handlechildren = NordaLix.OPEN_DEFAULT;

		public virtual async System.Threading.Tasks.Task<List<Item>> GetNextChildrenImplementation()
		{
			return null;
		}

		public virtual List<Item> GetNextChildrenSync()
		{
			return GetNextChildren().GetAwaiter().GetResult();
		}

		public virtual async Task<List<Item>> GetNextChildren()
		{
			// Shares IsLoading with MaybeLoadData, so a page request made during a load yields
			// null, the same value the default implementation returns.
			if (IsLoading) return null;
			IsLoading = true;
			try
			{
				var next = await GetNextChildrenImplementation();
				IsLoading = false;
				return next;
			}
			catch (Exception e)
			{
				IsLoading = false;
				throw e;
			}
		}

		public virtual long HandleChildren
		{
			get
			{
				return handlechildren;
			}
			set
			{
				handlechildren = value;
			}
		}

		protected long handlelinks = NordaLix.OPEN_DEFAULT;

		public virtual long HandleLinks
		{
			get
			{
				// Example: a child left at OPEN_DEFAULT under a parent whose HandleChildren is set
				// reports the parent's value; with no parent it keeps OPEN_DEFAULT. This reads the
				// parent field, not the Parent property.
				if (handlelinks == NordaLix.OPEN_DEFAULT)
				{
					if (parent == null) return handlelinks;
					return parent.HandleChildren;
				}
				return handlelinks;
			}
			set
			{
				handlelinks = value;
			}
		}

		public Item()
		{
		}

		public Item(string id, string prefix, string suffix)
		{
			Id = id;
			Prefix = prefix;
			Suffix = suffix;
		}

		public virtual void Clear()
		{
			// Nulling Raw makes DataLoaded false, so the next LoadData fetches again; Children is
			// rebuilt empty on its next read.
			Children = null;
			Raw = null;
			Meta = null;
			IsLoading = false;
		}

		protected bool issearch;

		public virtual bool IsSearch
		{
			get
			{
				return issearch;
			}
			set
			{
				issearch = value;
			}
		}

		protected string searchterm;

		public virtual string SearchTerm
		{
			get
			{
				return searchterm;
			}
			set
			{
				searchterm = value;
			}
		}

		public virtual async Task<bool> Search(string searchterm)
		{
			// Returns false without doing anything unless the item is searchable and the term is
			// not blank; otherwise earlier results are cleared before loading for the new term.
			if (IsSearch && !StringUtils.Blank(searchterm))
			{
				Clear();
				SearchTerm = searchterm;
				return await LoadData();
			}
			return false;
		}

		public virtual string EmbedUrl
		{
			get
			{
				return null;
			}
		}

		public virtual string Html
		{
			get
			{
				return null;
			}
		}

		public virtual string Embed
		{
			get
			{
				var url = EmbedUrl;
				// Overriding EmbedUrl is enough for Embed to return iframe markup; a blank address
				// gives null.
				if (!StringUtils.Blank(url)) return Utils.HtmlUtils.Iframe(url);
				return null;
			}
		}
	}
}
