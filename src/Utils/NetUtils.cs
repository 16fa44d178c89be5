/*
 * Builds and parses URL query strings and performs GET requests that first check the device has
 * internet access. EncodeParams and AddParam percent-encode each key and value through
 * EncodeParam, and Join decides whether the next pair starts with '?' or '&'. DecodeParams
 * reverses that encoding for the query of an absolute URL. GetString and Connect both throw an
 * Exception whose message is NOCONNECTION when Xamarin.Essentials reports anything other than full
 * internet access, so callers can match on that text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NordaLix.Utils
{
    public static class NetUtils
    {
        public static string NOCONNECTION = "No Internet Connection";

        public static string EncodeParams(Dictionary<string, string> fields)
        {
            String paramString = "";
            foreach (KeyValuePair<string, string> entry in fields)
            {
                // The first pair gets '?' and later ones '&', so {a:"1", b:"x y"} gives
                // "?a=1&b=x%20y". An empty dictionary gives "", and a null value throws from
                // Uri.EscapeDataString.
                paramString += ((paramString == "" ? '?' : '&')) + EncodeParam(entry.Key, entry.Value);
            }
            return paramString;
        }

        public static string EncodeParams(Dictionary<string, object> fields)
        {
            String paramString = "";
            foreach (KeyValuePair<string, object> entry in fields)
            {
                // Null values become empty text, giving "key=". Other values go through ToString,
                // so true becomes "True".
                paramString += ((paramString == "" ? '?' : '&')) + EncodeParam(entry.Key, entry.Value != null ? entry.Value.ToString() : "");
            }
            return paramString;
        }

        public static string EncodeParam(string key, string value)
        {
            return EncodeParam(key) + "=" + EncodeParam(value);
        }

        public static string EncodeParam(string value)
        {
            return Uri.EscapeDataString(value);
        }

        public static string DecodeParam(string value)
        {
            return Uri.UnescapeDataString(value);
        }

        public async static Task<string> GetString(string url)
        {
            // Only NetworkAccess.Internet counts; local-only or constrained access also ends in
            // the NOCONNECTION exception.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await new HttpClient().GetStringAsync(url);
            }
            else
            {
                throw new Exception(NOCONNECTION);
            }
        }

        public async static Task<HttpResponseMessage> Connect(string url)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await new HttpClient().GetAsync(url);
            }
            else
            {
                throw new Exception(NOCONNECTION);
            }
        }

        public static Dictionary<string, string> DecodeParams(string url)
        {
            // A relative URL makes the Uri constructor throw UriFormatException before the query
            // is read.
            Uri uri = new Uri(url);
            string paramString = uri.Query;
            if (!StringUtils.Blank(paramString))
            {
                //skip the ? in the beginning
                paramString = paramString.Substring(1);
                //split all the params
                string[] values = paramString.Split('&');
                //make a dict of them
                Dictionary<string, string> output = new Dictionary<string, string>();
                foreach (var value in values)
                {
                    // A pair with no '=' maps to null, and a repeated key makes Dictionary.Add
                    // throw ArgumentException.
                    string[] parts = value.Split('=');
                    //just key or key=value
                    output.Add(DecodeParam(parts[0]), parts.Length > 1 ? DecodeParam(parts[1]) : null);
                }
                return output;
            }
            else
            {
                throw new UriFormatException("No query in URL");
            }
        }

        public static char Join(string url)
        {
            // Any '?' after the first character means a query already exists: "page?a=1" gives '&'
            // and "page" gives '?'.
            if (url.IndexOf('?') > 0)
            {
                return '&';
            }
            else
            {
                return '?';
            }
        }

        public static string AddParam(string url, string key, string value)
        {
            return url + Join(url) + EncodeParam(key, value);
        }
    }
}
