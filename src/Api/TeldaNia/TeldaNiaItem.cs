/*
 * A menu extra built from an id. With channel set to true it wraps the channel's video list,
 * otherwise a playlist, and it forwards everything to that wrapped item.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.Utils;
using NordaLix.UI;

namespace NordaLix.Api.TeldaNia
{
	public class TeldaNiaItem : WrapperItem
	{
		public bool Channel { get; set; } = true;

		public TeldaNiaItem(string id, string title, string icon, bool channel)
		{
			Channel = channel;
			if (channel)
			{
				ChildItem = new Api.YouTube.YouTubeChannelVideos(id)
				{
					Title = title,
					Icon = icon
				};
			}
			else
			{
				ChildItem = new Api.YouTube.YouTubePlaylist(id)
				{
					Title = title,
					Icon = icon
				};
			}
		}
	}
}
