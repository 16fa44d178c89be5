/*
 * Stands in for Android.App of the Android SDK: the application context, an activity and its
 * action bar.
 */
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public ActionBar ActionBar { get; } = new ActionBar();
    }

    public class ActionBar
    {
        private readonly List<Tab> tabs = new List<Tab>();

        public int TabCount => tabs.Count;

        public void AddTab(Tab tab)
        {
            tabs.Add(tab);
        }

        public Tab GetTabAt(int index)
        {
            return tabs[index];
        }

        public class Tab
        {
            public string Text { get; set; }
        }
    }
}
