/*
 * Renders an item as a cell combining a 16:9 thumbnail with its title and body text. It nests a
 * TextComponent and an ImageComponent inside a WrapComponent inside a CellComponent.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class ThumbnailCellRenderer : ImageCellRenderer
    {
        public ThumbnailCellRenderer()
        {
            // The image aspect is set to 16:9 here; TitleLines, BodyLines and Corners are read
            // from the inherited renderer settings.
            ImageAspect = AspectView.ASPECT_16BY9;
        }

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            TextComponent body = new TextComponent(this, design)
            {
                Title = item.Title,
                Body = GetBody(item, design),
                TitleLines = TitleLines,
                BodyLines = BodyLines,
                Cell = true
            };

            ImageComponent image = new ImageComponent(this, design)
            {
                Url = item.Image,
                Width = 0,
                AspectRatio = ImageAspect,
                Corners = Corners
            };


            WrapComponent wrap = new WrapComponent(this, design)
            {
                Image = image,
                Body = body
            };

            CellComponent cell = new CellComponent(this, design)
            {
                Child = wrap
            };

            return (cell.View);
        }
    }
}
