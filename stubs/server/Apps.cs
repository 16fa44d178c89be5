// Stands in for: the iTunes Search API (GET /lookup, data/itunes.json) and the Android apps API (GET /api/?_method=getAndroidApps, data/android.json).
using System.Text.Json.Nodes;

namespace StubServer;

partial class Stub
{
    /// <summary>
    /// Artwork URLs point at this server's image route, which returns one 1x1 transparent PNG for
    /// every name, not real artwork, so every app and album image is the same blank pixel.
    /// </summary>
    IResult Lookup(HttpRequest r)
    {
        var id = Q(r, "id") ?? "";
        var results = new JsonArray();
        foreach (var a in All(it, "artists"))
        {
            (string, JsonNode) aid = ("artistId", (long)a["artistId"]), aname = ("artistName", (string)a["artistName"]);
            var apps = All(a, "apps").Select(x => With(x, aid, aname, ("wrapperType", "software"), ("kind", "software"),
                ("trackViewUrl", $"https://apps.apple.com/us/app/id{x["trackId"]}"), ("artworkUrl512", Img(r, $"app-{x["trackId"]}"))));
            var albums = All(a, "albums").Select(x => With(x, aid, aname, ("wrapperType", "collection"), ("collectionType", "Album"),
                ("artworkUrl100", Img(r, $"album-{x["collectionId"]}"))));
            if (a["artistId"].ToString() == id)
            {
                var artist = With(a, ("wrapperType", "artist"));
                artist.Remove("apps");
                artist.Remove("albums");
                results.Add(artist);
                var entities = List(Q(r, "entity"));
                var list = apps.Where(_ => entities.Contains("software")).Concat(albums.Where(_ => entities.Contains("album")));
                list = Q(r, "sort") == "recent" ? list.OrderByDescending(x => (string)x["releaseDate"]) : list.OrderBy(x => (string)(x["trackName"] ?? x["collectionName"]));
                foreach (var x in list.Take(int.TryParse(Q(r, "limit"), out var n) && n > 0 ? n : 50)) results.Add(x);
            }
            foreach (var x in apps.Concat(albums).Where(x => (x["trackId"] ?? x["collectionId"]).ToString() == id)) results.Add(x);
        }
        return Json(new JsonObject { ["resultCount"] = results.Count, ["results"] = results });
    }

    IResult Android(HttpRequest r)
    {
        if (Q(r, "_method") != "getAndroidApps") return Json(new JsonObject { ["error"] = "Unknown _method" }, 400);
        string id = Q(r, "app"), name = Q(r, "publisher"), parent = Q(r, "parent");
        var apps = All(an, "publishers").SelectMany(p => All(p, "apps").Select(x => With(x,
            ("icon_url", Img(r, "android-" + x["id"])), ("publisher_id", (string)p["id"]), ("publisher_name", (string)p["name"]),
            ("publisher_url", "https://play.google.com/store/apps/developer?id=" + Uri.EscapeDataString((string)p["name"])),
            ("store_url", "https://play.google.com/store/apps/details?id=" + x["id"])))).ToList();
        if (id != null)
        {
            var app = apps.FirstOrDefault(x => (string)x["id"] == id);
            return app != null ? Json(app) : Json(new JsonObject { ["error"] = "App not found: " + id }, 404);
        }
        if (name == null) return Json(new JsonObject { ["error"] = "Missing publisher or app" }, 400);
        var found = apps.Where(x => (string)x["publisher_name"] == name && (string)x["id"] != parent).OrderByDescending(x => (string)x["release_date"]);
        return Json(new JsonObject { ["results"] = new JsonArray(found.ToArray()) });
    }
}
