/*
 * Pages through a channel's subscriptions. Each result opens as the subscribed channel's uploads,
 * whose id comes from the result's resource id and not from ChannelId, and is titled from its
 * snippet.
 */
using Google.Apis.Requests;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// The channels a channel subscribes to (subscriptions.list by channelId), each opening as its videos.
	/// </summary>
	public class YouTubeSubscriptions : YouTubeList {
		public string ChannelId { get; set; }

		/// <summary>
		/// The channel id is both the item id and the filter that PageRequest sends.
		/// </summary>
		public YouTubeSubscriptions ( string channelid ) : base ( channelid, YouTube.SUBSCRIPTIONS ) {
			ChannelId = channelid ;
			Link = YouTube.YOUTUBE_URL + YouTube.CHANNEL_URL + channelid ;
		}

		protected override IClientServiceRequest PageRequest ( string pagetoken ) {
			var request = YouTube.YouTubeService.Subscriptions.List ( YouTube.SNIPPET ) ;
			request.ChannelId = ChannelId ;
			request.MaxResults = YouTube.MaxResults ;
			request.PageToken = pagetoken ;
			return request ;
		}

		protected override Item CreateItem ( JObject json ) {
			return new YouTubeChannelVideos ( YouTube.GetChannelResourceId ( json ) ).SetSnippet ( json ) ;
		}
	}
}
