/*
 * Shows an item's Link in a WebView that fills the available space. Items with a blank link are
 * refused with NONE. A link claims priority 10 when the item's HandleLinks equals
 * NordaLix.OPEN_WEBVIEW, and 1 otherwise.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class WebViewRenderer : PageRenderer
    {
        public override long CanRender(Item item, long index)
        {
            if (StringUtils.Blank(item.Link))
            {
                return NONE;
            }
            if (item.HandleLinks == NordaLix.OPEN_WEBVIEW)
            {
                // The item's request to open links in a web view raises the claim from 1 to 10.
                return 10;
            }
            return 1;
        }

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            var link = item.Link;
            WebView view = new WebView
            {
                Source = link,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            return view;
        }
    }
}
