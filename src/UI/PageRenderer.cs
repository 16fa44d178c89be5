/*
 * Declares an abstract Renderer with no members of its own, the base of the page-level renderers
 * here.
 */
namespace NordaLix.UI
{
    public abstract class PageRenderer : Renderer
    {
    }
}
