/*
 * Renderer base whose RenderAdditional returns null by default, in which case TableViewComponent
 * adds no extra section.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class ContentRenderer : Renderer
    {
        public virtual View RenderAdditional
            (Item item, Parent parent, Page page, Design design)
        {
            return (null);
        }
    }
}
