using System.Collections.Generic;
using System.Threading.Tasks;
using Google.Apis.Requests;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// A YouTube list, loaded page by page (nextPageToken), YouTube.MaxResults at a time.
	/// Raw is the first page.
	/// </summary>
	public abstract class YouTubeList : Item {
		public string NextPageToken { get; set; }

		protected YouTubeList ( string id, string suffix ) : base ( id, YouTube.YOUTUBE, suffix ) {
			IsSingle = false ;
		}

		/// <summary>
		/// The list request for the page with the given token (null: first page).
		/// </summary>
		protected abstract IClientServiceRequest PageRequest ( string pagetoken ) ;

		/// <summary>
		/// The child for one result item.
		/// </summary>
		protected abstract Item CreateItem ( JObject json ) ;

		public override async Task<bool> LoadDataImplementation () {
			JObject json = await YouTube.ExecJson ( PageRequest ( null ) ) ;
			Children = null ;
			AddChildren ( GetList ( json ) ) ;
			Raw = json ;
			return true ;
		}

		public override async Task<List<Item>> GetNextChildrenImplementation () {
			if ( NextPageToken.Blank () )
				return new List<Item> () ;
			List<Item> items = GetList ( await YouTube.ExecJson ( PageRequest ( NextPageToken ) ) ) ;
			AddChildren ( items ) ;
			return items ;
		}

		protected List<Item> GetList ( JObject json ) {
			NextPageToken = json.GetString ( YouTube.NEXTPAGETOKEN ) ;
			List<Item> items = new List<Item> () ;
			foreach ( JObject item in YouTube.GetItems ( json ) ) {
				Item child = CreateItem ( YouTube.Wrap ( item ) ) ;
				if ( child != null )
					items.Add ( child ) ;
			}
			return items ;
		}

		/// <summary>
		/// Title, description, icon and date of a list item (playlist or channel).
		/// </summary>
		public YouTubeList SetSnippet ( JObject json ) {
			Title = YouTube.GetTitle ( json ) ;
			Body = YouTube.GetDescription ( json ) ;
			Icon = YouTube.GetIconUrl ( json ) ;
			Created = YouTube.GetPublishDate ( json ) ;
			return this ;
		}

		public override void Clear () {
			base.Clear () ;
			NextPageToken = null ;
		}
	}
}
