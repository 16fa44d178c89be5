/*
 * Configuration object for a YouTube-based app. The host sets its properties, then Init turns them
 * into a theme, initializes NordaLix and the YouTube API, and builds the menu tree that becomes
 * the start page. The menu holds the featured, latest, subscriptions and playlists entries, then
 * the Extras in order, an optional search entry and a closing "More..." entry.
 * FeaturedCellRenderer gives the first video of the featured list its own cell.
 */
using System.Collections.Generic;
using System.Reflection;
using NordaLix.Utils;
using NordaLix.Api;
using NordaLix.Api.YouTube;
using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Api.TeldaNia
{
	public class TeldaNia
	{
		/// <summary>
		/// This is never assigned here, so it holds default(Color); the color properties start at
		/// it, and Init applies only the ones changed from it.
		/// </summary>
		public static Color BLANK;

		public string Title { get; set; }
		public string Channel { get; set; }
		public string Banner { get; set; }
		public string Featured { get; set; }
		public string FeaturedName { get; set; } = "Featured";
		public string Latest { get; set; }
		public string LatestName { get; set; } = "Latest";
		public string Domain { get; set; }
		public string PlaylistsName { get; set; } = "Playlists";
		public string ChannelsName { get; set; } = "Channel";
		public bool Blog { get; set; }
		public string Analytics { get; set; }
		public string Font { get; set; }
		public Color BarColor { get; set; } = BLANK;
		public Color BackgroundColor { get; set; } = BLANK;
		public Color TitleColor { get; set; } = BLANK;
		public bool Dark { get; set; }
		public int Case { get; set; } = Design.DEFAULT;
		public string ApiKey { get; set; }
		public string YouTubeKey { get; set; }
		public List<TeldaNiaItem> Extras { get; set; } = new List<TeldaNiaItem>();
		public MasterItem Menu { get; set; }

		public bool Drawer = true;
		public bool Search = true;

		public TeldaNia()
		{
		}

		public Page Init(Assembly assembly)
		{
			Design d;
			// Dark picks the base theme; the line counts are fixed at 2, and the configured colors
			// and font then override the theme's defaults.
			if (Dark) d = new DarkTheme();
			else d = new LightTheme();
			d.TitleLines = 2;
			d.CellTitleLines = 2;
			if (BackgroundColor != BLANK) d.NavBackgroundColor = BackgroundColor;
			if (BarColor != BLANK) d.BarColor = BarColor;
			if (TitleColor != BLANK) d.BarTextColor = TitleColor;
			if (!StringUtils.Blank(Font))
			{
				d.BarFontFamily = Font;
				d.TitleFontFamily = Font;
				d.CellTitleFontFamily = Font;
			}
			d.TitleCase = Case;
			
			NordaLix.Init(assembly, d);
			
			YouTube.YouTube.Init(YouTubeKey);

			// The featured list is created before its renderer so the renderer can compare an
			// item's Parent to this exact instance.
			var featuredList = new YouTubePlaylist(Featured)
			{
				Title = FeaturedName,
				Icon = "icons8_star.png"
			};
			NordaLix.AddCellRenderer(new FeaturedCellRenderer(featuredList));
			var iconRenderer = NordaLix.GetCellRenderer(typeof(IconCellRenderer)) as IconCellRenderer;
			iconRenderer.ImageAspect = AspectView.ASPECT_16BY9;

			Menu = new MasterItem(Title);
			Menu.Title = Title;

			Menu.AddChild(featuredList);
			Menu.AddChild(new YouTubeRSSList("Latest", Latest)
			{
				Title = LatestName,
				Icon = "icons8_clock_8.png"
			});
			Menu.AddChild(new YouTubeSubscriptions(Channel)
			{
				Title = ChannelsName,
				Icon = "icons8_tv.png"
			});
			Menu.AddChild(new YouTubeChannelPlaylists(Channel)
			{
				Title = PlaylistsName,
				Icon = "icons8_bulleted_list.png"
			});
			
			foreach (var item in Extras)
			{
				Menu.AddChild(item);
			}
			
			if (Search)
			{
				Menu.AddChild(new YouTubeSearch
            {
               Title = "Search",
               Icon = "icons8_search.png"
            });
			}
			
			Menu.AddChild(new Api.iTunes.OblaVelPublisher
			{
				Title = "More...",
				Icon = "icons8_more.png"
			});

			// When Drawer is set, the root page is built with NordaLix.Drawer; otherwise
			// NordaLix.Start is used.
			if (Drawer) return NordaLix.Drawer(Menu).Page;
			return NordaLix.Start(Menu).Page;
		}

		public class FeaturedCellRenderer : ThumbnailCellRenderer
		{
			public Item Home { get; set; }

			public FeaturedCellRenderer(Item home)
			{
				Summary = Design.DESCRIPTION;
				Home = home;
			}
			
			public override long CanRender(Item item, long index)
			{
				// Returns 3 only for the cell at index 0 when it is a YouTubeVideo directly under
				// the featured list; every other item gets 0.
				if (index == 0 && item is YouTubeVideo && item.Parent != null && item.Parent == Home) return 3;
				return 0;
			}
		}
	}
}
