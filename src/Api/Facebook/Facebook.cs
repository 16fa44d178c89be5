/*
 * Builds the Facebook video plugin address for a video page URL, passing that URL encoded as the
 * href parameter.
 */
using NordaLix.Utils;

namespace NordaLix.Api.Facebook
{
	public class Facebook
	{
		public Facebook()
		{
		}

		public static string GetVideoEmbedUrl(string url)
		{
			return "https://www.facebook.com/v2.10/plugins/video.php?allowfullscreen=true&mute=0&href=" 
				+ NetUtils.EncodeParam(url);
		}
	}
}
