/*
 * Loads each content source from the Server address provided by Host and checks the items it
 * builds: Wordpress posts with paging, search and field parsing, Wordpress error responses,
 * SoundCloud RSS channels, app publishers on Android and on iOS, and iTunes lookups. Loading goes
 * through NordaLix.Load or the item's own LoadData, after which Children holds the first page.
 * GetNextChildren returns only the newly fetched page and also appends it to Children. The
 * expected ids, titles and counts are those the server returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NordaLix.Api;
using NordaLix.Api.Android;
using NordaLix.Api.iTunes;
using NordaLix.Api.SoundCloud;
using NordaLix.Api.Wordpress;
using Xunit;

namespace NordaLix.Tests
{
    public class SourceTests : Host
    {
        /// <summary>
        /// Projects items to their Id strings so that a page can be compared in order with an
        /// expected id array.
        /// </summary>
        static List<string> Ids(List<Item> items) => items.Select(i => i.Id).ToList();

        [Fact]
        public async Task WordpressPostsPageToTheEndThenRefreshFromPageTwo()
        {
            // With PerPage 3 and posts 101 to 108 listed newest first, the pages are 108–106, then
            // 105–103, then 102–101, and then empty.
            Wordpress site = new Wordpress(Server) { PerPage = 3 };
            WordpressPosts posts = (WordpressPosts)site.GetPosts();
            Assert.True(await NordaLix.Load(posts));
            Assert.Equal(new[] { "108", "107", "106" }, Ids(posts.Children));
            Assert.Equal(new[] { "105", "104", "103" }, Ids(await posts.GetNextChildren()));
            Assert.Equal(new[] { "102", "101" }, Ids(await posts.GetNextChildren()));
            // The fourth call finds no more posts and sets Page to NOMORE, and a further call
            // stays empty. Children now holds 3 + 3 + 2 = 8 posts.
            Assert.Empty(await posts.GetNextChildren());
            Assert.Equal(WordpressPosts.NOMORE, posts.Page);
            Assert.Empty(await posts.GetNextChildren());
            Assert.Equal(8, posts.Children.Count);

            // Clear resets paging, so a reload fills only page one and the next call returns page
            // two again.
            posts.Clear();
            await NordaLix.Load(posts);
            Assert.Equal(3, posts.Children.Count);
            Assert.Equal(new[] { "105", "104", "103" }, Ids(await posts.GetNextChildren()));
        }

        [Fact]
        public async Task WordpressSearchByWordsAndCategories()
        {
            Wordpress site = new Wordpress(Server) { PerPage = 2 };
            // Categories 3 and 5 restrict the search. Load returns false before Search has been
            // called. With PerPage 2, the two matches for these words fit on one page, so the next
            // page is empty.
            WordpressSearch search = new WordpressSearch(site, new List<long> { 3, 5 });
            Assert.False(await NordaLix.Load(search));
            Assert.True(await search.Search("the lighthouse"));
            Assert.Equal(new[] { "108", "103" }, Ids(search.Children));
            Assert.Empty(await search.GetNextChildren());

            // With categories 2, 3 and 5 the word matches four posts, which PerPage 2 splits into
            // 107, 106 and then 105, 102. An empty query makes Search return false.
            search.Categories = new List<long> { 2, 3, 5 };
            Assert.True(await search.Search("and"));
            Assert.Equal(new[] { "107", "106" }, Ids(search.Children));
            Assert.Equal(new[] { "105", "102" }, Ids(await search.GetNextChildren()));
            Assert.False(await search.Search(""));

            // With only category 2 selected, this word matches post 108 alone.
            search.Categories = new List<long> { 2 };
            await search.Search("lighthouse");
            Assert.Equal(new[] { "108" }, Ids(search.Children));
        }

        [Fact]
        public async Task WordpressPostFields()
        {
            // PerPage 8 fetches every post on one page, so LoadData alone fills Children and the
            // posts can be keyed by Id.
            WordpressPosts posts = (WordpressPosts)new Wordpress(Server) { PerPage = 8 }.GetPosts();
            await posts.LoadData();
            Dictionary<string, WordpressPost> byId = posts.Children.Cast<WordpressPost>().ToDictionary(p => p.Id);

            WordpressPost first = byId["101"];
            Assert.Equal("Welcome to the NordaLix harbour", first.Title);
            // Excerpt and Body hold text with the HTML entity decoded, while Html keeps the raw
            // markup with the numeric entity.
            Assert.Equal("News, apps and music…\n", first.Excerpt);
            Assert.Contains("We’ll post every month.", first.Body);
            Assert.Contains("<p>We&#8217;ll", first.Html);
            Assert.EndsWith("/welcome/", first.Link);
            Assert.Equal("post", first.PostType);
            Assert.Equal("1", first.Owner.Id);
            // GetCategories and GetMeta read the post's categories and meta; views comes back as a
            // long and featured as a bool. Image ends with large.png and Icon ends with
            // medium_large.png.
            Assert.Equal(new List<long> { 2 }, first.GetCategories());
            Assert.Equal(120L, first.GetMeta("views"));
            Assert.Equal(true, first.Meta["featured"]);
            Assert.EndsWith("large.png", first.Image);
            Assert.EndsWith("medium_large.png", first.Icon);

            Assert.Equal("Lighthouse keepers’ playlist", byId["108"].Title);
            Assert.True(byId["108"].IsCategory(5));
            Assert.False(byId["108"].IsCategory(3));
            // Post 108 has no meta and no media, so Image is the empty string, not null.
            Assert.Empty(byId["108"].Meta);
            Assert.Equal("", byId["108"].Image);
            // Image equals the medium_large size for post 104 and the medium size for post 106,
            // which differs from that post's thumbnail. A size the post lacks gives an empty
            // string.
            Assert.Equal(byId["104"].GetImage(Wordpress.MEDIUM_LARGE), byId["104"].Image);
            Assert.Equal(byId["106"].GetImage(Wordpress.MEDIUM), byId["106"].Image);
            Assert.NotEqual(byId["106"].Image, byId["106"].GetImage(Wordpress.THUMBNAIL));
            Assert.Equal("", byId["101"].GetImage(Wordpress.POSTTHUMBNAIL));
        }

        [Fact]
        public async Task WordpressRequestErrors()
        {
            string posts = Server + "/wp-json/wp/v2/posts";
            // An error body with a message becomes an Exception whose message is that text after
            // the "Invalid Wordpress Response" prefix. A page past the end returns null instead of
            // throwing, and an unknown route throws with the status name NotFound.
            Exception e = await Assert.ThrowsAsync<Exception>(() => Wordpress.Request(posts + "?per_page=abc"));
            Assert.Equal("Invalid Wordpress Response: Invalid parameter(s): per_page", e.Message);
            Assert.Null(await Wordpress.Request(posts + "?page=9"));
            e = await Assert.ThrowsAsync<Exception>(() => Wordpress.Request(Server + "/wp-json/wp/v2/nothing"));
            Assert.Equal("Invalid Wordpress Response: NotFound", e.Message);
        }

        [Fact]
        public async Task SoundCloudChannelListsTracksWithPlayer()
        {
            // Loads the channel by its numeric id, which gives the channel title and three tracks.
            // Each track's EmbedUrl is derived from its Link by SoundCloud.GetEmbedUrl, and Embed
            // wraps that url in a player iframe. ReLoadData leaves the count at three rather than
            // adding a second copy.
            SoundCloudRSSChannel channel = new SoundCloudRSSChannel("100000002");
            Assert.True(await NordaLix.Load(channel));
            Assert.Equal("OblaVel Studio", channel.Title);
            Assert.False(channel.IsSingle);
            Assert.Equal(3, channel.Children.Count);
            Item track = channel.Children[0];
            Assert.Equal("Lighthouse Keeper theme", track.Title);
            Assert.Contains("more at <a href=", track.Body);
            Assert.Equal(SoundCloud.GetEmbedUrl(track.Link), track.EmbedUrl);
            Assert.Contains("<iframe src=\"https://w.soundcloud.com/player/", track.Embed);
            Assert.StartsWith(Server + "/images/", track.Icon);
            Assert.True(await channel.ReLoadData());
            Assert.Equal(3, channel.Children.Count);

            // Passing a ChannelRSS url makes the channel read that feed rather than use the id
            // given as the first argument. The channel is filled at construction, without a Load
            // call.
            SoundCloudRSSChannel fromRss = new SoundCloudRSSChannel("x", SoundCloud.ChannelRSS("100000001"));
            Assert.Equal("Harbour Sounds", fromRss.Title);
            Assert.Equal(3, fromRss.Children.Count);
        }

        [Fact]
        public async Task AppPublisherOnAndroidListsTheApps()
        {
            // Here ChildItem is an AndroidPublisher, and loading lists the four apps in the order
            // shown.
            AppPublisher publisher = new OblaVelPublisher();
            Assert.IsType<AndroidPublisher>(publisher.ChildItem);
            Assert.True(await NordaLix.Load(publisher));
            Assert.Equal(new[] { "Lighthouse Keeper", "Calm Mornings", "Harbour Radio", "Tide Tracker" }, publisher.Children.Select(a => a.Title));
            // The third app's body has one line per feature, its owner is the publisher, and its
            // link is the store page, with HandleLinks set to OPEN_BROWSER.
            AndroidApp app = (AndroidApp)publisher.Children[2];
            Assert.Equal("Coastal radio.\nSleep timer.\nStation search.", app.Body);
            Assert.Equal("OblaVel", app.Owner.Title);
            Assert.StartsWith("https://play.google.com/store/apps/details?id=com.oblavel.harbourradio", app.Link);
            Assert.Equal(NordaLix.OPEN_BROWSER, app.HandleLinks);

            // Given a package name as well, the publisher lists three of the four apps.
            AndroidPublisher others = new AndroidPublisher("OblaVel", "com.oblavel.lighthouse");
            await others.LoadData();
            Assert.Equal(3, others.Children.Count);

            // A single app loads by its package name and takes its icon from the server's images.
            AndroidApp alone = new AndroidApp("com.oblavel.tidetracker");
            Assert.True(await alone.LoadData());
            Assert.Equal("Tide Tracker", alone.Title);
            Assert.Equal("Tides, moon and sun times.\nWorks offline.", alone.Body);
            Assert.StartsWith(Server + "/images/", alone.Icon);
        }

        [Fact]
        public void AppPublisherElsewhereListsiTunesAppsAndButtonsOpen()
        {
            // Setting RuntimePlatform to iOS switches the publisher's ChildItem to an
            // iTunesLookup. AddButton puts a fifth button after the four default ones on the
            // header row.
            global::Xamarin.Forms.Forms.RuntimePlatform = global::Xamarin.Forms.Device.iOS;
            AppPublisher publisher = new OblaVelPublisher();
            Assert.IsType<iTunesLookup>(publisher.ChildItem);
            UI.NavParent nav = new UI.NavParent();
            publisher.AddButton("Docs", "http://docs.example/", nav);
            nav.Open(publisher);
            global::Xamarin.Forms.Platform.Android.Screen screen = Open(nav.Page);
            string page = screen.Show();
            Assert.Contains("1. [button Website] · [button Support] · [button Terms] · [button Privacy] · [button Docs]", page);
            // Each numbered row shows an app's icon and title, and every app uses the app cell
            // renderer.
            Assert.Contains("2. [image " + Server + "/images/app-1432600004.png] · Calm Mornings · Gentle routines for a slow start.", page);
            Assert.Contains("5. [image " + Server + "/images/app-1432600001.png] · Tide Tracker", page);
            Assert.All(publisher.Children, app => Assert.IsType<UI.AppCellRenderer>(NordaLix.GetCellRenderer(app, 0)));

            // Tapping an app opens its store page in the browser. Buttons open their urls the same
            // way until the parent's HandleLinks becomes OPEN_WEBVIEW, after which the Docs button
            // opens a web view.
            Assert.Contains("OpenUri: " + publisher.Children[0].Link, Do(screen, "tap 2"));
            Assert.StartsWith("https://apps.apple.com/", publisher.Children[0].Link);
            Assert.Contains("OpenUri: http://www.oblavel.com", Do(screen, "button Website"));
            nav.HandleLinks = NordaLix.OPEN_WEBVIEW;
            Assert.Contains("[web http://docs.example/]", Do(screen, "button Docs"));
        }

        [Fact]
        public void iTunesItemReadsArtistSoftwareAndCollection()
        {
            // The artist result becomes the item itself and sets Suffix, Id, Title and Link. The
            // software result becomes its only child, owned by the artist, with artworkUrl512 as
            // Icon and description as meta.
            iTunesItem artist = new iTunesItem(JObject.Parse(@"{""resultCount"":2,""results"":[
                {""wrapperType"":""artist"",""artistId"":7,""artistName"":""Ann"",""artistLinkUrl"":""https://apps.example/ann""},
                {""wrapperType"":""software"",""kind"":""software"",""trackId"":8,""trackName"":""App"",""trackViewUrl"":""https://apps.example/app"",""description"":""D"",""artistId"":7,""artistName"":""Ann"",""artworkUrl512"":""https://img/8.png""}]}"));
            Assert.Equal("artist", artist.Suffix);
            Assert.Equal("7", artist.Id);
            Assert.Equal("Ann", artist.Title);
            Assert.Equal("https://apps.example/ann", artist.Link);
            iTunesItem app = (iTunesItem)Assert.Single(artist.Children);
            Assert.Equal("software", app.Suffix);
            Assert.Equal("software", app.GetKind());
            Assert.Equal("App", app.Title);
            Assert.Equal("Ann", app.Owner.Title);
            Assert.Equal("https://img/8.png", app.Icon);
            Assert.Equal("D", app.GetMeta("description"));
            Assert.IsType<UI.AppCellRenderer>(NordaLix.GetCellRenderer(app, 0));

            // While AffiliateToken is set, an at parameter is appended to links, joined with &
            // because the url already has a query. Suffix comes from collectionType for a
            // collection. The token is cleared at once, so AffiliateLink then returns urls
            // unchanged.
            iTunes.AffiliateToken = "tok";
            iTunesItem album = new iTunesItem(JObject.Parse(@"{""results"":[{""wrapperType"":""collection"",""collectionType"":""Album"",""trackId"":9,""trackViewUrl"":""https://apps.example/a?x=1""}]}"));
            iTunes.AffiliateToken = null;
            Assert.Equal("Album", album.Suffix);
            Assert.Equal("https://apps.example/a?x=1&at=tok", album.Link);
            Assert.Empty(album.Children);
            Assert.Equal("https://apps.example/b", iTunes.AffiliateLink("https://apps.example/b"));
        }

        [Fact]
        public void iTunesUrlWithLimitAndSort()
        {
            iTunesItem lookup = new iTunesLookup("42", iTunes.FIELD_ID, iTunes.MEDIA_SOFTWARE);
            // A repeated SetLimit replaces the limit instead of adding a second one, and a
            // repeated SetSortRecent(true) adds sort=recent only once. SetSortRecent(false)
            // removes it again.
            lookup.SetLimit(5);
            lookup.SetSortRecent(true);
            lookup.SetLimit(3);
            lookup.SetSortRecent(true);
            Assert.Equal(iTunes.ITUNES_URL + "/lookup?id=42&entity=software&limit=3&sort=recent", lookup.GetUrl());
            lookup.SetSortRecent(false);
            Assert.Equal(iTunes.ITUNES_URL + "/lookup?id=42&entity=software&limit=3", lookup.GetUrl());
        }
    }
}
