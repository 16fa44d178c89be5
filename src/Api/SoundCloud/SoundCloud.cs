/*
 * Holds SoundCloud names and address parts and composes them. GetEmbedUrl appends an encoded URL
 * to the player address, GetEmbedId does the same for a track id's API address, and ChannelRSS
 * wraps a user id, so "42" becomes RSSPREFIX + "42" + RSSSUFFIX. The itunes and atom pairs give
 * the feed namespace prefixes and URIs.
 */
using NordaLix.Utils;

namespace NordaLix.Api.SoundCloud
{
	public static class SoundCloud
	{
		public static string SOUNDCLOUD = "soundcloud";
		public static string CHANNEL = "channel";
		public static string TRACK = "track";
		public static string PLAYLIST = "playlist";
		public static string EMBED = "https://w.soundcloud.com/player/?visual=true&show_teaser=false&hide_related=true&show_user=false&show_reposts=false&url=";

		public static string RSSPREFIX = "https://feeds.soundcloud.com/users/soundcloud:users:";
		public static string RSSSUFFIX = "/sounds.rss";

		public static string GetEmbedId(string id)
		{
			return GetEmbedUrl("https://api.soundcloud.com/tracks/" + id);
		}

		public static string GetEmbedUrl(string url)
		{
			return EMBED + NetUtils.EncodeParam(url);
		}

		public static string ChannelRSS(string id)
		{
			return RSSPREFIX + id + RSSSUFFIX;
		}

		public static string ITUNES = "itunes";
		public static string ITUNESURL = "http://www.itunes.com/dtds/podcast-1.0.dtd";

		public static string ATOM = "atom";
		public static string ATOMURL = "http://www.w3.org/2005/Atom";
	}
}
