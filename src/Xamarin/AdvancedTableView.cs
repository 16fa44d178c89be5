/*
 * TableView with the options the table component sets: separator visibility, hidden blank
 * headers, pull to refresh and infinite scrolling. MainView is the view that goes on the page:
 * with PullToRefresh, the table inside a RefreshView whose command is the page's RefreshNotifier's.
 */
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class AdvancedTableView : TableView
    {
        public SeparatorVisibility SeparatorVisibility { get; set; } = SeparatorVisibility.Default;
        public bool HideBlankHeaders { get; set; }
        public bool PullToRefresh { get; set; }
        public int InfiniteThresholdItems { get; set; } = 3;

        public event EventHandler<ScrolledEventArgs> InfiniteScroll;

        public void TriggerInfiniteScroll(object sender, ScrolledEventArgs e)
        {
            InfiniteScroll?.Invoke(sender, e);
        }

        private View mainView;

        public View MainView
        {
            get
            {
                if (mainView == null)
                {
                    mainView = this;
                    if (PullToRefresh)
                    {
                        RefreshView refresh = new RefreshView { Content = this, VerticalOptions = VerticalOptions };
                        refresh.CommandParameter = refresh;
                        refresh.SetBinding(RefreshView.CommandProperty, nameof(RefreshNotifier.RefreshCommand));
                        mainView = refresh;
                    }
                }
                return mainView;
            }
        }
    }
}
