/*
 * Stands in for the Android renderer and the touch screen. Show prints the page in view as text
 * once it has settled; Do carries out a command as a finger would; Run reads commands and prints
 * the page after each. Commands: tap N|TEXT, scroll, refresh, back, menu, tab N, search WORDS,
 * link N, toolbar [TEXT], choose TEXT, button TEXT, quit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Bitmap = Android.Graphics.Bitmap;

namespace Xamarin.Forms.Platform.Android
{
    public class Screen
    {
        private readonly Application app;
        private readonly List<Page> chain = new List<Page>();
        private readonly List<(TableView Table, Cell Cell, string Text)> cells = new List<(TableView, Cell, string)>();
        private readonly List<(Span Span, Label Label)> links = new List<(Span, Label)>();
        private readonly List<(View View, string Text)> texts = new List<(View, string)>();
        private readonly ConditionalWeakTable<ImageSource, Task<Bitmap>> images = new ConditionalWeakTable<ImageSource, Task<Bitmap>>();
        private readonly ConditionalWeakTable<TableView, TableViewRenderer> renderers = new ConditionalWeakTable<TableView, TableViewRenderer>();
        private ActionSheetArguments sheet;
        private AlertArguments alert;

        public Screen(Application app)
        {
            this.app = app;
            Application.Current = app;
            // Pages send these only once the platform shows them (IsPlatformEnabled, set in Render).
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => sheet = args);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alert = args);
            app.SendStart();
        }

        // Show returns once the text has not changed for Settle and no request is in flight.
        public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(300);

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(10);

        public void Run(TextReader input, TextWriter output)
        {
            bool echo = input != Console.In || Console.IsInputRedirected;
            output.WriteLine(Show());
            for (string line; (line = input.ReadLine()?.Trim()) != null && line != "quit";)
            {
                if (line != "")
                {
                    output.WriteLine(echo ? "> " + line : "");
                    try
                    {
                        Do(line);
                    }
                    catch (Exception e)
                    {
                        output.WriteLine("! " + e.Message);
                    }
                    output.WriteLine(Show());
                }
            }
        }

        public string Show()
        {
            var total = Stopwatch.StartNew();
            var same = Stopwatch.StartNew();
            string last = Render();
            while (total.Elapsed < Timeout && same.Elapsed < Settle)
            {
                Thread.Sleep(50);
                string now = Render();
                if (now != last || HttpWatch.Requests > 0)
                {
                    last = now;
                    same.Restart();
                }
            }
            return last;
        }

        /// <summary>
        /// Each command raises its events directly on the Forms element, with no native view or
        /// touch handling in between.
        /// </summary>
        public void Do(string command)
        {
            Render();
            string[] words = command.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                    Tap(arg);
                    break;
                case "scroll":
                    var table = Find<TableView>();
                    var context = Forms.Context ?? global::Android.App.Application.Context;
                    var renderer = renderers.GetValue(table, t => Registrar.Registered.GetHandlerForObject<TableViewRenderer>(t, context) ?? new TableViewRenderer(context));
                    if (renderer.Element != table)
                    {
                        renderer.SetElement(table);
                    }
                    renderer.Control.Count = TableViewRenderer.CountRows(table);
                    // A finger raises many Scroll events while the list moves; here one event
                    // jumps straight to the last rows.
                    renderer.Control.ScrollToEnd();
                    break;
                case "refresh":
                    Find<RefreshView>().IsRefreshing = true;
                    break;
                case "back":
                    var drawer = chain.OfType<FlyoutPage>().LastOrDefault(d => d.IsPresented);
                    var nav = chain.OfType<NavigationPage>().LastOrDefault(n => n.Navigation.NavigationStack.Count > 1);
                    // As with the Android back key, an open flyout closes first; but no page's
                    // OnBackButtonPressed is asked, and where a device would leave the app with
                    // nothing to pop, this throws.
                    if (drawer != null)
                    {
                        drawer.IsPresented = false;
                    }
                    else
                    {
                        (nav ?? throw new ArgumentException("nothing to go back to")).PopAsync();
                    }
                    break;
                case "menu":
                    var flyout = chain.OfType<FlyoutPage>().LastOrDefault() ?? throw new ArgumentException("no menu here");
                    flyout.IsPresented = !flyout.IsPresented;
                    break;
                case "tab":
                    var tabs = chain.OfType<TabbedPage>().LastOrDefault() ?? throw new ArgumentException("no tabs here");
                    tabs.CurrentPage = tabs.Children[Number(arg, tabs.Children.Count) - 1];
                    break;
                case "search":
                    var search = Find<SearchBar>();
                    search.Text = arg;
                    // The text is set in one step, so TextChanged fires once rather than once per
                    // key typed.
                    search.OnSearchButtonPressed();
                    break;
                case "link":
                    var link = links[Number(arg, links.Count) - 1];
                    // Every tap gesture on the span fires, whatever its NumberOfTapsRequired; a
                    // single real tap fires only those that need one tap.
                    link.Span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(g => g.SendTapped(link.Label));
                    break;
                case "toolbar":
                    var item = Enumerable.Reverse(chain).SelectMany(p => p.ToolbarItems).FirstOrDefault(t => arg == "" || t.Text == arg);
                    ((IMenuItemController)item ?? throw new ArgumentException("no such toolbar item")).Activate();
                    break;
                case "choose":
                    Choose(arg);
                    break;
                case "button":
                    var button = texts.Select(t => t.View).OfType<Button>().FirstOrDefault(b => Contains(b.Text, arg));
                    (button ?? throw new ArgumentException("no such button")).SendClicked();
                    break;
                default:
                    throw new ArgumentException("commands: tap N|TEXT, scroll, refresh, back, menu, tab N, search WORDS, link N, toolbar [TEXT], choose TEXT, button TEXT, quit");
            }
        }

        // Cell N; else the first view with TEXT that has, or sits in a view that has, a tap gesture;
        // else the first cell with TEXT.
        private void Tap(string arg)
        {
            if (int.TryParse(arg, out _))
            {
                var cell = cells[Number(arg, cells.Count) - 1];
                ((ITableViewController)cell.Table).Model.RowSelected(cell.Cell);
                return;
            }
            foreach (var text in texts.Where(t => Contains(t.Text, arg)))
            {
                for (Element e = text.View; e is View view; e = e.Parent)
                {
                    var gestures = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (gestures.Any())
                    {
                        // As with links, every tap gesture on the view fires, including those that
                        // need more than one tap.
                        gestures.ForEach(g => g.SendTapped(view));
                        return;
                    }
                }
            }
            var match = cells.FirstOrDefault(c => Contains(c.Text, arg));
            ((ITableViewController)match.Table ?? throw new ArgumentException("nothing to tap with that text")).Model.RowSelected(match.Cell);
        }

        // Answers the pending action sheet with the option TEXT, or the alert (true for its accept).
        private void Choose(string arg)
        {
            var options = sheet != null ? sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }) : new[] { alert?.Accept, alert?.Cancel };
            var answer = options.FirstOrDefault(o => o == arg) ?? options.FirstOrDefault(o => Contains(o, arg))
                ?? throw new ArgumentException("nothing to choose with that text");
            if (sheet != null)
            {
                var pending = sheet;
                sheet = null;
                pending.SetResult(answer);
            }
            else
            {
                var pending = alert;
                alert = null;
                pending.SetResult(answer == pending.Accept);
            }
        }

        private T Find<T>() where T : View
        {
            return texts.Select(t => t.View).OfType<T>().FirstOrDefault() ?? throw new ArgumentException("no " + typeof(T).Name + " here");
        }

        private static int Number(string arg, int count)
        {
            return int.TryParse(arg, out int n) && n >= 1 && n <= count ? n : throw new ArgumentException("give a number from 1 to " + count);
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string Shorten(string text, int length)
        {
            text = string.Join(" ", (text ?? "").Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            return text.Length > length ? text.Substring(0, length) + "…" : text;
        }

        private string Render()
        {
            // Other threads change the tree while it is read: then read it again.
            for (int i = 0; ; i++)
            {
                try
                {
                    chain.Clear();
                    cells.Clear();
                    links.Clear();
                    texts.Clear();
                    return RenderPage();
                }
                catch (Exception) when (i < 5)
                {
                    Thread.Sleep(20);
                }
            }
        }

        private string RenderPage()
        {
            var lines = new List<string>();
            for (Page page = app.MainPage; page != null;)
            {
                // What the platform sets on a page it shows; DisplayActionSheet waits for it.
                if (!page.IsPlatformEnabled)
                {
                    page.IsPlatformEnabled = true;
                }
                chain.Add(page);
                if (page is TabbedPage tabs)
                {
                    lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "*" + c.Title + "*" : c.Title)));
                }
                page = page is FlyoutPage drawer ? (drawer.IsPresented ? drawer.Flyout : drawer.Detail)
                    : page is NavigationPage nav ? nav.CurrentPage : page is TabbedPage tabbed ? tabbed.CurrentPage : null;
            }
            var shown = chain.LastOrDefault();
            lines.Insert(0, "== " + (string.IsNullOrEmpty(shown?.Title) ? "(no title)" : shown.Title) + " ==");
            var toolbar = Enumerable.Reverse(chain).SelectMany(p => p.ToolbarItems).Select(t => "[" + t.Text + "]").ToList();
            if (toolbar.Any())
            {
                lines.Insert(1, "toolbar: " + string.Join(" ", toolbar));
            }
            Walk((shown as ContentPage)?.Content, lines, 0);
            if (sheet != null)
            {
                lines.Add("-- action sheet: " + sheet.Title + " --");
                lines.Add(string.Join(" ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(o => o != null).Select(o => "[" + o + "]")));
            }
            if (alert != null)
            {
                lines.Add("-- alert: " + alert.Title + " --");
                lines.Add(alert.Message + " [" + alert.Accept + "] [" + alert.Cancel + "]");
            }
            return string.Join(Environment.NewLine, lines);
        }

        // Adds what element shows, one line a view; in a cell (shorten > 0) each line is shortened.
        private void Walk(Element element, List<string> lines, int shorten)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }
            string text = element is Label label ? LabelText(label)
                : element is Image image ? "[image " + Describe(image.Source) + "]"
                : element is Button button ? "[button " + button.Text + "]"
                : element is SearchBar search ? "[search: " + (string.IsNullOrEmpty(search.Text) ? "(" + search.Placeholder + ")" : search.Text) + "]"
                : element is WebView web ? "[web " + ((web.Source as UrlWebViewSource)?.Url ?? "html: " + Shorten((web.Source as HtmlWebViewSource)?.Html, 80)) + "]"
                : null;
            if (element is View view)
            {
                texts.Add((view, text));
            }
            if (text != null && text.Trim() != "")
            {
                lines.Add(shorten > 0 ? Shorten(text, shorten) : text);
            }
            else if (element is TableView table)
            {
                foreach (var section in table.Root)
                {
                    if (!string.IsNullOrEmpty(section.Title))
                    {
                        lines.Add("-- " + section.Title + " --");
                    }
                    foreach (var cell in section)
                    {
                        var parts = new List<string>();
                        if (cell is TextCell textCell)
                        {
                            parts.AddRange(new[] { textCell.Text, textCell.Detail, (cell as ImageCell)?.ImageSource != null ? "[image " + Describe(((ImageCell)cell).ImageSource) + "]" : null });
                        }
                        Walk((cell as ViewCell)?.View, parts, 80);
                        cells.Add((table, cell, string.Join(" · ", parts.Where(p => !string.IsNullOrWhiteSpace(p)))));
                        lines.Add(cells.Count + ". " + cells.Last().Text);
                    }
                }
            }
            else if (text == null)
            {
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                {
                    Walk(child, lines, shorten);
                }
            }
        }

        // The spans' text, with each span that has a tap gesture shown as a numbered link.
        private string LabelText(Label label)
        {
            var spans = label.FormattedText?.Spans.ToList();
            return spans == null || spans.Count == 0 ? label.Text : string.Concat(spans.Select(span =>
            {
                if (!span.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    return span.Text;
                }
                links.Add((span, label));
                return "[link " + links.Count + ": " + span.Text + "]";
            }));
        }

        private string Describe(ImageSource source)
        {
            if (source == null || source is UriImageSource || source is FileImageSource || source is StreamImageSource)
            {
                return (source as UriImageSource)?.Uri?.OriginalString ?? (source as FileImageSource)?.File ?? (source == null ? "none" : "resource");
            }
            // Any other source is shown as what its registered handler makes of it.
            var load = images.GetValue(source, s =>
            {
                var handler = Registrar.Registered.GetHandlerForObject<IImageSourceHandler>(s);
                return handler == null ? Task.FromResult(new Bitmap(s.GetType().Name, null))
                    : Task.Run(() => handler.LoadImageAsync(s, Forms.Context ?? global::Android.App.Application.Context));
            });
            return !load.IsCompleted ? "loading" : load.IsFaulted ? "error: " + load.Exception.InnerException.Message : load.Result?.Origin ?? "none";
        }
    }

    // Counts HttpClient requests in flight (from the events of its System.Net.Http event source), so
    // that Show waits for loads.
    internal sealed class HttpWatch : EventListener
    {
        private static int requests;
        private static HttpWatch instance;

        public static int Requests => requests;

        /// <summary>
        /// Requests stays at zero until Start has created the listener, so until then pending
        /// downloads do not keep Show waiting.
        /// </summary>
        public static void Start()
        {
            instance = instance ?? new HttpWatch();
        }

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
            {
                EnableEvents(source, EventLevel.Informational);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart" || e.EventName == "RequestStop")
            {
                Interlocked.Add(ref requests, e.EventName == "RequestStart" ? 1 : -1);
            }
        }
    }
}
