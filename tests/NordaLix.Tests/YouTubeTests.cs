/*
 * Integration tests that start the TeldaNia YouTube setup against the test Server and drive it
 * through Screen commands, or load playlists, channels and searches directly. The app is built and
 * initialized once, cached in static fields, and every test calls App() first to get that page and
 * restore the shared Design. YouTube.MaxResults of 3 sets every page size expected here. Privacy
 * and SearchLevel are global switches, so tests that change them set them back.
 */
using System.Linq;
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.Api.TeldaNia;
using NordaLix.Api.YouTube;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace NordaLix.Tests
{
    public class YouTubeTests : Host
    {
        /// <summary>
        /// Kept static so the app is initialized only once across tests, with page doubling as the
        /// started flag.
        /// </summary>
        static TeldaNia app;
        static Page page;
        static UI.Theme.Design design;

        // The configured TeldaNia, started once as the app starts it.
        static Page App()
        {
            if (page == null)
            {
                // Three results per request, so an eight-item playlist arrives as 3 + 3 + 2.
                YouTube.MaxResults = 3;
                app = new TeldaNia
                {
                    Title = "TeldaNia",
                    Channel = "UCnordalixdemo0000000001",
                    Featured = "PLnordalixFeatured",
                    Latest = "UCnordalixdemo0000000001",
                    YouTubeKey = "test-key",
                    Dark = true,
                    Case = UI.Theme.Design.UPPER,
                    Extras =
                    {
                        new TeldaNiaItem("UCnordalixdemo0000000002", "Studio", "tv.png", true),
                        new TeldaNiaItem("PLnordalixTutorials", "Tutorials", "list.png", false)
                    }
                };
                // The Design in effect right after Init is saved so that later calls can restore
                // it.
                page = app.Init(typeof(YouTubeTests).Assembly);
                design = NordaLix.Design;
            }
            // Restored on each call so a design change made by one test cannot carry over into the
            // next test that reuses the cached page.
            NordaLix.Design = design;
            return page;
        }

        [Fact]
        public void TeldaNiaStartsItsDrawerAndEachRowOpens()
        {
            // Do returns the screen text after each command, and "tap N" picks a 1-based row.
            Screen screen = Open(App());
            string shown = screen.Show();
            Assert.IsType<MasterDetailPage>(page);
            Assert.Contains("== Featured ==", shown);
            // Upper case comes from Case = UPPER. The featured first row uses the max-resolution
            // thumbnail, while later rows use the medium one.
            Assert.Contains("1. [image " + Server + "/images/vi-nlxVideo010-maxres.png] · LIGHTHOUSE KEEPER PREVIEW · First look at the puzzle game.", shown);
            Item first = app.Menu.Children[0].Children[0];
            // Only the first row of the first section gets FeaturedCellRenderer; the second row
            // gets an ordinary cell.
            Assert.IsType<TeldaNia.FeaturedCellRenderer>(NordaLix.GetCellRenderer(first, 0));
            Assert.IsNotType<TeldaNia.FeaturedCellRenderer>(NordaLix.GetCellRenderer(app.Menu.Children[0].Children[1], 1));
            // Only the first page of three rows is loaded at first; each scroll fetches one more
            // page, up to eight rows.
            Assert.DoesNotContain("4. ", shown);
            Assert.Contains("6. ", Do(screen, "scroll"));
            Assert.Contains("8. [image " + Server + "/images/vi-nlxVideo004-medium.png] · NEWS ROUNDUP FEBRUARY", Do(screen, "scroll"));

            string menu = Do(screen, "menu");
            // The configured Featured, Latest and Channel come first, then Playlists, then Extras
            // in declaration order, then Search and More..., and the taps below index into this
            // order.
            Assert.Equal(new[] { "Featured", "Latest", "Channel", "Playlists", "Studio", "Tutorials", "Search", "More..." }, app.Menu.Children.Select(c => c.Title));
            Assert.Contains("8. [image icons8_more.png] · More...", menu);

            // Row 2 is Latest; the next taps open row 3 and then the first entry on that page,
            // which leads with a banner.
            Assert.Contains("6. [image " + Server + "/images/vi-nlxVideo001-high.png] · HARBOUR TOUR AT SUNRISE", Do(screen, "tap 2"));
            Do(screen, "menu");
            shown = Do(screen, "tap 3");
            Assert.Contains("1. [image " + Server + "/images/ch-UCnordalixdemo0000000002-medium.png] · OBLAVEL STUDIO · Trailers for OblaVel apps.", shown);
            shown = Do(screen, "tap 1");
            Assert.Contains("1. [image " + Server + "/images/banner-UCnordalixdemo0000000002", shown);
            Assert.Contains("2. [image " + Server + "/images/vi-nlxVideo010-medium.png] · LIGHTHOUSE KEEPER PREVIEW", shown);
            Do(screen, "menu");
            // Row 4 lists playlists, and tapping its second entry opens Tutorials; rows 5 and 6
            // are the two Extras.
            Assert.Contains("2. [image " + Server + "/images/vi-nlxVideo002-medium.png] · TUTORIALS", Do(screen, "tap 4"));
            Assert.Contains("3. [image " + Server + "/images/vi-nlxVideo005-medium.png] · TUTORIAL: VIDEO CHANNELS", Do(screen, "tap 2"));
            Do(screen, "menu");
            Assert.Contains("1. [image " + Server + "/images/vi-nlxVideo010-medium.png] · LIGHTHOUSE KEEPER PREVIEW", Do(screen, "tap 5"));
            Do(screen, "menu");
            Assert.Contains("3. [image " + Server + "/images/vi-nlxVideo005-medium.png] · TUTORIAL: VIDEO CHANNELS", Do(screen, "tap 6"));
            Do(screen, "menu");
            Do(screen, "tap 7");
            // Row 7 is Search, and all words must match, so exactly one video is listed.
            shown = Do(screen, "search winter lighthouse");
            Assert.Contains("1. [image " + Server + "/images/vi-nlxVideo011-medium.png] · WINTER CONCERT AT THE LIGHTHOUSE", shown);
            Assert.DoesNotContain("2. ", shown);
            shown = Do(screen, "tap 1");
            // A video opens as a web view of generated HTML with title, channel, medium date and
            // description.
            Assert.Contains("[web html: <html>", shown);
            Assert.Contains("WINTER CONCERT AT THE LIGHTHOUSE · Harbour Sounds · Feb 21, 2024 · Full live recording.", shown);
            Do(screen, "menu");
            Assert.Contains("[button Website]", Do(screen, "tap 8"));
        }

        [Fact]
        public async Task PlaylistPagesToItsLastPage()
        {
            App();
            YouTubePlaylist playlist = new YouTubePlaylist("PLnordalixFeatured");
            // GetNextChildren returns only the newly added items and an empty list once the last
            // page is reached: 3 + 3 + 2 = 8.
            Assert.True(await NordaLix.Load(playlist));
            Assert.Equal(3, playlist.Children.Count);
            Assert.Equal(3, (await playlist.GetNextChildren()).Count);
            Assert.Equal(2, (await playlist.GetNextChildren()).Count);
            Assert.Empty(await playlist.GetNextChildren());
            Assert.Equal(8, playlist.Children.Count);
            // Every loaded video points back to this playlist as its Parent.
            Assert.All(playlist.Children, video => Assert.Same(playlist, video.Parent));

            YouTubeVideo video = (YouTubeVideo)playlist.Children[7];
            Assert.Equal("nlxVideo004", video.Id);
            Assert.Equal("https://www.youtube.com/watch?v=nlxVideo004", video.Link);
            Assert.Equal("https://www.youtube.com/embed/nlxVideo004?rel=0", video.EmbedUrl);
            // Privacy switches embeds to the no-cookie host; it is global, so it is reset at once.
            YouTube.Privacy = true;
            Assert.Equal("https://www.youtube-nocookie.com/embed/nlxVideo004?rel=0", video.EmbedUrl);
            YouTube.Privacy = false;

            // After Clear, loading starts again from the first page, so paging yields a full page
            // of three rather than the empty end.
            playlist.Clear();
            await NordaLix.Load(playlist);
            Assert.Equal(3, (await playlist.GetNextChildren()).Count);

            YouTubeChannelVideos channel = new YouTubeChannelVideos("UCnordalixdemo0000000003");
            await channel.LoadData();
            // Two uploads fit one page, so there is nothing more to fetch, and the channel image
            // resolves to its TV medium banner.
            Assert.Equal(new[] { "nlxVideo012", "nlxVideo011" }, channel.Children.Select(v => v.Id));
            Assert.Empty(await channel.GetNextChildren());
            Assert.Equal(Server + "/images/banner-UCnordalixdemo0000000003-bannerTvMediumImageUrl.png", await NordaLix.LoadImage(channel.Image));
        }

        [Fact]
        public async Task SearchFindsByWordsKindAndSafeSearch()
        {
            App();
            YouTubeSearch search = new YouTubeSearch();
            Assert.True(search.IsSearch);
            Assert.True(await search.Search("harbour"));
            Assert.Equal(3, search.Children.Count);
            // Drains all pages so that the checks below see every result.
            while ((await search.GetNextChildren()).Count > 0)
            {
            }
            Assert.Contains(search.Children, c => c is YouTubeChannelVideos && c.Title == "Harbour Sounds");
            Assert.Contains(search.Children, c => c is YouTubeVideo && c.Title == "Harbour Radio walkthrough");
            // Results mix channels and videos, and each one mentions the word in its title or
            // body, ignoring case.
            Assert.All(search.Children, c => Assert.Contains("harbour", (c.Title + c.Body).ToLower()));

            Assert.True(await search.Search("every tutorial"));
            // This query matches one playlist, which then loads its own three videos.
            YouTubePlaylist tutorials = Assert.IsType<YouTubePlaylist>(Assert.Single(search.Children));
            await tutorials.LoadData();
            Assert.Equal(3, tutorials.Children.Count);

            Assert.True(await search.Search("scare"));
            // The default Moderate level filters this result out, and None lets it through.
            Assert.Empty(search.Children);
            YouTube.SearchLevel = Google.Apis.YouTube.v3.SearchResource.ListRequest.SafeSearchEnum.None;
            await search.Search("scare");
            // Reset before the assertion, so the global stays at its default even if the assertion
            // fails.
            YouTube.SearchLevel = Google.Apis.YouTube.v3.SearchResource.ListRequest.SafeSearchEnum.Moderate;
            Assert.Equal("nlxVideo006", Assert.Single(search.Children).Id);
        }
    }
}
