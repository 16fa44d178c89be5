using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

#if USE_ANDROID
using Android.OS;
using Android.Net;
#endif


namespace NordaLix.Utils
{
    public static class JsonUtils
    {
        public static bool Equal(JToken token, Object value) {
            if (!(token is JValue) || ((JValue)token).Value == null) {
                return false;
            }
            if ((token.GetType () == typeof (JValue)
                 && ((JValue)token).Value.GetType () == typeof (string)
                 && ((JValue)token).Value.Equals (value))
                || (((JValue)token).Value.GetType () != typeof (string)
                    && MathUtils.Equal (((JValue)token).Value, value)
                   )) {
                return true;
            } else {
                return false;
            }
        }

        public static bool Contains(JArray array, Object value) {
            foreach (JToken token in array) { 
                if (Equal (token, value)) {
                    return true;
                }
            }
            return false;
        }

        public static JObject Find(JArray array, string key, Object value) {
            foreach (JToken token in array) {
                if (token.GetType () == typeof (JObject)) {
                    JObject json = (JObject)token;
                    JToken match = json.GetValue (key);
                    if (match != null && Equal (match, value)) {
                        return json;
                    }
                }
            }
            return null;
        }
            
        public static int Remove(JArray array, Object value) {
            List<JToken> remove = new List<JToken> ();
            foreach (JToken token in array) { 
                if (Equal (token, value)) {
                    remove.Add (token);
                }
            }
            if (remove.Count > 0) {
                foreach (JToken token in remove) {
                    array.Remove (token);
                }
                return remove.Count;
            } else {
                return 0;
            }
        }

        public static string GetString(JToken json, string key) {
            return GetString ((JObject)json, key);
        }

        public static string GetString(this JObject json, string key) {
            if(json != null && json.GetValue (key) is JValue) {
                return ((JValue)json.GetValue (key)).Value?.ToString ();
            } else {
                return null;
            }
        }
            
        public static long GetLong(JToken json, string key) {
            return GetLong ((JObject)json, key);
        }

        public static long GetLong(this JObject json, string key) {
            return Convert.ToInt64 (GetValue (json, key));
        }

        public static double GetDouble(JToken json, string key) {
            return GetDouble ((JObject)json, key);
        }

        public static double GetDouble(JObject json, string key) {
            return Convert.ToDouble (GetValue (json, key));
        }

        public static bool GetBool(JToken json, string key) {
            return GetBool ((JObject)json, key);
        }

        public static bool GetBool(JObject json, string key) {
            return Convert.ToBoolean (GetValue (json, key));
        }

        public static object GetValue(JToken json, string key) {
            return GetValue ((JObject)json, key);
        }

        public static object GetValue(JObject json, string key) {
            if(json != null && json.GetValue (key) is JValue) {
                return ((JValue)json.GetValue (key)).Value;
            } else {
                return null;
            }
        }

        public static JArray GetArray(JToken json, string key) {
            return GetArray ((JObject)json, key);
        }

        public static JArray GetArray(this JObject json, string key) {
            return (JArray)json.GetValue (key);
        }

        public static JObject GetObject(JToken json, string key) {
            return GetObject ((JObject)json, key);
        }

        public static JObject GetObject(this JObject json, string key) {
            return (JObject)json.GetValue (key);
        }

        public static object ToObject(JToken json) {
            if (json is JObject) {
                return ToDictionary ((JObject)json);
            } else if (json is JArray) {
                return ToList ((JArray)json);
            } else if (json is JValue) {
                return ((JValue)json).Value;
            } else {
                return null;
            }
        }

        public static HashMap<string,object> ToDictionary(this JObject json) {
            HashMap<string,object> dict = new HashMap<string, object> ();
            foreach (JProperty pair in (IEnumerable<JToken>)json) {
                dict.Add (pair.Name, ToObject (pair.Value));
            }
            return dict;
        }

        public static List<object> ToList(JArray json) {
            List<object> list = new List<object> ();
            foreach (JToken token in json) {
                list.Add (ToObject (token));
            }
            return list;
        }
    }
}
