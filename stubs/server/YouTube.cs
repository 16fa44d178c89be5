// Stands in for: the YouTube Data API v3 (/youtube/v3/...) and the public channel feed (/feeds/videos.xml), from data/youtube.json.
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace StubServer;

partial class Stub
{
    static readonly (string, int, int)[] VideoSizes = { ("default", 120, 90), ("medium", 320, 180), ("high", 480, 360), ("standard", 640, 480), ("maxres", 1280, 720) };
    static readonly (string, int, int)[] ChannelSizes = { ("default", 88, 88), ("medium", 240, 240), ("high", 800, 800) };

    IResult YouTube(HttpRequest r, string resource)
    {
        if (string.IsNullOrEmpty(Q(r, "key"))) return YtError(403, "The request is missing a valid API key.", "forbidden");
        var part = List(Q(r, "part"));
        if (part.Length == 0) return YtError(400, "Required parameter: part", "required");
        int max = 5, offset = 0;
        var v = Q(r, "maxResults");
        if (v != null && (!int.TryParse(v, out max) || max < 0 || max > 50)) return YtError(400, "Invalid maxResults: must be 0 to 50.", "invalidParameter");
        if (!string.IsNullOrEmpty(v = Q(r, "pageToken")) && (offset = Offset(v)) < 0) return YtError(400, "Invalid page token.", "invalidPageToken");
        string id = Q(r, "id"), channelId = Q(r, "channelId"), pid = Q(r, "playlistId"), q = Q(r, "q");
        string type = (Q(r, "type") ?? "video,channel,playlist").ToLowerInvariant(), safe = (Q(r, "safeSearch") ?? "moderate").ToLowerInvariant();
        bool Ids(JsonNode x) => List(id).Contains((string)x["id"]);
        List<JsonObject> items;
        switch (resource)
        {
            case "playlistItems" when pid != null:
                var (owner, videos) = PlaylistVideos(pid);
                if (videos == null) return YtError(404, "The playlist identified with the request's playlistId parameter cannot be found.", "playlistNotFound");
                items = videos.Select((x, i) => PlaylistItem(r, pid, owner, x, i)).ToList();
                break;
            case "channels" when id != null:
                items = All(yt, "channels").Where(Ids).Select(c => ChannelItem(r, c)).ToList();
                break;
            case "playlists" when id != null || channelId != null:
                items = All(yt, "playlists").Where(p => id == null ? (string)p["channelId"] == channelId : Ids(p))
                    .Select(p => Item("playlist", p, Snippet(r, p), new JsonObject { ["itemCount"] = p["videos"].AsArray().Count })).ToList();
                break;
            case "subscriptions" when channelId != null:
                items = All(yt, "subscriptions").Where(s => (string)s["channelId"] == channelId).Select(s => Subscription(r, s)).ToList();
                break;
            case "videos" when id != null:
                // Video contentDetails here carries only duration. YouTube's carries more, such as
                // dimension, definition and caption.
                items = All(yt, "videos").Where(Ids).Select(x => Item("video", x, Snippet(r, x), new JsonObject { ["duration"] = (string)x["duration"] })).ToList();
                break;
            // YouTube search orders by relevance unless the order parameter says otherwise. This
            // stub ignores order and sorts every match newest first. It also hides items flagged
            // adult for every safeSearch value except none.
            case "search":
                items = new[] { "video", "channel", "playlist" }.Where(t => List(type).Contains(t))
                    .SelectMany(t => All(yt, t + "s").Select(x => (t, x, snippet: Snippet(r, x))))
                    .Where(f => (channelId == null || (string)f.snippet["channelId"] == channelId) && (safe == "none" || (bool?)f.x["adult"] != true)
                        && Has(q, (string)f.x["title"], (string)f.x["description"]))
                    .OrderByDescending(f => Date(f.x["publishedAt"]))
                    .Select(f => new JsonObject
                    {
                        ["kind"] = "youtube#searchResult",
                        ["id"] = new JsonObject { ["kind"] = "youtube#" + f.t, [f.t + "Id"] = (string)f.x["id"] },
                        ["snippet"] = f.snippet,
                    }).ToList();
                break;
            case "playlistItems" or "channels" or "playlists" or "subscriptions" or "videos":
                return YtError(400, "No filter selected.", "missingRequiredParameter");
            default:
                return YtError(404, "Not Found", "notFound");
        }
        if (offset > items.Count) return YtError(400, "Invalid page token.", "invalidPageToken");
        var res = new JsonObject { ["kind"] = $"youtube#{resource.TrimEnd('s')}ListResponse" };
        if (max > 0 && offset + max < items.Count) res["nextPageToken"] = Token(offset + max);
        res["pageInfo"] = new JsonObject { ["totalResults"] = items.Count, ["resultsPerPage"] = max };
        var page = items.Skip(offset).Take(max).ToArray();
        foreach (var item in page)
            foreach (var p in new[] { "snippet", "contentDetails", "brandingSettings" })
                if (!part.Contains(p)) item.Remove(p);
        res["items"] = new JsonArray(page);
        return Json(res);
    }

    // A page token is the base64 of the offset as 4 bytes (like "BQAAAA=="); -1 when it is not one.
    static string Token(int offset) => Convert.ToBase64String(BitConverter.GetBytes(offset));

    /// <summary>
    /// Page tokens here are base64 of the offset as four bytes in machine byte order, not YouTube's
    /// own opaque tokens. A string that does not decode to exactly four bytes, or that decodes to a
    /// negative number, gives -1.
    /// </summary>
    static int Offset(string token)
    {
        var bytes = new byte[8];
        return Convert.TryFromBase64String(token, bytes, out var n) && n == 4 && BitConverter.ToInt32(bytes) >= 0 ? BitConverter.ToInt32(bytes) : -1;
    }

    static IResult YtError(int code, string message, string reason)
    {
        var errors = new JsonArray(new JsonObject { ["message"] = message, ["domain"] = "global", ["reason"] = reason });
        return Json(new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message, ["errors"] = errors } }, code);
    }

    JsonNode Channel(string id) => Find(yt, "channels", "id", id);

    List<JsonNode> ChannelVideos(string channelId) => // newest first
        All(yt, "videos").Where(x => (string)x["channelId"] == channelId).OrderByDescending(x => Date(x["publishedAt"])).ToList();

    // Owner and videos of a playlist; "UU..." is the uploads list of channel "UC...". Null videos when unknown.
    (string, List<JsonNode>) PlaylistVideos(string pid)
    {
        var ch = "UC" + pid.Substring(Math.Min(2, pid.Length));
        if (pid.StartsWith("UU") && Channel(ch) != null) return (ch, ChannelVideos(ch));
        var p = Find(yt, "playlists", "id", pid);
        return p == null ? (null, null) : ((string)p["channelId"], p["videos"].AsArray().Select(x => Find(yt, "videos", "id", (string)x)).ToList());
    }

    static JsonObject Item(string kind, JsonNode x, JsonObject snippet, JsonObject details) =>
        new() { ["kind"] = "youtube#" + kind, ["id"] = x is JsonObject ? (string)x["id"] : (string)x, ["snippet"] = snippet, ["contentDetails"] = details };

    // Snippet of a video, channel (no channelId in data) or playlist (thumbnails of its first video).
    JsonObject Snippet(HttpRequest r, JsonNode x)
    {
        var channelId = (string)x["channelId"] ?? (string)x["id"];
        var image = x["videos"] != null ? "vi-" + x["videos"][0] : x["channelId"] != null ? "vi-" + x["id"] : "ch-" + x["id"];
        var thumbs = new JsonObject();
        foreach (var (size, w, h) in image.StartsWith("vi") ? VideoSizes : ChannelSizes)
            thumbs[size] = new JsonObject { ["url"] = Img(r, image + "-" + size), ["width"] = w, ["height"] = h };
        return new JsonObject
        {
            ["publishedAt"] = (string)x["publishedAt"], ["channelId"] = channelId, ["title"] = (string)x["title"],
            ["description"] = (string)x["description"], ["thumbnails"] = thumbs, ["channelTitle"] = (string)Channel(channelId)["title"],
        };
    }

    JsonObject ChannelItem(HttpRequest r, JsonNode c)
    {
        var id = (string)c["id"];
        var image = new JsonObject();
        foreach (var b in new[] { "bannerImageUrl", "bannerMobileImageUrl", "bannerTabletImageUrl", "bannerTvMediumImageUrl", "bannerTvHighImageUrl" })
            image[b] = Img(r, $"banner-{id}-{b}");
        var item = Item("channel", c, Snippet(r, c), new JsonObject { ["relatedPlaylists"] = new JsonObject { ["uploads"] = "UU" + id.Substring(2) } });
        item["brandingSettings"] = new JsonObject { ["channel"] = new JsonObject { ["title"] = (string)c["title"], ["description"] = (string)c["description"] }, ["image"] = image };
        return item;
    }

    JsonObject PlaylistItem(HttpRequest r, string pid, string owner, JsonNode x, int position)
    {
        var snippet = Snippet(r, x);
        snippet["channelId"] = owner;
        snippet["channelTitle"] = (string)Channel(owner)["title"];
        snippet["playlistId"] = pid;
        snippet["position"] = position;
        snippet["resourceId"] = new JsonObject { ["kind"] = "youtube#video", ["videoId"] = (string)x["id"] };
        var details = new JsonObject { ["videoId"] = (string)x["id"], ["videoPublishedAt"] = (string)x["publishedAt"] };
        // Playlist item ids here are the playlist id and the video id joined by a dot, and
        // subscription ids join the two channel ids the same way. YouTube returns opaque ids for
        // both.
        return Item("playlistItem", $"{pid}.{x["id"]}", snippet, details);
    }

    JsonObject Subscription(HttpRequest r, JsonNode s)
    {
        var snippet = Snippet(r, Channel((string)s["target"]));
        snippet.Remove("channelTitle");
        snippet["publishedAt"] = (string)s["publishedAt"];
        snippet["channelId"] = (string)s["channelId"];
        snippet["resourceId"] = new JsonObject { ["kind"] = "youtube#channel", ["channelId"] = (string)s["target"] };
        return Item("subscription", $"{s["channelId"]}.{s["target"]}", snippet, null);
    }

    IResult Feed(HttpRequest r)
    {
        var c = Channel(Q(r, "channel_id") ?? "");
        if (c == null) return Results.NotFound();
        XNamespace a = "http://www.w3.org/2005/Atom", y = "http://www.youtube.com/xml/schemas/2015", m = "http://search.yahoo.com/mrss/";
        string id = (string)c["id"], title = (string)c["title"], url = "https://www.youtube.com/channel/" + id;
        string Stamp(JsonNode d) => Date(d).ToString("yyyy-MM-dd'T'HH:mm:sszzz");
        XElement Link(string rel, string href) => E(a + "link", new XAttribute("rel", rel), new XAttribute("href", href));
        XElement Author() => E(a + "author", E(a + "name", title), E(a + "uri", url));
        // The feed lists every video of the channel. YouTube's public channel feed carries only
        // the 15 most recent.
        var feed = E(a + "feed", new XAttribute(XNamespace.Xmlns + "yt", y), new XAttribute(XNamespace.Xmlns + "media", m),
            Link("self", Base(r) + "/feeds/videos.xml?channel_id=" + id), E(a + "id", "yt:channel:" + id),
            E(y + "channelId", id), E(a + "title", title), Link("alternate", url), Author(),
            E(a + "published", Stamp(c["publishedAt"])),
            ChannelVideos(id).Select(x => E(a + "entry",
                E(a + "id", "yt:video:" + x["id"]), E(y + "videoId", (string)x["id"]),
                E(y + "channelId", id), E(a + "title", (string)x["title"]),
                Link("alternate", "https://www.youtube.com/watch?v=" + x["id"]), Author(),
                E(a + "published", Stamp(x["publishedAt"])), E(a + "updated", Stamp(x["publishedAt"])),
                E(m + "group", E(m + "title", (string)x["title"]),
                    E(m + "thumbnail", new XAttribute("url", Img(r, $"vi-{x["id"]}-high")), new XAttribute("width", 480), new XAttribute("height", 360)),
                    E(m + "description", (string)x["description"])))));
        return Xml(feed, "application/atom+xml");
    }
}
