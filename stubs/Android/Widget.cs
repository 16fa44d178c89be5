/*
 * Stands in for the Android SDK's View and the ListView that shows a TableView. Nothing is drawn:
 * ScrollToEnd moves the list to its last rows and raises Scroll as the device would.
 */
using System;

namespace Android.Views
{
    public class View
    {
        public int ScrollX { get; protected set; }

        public int ScrollY { get; protected set; }
    }
}

namespace Android.Widget
{
    public class AbsListView : Android.Views.View
    {
        public event EventHandler<ScrollEventArgs> Scroll;

        protected void OnScroll(int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            Scroll?.Invoke(this, new ScrollEventArgs(this, firstVisibleItem, visibleItemCount, totalItemCount));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }

            public int FirstVisibleItem { get; }

            public int VisibleItemCount { get; }

            public int TotalItemCount { get; }
        }
    }

    public class ListView : AbsListView
    {
        public const int RowHeight = 120;
        public const int VisibleRows = 8;

        public int DividerHeight { get; set; } = 1;

        // Rows in the list; the renderer keeps it up to date.
        public int Count { get; set; }

        public void ScrollToEnd()
        {
            int visible = Math.Min(Count, VisibleRows);
            ScrollY = Math.Max(0, Count - visible) * RowHeight;
            OnScroll(Count - visible, visible, Count);
        }
    }
}
