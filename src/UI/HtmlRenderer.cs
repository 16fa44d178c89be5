/*
 * Shows an item's Html in a WebView and offers this renderer's Priority only when that Html is not
 * blank. A fragment with no html tag is first wrapped into a full document that carries the Style
 * CSS.
 */
using System;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class HtmlRenderer : PageRenderer
    {
        public String Style { get; set; } = "* { font-family: sans-serif; }";
        
        public override long CanRender(Item item, long index)
        {
            if (StringUtils.Blank(item.Html))
            {
                return NONE;
            }
            return Priority;
        }

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            var view = new WebView
            {
                Source = GetHtml(item),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            return view;
        }

        public virtual HtmlWebViewSource GetHtml(Item item)
        {
            string html = item.Html;
            // The check is case-insensitive, so "<HTML>" passes unchanged, while "<p>Hi</p>"
            // becomes "<html><head><style>* { font-family: sans-serif;
            // }</style></head><body><p>Hi</p></body></html>".
            if (!html.ToLower().Contains("<html"))
            {
                html = "<html><head><style>" + Style + "</style></head><body>" + html + "</body></html>";
            }
            return new HtmlWebViewSource
            {
                Html = html
            };
        }
    }
}
