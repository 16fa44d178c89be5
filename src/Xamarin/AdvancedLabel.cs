/*
 * Label whose HtmlText shows the text with its <a href> links as tappable spans. A tap on a link
 * raises LinkClicked with the address as the Parameter.
 */
using System;
using System.Text.RegularExpressions;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class AdvancedLabel : Label
    {
        /// <summary>
        /// Group 1 is the href value, in single or double quotes, and group 2 is the link text.
        /// Singleline lets link text cross lines, and the lazy .*? ends each link at the nearest
        /// &lt;/a&gt;.
        /// </summary>
        public static Regex LINK = new Regex(@"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public event EventHandler<ClickedEventArgs> LinkClicked;

        private string htmlText;

        public string HtmlText
        {
            get { return htmlText; }
            set
            {
                htmlText = value;
                // The spans are rebuilt from scratch on every set; null gives an empty
                // FormattedString.
                FormattedString formatted = new FormattedString();
                int last = 0;
                if (value != null)
                {
                    foreach (Match match in LINK.Matches(value))
                    {
                        // The text before each match goes in first, then the link span: 'See <a
                        // href="x">here</a>.' gives 'See ', a tappable 'here' and '.'.
                        AddText(formatted, value.Substring(last, match.Index - last));
                        string href = match.Groups[1].Value;
                        Span link = new Span { Text = match.Groups[2].Value.DecodeHtml(), TextColor = NordaLix.Design.LinkColor, TextDecorations = NordaLix.Design.LinkDecoration };
                        TapGestureRecognizer gesture = new TapGestureRecognizer();
                        // href is captured for each match, so each span's tap reports its own
                        // address.
                        gesture.Tapped += (s, e) => LinkClicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, href));
                        link.GestureRecognizers.Add(gesture);
                        formatted.Spans.Add(link);
                        last = match.Index + match.Length;
                    }
                    AddText(formatted, value.Substring(last));
                }
                FormattedText = formatted;
            }
        }

        /// <summary>
        /// A blank piece, such as the gap between two adjacent links, adds no span; any other piece
        /// is decoded with DecodeHtml.
        /// </summary>
        private static void AddText(FormattedString formatted, string html)
        {
            if (!html.Blank())
            {
                formatted.Spans.Add(new Span { Text = html.DecodeHtml() });
            }
        }
    }
}
