// Stands in for: the web hosts NordaLix reads (see the other files for each service); starts the server and holds shared helpers.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace StubServer;

public static class Server
{
    /// <summary>Builds, maps and starts a server on url (e.g. "http://127.0.0.1:5080"); returns the started app.</summary>
    public static WebApplication Start(string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        new Stub(Path.Combine(AppContext.BaseDirectory, "data")).Map(app);
        app.StartAsync().Wait();
        return app;
    }
}

partial class Stub
{
    // 1x1 fully transparent RGBA PNG.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");
    static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly JsonNode wp, yt, it, an, sc;

    public Stub(string dir)
    {
        JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, name + ".json")));
        wp = Load("wordpress"); yt = Load("youtube"); it = Load("itunes"); an = Load("android"); sc = Load("soundcloud");
    }

    public void Map(WebApplication app)
    {
        app.MapGet("/images/{name}", () => Results.Bytes(Png, "image/png"));
        app.MapGet("/wp-json/wp/v2/posts", Posts);
        app.MapGet("/youtube/v3/{resource}", YouTube);
        app.MapGet("/feeds/videos.xml", Feed);
        app.MapGet("/lookup", Lookup);
        app.MapGet("/api", Android);
        app.MapGet("/users/{user}/sounds.rss", SoundCloud);
    }

    static string Q(HttpRequest r, string key) => r.Query.TryGetValue(key, out var v) ? v.ToString() : null;
    static string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}";
    static string Img(HttpRequest r, string name) => $"{Base(r)}/images/{name}.png";
    static IEnumerable<JsonNode> All(JsonNode n, string key) => n[key].AsArray();
    static JsonNode Find(JsonNode n, string key, string field, string id) => All(n, key).FirstOrDefault(x => x[field].ToString() == id);
    static string[] List(string s) => (s ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    // A copy of x with the given fields set.
    static JsonObject With(JsonNode x, params (string key, JsonNode value)[] fields)
    {
        var o = x.DeepClone().AsObject();
        foreach (var (k, v) in fields) o[k] = v?.DeepClone();
        return o;
    }

    static DateTimeOffset Date(JsonNode n) => DateTimeOffset.Parse((string)n, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);

    // True when every word of q appears (case-insensitive) in one of the texts; a blank q matches all.
    static bool Has(string q, params string[] texts) =>
        (q ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .All(w => texts.Any(t => t != null && t.Contains(w, StringComparison.OrdinalIgnoreCase)));

    static IResult Json(JsonNode n, int status = 200) =>
        Results.Text(n.ToJsonString(Opts), "application/json; charset=utf-8", null, status);

    static XElement E(XName name, params object[] content) => new(name, content);

    static IResult Xml(XElement root, string type) =>
        Results.Text("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + root, type + "; charset=utf-8");
}
