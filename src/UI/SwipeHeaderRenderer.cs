/*
 * Builds a header as a horizontal row of the views returned by GetSwipeViews. Each view is wrapped
 * to a 16:9 aspect, and the row sits on the design's body background. The base GetSwipeViews
 * returns an empty list, so without an override the header is an empty row.
 */
using System.Collections.Generic;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class SwipeHeaderRenderer : HeaderRenderer
    {
        public virtual List<View> GetSwipeViews(Item item, Design design)
        {
            return new List<View>();
        }
        public override View GetHeaderView(Item item, Parent parent, Page page, Design design)
        {
            var views = GetSwipeViews(item, design);
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = design.BodyBackgroundColor
            };
            foreach(var child in views)
            {
                var aspect = new AspectView(child)
                {
                    AspectRatio = 16f / 9
                };
                stack.Children.Add(aspect.View);
            }
            return stack;
        }
    }
}
