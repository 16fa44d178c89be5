/*
 * Pages through a playlist's items and makes a YouTubeVideo of each. The same class serves a
 * playlist opened by id, a playlist found as a search or playlists result (titled from its
 * snippet, owned by its channel), and lists whose item id differs from the playlist they read.
 */
using Google.Apis.Requests;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// The videos of a playlist (playlistItems.list by playlistId).
	/// </summary>
	public class YouTubePlaylist : YouTubeList {
		public string PlaylistId { get; set; }

		public YouTubePlaylist ( string id ) : this ( id, id, YouTube.PLAYLIST ) {
			Link = YouTube.YOUTUBE_URL + YouTube.PLAYLIST_URL + id ;
		}

		/// <summary>
		/// A playlist result item (search.list, playlists.list): titled, not yet loaded.
		/// </summary>
		public YouTubePlaylist ( JObject json ) : this ( YouTube.GetId ( json ) ) {
			SetSnippet ( json ) ;
			Owner = YouTubeVideo.ChannelOwner ( YouTube.GetChannelVideoId ( json ), YouTube.GetChannelName ( json ) ) ;
		}

		/// <summary>
		/// id names the item, and playlistid is what PageRequest sends; YouTubeChannelVideos passes
		/// the channel id and its uploads playlist.
		/// </summary>
		protected YouTubePlaylist ( string id, string playlistid, string suffix ) : base ( id, suffix ) {
			PlaylistId = playlistid ;
		}

		protected override IClientServiceRequest PageRequest ( string pagetoken ) {
			var request = YouTube.YouTubeService.PlaylistItems.List ( YouTube.SNIPPET ) ;
			request.PlaylistId = PlaylistId ;
			request.MaxResults = YouTube.MaxResults ;
			request.PageToken = pagetoken ;
			return request ;
		}

		protected override Item CreateItem ( JObject json ) {
			return new YouTubeVideo ( json ) ;
		}
	}
}
