/*
 * Represents a WordPress site reached through its REST API. The constructor derives the JSON base
 * address from the site address, and GetPosts hands the site to a WordpressPosts list. The static
 * Request fetches one API address and maps the HTTP result to a body, to null or to an exception.
 * The constants are JSON field and query names.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.Wordpress
{
	public class Wordpress : Item
	{
		public static string WORDPRESS = "wordpress";
		public static string POST = "post";
		public static string POSTS = "posts";
		public static string PERPAGE = "per_page";
		public static string PAGE = "page";
		public static string MESSAGE = "message";
		public static string CODE = "code";
		public static string SITE = "site";
		public static string ID = "id";
		public static string LINK = "link";
		public static string TITLE = "title";
		public static string TYPE = "type";
		public static string DATE = "date";
		public static string AUTHOR = "author";
		public static string CONTENT = "content";
		public static string EXCERPT = "excerpt";
		public static string META = "meta";
		public static string SEARCH = "search";
		public static string RENDERED = "rendered";
		public static string CATEGORIES = "categories";
		public static string IMAGES = "featured_image_urls";
		public static string THUMBNAIL = "thumbnail";
		public static string MEDIUM = "medium";
		public static string MEDIUM_LARGE = "medium_large";
		public static string LARGE = "large";
		public static string POSTTHUMBNAIL = "post-thumbnail";

		public static string WPJSON = "/wp-json/";
		public static string INVALIDPAGE = "rest_post_invalid_page_number";

		/// <summary>
		/// Image size names, ordered from largest to smallest.
		/// </summary>
		public static List<string> IMAGE_SIZES = new List<string>(new string[] { LARGE, MEDIUM_LARGE, MEDIUM, THUMBNAIL });

		public string Url { get; set; }
		public string Json { get; set; }
		public string Wpv2 { get { return Json + "wp/v2/"; } }

		public Wordpress(string url) : this(url, WPJSON)
		{
		}

		public int PerPage { get; set; } = 20;

		public Wordpress(string url, string path) : base(url, WORDPRESS, SITE)
		{
			Url = url;
			// Example: for a site address S with the default path, Json is S + "/wp-json/" and
			// Wpv2 is S + "/wp-json/wp/v2/". A trailing slash on S is kept, which gives a double
			// slash.
			Json = url + path;
		}

		public Item GetPosts()
		{
			return new WordpressPosts(this, POSTS);
		}

		public Item GetCategories()
		{
			return null;
		}

		public Item GetMenus()
		{
			return null;
		}

		public Item GetMainMenu()
		{
			return null;
		}

		public static async Task<string> Request(string url)
		{
			HttpResponseMessage response = await NetUtils.Connect(url);
			if (response.StatusCode == HttpStatusCode.OK)
			{
				return await response.Content.ReadAsStringAsync();
			}
			else if (response.StatusCode == HttpStatusCode.BadRequest)
			{
				var text = await response.Content.ReadAsStringAsync();
				// A 400 response with an empty body, or with a body that does not parse into a
				// JSON object, throws with the status code.
				if (StringUtils.Blank(text)) throw new Exception("Invalid Wordpress Response: " + response.StatusCode);

				var json = (JObject)JsonConvert.DeserializeObject(text);
				if (json == null) throw new Exception("Invalid Wordpress Response: " + response.StatusCode);

				// An invalid page number error is returned as null rather than thrown; any other
				// 400 error throws with the API's message.
				if (JsonUtils.GetString(json, CODE) == INVALIDPAGE) return null;

				throw new Exception("Invalid Wordpress Response: " + JsonUtils.GetString(json, MESSAGE));
			}
			throw new Exception("Invalid Wordpress Response: " + response.StatusCode);
		}
	}
}
