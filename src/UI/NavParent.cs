/*
 * Shows items as pages on a Xamarin.Forms navigation stack. A new, empty navigator gets a blank
 * placeholder page, which the first Open reuses; each later Open pushes a new page. Display loads
 * the item, renders it into the page and attaches a PageRefreshNotifier as binding context. For
 * single linked items it also adds a toolbar button, and failures become a retry view.
 * PageRefreshNotifier keeps the arguments of that display so a refresh can call Refresh with the
 * same page, item, design and renderer.
 */
using System;
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace NordaLix.UI
{
    public class NavParent : Parent
    {
        public NavigationPage Navigator { get; set; }
        public ContentPage FirstPage { get; set; }
        public Design Design { get; set; }

        public override Page Page
        {
            get { return Navigator; }    
        }
        
        public NavParent() : this(new NavigationPage())
        {
        }

        public NavParent(NavigationPage navigator) : this(navigator, NordaLix.Design)
        {
        }

        /// <summary>
        /// Starts true through its initializer, which runs before the constructor body; the
        /// constructor sets it false when the navigator already has a root page.
        /// </summary>
        public bool FirstTime { get; set; } = true;
        
        public NavParent(NavigationPage navigator, Design design)
        {
            Design = design;
            Navigator = navigator;
            Navigator.BarBackgroundColor = design.BarColor;
            Navigator.BarTextColor = design.BarTextColor;
            Navigator.BackgroundColor = design.NavBackgroundColor;
            // Pushing a placeholder gives the first Open a page to fill without pushing again.
            if (Navigator.RootPage == null)
            {
                FirstPage = new ContentPage {Title = "", BackgroundColor = Color.Transparent,
                    Content = new StackLayout {BackgroundColor = Color.Transparent}};
                navigator.PushAsync(FirstPage);
            }
            else
            {
                FirstTime = false;
            }
        }

        public override bool FirstOpen()
        {
            return (FirstTime);
        }

        public override async Task<bool> Open(Item item, Design design, Renderer renderer)
        {
            ContentPage page;
            if (FirstTime)
            {
                page = FirstPage;
                page.Title = item.Title ?? "";
                FirstTime = false;
            }
            else
            {
                page = new ContentPage
                {
                    Title = item.Title ?? "",
                    BackgroundColor = Color.Transparent,
                    Content = new StackLayout {BackgroundColor = Color.Transparent}
                };
                Navigator.PushAsync(page);
            }

            // Display is not awaited, so Open returns true while loading and rendering continue.
            Display(page, item, design, renderer);
            return (true);
        }

        public async Task<bool> Display(ContentPage page, Item item, Design design, Renderer renderer)
        {
            try
            {
                bool success = await NordaLix.Load(item);
                // Search items are rendered even when loading fails, as their rows come from the
                // search bar; any other failed load throws into the catch below.
                if (success||item.IsSearch)
                {
                    page.Content = NordaLix.Render(item, this, page, design, renderer);

                    page.BindingContext = new PageRefreshNotifier(this,page,item,design,renderer);

                    page.Title = item.Title;
                    if (item.IsSingle && !StringUtils.Blank(item.Link))
                    {
                        // Toolbar items are cleared first, so repeated displays of the same page,
                        // such as a refresh, leave a single button.
                        page.ToolbarItems.Clear();
                        page.ToolbarItems.Add(new ToolbarItem
                        {
                            Text = "⇧",
                            Command = new Command(async () =>
                            {
                                UIUtils.OpenIn(page, item.Link);
                            })
                        });
                    }

                    return (true);
                }
                throw new Exception("Item not loaded");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                Console.WriteLine(e.Message);
                RetryRenderer retryRenderer = new RetryRenderer(renderer) {Error = e.Message};
                page.Content = retryRenderer.Render(item, this, page, design);
                return (false);
            }
        }

        /// <summary>
        /// Returns true whatever Display reports.
        /// </summary>
        public override async Task<bool> Refresh(Page page, Item item, Design design, Renderer renderer)
        {
            item.Clear();
            await Display((ContentPage)page, item, design, renderer);
            return (true);
        }
    }
    
    public class PageRefreshNotifier : Xamarin.RefreshNotifier
    {
        protected NavParent Parent;
        protected ContentPage Page;
        protected Api.Item Item;
        protected Renderer Renderer;
        protected Design Design;

        public PageRefreshNotifier(NavParent parent, ContentPage page, Item item,
            Design design, Renderer renderer)
        {
            Parent = parent;
            Page = page;
            Item = item;
            Renderer = renderer;
            Design = design;
        }
        
        /// <summary>
        /// Forwards a refresh to the NavParent, which clears the item and displays it again on the
        /// same page with the same design and renderer.
        /// </summary>
        public override async Task<bool> HandleRefresh()
        {
            return await Parent.Refresh(Page, Item, Design, Renderer);
        }
    }
}
