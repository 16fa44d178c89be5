/*
 * Central static registry and entry point: it holds renderer pools for pages, content and cells,
 * picks the best renderer for an item by score unless a type-specific override exists, and routes
 * items and URLs to a WebView, the platform browser or a parent. It also turns image strings into
 * image sources and builds the root navigation (one stack, a drawer or tabs) from an item tree.
 * Renderer lookups and image and resource loading all read shared static dictionaries, so
 * registrations and Init belong before the first render or open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix
{
    /// <summary>
    /// All state is static and shared by the whole app; static field initializers run in textual
    /// order before the static constructor, so NAME is set before Name copies it and Assemblies,
    /// declared further down, exists before the constructor adds to it.
    /// </summary>
    public static class NordaLix
    {
        // default assembly (self)
        public static string NAME = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        // default name (Assembly of this file)
        public static string Name { get; set; } = NAME;

        /// <summary>
        /// Link modes compared with the HandleLinks values of items, parents and this class, and
        /// with HandleOpen; they are static fields rather than constants.
        /// </summary>
        public static long OPEN_DEFAULT = 0; // default Open (No overrule), add Option for global setting
        public static long OPEN_WEBVIEW = 1; // Load with WebView
        public static long OPEN_BROWSER = 2; // Load with Browser
        public static long HandleLinks { get; set; } = OPEN_DEFAULT; // set to OPEN_WEBVIEW to force WebView
        public static long HandleOpen { get; set; } = OPEN_BROWSER; // set how links, that match no strategy, are handled

        /// <summary>
        /// Maps a scheme prefix (the text before "://") to its loader; GetImage and LoadImage both
        /// consult it, and AddImageLoader throws on a prefix that is already registered.
        /// </summary>
        public static Dictionary<string, Api.ApiImageLoader> ImageLoaders = new Dictionary<string, ApiImageLoader>();
        /// <summary>
        /// Keyed by the full URL and holding the file a loader returned, so LoadImage asks a loader
        /// only once per URL while the entry stays.
        /// </summary>
        public static Dictionary<string, string> CachedImages = new Dictionary<string, string>();
        /// <summary>
        /// Feeds both CachingEnabled and CacheValidity of web images in GetImage: 7 gives a 7-day
        /// validity, and 0 or less turns caching off.
        /// </summary>
        public static int ImageCache { get; set; } = 7; // how many days Images should be cached (0 -> deaktivated)

        // Renderers
        // internal use, start with highest priority, highest number
        static Dictionary<Type, UI.Renderer> SpecificPageRenderers = new Dictionary<Type, Renderer>();
        /// <summary>
        /// Default page pool; with equal CanRender scores the earlier entry wins, because the
        /// search only replaces its current best on a strictly higher score.
        /// </summary>
        static List<UI.Renderer> PageRenderers = new List<Renderer> { new UI.ViewRenderer(), new UI.TableListRenderer(), new UI.WebViewRenderer() };

        static NordaLix()
        {
            // Registers the library's own assembly under its name so GetImage can resolve embedded
            // resources prefixed with that name.
            Assemblies.Add(NAME, System.Reflection.Assembly.GetExecutingAssembly());
        }

        // add renderer to renderer pool
        public static void AddPageRenderer(UI.PageRenderer renderer)
        {
            // Appended to the end of the pool, so a new renderer only wins over earlier ones with
            // a strictly higher score.
            PageRenderers.Add(renderer);
        }

        // specific override
        public static void AddPageRenderer(Item item, UI.PageRenderer renderer)
        {
            AddPageRenderer(item.GetType(), renderer);
        }

        public static void AddPageRenderer(Type type, UI.PageRenderer renderer)
        {
            // Type-specific overrides bypass scoring entirely; Dictionary.Add throws if the type
            // already has one, so the old entry must be removed first to replace it.
            SpecificPageRenderers.Add(type, renderer);
        }

        // get specific renderer
        public static UI.PageRenderer GetPageRenderer(Type type)
        {
            return ((UI.PageRenderer)GetRenderer(type, PageRenderers));
        }

        // get best renderer for item
        public static UI.PageRenderer GetPageRenderer(Item item)
        {
            // Index -1 means no list position, the same value Renderer.CanRender uses by default.
            return ((UI.PageRenderer)GetRenderer(item, PageRenderers, SpecificPageRenderers, -1));
        }

        public static void RemovePageRenderer(Type type)
        {
            // Removes only the first pool entry of exactly this type; specific overrides stay.
            RemoveRenderer(type, PageRenderers);
        }

        public static void RemoveSpecificPageRenderer(Type type)
        {
            SpecificPageRenderers.Remove(type);
        }

        // internal use, start with highest priority, highest number
        static Dictionary<Type, UI.Renderer> SpecificContentRenderers = new Dictionary<Type, Renderer>();
        static List<UI.Renderer> ContentRenderers = new List<Renderer> { new UI.PublisherHeaderRenderer(), new SimpleHeaderRenderer() };

        // add renderer to renderer pool
        public static void AddContentRenderer(UI.ContentRenderer renderer)
        {
            ContentRenderers.Add(renderer);
        }

        // specific override
        public static void AddContentRenderer(Item item, UI.ContentRenderer renderer)
        {
            AddContentRenderer(item.GetType(), renderer);
        }

        public static void AddContentRenderer(Type type, UI.ContentRenderer renderer)
        {
            SpecificContentRenderers.Add(type, renderer);
        }

        // get specific renderer
        public static UI.ContentRenderer GetContentRenderer(Type type)
        {
            return ((UI.ContentRenderer)GetRenderer(type, ContentRenderers));
        }

        // get best renderer for item
        public static UI.ContentRenderer GetContentRenderer(Item item)
        {
            return ((UI.ContentRenderer)GetRenderer(item, ContentRenderers, SpecificContentRenderers, -1));
        }

        public static void RemoveContentRenderer(Type type)
        {
            RemoveRenderer(type, ContentRenderers);
        }

        public static void RemoveSpecificContentRenderer(Type type)
        {
            SpecificContentRenderers.Remove(type);
        }

        // internal use, start with highest priority, highest number
        static Dictionary<Type, UI.Renderer> SpecificCellRenderers = new Dictionary<Type, Renderer>();
        /// <summary>
        /// The list index is passed through to CanRender, so a cell renderer can score the same
        /// item differently per row.
        /// </summary>
        static List<UI.Renderer> CellRenderers = new List<Renderer> { new AppCellRenderer(), new MenuCellRenderer(), new IconCellRenderer(), new ThumbnailCellRenderer(), new SimpleCellRenderer(), new TextCellRenderer(), new ViewCellRenderer() };
        
        // add renderer to renderer pool
        public static void AddCellRenderer(UI.CellRenderer renderer)
        {
            CellRenderers.Add(renderer);
        }

        // specific override
        public static void AddCellRenderer(Item item, UI.CellRenderer renderer)
        {
            AddCellRenderer(item.GetType(), renderer);
        }

        public static void AddCellRenderer(Type type, UI.CellRenderer renderer)
        {
            SpecificCellRenderers.Add(type, renderer);
        }

        // get specific renderer
        public static UI.CellRenderer GetCellRenderer(Type type)
        {
            return ((UI.CellRenderer)GetRenderer(type, CellRenderers));
        }

        // get best renderer for item
        public static UI.CellRenderer GetCellRenderer(Item item, long index)
        {
            return ((UI.CellRenderer)GetRenderer(item, CellRenderers, SpecificCellRenderers, index));
        }

        public static void RemoveCellRenderer(Type type)
        {
            RemoveRenderer(type, CellRenderers);
        }

        public static void RemoveSpecificCellRenderer(Type type)
        {
            SpecificCellRenderers.Remove(type);
        }

        public static string GetItemCode(Item item)
        {
            // Joins prefix and suffix with a dot, e.g. prefix "news" and suffix "42" give
            // "news.42".
            return item.Prefix + "." + item.Suffix;
        }

        /// <summary>
        /// An override for the item's exact runtime type wins without scoring. Otherwise every pool
        /// entry is scored and the highest kept; e.g. scores 1, 3, 3 select the second entry. An
        /// empty pool yields null, and a renderer scoring NONE can still be returned if nothing
        /// scores higher.
        /// </summary>
        private static Renderer GetRenderer(Item item, List<Renderer> renderers, Dictionary<Type, Renderer> specific, long index)
        {
            Type type = item.GetType();

            // first look at specific renderer list
            if(specific.ContainsKey(type))
                return specific[type];

            // search on whole list
            Renderer highest = null;

            foreach (Renderer current in renderers)
                if ((highest == null) || (current.CanRender(item, index) > highest.CanRender(item, index)))
                    highest = current;

            return highest;
        }

        /// <summary>
        /// Matches the exact runtime type only, so subclasses of the given type are not found, and
        /// returns null when nothing matches.
        /// </summary>
        private static Renderer GetRenderer(Type type, List<Renderer> renderers)
        {
            foreach (Renderer current in renderers)
                if (current.GetType() == type)
                    return current;

            return null;
        }

        /// <summary>
        /// Returns right after the first removal, so the foreach never continues over the list it
        /// just changed; an absent type leaves the list as it was.
        /// </summary>
        private static void RemoveRenderer(Type type, List<Renderer> renderers)
        {
            foreach(Renderer renderer in renderers)
            {
                if (renderer.GetType() == type)
                {
                    renderers.Remove(renderer);
                    return;
                }
            }
        }

        // Main Functions
        public static async Task<bool> Open(Item item, Parent parent, Design design)
        {
          // WebView is checked across item, parent and global setting before browser is checked at
          // any level, so a WebView setting anywhere outranks a browser setting elsewhere; e.g.
          // item BROWSER with global WEBVIEW opens in the WebView. Data is loaded before the
          // parent renders it.
          if (item.HandleLinks == OPEN_WEBVIEW || parent.HandleLinks == OPEN_WEBVIEW || HandleLinks == OPEN_WEBVIEW)
          {
              await Load(item);
            
              return await parent.Open(item, design, new WebViewRenderer());
          }
          else if (item.HandleLinks == OPEN_BROWSER || parent.HandleLinks == OPEN_BROWSER || HandleLinks == OPEN_BROWSER)
          {
            // The item is loaded before its Link goes to the platform browser; true is returned
            // whatever the load result.
            await Load(item); // Config: HandleLinks : OPEN_BROWSER
            
            Xamarin.PlatformUtilsInterface.OpenUrl(item.Link);
        
            return true;
          }

          // With no override at any level the parent gets a null renderer and chooses one itself.
          return await parent.Open(item, design);
        }

        public static Item CanOpen(string url)
        {
            // CanLaunchBrowser
            return null;
        }

        /// <summary>
        /// Same precedence as the item overload but without an item level; a WebView request wraps
        /// the URL in a StaticItem so the parent can open it like any item.
        /// </summary>
        public static async Task<bool> Open(String url, Parent parent, Design design)
        {
            if (parent.HandleLinks == OPEN_WEBVIEW || HandleLinks == OPEN_WEBVIEW)
            {
                StaticItem item = new StaticItem();
                item.Link = url;

                return await parent.Open(item, design, new WebViewRenderer());
            }
            if (parent.HandleLinks == OPEN_BROWSER || HandleLinks == OPEN_BROWSER)
            {
                Xamarin.PlatformUtilsInterface.OpenUrl(url);
                return true;
            }
            // else handle within default Behavior

            Item urlItem = CanOpen(url);
            // opens link to any item
            if (urlItem != null)
            {
                return await parent.Open(urlItem, design);
            }
            
            // If NordaLix Item opens this url, use it
            // otherwise use default open
            if (HandleOpen == OPEN_WEBVIEW)
            {
                StaticItem webItem = new StaticItem();
                webItem.Link = url;

                return await parent.Open(webItem, design, new WebViewRenderer());
            }
            Xamarin.PlatformUtilsInterface.OpenUrl(url);
        
            return true;
        }

        public static async Task<bool> Load(Item item)
        {
            // Search items are not loaded here and report false; every other item loads through
            // its own LoadData.
            if (item.IsSearch)
                return false;
            
            return await item.LoadData();
        }

        // Direct Render function, without Opening
        public static View Render(Item item, Parent parent, Page page, Design design) { return Render(item, parent, page, design, null); }
        public static View Render(Item item, Parent parent, Page page, Design design, Renderer renderer)
        {
            // An explicit renderer bypasses the registry; otherwise the best page renderer for the
            // item is chosen.
            Renderer ren = renderer ?? GetPageRenderer(item);

            return ren.Render(item, parent, page, design);
        }

        public static ImageSource GetImage(string url)
        {
            if (!Utils.StringUtils.Blank(url))
            {
                string lurl = url.ToLower();
                if (lurl.StartsWith("http://") || lurl.StartsWith("https://"))
                {
                    return new UriImageSource { Uri = new Uri(url), CachingEnabled = ImageCache > 0, CacheValidity = new TimeSpan(ImageCache, 0, 0, 0) };
                }
                else if (lurl.StartsWith("file://"))
                    return ImageSource.FromFile(url.Substring("file://".Length));
                else if (url.Contains("://"))
                {
                    // API.Extension:// scheme
                    string prefix = url.Substring(0, url.IndexOf("://"));
                    if (ImageLoaders.ContainsKey(prefix))
                    {
                        return new Xamarin.ApiImageSource { ApiUrl = url };
                    }
                }
                else // Search for prefixed default resource
                {
                    // Strings without a scheme are loaded as embedded resources when they begin
                    // with a registered assembly name and a dot, e.g. "MyApp.Images.logo.png" with
                    // assembly "MyApp"; anything else is treated as a file path.
                    foreach(var assembly in Assemblies)
                    {
                        if (url.StartsWith(assembly.Key + "."))
                            return ImageSource.FromResource(url, assembly.Value);
                    }
                }
                    
                return ImageSource.FromFile(url);
            }
            return Utils.Resources.GetPixel();
        }


        public static Dictionary<string, System.Reflection.Assembly> Assemblies { get; set; } = new Dictionary<string, System.Reflection.Assembly>();

        public static void AddAssembly(System.Reflection.Assembly assembly)
        {
            // Keyed by the simple assembly name; adding the same name twice throws.
            Assemblies.Add(assembly.GetName().Name, assembly);
        }

        public static void Init(System.Reflection.Assembly main, Design theme)
        {
            // Replaces the global Design that Parent.Open(item) and other default paths use.
            Design = theme;
            Init(main);
        }
        
        public static void Init(System.Reflection.Assembly main)
        {
            // Name switches from the library to the app assembly; Add throws if that name is
            // already present, e.g. when main is the library assembly the static constructor
            // already registered.
            Name = main.GetName().Name;
            Assemblies.Add(Name, main);
            
            Xamarin.PlatformUtilsInterface.Instance.Init();
        }

        public static void AddImageLoader(string prefix, ApiImageLoader loader)
        {
            ImageLoaders.Add(prefix, loader);
        }

        public static async Task<string> LoadImage(string url)
        {
            // The cache is checked before the prefix, so a cached file is returned even if its
            // loader was removed since. Strings without a scheme or with an unregistered prefix
            // yield null.
            if (url.Contains("://"))
            {
                if (CachedImages.ContainsKey(url))
                    return CachedImages[url];
                
                // API.Extension:// scheme
                string prefix = url.Substring(0, url.IndexOf("://"));
                if (ImageLoaders.ContainsKey(prefix))
                {
                    string file = await ImageLoaders[prefix].LoadImage(url);
                    // Stores whatever the loader returned, so the next call for this URL skips the
                    // loader.
                    CachedImages[url] = file;

                    return file;
                }
            }
            return null;
        }

        // set default design theme
        public static Design Design { get; set; } = new LightTheme();
        public static Design ContrastDesign { get; set; } = new DarkTheme();

        public static UI.Parent Start(Item item) { return Start(item, true); } // activate tablet drawer as default
        /// <summary>
        /// No children give a stack for the item itself, one child a stack for that child alone,
        /// more than five always a drawer, and two to five tabs unless tabletdrawer is on and the
        /// device is large; e.g. three children on a phone give three tabs.
        /// </summary>
        public static UI.Parent Start(Item item, bool tabletdrawer)
        {
            if (item.Children.Count == 0)
                return Navigator(item);

            if (item.Children.Count == 1)
                return Navigator(item.Children[0]);

            if((item.Children.Count > 5) || (tabletdrawer && Xamarin.PlatformUtilsInterface.IsLarge()))
                return Drawer(item);

            return Tabs(item);
        }
        
        public static UI.NavParent Navigator(Item item)
        {
            UI.NavParent parent = new NavParent();
            NavigationPage navigator = parent.Navigator;

            // A null icon leaves the navigation page icon as it was; otherwise the icon value is
            // converted to a FileImageSource.
            if (item.Icon != null)
                navigator.Icon = (FileImageSource)item.Icon;
            navigator.Title = item.Title;

            // Open is not awaited, so the parent is returned while its first page may still be
            // loading.
            parent.Open(item);

            return parent;
        }

        public static UI.DrawerParent Drawer(Item item)
        {
            UI.DrawerParent parent = new DrawerParent();
            parent.Open(item);

            return parent;
        }

        /// <summary>
        /// Each item gets its own navigation stack, and tabs appear in list order.
        /// </summary>
        public static UI.TabParent Tabs(List<Item> items)
        {
            List<UI.NavParent> parents = new List<NavParent>();

            foreach(Item item in items)
            {
                parents.Add(Navigator(item));
            }

            return Tabs(parents);
        }

        public static UI.TabParent Tabs(Item item)
        {
            return Tabs(item.Children);
        }

        public static UI.TabParent Tabs(List<UI.NavParent> parents)
        {
            UI.TabParent parent = new TabParent();
            TabbedPage tabs = parent.Tabs;

            foreach (UI.NavParent navigator in parents)
            {
                // The tab holds the NavigationPage itself, so each tab keeps its own back stack.
                tabs.Children.Add(navigator.Navigator);
            }

            return parent;
        }
    }
    
    /// <summary>
    /// Shows already built views as swipeable pages; the selector wraps each view because the items
    /// source holds views rather than data.
    /// </summary>
    public class SwipeView : CarouselView
    {
        public SwipeView(List<View> views)
        {
            this.ItemsSource = views;
            this.ItemTemplate = new SwipeViewTemplateSelector();
        }
    }
    
    public class SwipeViewTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Logs each item's type and returns a new template that wraps the item, cast to View, in a
        /// ViewCell; an item that is not a View fails that cast when the template is created.
        /// </summary>
        protected override DataTemplate OnSelectTemplate (object item, BindableObject container)
        {
            Console.WriteLine(item.GetType());
            return new DataTemplate (() => {
                return new ViewCell
                {
                    View = (View)item
                };
            });
        }
    }

    /// <summary>
    /// Dictionary whose Get overloads return a fallback instead of throwing on a missing key.
    /// </summary>
    public class HashMap<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Returns null for a missing key and the value as object otherwise, so callers must cast
        /// and value types come back boxed.
        /// </summary>
        public object Get(TKey key)
        {
            if (!ContainsKey(key))
                return null;
            
            return base[key];
        }

        /// <summary>
        /// Returns the given fallback when the key is missing, keeping the value type.
        /// </summary>
        public TValue Get(TKey key, TValue value)
        {
            if (!ContainsKey(key))
                return value;
            
            return base[key];
        }
    }
}
