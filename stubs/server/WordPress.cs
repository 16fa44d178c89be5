// Stands in for: a WordPress site's REST API, GET /wp-json/wp/v2/posts (data/wordpress.json).
using System.Text.Json.Nodes;

namespace StubServer;

partial class Stub
{
    IResult Posts(HttpRequest r)
    {
        int per = 10, page = 1;
        var cats = new List<int>();
        string v;
        if ((v = Q(r, "per_page")) != null && (!int.TryParse(v, out per) || per < 1 || per > 100)) return WpBad("per_page");
        if ((v = Q(r, "page")) != null && (!int.TryParse(v, out page) || page < 1)) return WpBad("page");
        if ((v = Q(r, "categories")) != null)
            foreach (var c in v.Split(','))
            {
                if (!int.TryParse(c, out var n)) return WpBad("categories");
                cats.Add(n);
            }
        var search = Q(r, "search");
        var posts = All(wp, "posts")
            .Where(p => cats.Count == 0 || p["categories"].AsArray().Any(c => cats.Contains((int)c)))
            .Where(p => Has(search, (string)p["title"], (string)p["content"]))
            .OrderByDescending(p => (string)p["date"]).ToList();
        int pages = (posts.Count + per - 1) / per;
        if (page > 1 && page > pages)
            return WpError("rest_post_invalid_page_number", "The page number requested is larger than the number of pages available.");
        // WordPress also sends the totals in X-WP-Total and X-WP-TotalPages headers. This stub
        // returns only the array, so a client cannot learn the number of pages from the response.
        return Json(new JsonArray(posts.Skip((page - 1) * per).Take(per).Select(p => Post(r, p)).ToArray()));
    }

    JsonNode Post(HttpRequest r, JsonNode p)
    {
        var images = new JsonObject();
        var sizes = p["images"]?.AsArray().Select(s => (string)s) ?? new[] { "thumbnail", "medium", "medium_large", "large", "post-thumbnail" };
        foreach (var size in sizes) images[(string)size] = Img(r, $"post-{p["id"]}-{size}");
        var post = With(p, ("link", $"{Base(r)}/{p["slug"]}/"), ("type", "post"), ("featured_image_urls", images));
        foreach (var key in new[] { "title", "excerpt", "content" }) post[key] = new JsonObject { ["rendered"] = (string)p[key] };
        post.Remove("slug");
        post.Remove("images");
        return post;
    }

    static IResult WpBad(string name) => WpError("rest_invalid_param", "Invalid parameter(s): " + name);

    static IResult WpError(string code, string message) =>
        Json(new JsonObject { ["code"] = code, ["message"] = message, ["data"] = new JsonObject { ["status"] = 400 } }, 400);
}
