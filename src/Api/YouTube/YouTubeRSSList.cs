/*
 * Loads a channel's newest videos without the YouTube API. LoadDataImplementation fetches FEED_URL
 * followed by the channel id as text and parses it, and SetXML turns each Atom entry into a
 * YouTubeVideo filled from the feed's atom, yt and media elements. FEED_URL is public and static,
 * so it can point at another server before loading.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using NordaLix.Utils;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// The latest videos of a channel, from its public videos feed (Atom, no paging). Raw is the feed.
	/// </summary>
	public class YouTubeRSSList : Item {
		public static string FEED_URL = "https://www.youtube.com/feeds/videos.xml?channel_id=" ;
		public static string RSS = "rss" ;
		public static string ATOM = "atom" ;
		public static string ATOMURL = "http://www.w3.org/2005/Atom" ;
		public static string YT = "yt" ;
		public static string YTURL = "http://www.youtube.com/xml/schemas/2015" ;
		public static string MEDIA = "media" ;
		public static string MEDIAURL = "http://search.yahoo.com/mrss/" ;

		/// <summary>
		/// One HttpClient shared by every instance.
		/// </summary>
		private static HttpClient client = new HttpClient () ;

		public string ChannelId { get; set; }

		/// <summary>
		/// id names this item, while latest is the channel whose feed is read.
		/// </summary>
		public YouTubeRSSList ( string id, string latest ) : base ( id, YouTube.YOUTUBE, RSS ) {
			ChannelId = latest ;
			IsSingle = false ;
			Link = YouTube.YOUTUBE_URL + YouTube.CHANNEL_URL + latest ;
		}

		public override async Task<bool> LoadDataImplementation () {
			XmlDocument xml = new XmlDocument () ;
			// With no resolver, the feed's DTDs and external entities are not fetched.
			xml.XmlResolver = null ;
			xml.LoadXml ( await client.GetStringAsync ( FEED_URL + ChannelId ) ) ;
			SetXML ( xml ) ;
			return true ;
		}

		public void SetXML ( XmlDocument xml ) {
			XmlNamespaceManager manager = new XmlNamespaceManager ( xml.NameTable ) ;
			manager.AddNamespace ( ATOM, ATOMURL ) ;
			manager.AddNamespace ( YT, YTURL ) ;
			manager.AddNamespace ( MEDIA, MEDIAURL ) ;

			// Children are reset first, so a reload replaces the videos instead of appending to
			// them.
			Children = null ;
			foreach ( XmlNode entry in xml.SelectNodes ( "/atom:feed/atom:entry", manager ) ) {
				// yt:videoId and atom:published are read without ?., so an entry lacking either
				// throws. The single thumbnail address serves as both Icon and Image.
				AddChild ( new YouTubeVideo ( entry.SelectSingleNode ( "yt:videoId", manager ).InnerText ) {
					Raw = entry,
					Title = entry.SelectSingleNode ( "atom:title", manager )?.InnerText,
					Body = entry.SelectSingleNode ( "media:group/media:description", manager )?.InnerText,
					Icon = entry.SelectSingleNode ( "media:group/media:thumbnail/@url", manager )?.Value,
					Image = entry.SelectSingleNode ( "media:group/media:thumbnail/@url", manager )?.Value,
					Created = DateUtils.Parse8601 ( entry.SelectSingleNode ( "atom:published", manager ).InnerText ),
					Owner = YouTubeVideo.ChannelOwner ( ChannelId, entry.SelectSingleNode ( "atom:author/atom:name", manager )?.InnerText )
				} ) ;
			}
			Raw = xml ;
		}
	}
}
