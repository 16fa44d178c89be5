/*
 * Holds the iTunes Search API host, the query and JSON field names and a corner share for app
 * icons, and adds an affiliate token to links. All of these are public static fields, so the host
 * can be changed at run time.
 */
using NordaLix.Utils;

namespace NordaLix.Api.iTunes {
	public static class iTunes {
		public static string ITUNES_URL = "https://itunes.apple.com" ;
		public static string PATH_LOOKUP = "lookup" ;

		public static string FIELD_ID = "id" ;
		public static string FIELD_ENTITY = "entity" ;
		public static string FIELD_LIMIT = "limit" ;
		public static string FIELD_SORT = "sort" ;
		public static string FIELD_AFFILIATE = "at" ;
		public static string VALUE_RECENT = "recent" ;
		public static string VALUE_ARTIST = "artist" ;
		public static string VALUE_COLLECTION = "collection" ;

		public static string MEDIA_SOFTWARE = "software" ;

		public static string JSON_RESULTCOUNT = "resultCount" ;
		public static string JSON_RESULTS = "results" ;
		public static string JSON_KIND = "kind" ;
		public static string JSON_WRAPPERTYPE = "wrapperType" ;
		public static string JSON_COLLECTIONTYPE = "collectionType" ;
		public static string JSON_ARTISTID = "artistId" ;
		public static string JSON_ARTISTLINKURL = "artistLinkUrl" ;
		public static string JSON_ARTISTNAME = "artistName" ;
		public static string JSON_TRACKID = "trackId" ;
		public static string JSON_TRACKVIEWURL = "trackViewUrl" ;
		public static string JSON_TRACKNAME = "trackName" ;
		public static string JSON_DESCRIPTION = "description" ;
		public static string JSON_ARTWORKURL512 = "artworkUrl512" ;

		// share of an app icon's width that is rounded
		public static float CORNERS = 0.2f ;

		/// <summary>
		/// Unset by default; while it is blank, AffiliateLink returns links unchanged.
		/// </summary>
		public static string AffiliateToken { get; set ; }

		/// <summary>
		/// A blank token or a blank url returns url as given. Otherwise NetUtils.AddParam adds the
		/// token under the at field: a token abc on an app link gives that link with at=abc as a
		/// parameter.
		/// </summary>
		public static string AffiliateLink ( string url ) {
			if ( AffiliateToken.Blank () || url.Blank () )
				return url ;
			return NetUtils.AddParam ( url, FIELD_AFFILIATE, AffiliateToken ) ;
		}
	}
}
