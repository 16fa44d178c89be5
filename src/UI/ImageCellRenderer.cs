/*
 * Base for image cells. It holds the image aspect (16:9 by default), fill, corners and line-count
 * settings, and builds the cell body text from a summary mode. That mode comes from the renderer's
 * own setting or, when left at FROMDESIGN, from the design.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class ImageCellRenderer : CellRenderer
    {
        protected double imageaspect = 16f / 9;

        public virtual Aspect ImageFill { get; set; } = Aspect.AspectFill;

        public virtual double ImageAspect
        {
            get
            {
                return imageaspect;
            }
            set
            {
                imageaspect = value;
            }
        }
        public virtual float Corners { get; set; } = 0;

        public virtual int TitleLines { get; set; } = Design.FROMDESIGN;

        public virtual int BodyLines { get; set; } = Design.FROMDESIGN;

        public virtual int Summary { get; set; } = Design.FROMDESIGN;

        public virtual string GetBody(Item item, Design design)
        {
            // FROMDESIGN (-1) defers to design.CellBody, which defaults to OWNERDATE.
            var summary = Summary == Design.FROMDESIGN ? design.CellBody : Summary;
            var owner = item.Owner != null ? item.Owner.Title : "";
            // Zero ticks is the default DateTime, treated as having no date, so the date part is
            // empty.
            var datec = item.Created.Ticks > 0 ? DateUtils.FormatRelative(item.Created) : "";
            if (summary == Design.NONE)
            {
                return "";
            }
            if (summary == Design.OWNER)
            {
                return owner;
            }
            if (summary == Design.OWNERDATE)
            {
                return owner + "\n" + datec;
            }
            if (summary == Design.DESCRIPTION)
            {
                return item.Excerpt;
            }
            // ALL or any unmatched value gives three lines: the owner, the relative date, then the
            // excerpt, with empty lines kept when the owner or date is missing.
            return owner + "\n" + datec + "\n" + item.Excerpt;
        }
    }
}
