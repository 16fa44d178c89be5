/*
 * Wraps JSON results fetched from an iTunes URL as an Item tree. Fields set through SetField are
 * encoded into the URL that LoadDataImplementation fetches. The parsed object goes to SetJson,
 * which can take this item's own details from the first result and turns the other results into
 * children. Each child is built from Wrap, so it reads its single result the same way.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;

using NordaLix;
using NordaLix.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.iTunes
{
    public class iTunesItem : Item
    {
        public static string ITUNES_PREFIX = "itunes";

        public string Path { get; set; }
        public bool FirstIsItem { get; set; }

        /// <summary>
        /// Query parameters encoded by GetUrl; a key is present only while it holds a non-null
        /// value.
        /// </summary>
        protected Dictionary<string, string> fields = new Dictionary<string, string> ();

        /// <summary>
        /// FirstIsItem must be set before SetJson, which reads it to decide whether the first
        /// result describes this item or becomes a child.
        /// </summary>
        public iTunesItem (JObject json) : base(null, ITUNES_PREFIX, null)
        {
            FirstIsItem = true;
            SetJson (json);
        }

        public iTunesItem (string suffix) : base(null, ITUNES_PREFIX, suffix)
        {
        }

        public iTunesItem (string id, string suffix) : base(id, ITUNES_PREFIX, suffix)
        {
            this.Path = suffix;
        }

        /// <summary>
        /// A null value removes the key, so a caller clears a parameter by passing null.
        /// </summary>
        public void SetField(string key, string value) {
            if(value != null) {
                fields [key] = value;
            } else {
                if (fields.ContainsKey (key)) {
                    fields.Remove (key);
                }
            }
        }

        public void SetLimit(long value) {
            SetField (iTunes.FIELD_LIMIT, value + "");
        }

        public void SetSortRecent(bool value) {
            // Passing false clears the sort parameter rather than sending another value.
            SetField (iTunes.FIELD_SORT, value ? iTunes.VALUE_RECENT : null);
        }

        public string GetUrl() {
            // Path is set only by the id-and-suffix constructor; otherwise nothing stands between
            // the slash and the encoded parameters.
            return iTunes.ITUNES_URL + "/" + Path + NetUtils.EncodeParams (fields);
        }

        public override async Task<List<Item>> GetNextChildrenImplementation ()
        {
            return null;
        }

        protected async Task<JObject> LoadiTunesData(string url) {
            string jsonString = await NetUtils.GetString (url);
            // The response must be a JSON object at the top level, because the cast to JObject
            // fails for an array.
            return (JObject)JsonConvert.DeserializeObject (jsonString);
        }

        public override async Task<bool> LoadDataImplementation () {
            SetJson (await LoadiTunesData (GetUrl ()));
            return true;
        }

        /// <summary>
        /// Builds a result object with a count of 1 and a single entry, so a child iTunesItem reads
        /// that entry as its own first result.
        /// </summary>
        public JObject Wrap(JObject json) {
            JObject wrap = new JObject();
            wrap.Add(iTunes.JSON_RESULTCOUNT, 1);
            JArray array = new JArray();
            array.Add(json);
            wrap.Add(iTunes.JSON_RESULTS, array);
            return wrap;
        }

        public string GetKind() {
            // Without FirstIsItem this item has no entry of its own, so the kind is empty instead
            // of being read from a result.
            if (!FirstIsItem) {
                return "";
            }
            return JsonUtils.GetString (GetFirst (), iTunes.JSON_KIND);
        }

        public void SetJson(JObject json) {
            this.Raw = json;
            if(FirstIsItem) {
                JObject first = GetFirst();
                if (first != null) {
                    string wrapper = JsonUtils.GetString (first, iTunes.JSON_WRAPPERTYPE);
                    // Artist results fill only id, link, title and suffix; every other wrapper
                    // type fills the track fields, owner, artwork and description.
                    if (iTunes.VALUE_ARTIST == wrapper) {
                        this.Id = JsonUtils.GetString(first, iTunes.JSON_ARTISTID);
                        this.Link = iTunes.AffiliateLink(JsonUtils.GetString(first, iTunes.JSON_ARTISTLINKURL));
                        this.Title = JsonUtils.GetString(first, iTunes.JSON_ARTISTNAME);
                        this.Suffix = wrapper;
                    } else {
                        this.Id = JsonUtils.GetString(first, iTunes.JSON_TRACKID);
                        this.Link = iTunes.AffiliateLink(JsonUtils.GetString(first, iTunes.JSON_TRACKVIEWURL));
                        this.Title = JsonUtils.GetString(first, iTunes.JSON_TRACKNAME);
                        this.Body = JsonUtils.GetString(first, iTunes.JSON_DESCRIPTION);
                        this.Owner = new OwnerItem(JsonUtils.GetString(first, iTunes.JSON_ARTISTID)) { Title = JsonUtils.GetString(first, iTunes.JSON_ARTISTNAME) };
                        this.Icon = JsonUtils.GetString(first, iTunes.JSON_ARTWORKURL512);
                        this.Image = JsonUtils.GetString(first, iTunes.JSON_ARTWORKURL512);
                        // Suffix falls back to the kind when the wrapper type is null or empty,
                        // and to the collection type for collection wrappers.
                        if (StringUtils.Blank (wrapper)) {
                            this.Suffix = JsonUtils.GetString (first, iTunes.JSON_KIND);
                        } else if (iTunes.VALUE_COLLECTION == wrapper) {
                            this.Suffix = JsonUtils.GetString (first, iTunes.JSON_COLLECTIONTYPE);
                        } else {
                            this.Suffix = wrapper;
                        }
                    }
                }
            }
            JArray array = GetArray ();
            // Skips only the first result when FirstIsItem is set. With three results, result 0
            // fills this item and results 1 and 2 become children. With FirstIsItem false, all
            // three become children.
            bool haveFirst = true;
            foreach (JToken res in array) {
                if (!FirstIsItem || !haveFirst) {
                    AddChild (new iTunesItem (Wrap ((JObject)res)));
                }
                haveFirst = false;
            }
        }

        public JObject GetJson() {
            return (JObject)this.Raw;
        }

        public JArray GetArray() {
            JObject json = GetJson ();
            if (json != null) {
                return (JArray)json.GetValue (iTunes.JSON_RESULTS);
            } else {
                return null;
            }
        }

        public JObject GetFirst() {
            JArray array = GetArray ();
            if (array != null && array.Count > 0) {
                return (JObject)array [0];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Meta keys are read from the first result only; JsonUtils.GetValue yields null for
        /// missing keys and for nested objects or arrays.
        /// </summary>
        public override object GetMeta(string key) {
            if (Raw != null) {
                JObject json = GetFirst ();
                return JsonUtils.GetValue (json, key);
            } else {
                return null;
            }
        }
    }
}
