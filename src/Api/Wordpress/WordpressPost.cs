using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using NordaLix.Utils;

/*
 * API Documentation
 * 
 * https://developer.wordpress.org/rest-api/
 * https://developer.wordpress.org/rest-api/reference/posts/#arguments
 */

namespace NordaLix.Api.Wordpress
{
	/// <summary>
	/// One Wordpress Post.
	/// </summary>
	public class WordpressPost : WordpressItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:NordaLix.Api.Wordpress.WordpressPost"/> class.
		/// </summary>
		/// <param name="site">Site.</param>
		/// <param name="postid">Identifier.</param>
		public WordpressPost(Wordpress site, string postid) : base ( site, postid, Wordpress.POST ){
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:NordaLix.Api.Wordpress.WordpressPost"/> class.
		/// </summary>
		/// <param name="site">Site.</param>
		/// <param name="post">Post.</param>
		public WordpressPost(Wordpress site, JObject post) : base ( site, null, Wordpress.POST ) {
			SetJson ( post );
		}

		/// <summary>
		/// Sets the json.
		/// </summary>
		/// <param name="post">Post.</param>
		public void SetJson ( JObject post ) {
			Raw = post;
            Id = post.GetLong ( Wordpress.ID ).ToString () ;
			Owner = new OwnerItem ( post.GetLong ( Wordpress.AUTHOR ).ToString () ) ;
			Icon = GetImage ( Wordpress.MEDIUM_LARGE );
			Image = GetImage ( Wordpress.LARGE );

			Title = GetRendered ( post, Wordpress.TITLE );
			Excerpt = GetRendered ( post, Wordpress.EXCERPT );
			Body = GetRendered ( post, Wordpress.CONTENT );

            Link = post.GetString(Wordpress.LINK);
        }

		public string GetImage ( string size ) {
			JObject json = GetJSON () ;
			JObject images = json.GetObject ( Wordpress.IMAGES ) ;
			if ( images != null && Wordpress.IMAGE_SIZES.IndexOf ( size ) >= 0 ) {
				for (int i = Wordpress.IMAGE_SIZES.IndexOf(size); i < Wordpress.IMAGE_SIZES.Count; i++)
				{
					string s = Wordpress.IMAGE_SIZES [ i ];
					string url = images.GetString ( s );
					if (!url.Blank() )
						return url ;
				}
				return "" ;
			}
			return "" ;
		}


		/// <summary>
		/// Gets the rendered.
		/// </summary>
		/// <returns>The rendered.</returns>
		/// <param name="post">Post.</param>
		/// <param name="prop">Property</param>
		public string GetRendered ( JObject post, string prop ) {
			return post.GetObject ( prop ).GetString ( Wordpress.RENDERED ).DecodeHtml () ;
		}

		/// <summary>
		/// Gets the categories.
		/// </summary>
		/// <returns>The categories.</returns>
		public List<long> GetCategories () {
			List<long> list = new List<long> () ;
			JObject json = GetJSON () ;
			if (json != null) {
				JArray cats = json.GetArray ( Wordpress.CATEGORIES ) ;
				if ( cats != null ) {
					foreach (JValue c in cats)
						list.Add ( (long) c.Value ) ;
				}
			}
			return list ;
		}

		/// <summary>
		/// Determines whether this instance is in the specified category.
		/// </summary>
		/// <returns><c>true</c> if this instance is in the specified category; otherwise, <c>false</c>.</returns>
		/// <param name="cat">Category.</param>
		public bool IsCategory ( long cat ) {
			return GetCategories ().Contains ( cat ) ;
		}

		/// <summary>
		/// Gets the type of the post.
		/// </summary>
		/// <value>The type of the post.</value>
		public string PostType {
			get {
				JObject post = GetJSON () ;
				if ( post==null )
					return "" ;
				return post.GetString ( Wordpress.TYPE ) ;
			}
		}

		/// <summary>
		/// content.rendered
		/// </summary>
		/// <value>The html.</value>
		public override string Html {
			get {
				return ( (JObject) Raw ).GetObject ( Wordpress.CONTENT ).GetString ( Wordpress.RENDERED ) ;
			}
		}

		public JObject GetJSON () {
			return (JObject) Raw ;
		}

		public override HashMap<string, object> Meta {
			get {
				if (meta==null) {
					JObject post = GetJSON () ;
					if (post!=null)
						meta = post.GetObject ( Wordpress.META ).ToDictionary () ;
					else
						meta = new HashMap<string, object>() ;
				}
				return meta ;
			}
            set => meta = value;
        }


		public override void Clear () {
		}
	}
}
