/*
 * Persists typed values in the application's Properties dictionary. Simple values are stored as
 * they are. JArray, JObject, string lists and string dictionaries are serialized to JSON strings
 * on Set and parsed back on Get. Every write goes through Set(string, object), which adds or
 * replaces the entry and then starts a save. Each getter returns its default only when the key is
 * absent.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NordaLix.Utils
{
    public static class Settings
    {
        // Hash

        public static object Get (string key)
        {
            // The object cast selects the untyped overload instead of the string one.
            return Get (key, (object)null);
        }

        public static object Get (string key, object value)
        {
            // Only key presence is checked, so a stored null is returned rather than the default.
            if (Application.Current.Properties.Keys.Contains (key)) {
                return Application.Current.Properties [key];
            } else {
                return value;
            }
        }

        public static void Set (string key, object value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                Application.Current.Properties [key] = value;
            } else {
                Application.Current.Properties.Add (key, value);
            }
            // The save is started without waiting, so it may still be running when Set returns.
            Application.Current.SavePropertiesAsync ();
        }

        // String

        public static string Get (string key, string value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                // The cast throws InvalidCastException when the key holds a non-string value, for
                // example a bool stored under the same key.
                return (string)Application.Current.Properties [key];
            } else {
                return value;
            }
        }

        public static string GetString (string key)
        {
            return Get (key, (string)null);
        }

        public static void Set (string key, string value)
        {
            Settings.Set (key, (object)value);
        }

        // Boolean

        public static bool Get (string key, bool value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                return (bool)Application.Current.Properties [key];
            } else {
                return value;
            }
        }

        public static bool GetBoolean (string key)
        {
            return Get (key, false);
        }

        public static void Set (string key, bool value)
        {
            Settings.Set (key, (object)value);
        }

        // Long

        public static long Get (string key, long value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                // Unboxing needs the stored value to be exactly a long. The long overload of Set
                // guarantees that, but an int stored through the object overload would throw.
                return (long)Application.Current.Properties [key];
            } else {
                return value;
            }
        }

        public static long GetLong (string key)
        {
            return Get (key, 0L);
        }

        public static void Set (string key, long value)
        {
            Settings.Set (key, (object)value);
        }

        // Array

        public static void Set (string key, JArray hidden)
        {
            // Goes through the string overload, so the stored value is JSON text that the JArray
            // getter parses back.
            Settings.Set (key, JsonConvert.SerializeObject(hidden));
        }

        public static JArray GetArray (string key)
        {
            // The empty default is a new instance that is not stored, so changes to it are lost
            // unless passed back to Set.
            return Get (key, new JArray());
        }

        public static JArray Get (string key, JArray value)
        {
			if (Application.Current.Properties.Keys.Contains (key)) {
				// A null array saved earlier serializes to the JSON literal null, so this returns
				// null instead of the default.
				return (JArray)JsonConvert.DeserializeObject((string)Application.Current.Properties [key]);
            } else {
                return value;
            }
        }

        // Object

        public static void Set (string key, JObject hidden)
        {
            Settings.Set (key, JsonConvert.SerializeObject(hidden));
        }

        public static JObject GetObject (string key)
        {
            return Get (key, new JObject());
        }

        public static JObject Get (string key, JObject value)
        {
			if (Application.Current.Properties.Keys.Contains (key)) {
				return (JObject)JsonConvert.DeserializeObject((string)Application.Current.Properties [key]);
            } else {
                return value;
            }
        }

        // List

        public static void Set (string key, List<string> value)
        {
            Settings.Set (key, JsonConvert.SerializeObject(value));
        }

        public static List<string> GetList (string key)
        {
            return Get (key, new List<string>());
        }

        public static List<string> Get (string key, List<string> value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                // Deserializes with an explicit type, so the result is a List<string> rather than
                // a generic JSON token.
                return (List<string>)JsonConvert.DeserializeObject((string)Application.Current.Properties [key], typeof(List<string>));
            } else {
                return value;
            }
        }

        // Dict

        public static void Set (string key, Dictionary<string, string> value)
        {
            Settings.Set (key, JsonConvert.SerializeObject(value));
        }

        public static Dictionary<string, string> GetDict (string key)
        {
            return Get (key, new Dictionary<string, string>());
        }

        public static Dictionary<string, string> Get (string key, Dictionary<string, string> value)
        {
            if (Application.Current.Properties.Keys.Contains (key)) {
                return (Dictionary<string, string>)JsonConvert.DeserializeObject((string)Application.Current.Properties [key], typeof(Dictionary<string, string>));
            } else {
                return value;
            }
        }

    }
}
