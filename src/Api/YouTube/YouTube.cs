/*
 * Static helpers for the YouTube Data API. Init creates the shared YouTubeService and registers
 * the YouTube image loader and the channel renderers. The remaining methods read fields from API
 * responses held as JObjects, whether they arrive as a list wrapper with an items array or as a
 * bare resource. GetItem unwraps the first item, so each snippet, thumbnail and branding accessor
 * works on either shape and returns null when the wrapper is empty. Other helpers build embed and
 * thumbnail URLs, pull video ids out of links, and convert between channel ids and uploads
 * playlist ids.
 */
using Google.Apis.Services;
using Google.Apis.YouTube.v3;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NordaLix.UI;
using NordaLix.Utils;
using System.Collections.Generic;
using static Google.Apis.YouTube.v3.SearchResource.ListRequest;

namespace NordaLix.Api.YouTube {
    /// <summary>
    /// Class for static methods to interact with YouTube.
    /// </summary>
    public static class YouTube {
		/// <summary>
		/// The YouTube service.
		/// </summary>
		/// <value>The you tube service.</value>
		public static YouTubeService YouTubeService { get; set; }

		/// <summary>
		/// Gets or sets the maximum results.
		/// </summary>
		/// <value>The maximum results.</value>
		public static long MaxResults {
			get {
				return maxresults ;
			}
			set {
				// Out-of-range values fall back to the cap instead of being rejected: 0, -5 and 80
				// all become 50, while 20 stays 20.
				maxresults = value > MAX_RESULTS || value <= 0 ? MAX_RESULTS : value  ;
			}
		}

		/// <summary>
		/// Init the specified YouTube service using the specified API key.
		/// </summary>
		/// <param name="apikey">Apikey.</param>
		public static void Init ( string apikey ) {
			// Uses NordaLix.NAME as the application name.
			Init ( apikey, NordaLix.NAME ) ;
		}

		public static void Init ( string apikey, string name ) {
			Init ( apikey, name, false ) ;
		}

		/// <summary>
		/// Privacy selects the cookie-less embed host in GetVideoEmbed. Calling Init again replaces
		/// the service and calls the registration methods again.
		/// </summary>
		public static void Init ( string apikey, string name, bool privacy ) {
			YouTubeService = new YouTubeService(new BaseClientService.Initializer() {
				ApiKey = apikey,
				ApplicationName = name
			});
            Privacy = privacy ;

            NordaLix.AddImageLoader ( YOUTUBE, new YouTubeImageLoader () ) ;
			NordaLix.AddCellRenderer ( new ChannelCellRenderer () ) ;
			NordaLix.AddContentRenderer ( new ChannelHeaderRenderer() ) ;
		}

		public static string StreamToString ( Stream stream ) {
			// Rewinds first because the stream may already have been read. Setting Position
			// requires a seekable stream.
			stream.Position = 0 ;
			using (StreamReader r = new StreamReader(stream, Encoding.UTF8))
			{
				return r.ReadToEnd () ;
			}
		}

		public static JObject StreamToJson ( Stream stream ) {
			return (JObject) JsonConvert.DeserializeObject ( StreamToString ( stream ) ) ;
		}

		/// <summary>
		/// Executes the request as a raw stream instead of a typed result, so callers get the JSON
		/// text exactly as returned.
		/// </summary>
		public static async Task<string> ExecString ( Google.Apis.Requests.IClientServiceRequest request ) {
			return StreamToString ( await request.ExecuteAsStreamAsync () ) ;
		}

		public static async Task<JObject> ExecJson ( Google.Apis.Requests.IClientServiceRequest request ) {
			return StreamToJson ( await request.ExecuteAsStreamAsync () ) ;
		}

		/// <summary>
		/// Gives a bare resource the shape of a list response: {items:[json],
		/// pageInfo:{totalResults:1, resultsPerPage:1}}. Input that is already wrapped comes back
		/// unchanged, so wrapping twice has no further effect.
		/// </summary>
		public static JObject Wrap ( JObject json ) {
			if ( IsWrap ( json ) )
				return json ;
			JObject wrap = new JObject () ;

			JArray items = new JArray () ;
			items.Add ( json ) ;
			wrap.Add ( ITEMS, items ) ;

			JObject pageinfo = new JObject () ;
			pageinfo.Add ( TOTALRESULTS, 1 ) ;
			pageinfo.Add ( RESULTSPERPAGE, 1 ) ;
			wrap.Add ( PAGEINFO, pageinfo ) ;

			return wrap ;
		}

		public static JArray GetItems ( JObject json ) {
			return json.GetArray ( ITEMS ) ;
		}

		/// <summary>
		/// Only the first item of a wrapper is used. An empty items array gives null, and the
		/// accessors below pass that null on.
		/// </summary>
		public static JObject GetItem ( JObject json ) {
			if ( IsWrap ( json ) ) {
				JArray items = GetItems ( json ) ;
				if ( ! items.HasValues )
					return null ;
				return (JObject) items.First ;
			}
			else 
				return json ;
		}

		/// <summary>
		/// A response counts as wrapped purely because it has an items array.
		/// </summary>
		public static bool IsWrap ( JObject json ) {
			return json.GetArray ( ITEMS ) != null ;
		}

		public static JObject GetSnippet ( JObject json ) {
			JObject item = GetItem ( json ) ;
			if ( item == null )
				return null ;
			return item.GetObject ( SNIPPET ) ;
		}

		public static JObject GetContentDetails ( JObject json ) {
			JObject item = GetItem ( json ) ;
			if ( item == null )
				return null ;
			return item.GetObject ( CONTENTDETAILS ) ;
		}

		public static JObject GetBrandingSettings ( JObject json ) {
			JObject item = GetItem ( json ) ;
			if ( item == null )
				return null ;
			return item.GetObject ( BRANDINGSETTINGS ) ;
		}

		public static JObject GetBrandingChannel ( JObject json ) {
			JObject item = GetBrandingSettings ( json ) ;
			if ( item == null )
				return null ;
			return item.GetObject ( CHANNEL ) ;
		}

		public static JObject GetBrandingImages ( JObject json ) {
			JObject item = GetBrandingSettings ( json ) ;
			if ( item == null )
				return null ;
			return item.GetObject ( IMAGE ) ;
		}

		/// <summary>
		/// Defaults to the TV medium banner.
		/// </summary>
		public static string GetBrandingImage ( JObject json ) {
			return GetBrandingImage ( json, TVMEDIUMIMAGEURL ) ;
		}

		public static string GetBrandingImage ( JObject json, string size ) {
			JObject item = GetBrandingImages ( json ) ;
			if ( item == null )
				return null ;
			return item.GetString ( size ) ;
		}

		/// <summary>
		/// Walks SIZES from largest to smallest and returns the first thumbnail object present. For
		/// example, with only high and default present it returns high.
		/// </summary>
		public static JObject GetImage ( JObject json ) {
			JObject thumbnails = GetThumbnails ( json) ;
			if ( thumbnails != null ) {
				foreach ( string size in SIZES ) {
					JObject image = thumbnails.GetObject ( size ) ;
                    if (image != null)
                        return image;
				}
			}
			return null ;
		}

		/// <summary>
		/// When id is an object such as {kind, videoId: abc}, the first key ending in "Id" supplies
		/// the value, giving abc; kind does not match. When id is a plain value, it is returned as
		/// a string.
		/// </summary>
		public static string GetId ( JObject json ) {
			JObject item = GetItem ( json ) ;
			if ( item == null )
				return null ;
			JToken id = item.GetValue ( ID ) ;
			if ( id is JObject ) {
				JObject idobj = (JObject) id ;
				foreach ( KeyValuePair<string, JToken> entry in idobj ) {
					if ( entry.Key.EndsWith ( ID_SUFFIX ) ) {
						return idobj.GetString ( entry.Key ) ;
					}
				}
				return null ;
			}
			else
				return item.GetString ( ID ) ;
		}

		public static JObject GetResourceId ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetObject ( RESOURCEID ) ;
		}

		public static string GetPlaylistId ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetString ( PLAYLISTID ) ;
		}

		/// <summary>
		/// Reads channelId from the snippet itself, whereas GetChannelResourceId reads it from
		/// snippet.resourceId.
		/// </summary>
		public static string GetChannelVideoId ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetString ( CHANNELID ) ;
		}

		public static string GetChannelResourceId ( JObject json ) {
			JObject resourceId = GetResourceId ( json ) ;
			if ( resourceId == null )
				return null ;
			return resourceId.GetString ( CHANNELID ) ;
		}

		/// <summary>
		/// Prefers snippet.resourceId.videoId and falls back to the item id from GetId when that is
		/// blank.
		/// </summary>
		public static string GetVideoId ( JObject json ) {
			JObject resourceId = GetResourceId ( json ) ;
			string videoid = resourceId==null?null:resourceId.GetString ( VIDEOID ) ;
			if (! videoid.Blank() )
				return videoid ;
			return GetId ( json ) ;
		}

		public static string GetImageUrl ( JObject json, string size ) {
			JObject thumbnails = GetThumbnails ( json ) ;
			return thumbnails?.GetObject ( size ).GetString ( URL );
		}

		public static string GetImageUrl ( JObject json ) {
			// Falls back to the medium thumbnail when the maxres URL comes back null.
			return GetImageUrl ( json, MAXRES ) ?? GetIconUrl(json);
        }

        public static string GetIconUrl ( JObject json ) {
			return GetImageUrl ( json, MEDIUM ) ;
		}

		public static JObject GetThumbnails ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetObject ( THUMBNAILS ) ;
		}

		public static string GetChannelName ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetString ( CHANNELTITLE ) ;
		}

		public static string GetTitle ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetString ( TITLE ) ;
		}

		public static string GetDescription ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return null ;
			return snippet.GetString ( DESCRIPTION ) ;
		}

		/// <summary>
		/// Without a snippet this returns default(DateTime), which is DateTime.MinValue, instead of
		/// throwing.
		/// </summary>
		public static DateTime GetPublishDate ( JObject json ) {
			JObject snippet = GetSnippet ( json ) ;
			if ( snippet == null )
				return default ( DateTime ) ;
			return DateUtils.Parse8601 ( snippet.GetString ( PUBLISHEDAT ) ) ;
		}

		public static string GetVideoEmbed ( string id ) {
            // Id abc with Privacy off gives EMBED_URL + "abc?rel=0"; with Privacy on,
            // EMBED_PRIVATE is used as the base instead.
            return (Privacy ? EMBED_PRIVATE : EMBED_URL) + id + "?rel=0";
        }

		public static string GetVideoThumbnail ( string id ) {
			return IMAGE_URL + id + IMAGE_MQDEFAULT ;
		}

		/// <summary>
		/// Short links take the text after "youtu.be/" up to any '?', so a short link ending in
		/// abc?t=5 gives abc. Links containing "youtube.com" need a query with a v parameter. Every
		/// other case throws UriFormatException.
		/// </summary>
		public static string GetVideoId ( string url ) {
			if ( url.IndexOf ( SHORT ) >= 0 ) {
				string idpart = url.Substring ( url.IndexOf ( SHORT ) + SHORT.Length ) ;
				string[] parts = idpart.Split ( '?' ) ;
				return parts [ 0 ] ;
			}
			else if ( url.IndexOf ( DOMAIN ) >= 0 ) {
				// The Uri is used only to check that a query exists; the parameters themselves are
				// decoded from the full url string.
				Uri uri = new Uri ( url ) ;
				string query = uri.Query ;
				if ( ! query.Blank () ) {
					Dictionary<string, string> parms = NetUtils.DecodeParams ( url ) ;
					if ( parms.ContainsKey ( V ) )
						return parms [ V ] ;
					else
						throw new UriFormatException ( "No video id in Query" ) ;
				}
				else
					throw new UriFormatException ( "No query in URL" ) ;
			}
			else
				throw new UriFormatException ( "Invalid YouTube URL" ) ;
		}

		/// <summary>
		/// Replaces the leading UC with UU and keeps the rest, so UCxyz becomes UUxyz. Blank ids,
		/// or ids without the prefix, give null.
		/// </summary>
		public static string ChannelUploads ( string id ) {
			if ( id.Blank () || ! id.StartsWith ( CHANNEL_PREFIX ) )
				return null ;
			// Substring(2) assumes both prefixes are exactly two characters long.
			return UPLOADS_PREFIX + id.Substring ( 2 ) ;
		}

		public static string UploadsChannel ( string id ) {
			if ( id.Blank () || ! id.StartsWith ( UPLOADS_PREFIX ) )
				return null ;
			// Reverse of ChannelUploads: UUxyz becomes UCxyz.
			return CHANNEL_PREFIX + id.Substring ( 2 ) ;
		}

		public static string YOUTUBE = "youtube" ;
		public static string PLAYLIST = "playlist" ;
		public static string PLAYLISTS = "playlists" ;
		public static string SUBSCRIPTIONS = "subscriptions" ;
		public static string IMAGE = "image" ;
		public static string VIDEO = "video" ;
		public static string CHANNEL = "channel" ;
		public static string SEARCH = "Search" ;

		/// <summary>
		/// Upper bound enforced by the MaxResults setter, and the starting value of maxresults.
		/// </summary>
		public static long MAX_RESULTS = 50 ;
		public static SafeSearchEnum SearchLevel { get; set; }  = SafeSearchEnum.Moderate ;
		public static bool ChannelBanner { get; set; } = true ;
        public static bool Privacy { get; set; } = false ;

        public static string SHORT = "youtu.be/" ;

		public static string DOMAIN = "youtube.com" ;
		public static string YOUTUBE_URL = "https://www.youtube.com" ;
		public static string EMBED_URL = YOUTUBE_URL + "/embed/" ;
		/// <summary>
		/// Cookie-less embed host, used when Privacy is true.
		/// </summary>
		public static string EMBED_PRIVATE = "https://www.youtube-nocookie.com/embed/";
        public static string WATCH_URL = "/watch?v=" ;
		public static string PLAYLIST_URL = "/playlist?list=" ;
		public static string CHANNEL_URL = "/channel/" ;
		public static string IMAGE_URL = "https://i.ytimg.com/vi/" ;
		public static string IMAGE_DEFAULT =  "/default.jpg" ;
		public static string IMAGE_MQDEFAULT = "/mqdefault.jpg" ;
		public static string IMAGE_MAXRESDEFAULT = "/maxresdefault.jpg" ;

		public static string CHANNEL_PREFIX = "UC" ;
		public static string UPLOADS_PREFIX = "UU" ;
		/// <summary>
		/// GetId uses the first key of an id object that ends with this suffix.
		/// </summary>
		public static string ID_SUFFIX = "Id" ;
		public static string ITEMS = "items" ;
		public static string NEXTPAGETOKEN = "nextPageToken" ;

		public static string KIND = "kind" ;
		public static string ID = "id" ;
		public static string V = "v" ;
		public static string TITLE = "title" ;
		public static string DESCRIPTION = "description" ;
		public static string SNIPPET = "snippet" ;
		public static string BRANDINGSETTINGS = "brandingSettings" ;
		public static string CONTENTDETAILS = "contentDetails" ;
		public static string RELATEDPLAYLISTS = "relatedPlaylists" ;
		public static string UPLOADS = "uploads" ;
		public static string STATUS = "status" ;
		public static string PAGEINFO = "pageInfo" ;
		public static string TOTALRESULTS = "totalResults" ;
		public static string RESULTSPERPAGE = "resultsPerPage" ;
		public static string CHANNELTITLE = "channelTitle" ;
		public static string THUMBNAILS = "thumbnails" ;
		public static string DEFAULT = "default" ;
		public static string MAXRES = "maxres" ;
		public static string STANDARD = "standard" ;
		public static string MEDIUM = "medium" ;
		public static string HIGH = "high" ;
		/// <summary>
		/// Ordered from largest to smallest, which GetImage relies on to prefer the biggest
		/// available thumbnail.
		/// </summary>
		public static string [] SIZES = { MAXRES, STANDARD, HIGH, MEDIUM, DEFAULT } ;
		public static string URL = "url" ;
		public static string WIDTH = "width" ;
		public static string HEIGHT = "height" ;
		public static string LOCALIZED = "localized" ;
		public static string RESOURCEID = "resourceId" ;
		public static string VIDEOID = "videoId" ;
		public static string CHANNELID = "channelId" ;
		public static string PUBLISHEDAT = "publishedAt" ;
		public static string PLAYLISTID = "playlistId" ;

		public static string IMAGEURL = "bannerImageUrl" ;
		public static string MOBILEIMAGEURL = "bannerMobileImageUrl" ;
		public static string TABLETLOWIMAGEURL = "bannerTabletLowImageUrl" ;
		public static string TABLETIMAGEURL = "bannerTabletImageUrl" ;
		public static string TABLETHDSIMAGEURL = "bannerTabletHdImageUrl" ;
		public static string TABLETEXTRAIMAGEURL = "bannerTabletExtraHdImageUrl" ;
		public static string MOBILELOWIMAGEURL = "bannerMobileLowImageUrl" ;
		public static string MOBILEMEDIUMIMAGEURL = "bannerMobileMediumHdImageUrl" ;
		public static string MOBILEHDIMAGEURL = "bannerMobileHdImageUrl" ;
		public static string MOBILEEXTRAIMAGEURL = "bannerMobileExtraHdImageUrl" ;
		public static string TVIMAGEURL = "bannerTvImageUrl" ;
		public static string TVLOWIMAGEURL = "bannerTvLowImageUrl" ;
		public static string TVMEDIUMIMAGEURL = "bannerTvMediumImageUrl" ;
		public static string TVHIGHIMAGEURL = "bannerTvHighImageUrl" ;

        public static string KIND_SUBSCRIPTION = "youtube#subscription" ;
        public static string KIND_VIDEO = "youtube#video";
        public static string KIND_PLAYLIST = "youtube#playlist";
        public static string KIND_CHANNEL = "youtube#channel";

		/// <summary>
		/// Starts at 50 because MAX_RESULTS is declared earlier and static field initializers run
		/// in textual order. Writing this field directly skips the range check in the MaxResults
		/// setter.
		/// </summary>
		public static long maxresults = MAX_RESULTS ;
    }
}
