namespace NordaLix.Api.YouTube {
	/// <summary>
	/// The videos of a channel: its uploads playlist. Image is the channel's banner (YouTubeImageLoader).
	/// </summary>
	public class YouTubeChannelVideos : YouTubePlaylist {
		public YouTubeChannelVideos ( string channelid ) : base ( channelid, YouTube.ChannelUploads ( channelid ), YouTube.CHANNEL ) {
			Link = YouTube.YOUTUBE_URL + YouTube.CHANNEL_URL + channelid ;
			Image = YouTubeImageLoader.BannerUrl ( channelid ) ;
		}
	}
}
