/*
 * Models one video as a single item without children. It is built either from an id alone, as the
 * feed does, or from an API result that also fills the text, images, date and owner. ChannelOwner
 * gives the channel as an OwnerItem linked to its page, and EmbedUrl is derived from the id.
 */
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// One YouTube video; Raw is its (wrapped) result item, or the feed entry for YouTubeRSSList.
	/// </summary>
	public class YouTubeVideo : Item {
		public YouTubeVideo ( string id ) : base ( id, YouTube.YOUTUBE, YouTube.VIDEO ) {
			IsSingle = true ;
			IsList = false ;
			Link = YouTube.YOUTUBE_URL + YouTube.WATCH_URL + id ;
		}

		public YouTubeVideo ( JObject json ) : this ( YouTube.GetVideoId ( json ) ) {
			Raw = YouTube.Wrap ( json ) ;
			Title = YouTube.GetTitle ( json ) ;
			Body = YouTube.GetDescription ( json ) ;
			Icon = YouTube.GetIconUrl ( json ) ;
			Image = YouTube.GetImageUrl ( json ) ;
			Created = YouTube.GetPublishDate ( json ) ;
			Owner = ChannelOwner ( YouTube.GetChannelVideoId ( json ), YouTube.GetChannelName ( json ) ) ;
		}

		public static OwnerItem ChannelOwner ( string channelid, string name ) {
			return new OwnerItem ( channelid, YouTube.YOUTUBE, YouTube.CHANNEL ) {
				Title = name,
				Link = YouTube.YOUTUBE_URL + YouTube.CHANNEL_URL + channelid
			} ;
		}

		public override string EmbedUrl {
			get {
				return YouTube.GetVideoEmbed ( Id ) ;
			}
		}

		/// <summary>
		/// The empty body, without base.Clear, means clearing changes nothing on a video.
		/// </summary>
		public override void Clear () {
		}
	}
}
