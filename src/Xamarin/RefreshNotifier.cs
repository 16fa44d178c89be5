/*
 * What a pull-to-refresh RefreshView binds to: its command, given the RefreshView, runs
 * HandleRefresh and then ends the view's refreshing.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class RefreshNotifier
    {
        public ICommand RefreshCommand
        {
            get
            {
                return new Command<RefreshView>(async refresh =>
                {
                    await HandleRefresh();
                    refresh.IsRefreshing = false;
                });
            }
        }

        public abstract Task<bool> HandleRefresh();
    }
}
