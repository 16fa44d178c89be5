/*
 * Android renderer for AdvancedTableView that adds infinite scrolling and optional hidden
 * separators to the native ListView. When a new element is attached, it subscribes to the list's
 * Scroll event and may clear the divider height. Each scroll then checks whether the last visible
 * row is within InfiniteThresholdItems of the end and, if so, calls TriggerInfiniteScroll. Errors
 * during setup are written to the console rather than thrown.
 */
using System;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(NordaLix.Xamarin.AdvancedTableView), typeof(NordaLix.Xamarin.AdvancedTableViewRenderer))]

namespace NordaLix.Xamarin
{
    public class AdvancedTableViewRenderer : TableViewRenderer
    {
        public AdvancedTableViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            // Base runs first so that Control, the native ListView, exists before it is used
            // below.
            base.OnElementChanged(e);

            try
            {
                var tableview = e.NewElement;
                if (tableview != null)
                {
                    // Exact type comparison, so subclasses of AdvancedTableView get no extra
                    // behavior.
                    if (tableview.GetType() == typeof(AdvancedTableView))
                    {
                        if (Control == null)
                            return;

                        var advancedTableView = (AdvancedTableView)tableview;
                        var native = Control;

                        ScrollEvents(advancedTableView, native);
                        HideSeparator(advancedTableView, native);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("AdvancedTableViewRenderer.OnElementChanged " + ex.Message);
            }
        }

        protected void ScrollEvents(AdvancedTableView tableview, Android.Widget.ListView native)
        {
            try
            {
                native.Scroll -= Scrolled;
                native.Scroll += Scrolled;
            }
            catch (Exception ex)
            {
                Console.WriteLine("AdvancedTableViewRenderer.ScrollEvents " + ex.Message);
            }
        }

        protected void Scrolled(object sender, AbsListView.ScrollEventArgs e)
        {
            if (Element != null && Element is AdvancedTableView)
            {
                var tableview = (AdvancedTableView)Element;
                //https://docs.microsoft.com/en-us/dotnet/api/xamarin.forms.scrolledeventargs
                if (e.FirstVisibleItem + e.VisibleItemCount >=
                                        e.TotalItemCount - tableview.InfiniteThresholdItems)
                {
                    // Reached when the visible rows come within the threshold of the end: first
                    // visible 10, 5 visible, 20 total and a threshold of 5 gives 15 >= 15. It
                    // fires again on every later scroll event while this holds.
                    tableview.TriggerInfiniteScroll(tableview,
                                         new ScrolledEventArgs(e.View.ScrollX, e.View.ScrollY));
                }
            }
        }

        protected void HideSeparator(AdvancedTableView tableview, Android.Widget.ListView native)
        {
            try
            {
                //separator visibility
                if (tableview.SeparatorVisibility == SeparatorVisibility.None)
                {
                    // Zero divider height hides the row dividers; other visibility settings leave
                    // the native default.
                    native.DividerHeight = 0;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("AdvancedTableViewRenderer.HideSeparator " + ex.Message);
            }
        }
    }
}
