/*
 * Drives whole screens through helpers inherited from Host: Open takes a page and gives a Screen,
 * and Show and Do return its text, Do doing so after sending a command such as tap, back, scroll
 * or refresh. The assertions look for fragments in that text. The tests cover how NordaLix.Start
 * chooses a navigator, tabs or a drawer, how taps follow HandleLinks, what a single item page
 * shows, paging and refresh, retry after a failed load, the toolbar menu, and custom view and
 * swipe renderers. Forms.Idiom and the Connectivity override are static, so the tests set them
 * back to Phone and null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace NordaLix.Tests
{
    public class UITests : Host
    {
        /// <summary>
        /// Builds a MasterItem with the given number of StaticItem children, each with its own
        /// title, link and body, numbered from 1.
        /// </summary>
        static MasterItem Menu(int children)
        {
            MasterItem menu = new MasterItem { Title = "Menu" };
            for (int i = 1; i <= children; i++)
            {
                menu.AddChild(new StaticItem { Title = "Item " + i, Link = "http://site.example/" + i, Body = "Body " + i });
            }
            return menu;
        }

        [Fact]
        public void StartGivesNavigatorTabsOrDrawer()
        {
            // On a phone, Start chooses by child count: 0 or 1 gives a NavParent, which with one
            // child opens on that child; 3 and 5 give tabs; 6 gives a drawer.
            Assert.IsType<NavParent>(NordaLix.Start(Menu(0)));
            NavParent single = Assert.IsType<NavParent>(NordaLix.Start(Menu(1)));
            Assert.Equal("Item 1", single.Navigator.Title);
            TabParent tabs = Assert.IsType<TabParent>(NordaLix.Start(Menu(5)));
            Assert.Equal(5, tabs.Tabs.Children.Count);
            Assert.IsType<DrawerParent>(NordaLix.Start(Menu(6)));
            // On a tablet, two children already give a drawer, unless the second argument is
            // false, which keeps tabs.
            Forms.Idiom = TargetIdiom.Tablet;
            Assert.IsType<DrawerParent>(NordaLix.Start(Menu(2)));
            Assert.IsType<TabParent>(NordaLix.Start(Menu(2), false));
            Forms.Idiom = TargetIdiom.Phone;

            // The first tab is marked selected with asterisks, and "tab 2" switches to the second
            // item's page.
            Screen screen = Open(NordaLix.Start(Menu(3)).Page);
            Assert.Contains("tabs: *Item 1* | Item 2 | Item 3", screen.Show());
            Assert.Contains("== Item 2 ==", Do(screen, "tab 2"));
        }

        [Fact]
        public void TappedCellOpensItsItemAsHandleLinksSays()
        {
            MasterItem menu = Menu(3);
            // Child 1 keeps the default and opens as a page inside the app, child 2 opens in a web
            // view, and child 3 opens in the external browser, which the screen text reports as
            // OpenUri.
            menu.Children[1].HandleLinks = NordaLix.OPEN_WEBVIEW;
            menu.Children[2].HandleLinks = NordaLix.OPEN_BROWSER;
            Screen screen = Open(NordaLix.Navigator(menu).Page);
            Assert.Contains("3. [image resource] · Item 3", screen.Show());

            string page = Do(screen, "tap 1");
            Assert.Contains("== Item 1 ==", page);
            Assert.Contains("Body 1", page);
            // Going back to the list before each tap keeps the row numbers pointing at the menu.
            Do(screen, "back");
            Assert.Contains("[web http://site.example/2]", Do(screen, "tap 2"));
            Do(screen, "back");
            Assert.Contains("OpenUri: http://site.example/3", Do(screen, "tap 3"));

            // A drawer shows its first item's page at once. After "menu" opens the drawer, tapping
            // an entry opens it and closes the drawer again.
            DrawerParent drawer = NordaLix.Drawer(menu);
            screen = Open(drawer.Page);
            Assert.Contains("== Item 1 ==", screen.Show());
            Do(screen, "menu");
            Assert.Contains("[web http://site.example/2]", Do(screen, "tap 2"));
            Assert.False(drawer.Drawer.IsPresented);

            NavParent nav = NordaLix.Navigator(new StaticItem { Title = "Start" });
            screen = Open(nav.Page);
            screen.Show();
            // NordaLix.Open follows the parent's HandleLinks. On a new NavParent the url goes to
            // the browser, which Printed captures; after OPEN_WEBVIEW is set, the url shows in a
            // web view on the screen.
            Assert.Contains("OpenUri: http://site.example/x", Printed(() => NordaLix.Open("http://site.example/x", nav, NordaLix.Design)));
            nav.HandleLinks = NordaLix.OPEN_WEBVIEW;
            NordaLix.Open("http://site.example/y", nav, NordaLix.Design);
            Assert.Contains("[web http://site.example/y]", screen.Show());
        }

        /// <summary>
        /// Overrides only EmbedUrl, which makes the page show a web view player in place of an
        /// image header.
        /// </summary>
        class Embedded : StaticItem
        {
            public override string EmbedUrl => "https://player.example/1";
        }

        [Fact]
        public void SingleItemPageShowsHeaderTitleOwnerBodyAndLinks()
        {
            StaticItem item = new StaticItem
            {
                Title = "News",
                Image = "http://site.example/news.png",
                Body = "Read <a href=\"http://site.example/more\">more</a> here",
                Owner = new OwnerItem("ann") { Title = "Ann Author", Body = "About Ann" },
                Created = new DateTime(2024, 5, 1),
                Link = "http://site.example/news"
            };
            Screen screen = Open(NordaLix.Navigator(item).Page);
            string page = screen.Show();
            // The page shows a toolbar item, the image, and then title, owner, date and body on
            // one line. Each HTML link is numbered so that "link 1" can follow it.
            Assert.Contains("toolbar: [⇧]", page);
            Assert.Contains("[image http://site.example/news.png]", page);
            Assert.Contains("News · Ann Author · May 1, 2024 · Read [link 1: more] here", page);
            Assert.Contains("OpenUri: http://site.example/more", Do(screen, "link 1"));

            // Tapping the owner's name opens the owner as an item page with its own body.
            page = Do(screen, "tap Ann Author");
            Assert.Contains("== Ann Author ==", page);
            Assert.Contains("About Ann", page);

            screen = Open(NordaLix.Navigator(new Embedded { Title = "Player" }).Page);
            page = screen.Show();
            Assert.Contains("[web html: <html>", page);
            Assert.DoesNotContain("[image", page);
            // GetEmbed wraps the embed HTML in an AdvancedWebView whose iframe uses EmbedUrl and
            // whose scrolling is off.
            global::NordaLix.Xamarin.AdvancedWebView web = (global::NordaLix.Xamarin.AdvancedWebView)SimpleHeaderRenderer.GetEmbed(new Embedded().Embed, NordaLix.Design).Content;
            Assert.Contains("<iframe src=\"https://player.example/1\"", ((HtmlWebViewSource)web.Source).Html);
            Assert.False(web.AllowScroll);
        }

        [Fact]
        public void ScrollingToTheEndLoadsMoreAndPullToRefreshReloads()
        {
            // With PerPage 3 the list first shows 3 rows. Each scroll to the end adds the next
            // page, giving 6 and then 8 rows, and a scroll after the last page leaves the text
            // unchanged. A refresh drops back to 3 rows, and the next scroll loads page two again,
            // with post 103 at row 6.
            WordpressPosts posts = (WordpressPosts)new Wordpress(Server) { PerPage = 3 }.GetPosts();
            Screen screen = Open(NordaLix.Navigator(posts).Page);
            Assert.DoesNotContain("4. ", screen.Show());
            Assert.Contains("6. ", Do(screen, "scroll"));
            string page = Do(screen, "scroll");
            Assert.Contains("8. ", page);
            Assert.Equal(page, Do(screen, "scroll"));

            page = Do(screen, "refresh");
            Assert.Contains("3. ", page);
            Assert.DoesNotContain("4. ", page);
            page = Do(screen, "scroll");
            Assert.Contains("6. [image " + Server + "/images/post-103", page);
        }

        [Fact]
        public void FailedLoadShowsRetryAndATapLoadsAgain()
        {
            // With Connectivity forced to None the load fails and a retry row appears. Tapping it
            // while still offline keeps the row; once the override is cleared, a tap loads two
            // posts and removes the row. The drawer case does the same after the menu is opened.
            global::Xamarin.Essentials.Connectivity.Override = global::Xamarin.Essentials.NetworkAccess.None;
            Screen screen = Open(NordaLix.Navigator(new Wordpress(Server) { PerPage = 2 }.GetPosts()).Page);
            Assert.Contains("No Internet Connection\nTap To Retry", screen.Show());
            Assert.Contains("Tap To Retry", Do(screen, "tap Retry"));
            global::Xamarin.Essentials.Connectivity.Override = null;
            string page = Do(screen, "tap Retry");
            Assert.Contains("2. ", page);
            Assert.DoesNotContain("Retry", page);

            global::Xamarin.Essentials.Connectivity.Override = global::Xamarin.Essentials.NetworkAccess.None;
            screen = Open(NordaLix.Drawer(new Wordpress(Server) { PerPage = 2 }.GetPosts()).Page);
            Assert.Contains("No Internet Connection\nTap To Retry", Do(screen, "menu"));
            global::Xamarin.Essentials.Connectivity.Override = null;
            page = Do(screen, "tap Retry");
            Assert.Contains("2. ", page);
            Assert.DoesNotContain("Retry", page);
        }

        [Fact]
        public void ToolbarOpensInBrowserOrShares()
        {
            // The toolbar opens a sheet with three choices. Open In Browser and Share Link act on
            // the item's Link, and Cancel does neither.
            Screen screen = Open(NordaLix.Navigator(new StaticItem { Title = "Page", Link = "http://site.example/p" }).Page);
            screen.Show();
            Assert.Contains("[Open In Browser] [Share Link] [Cancel]", Do(screen, "toolbar"));
            Assert.Contains("OpenUri: http://site.example/p", Do(screen, "choose Open In Browser"));
            Do(screen, "toolbar");
            Assert.Contains("Share: Share Link http://site.example/p", Do(screen, "choose Share Link"));
            Do(screen, "toolbar");
            string page = Do(screen, "choose Cancel");
            Assert.DoesNotContain("OpenUri", page);
            Assert.DoesNotContain("Share:", page);
        }

        /// <summary>
        /// A ViewItem supplies its own views: GetCellView gives the list row, which receives the
        /// row index, and GetView gives the page opened on tap.
        /// </summary>
        class ViewsItem : ViewItem
        {
            public override View GetView(Parent parent, Page page, Design design, long index) => new Label { Text = "own view" };
            public override View GetCellView(Parent parent, Page page, Design design, long index) => new Label { Text = "own cell " + index };
        }

        /// <summary>
        /// Returns two fixed labels, which GetHeaderView stacks in a StackLayout.
        /// </summary>
        class Swipe : SwipeHeaderRenderer
        {
            public override List<View> GetSwipeViews(Item item, Design design) => new List<View> { new Label { Text = "one" }, new Label { Text = "two" } };
        }

        [Fact]
        public void HtmlViewAndSwipeRenderers()
        {
            StaticItem html = new StaticItem { html = "<p>Hi</p>" };
            // HtmlRenderer wraps the item's html in a full HTML page with a sans-serif style.
            WebView web = (WebView)NordaLix.Render(html, null, null, NordaLix.Design, new HtmlRenderer());
            Assert.Equal("<html><head><style>* { font-family: sans-serif; }</style></head><body><p>Hi</p></body></html>", ((HtmlWebViewSource)web.Source).Html);

            // IsSingle false makes the item show as a list of its children.
            StaticItem list = new StaticItem { Title = "Views", IsSingle = false };
            list.AddChild(new ViewsItem());
            Screen screen = Open(NordaLix.Navigator(list).Page);
            Assert.Contains("1. own cell", screen.Show());
            Assert.Contains("own view", Do(screen, "tap 1"));

            StackLayout swipe = (StackLayout)new Swipe().GetHeaderView(html, null, null, NordaLix.Design);
            Assert.Equal(2, swipe.Children.Count);
            // SwipeView keeps the views it is given as its ItemsSource list.
            Assert.Equal(2, ((List<View>)new SwipeView(new List<View> { new Label(), new Label() }).ItemsSource).Count);
        }
    }
}
