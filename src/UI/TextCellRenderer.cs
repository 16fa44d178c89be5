/*
 * Renders a cell holding only the item's title, left-aligned and vertically centered in a label
 * with the design's title color and cell title font. The label sits in the container from
 * UIUtils.Blank, given padding of 10 and start alignment.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;

namespace NordaLix.UI
{
    public class TextCellRenderer : CellRenderer
    {
        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            var inner = UIUtils.Blank();
                inner.Padding = 10;
                inner.HorizontalOptions = LayoutOptions.StartAndExpand;
                inner.Content = new Label
                {
                    Text = item.Title,
                    TextColor = design.TitleColor,
                    Font = design.CellTitleFont,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
            return inner;
        }
    }
}
