/*
 * Builds reusable Xamarin.Forms pieces: a list handler that clears selection, an action sheet for
 * opening or sharing a link, and preset frames, grids and buttons. Each builder returns a new view
 * configured in one place, so screens share the same look.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace NordaLix.Utils
{
	public static class UIUtils
	{
		public static void DisableSelect(ListView listView) {
			// Subscribes the static handler, which resets SelectedItem to null after every pick so
			// a tapped row does not stay highlighted.
			listView.ItemSelected += new System.EventHandler<SelectedItemChangedEventArgs> (disableSelect);
		}

		private static void disableSelect(object sender, SelectedItemChangedEventArgs e) {
			((ListView)sender).SelectedItem = null;
		}

        public static async Task<bool> OpenIn(Page page, string url) {
            return await OpenIn (page, url, "Open In Browser", "Share Link", "Cancel");
        }

        public static async Task<bool> OpenIn(Page page, string url, string browser, string share, string cancel) {
            // The action sheet returns the tapped button's text, or null when dismissed, so the
            // choice is found by comparing text. If the browser and share labels are equal, the
            // browser branch wins.
            string result = await page.DisplayActionSheet (null, cancel, null, browser, share);
            if(result == browser) {
                global::NordaLix.Xamarin.PlatformUtilsInterface.OpenUrl (url);
            } else if(result == share) {
                // The share request is started without waiting, so true is returned before the
                // share sheet finishes.
                global::Xamarin.Essentials.Share.RequestAsync(new global::Xamarin.Essentials.ShareTextRequest {
                    Uri = url,
                    Title = share
                });
            } else {
                // Cancel, dismissal or any other result reports false; both handled choices report
                // true.
                return false;
            }
            return true;
        }

        public static UI.AspectFrame AspectFrame(View content) {
            UI.AspectFrame frame = new UI.AspectFrame () {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Margin = 0,
                CornerRadius = 0,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = content
            };
            // Full width at a 16:9 aspect ratio, with content clipped to those bounds.
            frame.AspectView.PercentageWidth = 100d;
            frame.AspectView.AspectRatio = UI.AspectView.ASPECT_16BY9;
            return frame;
        }

        public static Frame Circle(int diameter, Color background) {
            // Integer division: a diameter of 45 gives a corner radius of 22.
            int radius = diameter / 2;
            Frame frame = new Frame () {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = radius,
                HeightRequest = diameter,
                WidthRequest = diameter,
                MinimumHeightRequest = diameter,
                MinimumWidthRequest = diameter,
                Padding = 0,
                Margin = 0,
                IsClippedToBounds = true,
                BackgroundColor = background,
            };
            return frame;
        }

        public static View Center(View content) {
            // A 3 by 3 grid whose star rows and columns split the free space evenly around the
            // auto-sized middle cell. Content placed at row 1, column 1 therefore keeps its
            // natural size and stays centered.
            Grid grid = new Grid () {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add (new RowDefinition () {Height = new GridLength (1, GridUnitType.Star)});
            grid.RowDefinitions.Add (new RowDefinition () {Height = new GridLength (1, GridUnitType.Auto)});
            grid.RowDefinitions.Add (new RowDefinition () {Height = new GridLength (1, GridUnitType.Star)});
            grid.ColumnDefinitions.Add (new ColumnDefinition () {Width = new GridLength (1, GridUnitType.Star)});
            grid.ColumnDefinitions.Add (new ColumnDefinition () {Width = new GridLength (1, GridUnitType.Auto)});
            grid.ColumnDefinitions.Add (new ColumnDefinition () {Width = new GridLength (1, GridUnitType.Star)});
            grid.Children.Add (content, 1, 1);
            return grid;
        }

        /// <summary>
        /// An invisible frame with no padding, border or shadow, for use as a spacer or container.
        /// </summary>
        public static Frame Blank() {
            Frame frame = new Frame () {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = 0,
                Margin = 0,
                IsClippedToBounds = true
            };
            return frame;
        }

        public static Button Button(string text, UI.Theme.Design design) {
            // Colors come from the given design, so callers must pass a non-null design.
            return new Button () {
                Text = text,
                BackgroundColor = design.ButtonColor,
                TextColor = design.ButtonTextColor
            };
        }
	}
}
