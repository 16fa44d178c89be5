/*
 * Base for containers that show opened items: the short Open overloads fill in the global Design
 * and a null renderer, then call the three-argument Open, which returns false unless a subclass
 * overrides it.
 */
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class Parent
    {
        // To Overwrite HandleLinks value in open behavior
        public long HandleLinks { get; set; } = NordaLix.OPEN_DEFAULT;

        public abstract bool FirstOpen();
        public virtual Page Page { get; }

        public async Task<bool> Open(Item item) { return await Open(item, NordaLix.Design); }
        public async Task<bool> Open(Item item, Design design) { return await Open(item, design, null); }
        public virtual async Task<bool> Open(Item item, Design design, UI.Renderer renderer) { return false; }
        public virtual async Task<bool> Refresh(Page page, Item item, Design design, UI.Renderer renderer) { return false; }
    }
}
