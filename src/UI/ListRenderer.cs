/*
 * Declares an abstract page renderer that adds no members to PageRenderer.
 */
namespace NordaLix.UI
{
    public abstract class ListRenderer : PageRenderer
    {
    }
}
