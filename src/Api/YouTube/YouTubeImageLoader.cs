/*
 * Turns the banner addresses that YouTubeChannelVideos stores as its Image into real image
 * addresses by asking the channels endpoint. An address without CHANNEL_PREFIX gives null and
 * makes no request.
 */
using System.Threading.Tasks;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// Resolves youtube:// image addresses: youtube://channel/{channelId} is the channel's banner
	/// (channels.list brandingSettings, YouTube.GetBrandingImage).
	/// </summary>
	public class YouTubeImageLoader : ApiImageLoader {
		public static string CHANNEL_PREFIX = YouTube.YOUTUBE + "://" + YouTube.CHANNEL + "/" ;

		public static string BannerUrl ( string channelid ) {
			return CHANNEL_PREFIX + channelid ;
		}

		public override async Task<string> LoadImage ( string url ) {
			if ( ! url.StartsWith ( CHANNEL_PREFIX ) )
				return null ;
			var request = YouTube.YouTubeService.Channels.List ( YouTube.BRANDINGSETTINGS ) ;
			request.Id = url.Substring ( CHANNEL_PREFIX.Length ) ;
			return YouTube.GetBrandingImage ( await YouTube.ExecJson ( request ) ) ;
		}
	}
}
