// Does what the app's MainActivity and App class do, on the Android stand-in: Forms.Init, then an
// Application whose MainPage NordaLix builds, shown on the stand-in's text screen.
// Usage: dotnet run --project example -- [teldania|nordalix] [server address]
using System;
using System.Linq;
using NordaLix.Api;
using NordaLix.Api.iTunes;
using NordaLix.Api.SoundCloud;
using NordaLix.Api.TeldaNia;
using NordaLix.Api.Wordpress;
using NordaLix.Api.YouTube;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

string app = args.FirstOrDefault(a => !a.Contains("://")) ?? "nordalix";
string server = (args.FirstOrDefault(a => a.Contains("://")) ?? Environment.GetEnvironmentVariable("NORDALIX_SERVER") ?? "http://127.0.0.1:5080").TrimEnd('/');

// every service address points at the replacement server
Environment.SetEnvironmentVariable("YOUTUBE_BASE_URI", server + "/youtube/v3/");
YouTubeRSSList.FEED_URL = server + "/feeds/videos.xml?channel_id=";
NordaLix.Api.Android.Android.Url = server + "/api/?_method=getAndroidApps";
iTunes.ITUNES_URL = server;
SoundCloud.RSSPREFIX = server + "/users/soundcloud:users:";

// MainActivity
Forms.Init(new Android.App.Activity(), null);

// App
Application application = new Application();
if (app == "teldania")
{
    application.MainPage = new TeldaNia
    {
        Title = "TeldaNia",
        Channel = "UCnordalixdemo0000000001",
        Featured = "PLnordalixFeatured",
        Latest = "UCnordalixdemo0000000001",
        YouTubeKey = "demo-key",
        Extras =
        {
            new TeldaNiaItem("UCnordalixdemo0000000002", "OblaVel Studio", "icons8_tv.png", true),
            new TeldaNiaItem("PLnordalixTutorials", "Tutorials", "icons8_bulleted_list.png", false)
        }
    }.Init(typeof(Program).Assembly);
}
else
{
    NordaLix.NordaLix.Init(typeof(Program).Assembly);
    Wordpress site = new Wordpress(server) { PerPage = 3 };
    MasterItem menu = new MasterItem("NordaLix") { Title = "NordaLix" };
    Item posts = site.GetPosts();
    posts.Title = "Posts";
    menu.AddChild(posts);
    menu.AddChild(new WordpressSearch(site) { Title = "Search" });
    menu.AddChild(new SoundCloudRSSChannel("100000002") { Title = "Sounds" });
    menu.AddChild(new OblaVelPublisher());
    application.MainPage = NordaLix.NordaLix.Start(menu).Page;
}

new Screen(application).Run(Console.In, Console.Out);
