/*
 * Hosts content in a master-detail drawer: the master side is a navigation stack in the contrast
 * design, and the detail side is a navigation stack in the main design. The first Open replaces
 * the placeholder master with the item's own page and then opens the item's first child. Later
 * opens either push onto the master stack on tablets or build a fresh NavParent and install its
 * navigator as the detail. Display and Refresh load an item and render it into a page, showing a
 * retry view on failure.
 */
using System;
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class DrawerParent : Parent
    {
        public ContentPage InitialMaster;
        public bool SecondOpenInDrawer { get; set; }

        public MasterDetailPage Drawer { get; set; }

        /// <summary>
        /// Both getters cast, so Drawer.Master and Drawer.Detail must hold NavigationPage
        /// instances.
        /// </summary>
        public NavigationPage Master
        {
            get { return (NavigationPage) Drawer.Master; }
            set { Drawer.Master = value; }
        }

        public NavigationPage Detail
        {
            get { return (NavigationPage) Drawer.Detail; }
            set { Drawer.Detail = value; }
        }

        public override Page Page
        {
            get { return Drawer; }    
        }

        /// <summary>
        /// Chaining to the other constructor first sets Drawer, which the Master and Detail setters
        /// below write into.
        /// </summary>
        public DrawerParent() : this(new MasterDetailPage())
        {
            InitialMaster = MasterPage();
            Master = MasterNav(InitialMaster);

            Detail = new NavigationPage(new ContentPage())
            {
                Title = "",
                BarTextColor = NordaLix.Design.BarTextColor,
                BarBackgroundColor = NordaLix.Design.BarColor,
                BackgroundColor = NordaLix.Design.NavBackgroundColor
            };
        }

        public DrawerParent(MasterDetailPage drawer)
        {
            Drawer = drawer;
        }

        /// <summary>
        /// Stays true while the master root is the placeholder from the constructor; the first Open
        /// replaces Master, and from then on this returns false.
        /// </summary>
        public override bool FirstOpen()
        {
            return (Master.RootPage == InitialMaster);
        }

        public ContentPage MasterPage()
        {
            return (MasterPage(""));
        }
        
        public ContentPage MasterPage(string title)
        {
            return (new ContentPage
            {
                Title = title,
                BackgroundColor = NordaLix.ContrastDesign.NavBackgroundColor
            });
        }

        public NavigationPage MasterNav(ContentPage page)
        {
            return (new NavigationPage(page)
            {
                Title = "☰",
                BarTextColor = NordaLix.ContrastDesign.BarTextColor,
                BarBackgroundColor = NordaLix.ContrastDesign.BarColor,
                BackgroundColor = NordaLix.ContrastDesign.NavBackgroundColor
            });
        }

        /// <summary>
        /// Any exception from loading or rendering is caught and replaced by a RetryRenderer view
        /// carrying its message; the result tells callers whether real content was shown.
        /// </summary>
        public async Task<bool> Display(Item item, Renderer renderer, ContentPage page, Design design)
        {
            try
            {
                await NordaLix.Load(item);
                page.Content = NordaLix.Render(item, this, page, design, renderer);
                return (true);
            }
            catch (Exception e)
            {
                page.Content = new RetryRenderer(renderer) {Error = e.Message}.Render(item, this, page, design);
                return (false);
            }
        }

        public override async Task<bool> Refresh(Page page, Item item, Design design, Renderer renderer)
        {
            // Clears the item before redisplaying it; page must be a ContentPage because of the
            // cast.
            item.Clear();
            return await Display(item, renderer, (ContentPage)page, design);
        }

        public override async Task<bool> Open(Item item, Design design, Renderer renderer)
        {
            if (FirstOpen())
            {
                ContentPage masterPage = MasterPage(item.Title);
                Master = MasterNav(masterPage);
                Drawer.IsPresented = false;
                if (!await Display(item, renderer, masterPage, NordaLix.ContrastDesign))
                    return (false);

                // FirstOpen is false by now, so opening the first child takes one of the later
                // branches and fills the master or detail stack.
                if (item.Children.Count > 0)
                {
                    Open(item.Children[0], design, renderer);
                }
            }
            else if (SecondOpenInDrawer && Master.RootPage == Master.CurrentPage 
                                        && Device.Idiom == TargetIdiom.Tablet
                                        && !item.IsSingle)
            {
                // Reached only on tablets with SecondOpenInDrawer set, while the master stack is
                // at its root and the item is not single; the item then drills down inside the
                // drawer.
                ContentPage masterPage = MasterPage(item.Title);
                Master.PushAsync(masterPage);
                return await Display(item, renderer, masterPage, NordaLix.ContrastDesign);
            }
            else
            {
                // Otherwise the drawer is closed and the item opens in a new NavParent styled with
                // the main design, whose navigator replaces the detail page.
                Drawer.IsPresented = false;
                NavParent navParent = new NavParent();
                await navParent.Open(item, NordaLix.Design, renderer);
                Detail = navParent.Navigator;
            }

            return (true);
        }
    }
}
