/*
 * Renders a cell as a horizontal row holding a square icon followed by the item title. The row has
 * padding of 10 and is aligned to the start. The icon comes from NordaLix.GetImage called with the
 * item's Icon value. The title uses the design's title color and cell title font.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class SimpleCellRenderer : TextCellRenderer
    {
        /// <summary>
        /// Used for both width and height, so the icon is always requested square, 25 by 25 by
        /// default.
        /// </summary>
        public long ImageSize = 25;

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            var icon = NordaLix.GetImage(item.Icon);
            var inner = new StackLayout
            {
                Padding = 10,
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    new Image
                    {
                        // The image is sized by ImageSize and centered vertically beside the
                        // label, and the label adds a horizontal margin of 5 between them.
                        Source = icon,
                        WidthRequest = ImageSize,
                        HeightRequest = ImageSize,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    },
                    new Label
                    {
                        Text = item.Title,
                        Margin = new Thickness(5, 0),
                        TextColor = design.TitleColor,
                        Font = design.CellTitleFont,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    }
                }
            };
            return inner;
        }
    }
}
