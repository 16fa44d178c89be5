/*
 * Renders a list item as a fresh TableViewComponent, passing along the separator setting.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class TableListRenderer : ListRenderer
    {
        /// <summary>
        /// Design.FROMDESIGN keeps the design's separator visibility; any other value is cast to
        /// SeparatorVisibility by TableViewComponent.
        /// </summary>
        public int ShowSeperators { get; set; } = Design.FROMDESIGN;

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            TableViewComponent tableViewComponent = new TableViewComponent(this, design)
            {
                Item = item, 
                Page = page, 
                Parent = parent,
                ShowSeperators = this.ShowSeperators
            };

            return (tableViewComponent.View);
        }
    }
}
