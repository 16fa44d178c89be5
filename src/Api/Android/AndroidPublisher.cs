/*
 * Represents an Android publisher whose children are its apps; the id also serves as the initial
 * Title. Loading requests the publisher listing, narrowed by a parent app when one is given.
 * SetJson then turns each element of the response's results array into an AndroidApp child.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaLix.Api.Android
{
	public class AndroidPublisher : Item
	{
		public string ParentApp { get; set ; }

		public AndroidPublisher(string id) : this ( id, null ) {}

		public AndroidPublisher(string id, string parentapp) : base ( id, Android.ANDROID_PREFIX, Android.ANDROID_PUBLISHER ) {
			ParentApp = parentapp ;
			Title = id ;
		}

		public void SetJson ( JArray json ) {
			Raw = json ;
			foreach ( JToken res in json ) {
				AddChild ( new AndroidApp ( (JObject) res ) ) ;
			}
		}

		public override async Task<bool> LoadDataImplementation() {
			if ( ! DataLoaded) {
				// The publisher id goes through EscapeDataString, and the parent parameter is
				// added only when ParentApp is not blank.
				string url = Android.Url + "&publisher=" + System.Uri.EscapeDataString ( Id ) + ( ParentApp.Blank()?"":"&parent=" + ParentApp ) ;
				HttpClient client = new HttpClient () ;
				string str = await client.GetStringAsync ( url ) ;
				JObject json = (JObject) JsonConvert.DeserializeObject ( str ) ;
				SetJson ( json.GetArray ( "results" ) ) ;
			}
			return true ;
		}
	}
}
