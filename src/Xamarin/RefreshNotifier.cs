/*
 * What a pull-to-refresh RefreshView binds to: its command runs HandleRefresh, and IsRefreshing
 * goes back to false when that is done.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class RefreshNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isRefreshing;

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await HandleRefresh();
                    IsRefreshing = false;
                });
            }
        }

        public abstract Task<bool> HandleRefresh();
    }
}
