/*
 * Represents a SoundCloud user's track feed. The RSS is read either from a given location or, in
 * LoadDataImplementation, fetched by user id. SetXML then fills the channel's fields and turns
 * each item element into a SoundCloudRSSTrack child.
 */
using System;
using System.Xml;

namespace NordaLix.Api.SoundCloud
{
	public class SoundCloudRSSChannel : Item
	{
		public SoundCloudRSSChannel(string id, string rss):this(id)
		{
			XmlDocument xml = new XmlDocument();
			// With XmlResolver set to null, external resources that the document references are
			// not resolved while it loads.
			xml.XmlResolver = null;
			xml.Load(rss);
			SetXML(xml);
		}

		public SoundCloudRSSChannel(string id):base(id, SoundCloud.SOUNDCLOUD, SoundCloud.CHANNEL)
		{
			IsSingle = false;
		}

		public void SetXML(XmlDocument xml)
		{
			Raw = xml;
			XmlNamespaceManager manager = new XmlNamespaceManager(xml.NameTable);
			// The prefixes come from the feed's root element so that the itunes: queries in
			// SoundCloudRSSTrack resolve against the namespace the feed declares.
			manager.AddNamespace(SoundCloud.ATOM, xml.DocumentElement.GetNamespaceOfPrefix(SoundCloud.ATOM));
			manager.AddNamespace(SoundCloud.ITUNES, xml.DocumentElement.GetNamespaceOfPrefix(SoundCloud.ITUNES));

			XmlNode channel = xml.SelectSingleNode("rss/channel");
			Title = channel.SelectSingleNode("title").InnerText;
			Image = channel.SelectSingleNode("image/url").InnerText;
			Body = channel.SelectSingleNode("description").InnerText;
			Link = channel.SelectSingleNode("link").InnerText;

			XmlNodeList items = channel.SelectNodes("item");
			// Clearing the old children first makes a reload replace the track list instead of
			// appending to it.
			Children = null;
			foreach (XmlNode item in items)
			{
				AddChild(new SoundCloudRSSTrack(item, manager));
			}
		}

		public override async System.Threading.Tasks.Task<bool> LoadDataImplementation()
		{
			var url = SoundCloud.ChannelRSS(Id);
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			System.Net.WebRequest request = System.Net.WebRequest.Create(url);
			var response = await request.GetResponseAsync();
			System.IO.Stream stream = response.GetResponseStream();
			xml.Load(stream);
			SetXML(xml);
			return true;
		}
	}
}
