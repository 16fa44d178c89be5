/*
 * Supplies YouTubeList's two hooks for a channel's playlists: the request for one page, where a
 * null token gives the first page, and the child built from each result. The channel id is both
 * the item id and the filter that PageRequest sends.
 */
using Google.Apis.Requests;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// The playlists of a channel (playlists.list by channelId), each opening as a YouTubePlaylist.
	/// </summary>
	public class YouTubeChannelPlaylists : YouTubeList {
		public string ChannelId { get; set; }

		public YouTubeChannelPlaylists ( string channelid ) : base ( channelid, YouTube.PLAYLISTS ) {
			ChannelId = channelid ;
			Link = YouTube.YOUTUBE_URL + YouTube.CHANNEL_URL + channelid ;
		}

		protected override IClientServiceRequest PageRequest ( string pagetoken ) {
			var request = YouTube.YouTubeService.Playlists.List ( YouTube.SNIPPET ) ;
			request.ChannelId = ChannelId ;
			request.MaxResults = YouTube.MaxResults ;
			request.PageToken = pagetoken ;
			return request ;
		}

		protected override Item CreateItem ( JObject json ) {
			return new YouTubePlaylist ( json ) ;
		}
	}
}
