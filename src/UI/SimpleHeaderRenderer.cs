/*
 * Builds headers and content for single items only and returns null for both when the item is not
 * single. The header is an HTML embed shown in a non-scrolling web view inside an aspect frame, or
 * failing that a 16:9 image. The content is a card with the title, followed by owner, date and
 * body as design.PageBody allows. Body text is set as HTML or plain text according to Hyperlink,
 * or the design's value when Hyperlink is FROMDESIGN.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class SimpleHeaderRenderer : HeaderRenderer
    {
        public long Hyperlink = Design.FROMDESIGN;

        /// <summary>
        /// Wraps the embed markup with the design's body background color and places the resulting
        /// web view in an aspect frame built by UIUtils.AspectFrame.
        /// </summary>
        public static AspectFrame GetEmbed(string embed, Design design)
        {
            return UIUtils.AspectFrame(new AdvancedWebView
            {
                Source = new HtmlWebViewSource()
                {
                    Html = HtmlUtils.Wrap(embed, design.BodyBackgroundColor)
                },
                BackgroundColor = Color.Transparent,
                AllowScroll = false
            });
        }

        public override View GetHeaderView(Item item, Parent parent, Page page, Design design)
        {
            // An embed takes precedence, so an item that has both an embed and an image shows only
            // the embed.
            if (item.IsSingle && !StringUtils.Blank(item.Embed))
            {
                return GetEmbed(item.Embed, design);
            }
            if (item.IsSingle && !StringUtils.Blank(item.Image))
            {
                return new ImageComponent(this, design)
                {
                    Url = item.Image,
                    Width = 0,
                    AspectRatio = (16f / 9),
                    Corners = 0
                }.View;
            }
            return null;
        }

        /// <summary>
        /// Resolves the sentinel: FROMDESIGN (-1) falls back to design.Hyperlink, and any other
        /// value is returned as set.
        /// </summary>
        public long GetHyperlink(Design design)
        {
            if (Hyperlink != Design.FROMDESIGN)
            {
                return Hyperlink;
            }
            return design.Hyperlink;
        }


        public override View GetContentView(Item item, Parent parent, Page page, Design design)
        {
            if (item.IsSingle)
            {
                var titlel = new Label
                {
                    Text = TextComponent.GetTitle(item.Title, design),
                    TextColor = design.TitleColor,
                    Font = design.TitleFont,
                    FontFamily = design.TitleFontFamily
                };
                var stack = new StackLayout
                {
                    Children = { titlel }
                };

                // PageBody above OWNER means OWNERDATE (3) or ALL (4). With DESCRIPTION (1) or
                // OWNER (2) no owner line appears, and nor does it when the owner or owner title
                // is missing.
                if (design.PageBody > Design.OWNER && item.Owner != null && !StringUtils.Blank(item.Owner.Title))
                {
                    var ownerl = new Label()
                    {
                        Text = item.Owner.Title,
                        TextColor = design.BodyColor,
                        Font = design.BodyFont,
                        FontFamily = design.BodyFontFamily
                    };
                    var gesture = new TapGestureRecognizer();
                    // Tapping the owner name asks the parent to open the owner item.
                    gesture.Tapped += (s, e) =>
                    {
                        parent.Open(item.Owner);
                    };
                    ownerl.GestureRecognizers.Add(gesture);
                    stack.Children.Add(ownerl);
                }

                // Only PageBody ALL (4) passes, so the date shows just with ALL and only for a
                // non-default Created value.
                if (design.PageBody > Design.OWNERDATE && item.Created.Ticks > 0)
                {
                    var datel = new Label
                    {
                        Text = item.Created.Ticks > 0 ? DateUtils.FormatMedium(item.Created) : "",
                        TextColor = design.BodyColor,
                        Font = design.BodyFont,
                        FontFamily = design.BodyFontFamily
                    };
                    if (!StringUtils.Blank(datel.Text))
                    {
                        stack.Children.Add(datel);
                    }
                }

                // Body appears for DESCRIPTION and ALL. Traced through the checks above: OWNER
                // shows the title only, OWNERDATE shows title and owner, DESCRIPTION shows title
                // and body, and ALL shows title, owner, date and body.
                if (design.PageBody == Design.DESCRIPTION || design.PageBody == Design.ALL)
                {
                    // The cast requires CreateView to return an AdvancedLabel and would throw
                    // InvalidCastException otherwise.
                    var bodyl = (AdvancedLabel)new LabelComponent(this, design)
                    {
                        Parent = parent
                    }.CreateView();
                    bodyl.Font = design.BodyFont;
                    bodyl.FontFamily = design.BodyFontFamily;
                    // YES assigns the body as HtmlText, and any other value assigns it as plain
                    // Text.
                    if (GetHyperlink(design) == Design.YES)
                    {
                        bodyl.HtmlText = item.Body;
                    }
                    else
                    {
                        bodyl.Text = item.Body;
                    }
                    stack.Children.Add(bodyl);
                }

                // The finished stack is placed in a ViewComponent, inside a WrapComponent, inside
                // a CellComponent, and the outer component's View is returned.
                return new CellComponent(this, design)
                {
                    Child = new WrapComponent(this, design)
                    {
                        Body = new ViewComponent(this, design, stack)
                    }
                }.View;
            }
            return null;
        }
    }
}
