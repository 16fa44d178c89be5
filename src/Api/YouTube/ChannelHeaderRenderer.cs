using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// Shows a channel's banner (its Image, a youtube:// address) above its videos, when YouTube.ChannelBanner is set.
	/// </summary>
	public class ChannelHeaderRenderer : HeaderRenderer {
		public override long CanRender ( Item item, long index ) {
			return YouTube.ChannelBanner && item is YouTubeChannelVideos ? 3 : NONE ;
		}

		public override View GetHeaderView ( Item item, Parent parent, Page page, Design design ) {
			return new ImageComponent ( this, design ) {
				Url = item.Image,
				Width = 0,
				AspectRatio = 16f / 9,
				Corners = 0
			}.View ;
		}
	}
}
