/*
 * Exercises the renderer registry on NordaLix: which page, cell and content renderer is chosen for
 * an item, how a higher Priority or a type-specific registration overrides the defaults, and how
 * removal brings the defaults back. A third test checks how Design and ThumbnailCellRenderer
 * options shape titles, cell bodies and line limits. The registry is static and shared by the
 * tests, so each test that adds a renderer removes it before it ends, and the cell test re-adds
 * the default MenuCellRenderer it removed.
 */
using NordaLix.Api;
using NordaLix.Api.Android;
using NordaLix.UI;
using NordaLix.UI.Theme;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace NordaLix.Tests
{
    public class RendererTests : Host
    {
        /// <summary>
        /// Returns a plain Label for any item, so only its Priority matters; the first test sets it
        /// to 5 so it outranks the default page renderers.
        /// </summary>
        class HighRenderer : PageRenderer
        {
            public override View Render(Item item, Parent parent, Page page, Design design, long index) { return new Label(); }
        }

        /// <summary>
        /// A distinct StaticItem subclass, so that a type-specific page renderer can be registered
        /// without affecting plain StaticItems.
        /// </summary>
        class Page2 : StaticItem { }

        [Fact]
        public void PageRendererByPrioritySpecificOverrideAndRemoval()
        {
            StaticItem plain = new StaticItem();
            StaticItem linked = new StaticItem { Link = "http://x.org" };
            Assert.IsType<TableListRenderer>(NordaLix.GetPageRenderer(plain));
            Assert.IsType<TableListRenderer>(NordaLix.GetPageRenderer(linked));
            // A link alone still gives the table renderer. WebViewRenderer wins for the linked
            // item only once HandleLinks is OPEN_WEBVIEW.
            linked.HandleLinks = NordaLix.OPEN_WEBVIEW;
            Assert.IsType<WebViewRenderer>(NordaLix.GetPageRenderer(linked));

            // With Priority 5 the new renderer is chosen even for a plain item, and it can also be
            // looked up by its own type.
            HighRenderer high = new HighRenderer { Priority = 5 };
            NordaLix.AddPageRenderer(high);
            Assert.Same(high, NordaLix.GetPageRenderer(plain));
            Assert.Same(high, NordaLix.GetPageRenderer(typeof(HighRenderer)));
            NordaLix.RemovePageRenderer(typeof(HighRenderer));
            Assert.Null(NordaLix.GetPageRenderer(typeof(HighRenderer)));
            // After removal by type, a lookup by that type returns null and the default choice
            // comes back.
            Assert.IsType<TableListRenderer>(NordaLix.GetPageRenderer(plain));

            HtmlRenderer html = new HtmlRenderer();
            // Registered for Page2 only, so it wins for a Page2 instance while a plain StaticItem
            // still gets the table renderer; RemoveSpecificPageRenderer undoes only this mapping.
            NordaLix.AddPageRenderer(typeof(Page2), html);
            Assert.Same(html, NordaLix.GetPageRenderer(new Page2()));
            Assert.IsType<TableListRenderer>(NordaLix.GetPageRenderer(plain));
            NordaLix.RemoveSpecificPageRenderer(typeof(Page2));
            Assert.IsType<TableListRenderer>(NordaLix.GetPageRenderer(new Page2()));
        }

        [Fact]
        public void RenderersThatCannotRenderStandBelow()
        {
            // HtmlRenderer reports NONE for an item without html and 1 once html is set.
            // WebViewRenderer reports NONE for a plain item.
            Assert.Equal(Renderer.NONE, new HtmlRenderer().CanRender(new StaticItem()));
            Assert.Equal(1, new HtmlRenderer().CanRender(new StaticItem { html = "<p>x</p>" }));
            Assert.Equal(Renderer.NONE, new WebViewRenderer().CanRender(new StaticItem()));

            MasterItem menu = new MasterItem();
            StaticItem entry = new StaticItem();
            // A child of a MasterItem gets the menu cell, a StaticItem with no parent gets the
            // icon cell, and an AndroidApp gets the app cell.
            menu.AddChild(entry);
            Assert.IsType<MenuCellRenderer>(NordaLix.GetCellRenderer(entry, 0));
            Assert.IsType<IconCellRenderer>(NordaLix.GetCellRenderer(new StaticItem(), 0));
            Assert.IsType<AppCellRenderer>(NordaLix.GetCellRenderer(new AndroidApp(new JObject()), 0));

            ThumbnailCellRenderer thumb = new ThumbnailCellRenderer();
            // A specific cell renderer for StaticItem outranks the menu cell. Removing both it and
            // MenuCellRenderer leaves the icon cell, and the default menu renderer is then added
            // back so later tests see the usual registry.
            NordaLix.AddCellRenderer(typeof(StaticItem), thumb);
            Assert.Same(thumb, NordaLix.GetCellRenderer(entry, 0));
            NordaLix.RemoveSpecificCellRenderer(typeof(StaticItem));
            NordaLix.RemoveCellRenderer(typeof(MenuCellRenderer));
            Assert.IsType<IconCellRenderer>(NordaLix.GetCellRenderer(entry, 0));
            NordaLix.AddCellRenderer(new MenuCellRenderer());

            // For content renderers, a publisher item gets the publisher header and a plain item
            // gets the simple header.
            Assert.IsType<PublisherHeaderRenderer>(NordaLix.GetContentRenderer(new Api.iTunes.OblaVelPublisher()));
            Assert.IsType<SimpleHeaderRenderer>(NordaLix.GetContentRenderer(new StaticItem()));
        }

        [Fact]
        public void DesignOptionsShapeTitlesAndSummaries()
        {
            // TitleCase UPPER or LOWER changes the title's case, while LightTheme with its default
            // keeps the title as given.
            Design design = new DarkTheme { TitleCase = Design.UPPER };
            Assert.Equal("ABC", TextComponent.GetTitle("aBc", design));
            design.TitleCase = Design.LOWER;
            Assert.Equal("abc", TextComponent.GetTitle("aBc", design));
            Assert.Equal("aBc", TextComponent.GetTitle("aBc", new LightTheme()));
            Assert.NotEqual(new LightTheme().TitleColor, design.TitleColor);

            StaticItem item = new StaticItem { Title = "T", Body = "line one\nline two", Owner = new OwnerItem { Title = "Ann" } };
            ThumbnailCellRenderer cell = new ThumbnailCellRenderer();
            // CellBody selects the body text: OWNER gives the owner's title, DESCRIPTION gives the
            // body with its newline turned into a space, and NONE gives an empty string.
            design.CellBody = Design.OWNER;
            Assert.Equal("Ann", cell.GetBody(item, design));
            design.CellBody = Design.DESCRIPTION;
            Assert.Equal("line one line two", cell.GetBody(item, design));
            design.CellBody = Design.NONE;
            Assert.Equal("", cell.GetBody(item, design));
            // The cell's own Summary takes over from design.CellBody, which is still NONE here.
            // With no Created date set on the item, OWNERDATE gives "Ann" and a newline, and ALL
            // adds a blank line and then the flattened body.
            cell.Summary = Design.OWNERDATE;
            Assert.Equal("Ann\n", cell.GetBody(item, design));
            cell.Summary = Design.ALL;
            Assert.Equal("Ann\n\nline one line two", cell.GetBody(item, design));

            Label label = new Label();
            // SetLines caps the label at the given line count and truncates the tail.
            TextComponent.SetLines(2, label);
            Assert.Equal(2, label.MaxLines);
            Assert.Equal(LineBreakMode.TailTruncation, label.LineBreakMode);
            // A cell TextComponent takes its title line count from design.CellTitleLines until
            // TitleLines is set directly.
            TextComponent text = new TextComponent(cell, design) { Cell = true };
            Assert.Equal(design.CellTitleLines, text.TitleLines);
            text.TitleLines = 4;
            Assert.Equal(4, text.TitleLines);
        }
    }
}
