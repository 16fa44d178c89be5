/*
 * Shared constants for the Android integration: the item prefix and suffixes, the JSON field names
 * that AndroidApp and AndroidPublisher read, and the endpoint address. The Url getter adds an API
 * key parameter only when ApiKey is not blank.
 */
using NordaLix.Api.iTunes;
using NordaLix.Utils;

namespace NordaLix.Api.Android {
	public static class Android {
		public static string ANDROID_PREFIX = "android" ;
		public static string ANDROID_APP = iTunes.iTunes.MEDIA_SOFTWARE ;
		public static string ANDROID_PUBLISHER = "publisher" ;


		public static string ID = "id" ;
		public static string ICON_URL = "icon_url" ;
		public static string PUBLISHER_ID = "publisher_id" ;
		public static string PUBLISHER_NAME = "publisher_name" ;
		public static string PUBLISHER_LINK = "publisher_url" ;
		public static string DESCRIPTION = "description" ;
		public static string STATUS_UNIX_TIMESTAMP = "status_unix_timestamp" ;
		public static string RELEASE_DATE = "release_date" ;
		public static string APP_NAME = "app_name" ;
		public static string STORE_URL = "store_url" ;

		public static string url = "https://api.nordalix.example/api/?_method=getAndroidApps" ;
		public static string Url {
			get {
				// The base address already carries a query, so every later parameter, including
				// the key and the app or publisher filters, is joined with '&'.
				return url + ( ApiKey.Blank() ? "" : "&_apikey=" + ApiKey ) ;
			}
			set => url = value;
        }

        public static string ApiKey { get; set ; }
    }
}
