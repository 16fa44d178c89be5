/*
 * A posts listing flagged as a search. Setting Categories or SearchTerm writes straight into the
 * inherited Query, so the next page request is filtered. Categories are joined with commas, so ids
 * 3 and 7 become "3,7".
 */
using System.Linq;
using System.Collections.Generic;

namespace NordaLix.Api.Wordpress
{
	public class WordpressSearch : WordpressPosts
	{
		public WordpressSearch(Wordpress site, List<long> categories ) : this ( site ) => Categories = categories;

        public WordpressSearch(Wordpress site) : base ( site, Wordpress.SEARCH ) => IsSearch = true;

        protected List<long> categories ;
		public List<long> Categories {
			get {
				return categories ;
			}
			set {
				categories = value ;
				Query [ Wordpress.CATEGORIES ] = string.Join ( ",", categories ) ;
			}
		}

		public override string SearchTerm {
			get {
				return searchterm ;
			}
			set {
				searchterm = value ;
                Query[Wordpress.SEARCH] = searchterm;
			}
		}
	}
}
