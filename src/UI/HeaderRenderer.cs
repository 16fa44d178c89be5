/*
 * Splits a page's top area into a header view and a content view that subclasses supply by
 * overriding GetHeaderView and GetContentView. The shared StaticHeader flag chooses the layout.
 * When it is true, Render returns the header alone and RenderAdditional returns the content alone.
 * When it is false, Render returns nothing and RenderAdditional returns header and content
 * together.
 */
using System;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class HeaderRenderer : ContentRenderer
    {
        /// <summary>
        /// Static, so one value is shared by every HeaderRenderer subclass, and setting it anywhere
        /// changes how all of them lay out.
        /// </summary>
        public static Boolean StaticHeader { get; set; } = true;

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            if (!StaticHeader) return null;
            return GetHeaderView(item, parent, page, design);
        }

        public override View RenderAdditional(Item item, Parent parent, Page page, Design design)
        {
            var content = GetContentView(item, parent, page, design);
            // When the header is not static it travels with the content, and either part may be
            // null.
            if (!StaticHeader)
            {
                var header = GetHeaderView(item, parent, page, design);
                if (header != null && content != null)
                {
                    // Both present: header sits above content in one transparent vertical stack.
                    return new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children = { header, content },
                        BackgroundColor = Color.Transparent
                    };
                }
                if (header != null)
                {
                    return header;
                }
                return content;
            }
            return content;
        }

        public virtual View GetHeaderView(Item item, Parent parent, Page page, Design design)
        {
            return null;
        }

        public virtual View GetContentView(Item item, Parent parent, Page page, Design design)
        {
            return null;
        }
    }
}
