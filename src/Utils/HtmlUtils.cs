/*
 * Converts between HTML line breaks and newline characters, formats Xamarin.Forms colors as hex
 * text, and wraps content in a minimal HTML page or iframe. DecodeHtml combines RemoveBreaks with
 * RegexUtils.StripHtml and entity decoding to turn HTML into plain text.
 */
using System;
using System.Net;

namespace NordaLix.Utils
{
    public static class HtmlUtils
    {
        public static string BR = @"<br>";
        public static string BRX = @"<br/>";
        public static string BRXX = @"<br />";
        public static string BRXXX = @"<br></br>";
        public static string LINE = "\n";

        public static string RemoveBreaks(this string html)
        {
            // "<br></br>" is replaced first; if "<br>" went first it would leave a stray "</br>"
            // that no later step matches. Matching is case-sensitive.
            return html
                    .Replace(BRXXX, LINE)
                    .Replace(BR, LINE)
                    .Replace(BRX, LINE)
                    .Replace(BRXX, LINE);
        }

        public static string AddBreaks(string html)
        {
            return html.Replace(LINE, BRXX);
        }

        public static string AddBreaks(string html, string with)
        {
            return html.Replace(LINE, with);
        }

        public static string ToHex(global::Xamarin.Forms.Color color)
        {
            // Each channel runs from 0 to 1 and is scaled and truncated, so 0.5 becomes 127,
            // written "7F".
            var red = (int)(color.R * 255);
            var green = (int)(color.G * 255);
            var blue = (int)(color.B * 255);
            return String.Format("#{0:X2}{1:X2}{2:X2}", red, green, blue);
        }

        public static string ToHexTransparent(global::Xamarin.Forms.Color color)
        {
            var red = (int)(color.R * 255);
            var green = (int)(color.G * 255);
            var blue = (int)(color.B * 255);
            var alpha = (int)(color.A * 255);
            // Alpha comes last, giving CSS's #RRGGBBAA, so an alpha of 0 ends in "00".
            return String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", red, green, blue, alpha);
        }

        public static string Wrap(string embed)
        {
            return Wrap(embed, global::Xamarin.Forms.Color.Transparent);
        }

        public static string Wrap(string embed, global::Xamarin.Forms.Color background)
        {
            return @"<html><head><style>* { margin: 0px; padding: 0px; width: 100%; height: 100%; background-color: " + ToHexTransparent(background) + @";}</style></hread><body>" + embed + @"</body></html>";
        }

        public static string Iframe(string url)
        {
            return @"<iframe src=""" + url + @""" frameborder=""0"" allowfullscreen></iframe>";
        }

        public static string DecodeHtml(this string s)
        {
            // Breaks become newlines before tags are stripped, so they survive. Entities are
            // decoded last, so text such as "&lt;b&gt;" ends as a literal "<b>" instead of being
            // removed as a tag.
            return WebUtility.HtmlDecode(RegexUtils.StripHtml(RemoveBreaks(s)));
        }
    }
}
