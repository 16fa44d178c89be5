/*
 * Runs a keyword search at YouTube.SearchLevel and turns each mixed result into a child by its
 * kind: a video into YouTubeVideo, a channel into YouTubeChannelVideos titled from the snippet,
 * and a playlist into YouTubePlaylist. Any other kind gives null, which GetList skips.
 */
using Google.Apis.Requests;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// Search (search.list by q and YouTube.SearchLevel): videos, channels (their videos) and playlists.
	/// </summary>
	public class YouTubeSearch : YouTubeList {
		/// <summary>
		/// There is no id. Each request reads SearchTerm anew, so a new term needs no new instance.
		/// </summary>
		public YouTubeSearch () : base ( null, YouTube.SEARCH ) {
			IsSearch = true ;
		}

		protected override IClientServiceRequest PageRequest ( string pagetoken ) {
			var request = YouTube.YouTubeService.Search.List ( YouTube.SNIPPET ) ;
			request.Q = SearchTerm ;
			request.SafeSearch = YouTube.SearchLevel ;
			request.MaxResults = YouTube.MaxResults ;
			request.PageToken = pagetoken ;
			return request ;
		}

		protected override Item CreateItem ( JObject json ) {
			string kind = YouTube.GetItem ( json ).GetObject ( YouTube.ID ).GetString ( YouTube.KIND ) ;
			if ( kind == YouTube.KIND_VIDEO )
				return new YouTubeVideo ( json ) ;
			if ( kind == YouTube.KIND_CHANNEL )
				return new YouTubeChannelVideos ( YouTube.GetId ( json ) ).SetSnippet ( json ) ;
			if ( kind == YouTube.KIND_PLAYLIST )
				return new YouTubePlaylist ( json ) ;
			return null ;
		}
	}
}
