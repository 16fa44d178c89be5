/*
 * WebView that says whether its content may scroll (an embed in a header does not).
 */
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class AdvancedWebView : WebView
    {
        public bool AllowScroll { get; set; } = true;
    }
}
