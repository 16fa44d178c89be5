/*
 * Lets ViewItem instances supply their own cell views.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class ViewCellRenderer : CellRenderer
    {
        /// <summary>
        /// Accepting a ViewItem calls RenderCellView as a side effect before returning priority 3;
        /// every other item gets NONE.
        /// </summary>
        public override long CanRender(Item item, long index)
        {
            if (item is ViewItem vi)
            {
                vi.RenderCellView();
                return (3);
            }

            return (NONE);
        }

        /// <summary>
        /// The cast throws for anything but a ViewItem, so this relies on CanRender having accepted
        /// the item.
        /// </summary>
        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            return (((ViewItem) item).GetCellView(parent, page, design, index));
        }
    }
}
