/*
 * Represents one Android app, built either from a JSON object already in hand or from a bare id
 * that is filled in later. SetJson copies the JSON fields into the base Item properties and wraps
 * the publisher fields in an OwnerItem. LoadDataImplementation fetches the app by Id and passes
 * the response through the same SetJson.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaLix.Api.Android
{
	public class AndroidApp : Item
	{
		/// <summary>
		/// The id is only known after parsing, so Prefix and Suffix are set here and SetJson then
		/// supplies Id.
		/// </summary>
		public AndroidApp(JObject json) {
			Prefix = Android.ANDROID_PREFIX ;
			Suffix = Android.ANDROID_APP ;
			SetJson ( json ) ;
		}

		public AndroidApp(string id) : base ( id, Android.ANDROID_PREFIX, Android.ANDROID_APP ) {
		}

		public void SetJson ( JObject json ) {
			Raw = json ;
            Id = json.GetString(Android.ID);
            Title = json.GetString(Android.APP_NAME);
			Body = json.GetString(Android.DESCRIPTION);
			// Line breaks are stripped only from a non-blank description.
			if (!Body.Blank())
				Body = Body.RemoveBreaks();
            Owner = new OwnerItem(json.GetString(Android.PUBLISHER_ID))
            {
                Title = json.GetString(Android.PUBLISHER_NAME),
                Link = json.GetString(Android.PUBLISHER_LINK)
            };
            Icon = json.GetString(Android.ICON_URL);
            Link = json.GetString(Android.STORE_URL);
		}

		public override async Task<bool> LoadDataImplementation() {
			// When data is already loaded, no request is made and the method still reports true.
			if ( ! DataLoaded) {
				string url = Android.Url + "&app=" + Id ;
				HttpClient client = new HttpClient () ;
				string str = await client.GetStringAsync ( url ) ;
				JObject json = (JObject) JsonConvert.DeserializeObject ( str ) ;
				SetJson ( json ) ;
			}
			return true ;
		}
	}
}
