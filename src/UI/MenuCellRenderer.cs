/*
 * Renders items whose parent is a MasterItem as icon-and-title cells, claiming priority 3 for
 * them.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class MenuCellRenderer : SimpleCellRenderer
    {
        public override long CanRender(Item item, long index)
        {
            return item.Parent != null && item.Parent is MasterItem ? 3 : NONE;
        }
    }
}
