/*
 * Page-level counterpart of ViewCellRenderer, in which ViewItem instances supply their own page
 * view.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class ViewRenderer : PageRenderer
    {
        /// <summary>
        /// Accepting a ViewItem calls RenderView as a side effect and returns this renderer's
        /// Priority; all other items get NONE.
        /// </summary>
        public override long CanRender(Item item, long index)
        {
            if (item is ViewItem vi)
            {
                vi.RenderView();
                return (Priority);
            }

            return (NONE);
        }

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            // The cast assumes CanRender accepted the item as a ViewItem.
            return (((ViewItem)item).GetView(parent, page, design, index));
        }
    }
}
