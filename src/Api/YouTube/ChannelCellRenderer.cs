using NordaLix.UI;
using NordaLix.UI.Theme;

namespace NordaLix.Api.YouTube {
	/// <summary>
	/// Draws a channel (YouTubeChannelVideos in a list): its round icon, title and description.
	/// </summary>
	public class ChannelCellRenderer : IconCellRenderer {
		public ChannelCellRenderer () {
			ImageAspect = 1 ;
			ImageWidth = 90 ;
			Summary = Design.DESCRIPTION ;
		}

		public override float Corners {
			get {
				return ImageWidth / 2 ;
			}
			set {
			}
		}

		public override long CanRender ( Item item, long index ) {
			return item is YouTubeChannelVideos ? 3 : NONE ;
		}
	}
}
