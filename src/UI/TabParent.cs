/*
 * Wraps a TabbedPage as a Parent; the default constructor colours the tab bar from the main
 * design.
 */
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class TabParent : Parent
    {
        public TabbedPage Tabs { get; set; }
        
        public override Page Page
        {
            get { return Tabs; }
        }

        public TabParent()
        {
            Tabs = new TabbedPage
            {
                BarBackgroundColor = NordaLix.Design.TabsColor
            };
        }

        public TabParent(TabbedPage tabs)
        {
            Tabs = tabs;
        }

        /// <summary>
        /// Always reports a first open, unlike the drawer and navigation parents, which track it.
        /// </summary>
        public override bool FirstOpen()
        {
            return true;
        }
    }
}
