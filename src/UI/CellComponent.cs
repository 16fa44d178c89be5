/*
 * Wraps a single child component's view in a clipped, padded StackLayout coloured from the design,
 * as the outer shell of a list cell.
 */
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class CellComponent : Component
    {
        public Component Child { get; set; }
        public double Height { get; set; }

        public CellComponent(Renderer renderer, Design design) : base(renderer, design)
        {
        }

        public override View CreateView()
        {
            StackLayout cell = new StackLayout()
            {
                BackgroundColor = Design.CellBackgroundColor,
                Padding = Design.CellMargin,
                IsClippedToBounds = true
            };
            
            // Child must be assigned before the view is created; a height is requested only when
            // positive, otherwise the layout sizes to its content.
            cell.Children.Add(Child.View);

            if (Height > 0)
            {
                cell.HeightRequest = Height;
            }

            return (cell);
        }
    }
    
}
