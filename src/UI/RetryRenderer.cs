/*
 * Shows an error placeholder: the Error text followed by "Tap To Retry", centered in a transparent
 * stack. Tapping it asks the parent to refresh the same page, item and design with the renderer
 * supplied at construction.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;

namespace NordaLix.UI
{
    public class RetryRenderer : PageRenderer
    {
        /// <summary>
        /// Renderer handed back to parent.Refresh on each tap, so the retry runs with the renderer
        /// set here.
        /// </summary>
        public Renderer Renderer;
        public string Error = "An Error Occured";

        public RetryRenderer(Renderer renderer)
        {
            Renderer = renderer;
        }


        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Error + "\nTap To Retry",
                TextColor = design.BodyColor,
                FontSize = design.BodyFont.FontSize,
                LineHeight = 1.3
            };
            var inner = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { label }
            };
            var gesture = new TapGestureRecognizer();
            // The handler captures parent, page, item and design from this call, so a later tap
            // refreshes exactly the context that was shown.
            gesture.Tapped += (s, e) =>
            {
                parent.Refresh(page, item, design, Renderer);
            };
            inner.GestureRecognizers.Add(gesture);
            return inner;
        }
    }
}
