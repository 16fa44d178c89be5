using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Newtonsoft.Json.Linq;
using NordaLix.Api;
using NordaLix.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Native = global::NordaLix.Xamarin;

namespace NordaLix.Tests
{
    public class PlatformTests : Host
    {
        class CountingLoader : ApiImageLoader
        {
            public int Calls;

            public override async Task<string> LoadImage(string url)
            {
                Calls++;
                await Task.Delay(50);
                return Server + "/images/" + url.Substring("test://".Length) + ".png";
            }
        }

        /// <summary>
        /// The loader is static and registered only when "test" is not yet a key, so one instance
        /// and its count serve every use in this process.
        /// </summary>
        static readonly CountingLoader loader = new CountingLoader();

        [Fact]
        public async Task GetImageForEachKindOfAddress()
        {
            // An https address, even with an upper-case scheme, becomes a UriImageSource with
            // caching enabled for seven days.
            UriImageSource uri = Assert.IsType<UriImageSource>(NordaLix.GetImage("HTTPS://img.example/a.png"));
            Assert.Equal(new Uri("https://img.example/a.png"), uri.Uri);
            Assert.True(uri.CachingEnabled);
            Assert.Equal(TimeSpan.FromDays(7), uri.CacheValidity);
            Assert.Equal("/tmp/a.png", Assert.IsType<FileImageSource>(NordaLix.GetImage("file:///tmp/a.png")).File);
            Assert.Equal("icon.png", Assert.IsType<FileImageSource>(NordaLix.GetImage("icon.png")).File);
            Assert.Equal("none://a", Assert.IsType<FileImageSource>(NordaLix.GetImage("none://a")).File);

            // Empty, null and the embedded pixel's resource name all fall back to a stream of that
            // PNG. Bytes 1 to 3 of a PNG signature read "PNG" in ASCII.
            foreach (string blank in new[] { "", null, "NordaLix.Resources.Images.pixel.png" })
            {
                Stream pixel = await Assert.IsType<StreamImageSource>(NordaLix.GetImage(blank)).Stream(CancellationToken.None);
                Assert.NotNull(pixel);
                byte[] head = new byte[4];
                pixel.ReadExactly(head);
                Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(head, 1, 3));
            }
        }

        [Fact]
        public async Task ApiImageResolvesThroughItsLoaderAndHandler()
        {
            if (!NordaLix.ImageLoaders.ContainsKey("test"))
            {
                NordaLix.AddImageLoader("test", loader);
            }
            Native.ApiImageSource api = Assert.IsType<Native.ApiImageSource>(NordaLix.GetImage("test://banner"));
            Assert.Equal("test://banner", api.ApiUrl);
            IImageSourceHandler handler = Registrar.Registered.GetHandlerForObject<IImageSourceHandler>(api);
            Assert.IsType<Native.ApiImageSourceHandler>(handler);
            Bitmap bitmap = await handler.LoadImageAsync(api, global::Android.App.Application.Context);
            Assert.Equal(Server + "/images/banner.png", bitmap.Origin);
            Assert.NotEmpty(bitmap.Bytes);
            // A second load of the same source gives the same origin without calling the loader
            // again, so Calls stays 1.
            Assert.Equal(bitmap.Origin, (await handler.LoadImageAsync(api, global::Android.App.Application.Context)).Origin);
            Assert.Equal(1, loader.Calls);
            // Two simultaneous loads of a new address must agree. A plain file name has no loader
            // scheme, so it gives null.
            string[] both = await Task.WhenAll(NordaLix.LoadImage("test://twice"), NordaLix.LoadImage("test://twice"));
            Assert.Equal(both[0], both[1]);
            Assert.Null(await NordaLix.LoadImage("plain.png"));
        }

        [Fact]
        public async Task SettingsSurviveANewApplication()
        {
            // Each value type is saved through one Application, then read after a second
            // Application is created. This shows that strings, booleans, longs, JSON arrays and
            // objects, lists and dictionaries all round-trip.
            new Application();
            Settings.Set("string", "text");
            Settings.Set("bool", true);
            Settings.Set("long", 42L);
            Settings.Set("array", new JArray(1, "two"));
            Settings.Set("object", new JObject { { "k", "v" } });
            Settings.Set("list", new List<string> { "a", "b" });
            Settings.Set("dict", new Dictionary<string, string> { { "k", "v" } });
            await Application.Current.SavePropertiesAsync();

            new Application();
            Assert.Equal("text", Settings.GetString("string"));
            Assert.True(Settings.GetBoolean("bool"));
            Assert.Equal(42L, Settings.GetLong("long"));
            Assert.Equal("two", (string)Settings.GetArray("array")[1]);
            Assert.Equal("v", (string)Settings.GetObject("object")["k"]);
            Assert.Equal(new List<string> { "a", "b" }, Settings.GetList("list"));
            Assert.Equal("v", Settings.GetDict("dict")["k"]);
            // Get returns the stored value, null for a missing key, or the given default. GetList
            // gives an empty list, not null, for a missing key.
            Assert.Equal("text", Settings.Get("string"));
            Assert.Null(Settings.Get("missing"));
            Assert.Equal(7L, Settings.Get("missing", 7L));
            Assert.Empty(Settings.GetList("missing"));
        }

        [Fact]
        public async Task PlatformUtilitiesOnTheDevice()
        {
            Native.PlatformUtils utils = Native.PlatformUtilsInterface.Instance;
            bool dialed = false;
            // The expected intent traces the rewrite: "(0123) 456" is dialled as "tel:-0123)-456",
            // and DialNumber reports true.
            Assert.Contains("StartActivity: android.intent.action.CALL tel:-0123)-456", Printed(() => dialed = utils.DialNumber("(0123) 456")));
            Assert.True(dialed);
            // A number already written as TEL:0123 is dialled as tel:0123, not prefixed again.
            // Removing \r lets the check hold with either line ending.
            Assert.Contains("tel:0123\n", Printed(() => utils.DialNumber("TEL:0123")).Replace("\r", ""));

            string assets = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(System.IO.Path.Combine(assets, "hello.txt"), "asset text");
            Environment.SetEnvironmentVariable("ANDROID_ASSETS", assets);
            Assert.Equal("asset text", new StreamReader(await utils.OpenFile("hello.txt")).ReadToEnd());
            Assert.ThrowsAny<IOException>(() => { Task<Stream> open = utils.OpenFile("missing.txt"); });

            // Documents is the Personal folder, and Library is its Library subfolder, which exists
            // once asked for.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), utils.GetDocumentsFolder());
            Assert.True(Directory.Exists(utils.GetLibraryFolder()));
            Assert.Equal(System.IO.Path.Combine(utils.GetDocumentsFolder(), "Library"), utils.GetLibraryFolder());

            // On Android a font file becomes "file#family". Host set up a phone, so the size
            // checks hold, and OnPlatform picks its first value.
            Assert.Equal("Title.ttf#Title", utils.GetFont("Title.ttf"));
            Assert.True(Native.PlatformUtilsInterface.IsAndroid() && Native.PlatformUtilsInterface.IsPhone() && Native.PlatformUtilsInterface.IsSmall());
            Assert.Equal(8, Native.PlatformUtilsInterface.OnPlatform(8, 12));
            // The platform and idiom changes below last only until the next test, because Host's
            // constructor sets Android and Phone again.
            Forms.RuntimePlatform = Device.iOS;
            Forms.Idiom = TargetIdiom.Tablet;
            Assert.Equal("Title", utils.GetFont("Title.ttf"));
            Assert.Equal(12.0, Native.PlatformUtilsInterface.OnPlatform(8.0, 12.0));
            Assert.True(Native.PlatformUtilsInterface.IsApple() && Native.PlatformUtilsInterface.IsLarge() && Native.PlatformUtilsInterface.IsDevice());
            Forms.RuntimePlatform = Device.UWP;
            // UWP fonts are looked up under /Assets. With four values OnPlatform picks the second
            // on UWP, the third on macOS and the fourth on Tizen.
            Assert.Equal("/Assets/Title.ttf#Title", utils.GetFont("Title.ttf"));
            Assert.Equal("w", Native.PlatformUtilsInterface.OnPlatform("a", "w", "m", "i"));
            Forms.RuntimePlatform = Device.macOS;
            Assert.Equal(3, Native.PlatformUtilsInterface.OnPlatform(1, 2, 3, 4));
            Forms.RuntimePlatform = "Tizen";
            Assert.Equal(4, Native.PlatformUtilsInterface.OnPlatform(1, 2, 3, 4));

            Assert.Equal("OpenUri: http://site.example\n", Printed(() => Native.PlatformUtilsInterface.OpenUrl("http://site.example")).Replace("\r", ""));
            Assert.DoesNotContain("OpenUri", Printed(() => Native.PlatformUtilsInterface.OpenUrl("not an address")));
        }

        [Fact]
        public void AndroidRenderersAreRegisteredAndHideSeparators()
        {
            Assert.Equal(typeof(Native.AdvancedTableViewRenderer), Registrar.Registered.GetHandlerType(typeof(Native.AdvancedTableView)));
            Assert.Equal(typeof(Native.CustomTabbedRenderer), Registrar.Registered.GetHandlerType(typeof(TabbedPage)));

            // SeparatorVisibility None sets the native list's DividerHeight to 0, and Default
            // gives it a nonzero height again. This shows the renderer reapplies the setting on
            // each SetElement.
            Native.AdvancedTableViewRenderer renderer = new Native.AdvancedTableViewRenderer(global::Android.App.Application.Context);
            renderer.SetElement(new Native.AdvancedTableView { SeparatorVisibility = SeparatorVisibility.None });
            Assert.Equal(0, renderer.Control.DividerHeight);
            renderer.SetElement(new Native.AdvancedTableView { SeparatorVisibility = SeparatorVisibility.Default });
            Assert.NotEqual(0, renderer.Control.DividerHeight);

            // Scrolling to the end while a plain TableView is the element raises nothing. After
            // switching to the AdvancedTableView with Count set to 10, one scroll to the end
            // raises InfiniteScroll exactly once.
            Native.AdvancedTableView table = new Native.AdvancedTableView();
            int raised = 0;
            table.InfiniteScroll += (s, e) => raised++;
            renderer.SetElement(new TableView());
            renderer.Control.ScrollToEnd();
            renderer.SetElement(table);
            renderer.Control.Count = 10;
            renderer.Control.ScrollToEnd();
            Assert.Equal(1, raised);
        }
    }
}
