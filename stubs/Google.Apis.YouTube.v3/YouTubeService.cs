// Stands in for Google's YouTube Data API v3 client (package Google.Apis.YouTube.v3, not served here):
// YouTubeService on the Google.Apis core with only the resources, List ( part ) requests and parameters NordaLix calls.
// Responses are left as JSON (callers read them with ExecuteAsStreamAsync). The core sends the API key as "key".
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json.Linq;

namespace Google.Apis.YouTube.v3 {
	public class YouTubeService : BaseClientService {
		// base address when the Initializer sets no BaseUri, e.g. http://127.0.0.1:5080/youtube/v3/
		public static string BASE_URI_VARIABLE = "YOUTUBE_BASE_URI" ;
		public static string DEFAULT_BASE_URI = "https://www.googleapis.com/youtube/v3/" ;

		public YouTubeService ( Initializer initializer ) : base ( initializer ) {
			Channels = new ChannelsResource ( this ) ;
			PlaylistItems = new PlaylistItemsResource ( this ) ;
			Playlists = new PlaylistsResource ( this ) ;
			Search = new SearchResource ( this ) ;
			Subscriptions = new SubscriptionsResource ( this ) ;
		}

		public virtual ChannelsResource Channels { get ; }
		public virtual PlaylistItemsResource PlaylistItems { get ; }
		public virtual PlaylistsResource Playlists { get ; }
		public virtual SearchResource Search { get ; }
		public virtual SubscriptionsResource Subscriptions { get ; }

		public override string Name { get { return "youtube" ; } }
		public override string BasePath { get { return "youtube/v3/" ; } }
		public override IList<string> Features { get { return new string [ 0 ] ; } }

		public override string BaseUri {
			get {
				// The real service reads no environment variable; here a non-empty one is used
				// whenever BaseUriOverride is null.
				string variable = Environment.GetEnvironmentVariable ( BASE_URI_VARIABLE ) ;
				return BaseUriOverride ?? ( string.IsNullOrEmpty ( variable ) ? DEFAULT_BASE_URI : variable ) ;
			}
		}
	}

	// GET {BaseUri}{path}?part=...&maxResults=...&pageToken=... plus each request's own parameters
	public abstract class YouTubeListRequest : ClientServiceRequest<JObject> {
		private string path ;

		protected YouTubeListRequest ( IClientService service, string path, string part ) : base ( service ) {
			this.path = path ;
			Part = part ;
			InitParameters () ;
		}

		[RequestParameter ( "part", RequestParameterType.Query )]
		public virtual string Part { get ; private set ; }

		[RequestParameter ( "maxResults", RequestParameterType.Query )]
		public virtual long? MaxResults { get ; set ; }

		[RequestParameter ( "pageToken", RequestParameterType.Query )]
		public virtual string PageToken { get ; set ; }

		public override string MethodName { get { return "list" ; } }
		public override string HttpMethod { get { return "GET" ; } }
		public override string RestPath { get { return path ; } }

		protected override void InitParameters () {
			base.InitParameters () ;
			AddParameter ( "part" ) ;
			AddParameter ( "maxResults" ) ;
			AddParameter ( "pageToken" ) ;
		}

		protected void AddParameter ( string name ) {
			RequestParameters.Add ( name, new Parameter { Name = name, IsRequired = name == "part", ParameterType = "query" } ) ;
		}
	}

	public class ChannelsResource {
		private IClientService service ;
		public ChannelsResource ( IClientService service ) { this.service = service ; }
		public virtual ListRequest List ( string part ) { return new ListRequest ( service, part ) ; }

		public class ListRequest : YouTubeListRequest {
			public ListRequest ( IClientService service, string part ) : base ( service, "channels", part ) { }

			[RequestParameter ( "id", RequestParameterType.Query )]
			public virtual string Id { get ; set ; }

			protected override void InitParameters () { base.InitParameters () ; AddParameter ( "id" ) ; }
		}
	}

	public class PlaylistItemsResource {
		private IClientService service ;
		public PlaylistItemsResource ( IClientService service ) { this.service = service ; }
		public virtual ListRequest List ( string part ) { return new ListRequest ( service, part ) ; }

		public class ListRequest : YouTubeListRequest {
			public ListRequest ( IClientService service, string part ) : base ( service, "playlistItems", part ) { }

			[RequestParameter ( "playlistId", RequestParameterType.Query )]
			public virtual string PlaylistId { get ; set ; }

			protected override void InitParameters () { base.InitParameters () ; AddParameter ( "playlistId" ) ; }
		}
	}

	public class PlaylistsResource {
		private IClientService service ;
		public PlaylistsResource ( IClientService service ) { this.service = service ; }
		public virtual ListRequest List ( string part ) { return new ListRequest ( service, part ) ; }

		public class ListRequest : YouTubeListRequest {
			public ListRequest ( IClientService service, string part ) : base ( service, "playlists", part ) { }

			[RequestParameter ( "channelId", RequestParameterType.Query )]
			public virtual string ChannelId { get ; set ; }

			protected override void InitParameters () { base.InitParameters () ; AddParameter ( "channelId" ) ; }
		}
	}

	public class SubscriptionsResource {
		private IClientService service ;
		public SubscriptionsResource ( IClientService service ) { this.service = service ; }
		public virtual ListRequest List ( string part ) { return new ListRequest ( service, part ) ; }

		public class ListRequest : YouTubeListRequest {
			public ListRequest ( IClientService service, string part ) : base ( service, "subscriptions", part ) { }

			[RequestParameter ( "channelId", RequestParameterType.Query )]
			public virtual string ChannelId { get ; set ; }

			protected override void InitParameters () { base.InitParameters () ; AddParameter ( "channelId" ) ; }
		}
	}

	public class SearchResource {
		private IClientService service ;
		public SearchResource ( IClientService service ) { this.service = service ; }
		public virtual ListRequest List ( string part ) { return new ListRequest ( service, part ) ; }

		public class ListRequest : YouTubeListRequest {
			public ListRequest ( IClientService service, string part ) : base ( service, "search", part ) { }

			[RequestParameter ( "q", RequestParameterType.Query )]
			public virtual string Q { get ; set ; }

			[RequestParameter ( "safeSearch", RequestParameterType.Query )]
			public virtual SafeSearchEnum? SafeSearch { get ; set ; }

			public enum SafeSearchEnum {
				[StringValue ( "moderate" )] Moderate,
				[StringValue ( "none" )] None,
				[StringValue ( "strict" )] Strict
			}

			protected override void InitParameters () {
				base.InitParameters () ;
				AddParameter ( "q" ) ;
				AddParameter ( "safeSearch" ) ;
			}
		}
	}
}
