// Stands in for: SoundCloud's user RSS feed, GET /users/soundcloud:users:{id}/sounds.rss (data/soundcloud.json).
using System.Xml.Linq;

namespace StubServer;

partial class Stub
{
    IResult SoundCloud(HttpRequest r, string user)
    {
        const string prefix = "soundcloud:users:";
        var u = user.StartsWith(prefix) ? Find(sc, "users", "id", user.Substring(prefix.Length)) : null;
        if (u == null) return Results.NotFound();
        XNamespace i = "http://www.itunes.com/dtds/podcast-1.0.dtd", a = "http://www.w3.org/2005/Atom";
        string name = (string)u["name"], link = "https://soundcloud.com/" + u["permalink"], image = Img(r, "sc-user-" + u["id"]);
        var tracks = All(u, "tracks").OrderByDescending(t => Date(t["date"])).ToList();
        // The enclosure length is the duration times 16000, the byte count of a 128 kbit/s stream
        // of that length, not the size of a real file. For example, 90 seconds gives 1440000.
        var channel = E("channel",
            E(a + "link", new XAttribute("href", $"{Base(r)}/users/{user}/sounds.rss"), new XAttribute("rel", "self"), new XAttribute("type", "application/rss+xml")),
            E("title", name), E("link", link),
            E("description", (string)u["description"]),
            E(i + "author", name), E(i + "image", new XAttribute("href", image)),
            E("image", E("url", image), E("title", name), E("link", link)),
            tracks.Select(t => E("item",
                E("guid", new XAttribute("isPermaLink", "false"), "tag:soundcloud,2010:tracks/" + t["id"]),
                E("title", (string)t["title"]),
                E("pubDate", Date(t["date"]).ToString("r")),
                E("link", link + "/" + t["permalink"]),
                E(i + "duration", TimeSpan.FromSeconds((int)t["seconds"]).ToString(@"hh\:mm\:ss")),
                E(i + "summary", (string)t["description"]),
                E("description", (string)t["description"]),
                E("enclosure", new XAttribute("type", "audio/mpeg"), new XAttribute("url", $"{Base(r)}/stream/{t["id"]}.mp3"), new XAttribute("length", (int)t["seconds"] * 16000)),
                E(i + "image", new XAttribute("href", Img(r, "sc-track-" + t["id"]))))));
        var rss = E("rss", new XAttribute("version", "2.0"),
            new XAttribute(XNamespace.Xmlns + "itunes", i), new XAttribute(XNamespace.Xmlns + "atom", a), channel);
        return Xml(rss, "application/rss+xml");
    }
}
