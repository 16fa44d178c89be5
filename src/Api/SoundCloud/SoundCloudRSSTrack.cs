/*
 * Builds one playable track from a feed item node. The title, link, itunes summary and image are
 * copied out, the image also serves as the icon, and the link is embedded through the SoundCloud
 * player.
 */
using System.Xml;

namespace NordaLix.Api.SoundCloud
{
	public class SoundCloudRSSTrack : StaticItem
	{
		public SoundCloudRSSTrack(XmlNode xml, XmlNamespaceManager manager)
		{
			SetXML(xml, manager);
		}

		public void SetXML(XmlNode xml, XmlNamespaceManager manager)
		{
			Raw = xml;
			Title = xml.SelectSingleNode("title").InnerText;
			Link = xml.SelectSingleNode("link").InnerText;
			Body = xml.SelectSingleNode("itunes:summary", manager).InnerText;
			Image = xml.SelectSingleNode("itunes:image", manager).Attributes.GetNamedItem("href").Value;
			Icon = Image;
		}

		public override string EmbedUrl
		{
			get
			{
				return SoundCloud.GetEmbedUrl(Link);
			}
		}
	}
}
