/*
 * Base for WordPress items, holding the owning site and the fixed WordPress prefix.
 */
namespace NordaLix.Api.Wordpress
{
	public class WordpressItem : Item
	{
		public Wordpress Site { get; set; }

		public WordpressItem(Wordpress site, string id, string suffix) : base(id, Wordpress.WORDPRESS, suffix) => Site = site;
    }
}
