/*
 * Tabbed page renderer that keeps the Activity behind its context. Each time window focus changes,
 * it logs to the console whether the activity or its action bar is missing, then defers to the
 * base renderer.
 */
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TabbedPage), typeof(NordaLix.Xamarin.CustomTabbedRenderer))]

namespace NordaLix.Xamarin
{
    public class CustomTabbedRenderer : TabbedRenderer
    {
        private Activity activity;

        public CustomTabbedRenderer(Context context) : base(context)
        {
            // as gives null when the context is not an Activity, which the focus handler checks.
            activity = context as Activity;
        }

        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            System.Console.WriteLine("CustomTabbedRenderer");
            if (activity != null)
            {
                var actionBar = activity.ActionBar;
                if (actionBar != null)
                {
                    if (actionBar.TabCount > 0)
                    {
                        var tab = actionBar.GetTabAt(0);
                    }
                }
                else
                {
                    System.Console.WriteLine("actionBar is null");
                }
            }
            else
            {
                System.Console.WriteLine("activity is null");
            }

            base.OnWindowFocusChanged(hasWindowFocus);
        }
    }
}
