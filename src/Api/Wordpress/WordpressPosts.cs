/*
 * Pages through a WordPress posts listing and turns each JSON post into a WordpressPost child.
 * Page holds the next page to fetch. After each non-empty page SetToken advances it; after an
 * empty page it becomes NOMORE, which stops GetNextChildrenImplementation. LoadDataImplementation
 * restarts at page 1 and replaces Children, while GetNextChildrenImplementation appends to them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.Wordpress
{
	public class WordpressPosts : WordpressItem
	{
		public int Page { get; set ; } = 1 ;

		public string PostType { get; set; } = Wordpress.POSTS ;

		public static int NOMORE = -1 ;

		private Dictionary<string, object> query ;
		public Dictionary<string,object> Query {
			get {
				query = query==null?new Dictionary<string, object> ():query ;
				return query ;
			}
            set => query = value;
        }

        public WordpressPosts(Wordpress site, string id) : base(site, id, Wordpress.POSTS) => IsSingle = false;

        public override async Task<List<Item>> GetNextChildrenImplementation() {
			if ( Page!=NOMORE) {
				JArray list = await LoadList ( Page ) ;
				List<Item> items = GetList ( list ) ;
				AddChildren ( items ) ;
				SetToken ( items ) ;
				return items ;
			}

			return new List<Item> () ;
		}

		public override async Task<bool> LoadDataImplementation() {
			SetJson ( await LoadList () ) ;
			return true ;
		}

		protected async Task<JArray> LoadList () {
			Page = 1 ;
			return await LoadList ( Page ) ;
		}

		public virtual void SetJson ( JArray list ) {
			Raw = list ;
			Children = GetList ( list ) ;
			SetToken ( Children ) ;
		}

		/// <summary>
		/// Example: Page 1 returning 10 posts moves Page to 2; a later empty page sets it to -1.
		/// </summary>
		protected void SetToken ( List<Item> items ) {
			if (items.Count > 0)
				Page ++ ;
			else
				Page = NOMORE ;
		}

		public List<Item> GetList ( JArray list ) {
			List<Item> items = new List<Item> () ;
			if ( list != null) {
				foreach ( JObject post in list ) {
					WordpressPost item = new WordpressPost ( Site, post ) { Parent = this } ;
					items.Add ( item ) ;
				}
			}
			return items ;
		}

		/// <summary>
		/// Query is shared state. Each call overwrites the per-page count and the page number but
		/// keeps other keys, such as search filters.
		/// </summary>
		protected virtual async Task<JArray> LoadList ( int page ) {
			Query [ Wordpress.PERPAGE ] = Site.PerPage ;
			Query [ Wordpress.PAGE ] = page ;
			string url = Site.Wpv2 + PostType + NetUtils.EncodeParams ( Query ) ;
			string json = await Wordpress.Request ( url ) ;
			// A null response gives an empty array, which SetToken then treats as the end of the
			// list.
			return json == null ? new JArray () : (JArray) JsonConvert.DeserializeObject ( json ) ;
		}
	}
}
