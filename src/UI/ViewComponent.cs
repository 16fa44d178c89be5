/*
 * Adapts an already built view into a Component: CreateView returns the view given to the
 * constructor unchanged.
 */
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class ViewComponent : Component
    {
        protected View External { get; set; }
        
        public ViewComponent(Renderer renderer, Design design, View view) : base(renderer, design)
        {
            External = view;
        }

        public override View CreateView()
        {
            return (External);
        }
    }
}
