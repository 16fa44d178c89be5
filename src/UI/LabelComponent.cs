/*
 * Creates a body-styled AdvancedLabel and turns its link clicks into navigation through
 * NordaLix.Open.
 */
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class LabelComponent : Component
    {
        public Parent Parent { get; set; }
        
        public LabelComponent(Renderer renderer, Design design) : base(renderer, design)
        {

        }

        public override View CreateView()
        {
            AdvancedLabel label = new AdvancedLabel
            {
                TextColor = Design.BodyColor,
                Font = Design.BodyFont,
                LineHeight = Design.LineHeight
            };
            label.LinkClicked += OnLinkClicked;
            return(label);
        }

        /// <summary>
        /// The click parameter is passed on as a string together with this component's parent and
        /// design; clicks are ignored while Parent is unset.
        /// </summary>
        private void OnLinkClicked(object sender, ClickedEventArgs e)
        {
            if (Parent != null)
            {
                NordaLix.Open(e.Parameter.ToString(), Parent, Design);
            }
        }
    }
}
