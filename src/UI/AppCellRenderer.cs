/*
 * Renders app entries as icon cells with a 90-wide image, a corner radius scaled to that width,
 * and the item's excerpt as the body text. The entries are Android apps, or iTunes items whose
 * kind is software.
 */
using System;
using NordaLix.Api;
using NordaLix.Api.Android;
using NordaLix.Api.iTunes;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class AppCellRenderer : IconCellRenderer
    {
        public float corners;

        public AppCellRenderer()
        {
            ImageWidth = 90;
        }
        public override long CanRender(Item item, long index)
        {
            // Claims priority 3 for Android apps and for iTunes items whose kind equals
            // MEDIA_SOFTWARE, and NONE for anything else.
            return item is AndroidApp || (item is iTunesItem && iTunes.MEDIA_SOFTWARE.Equals(((iTunesItem)item).GetKind())) ? 3 : NONE;
        }

        public override double ImageAspect { get { return 1; } set { imageaspect = value; } }

        public override float Corners
        {
            get
            {
                if (ImageAspect != 1 && ImageAspect != 0)
                {
                    return corners;
                }
                // With the width of 90 set in the constructor, the radius is 90 times
                // iTunes.CORNERS.
                return ImageWidth * iTunes.CORNERS;
            }
            set { corners = value; }
        }

        public override string GetBody(Item item, Design design)
        {
            return item.Excerpt;
        }
    }
}
