/*
 * Regex-based text helpers: Autohyperlink turns bare web links and email addresses into anchor
 * tags, StripHtml drops tags, and StripWhiteSpace removes every whitespace character.
 */
using System;
using System.Text.RegularExpressions;

namespace NordaLix.Utils
{
    public static class RegexUtils
    {
        public static string Autohyperlink(string s)
        {
            return HyperlinkEmails(HyperlinkLinks(s));
        }

        public static string HyperlinkEmails(string s)
        {
            Regex email = new Regex(@"([\s]|^)([a-zA-Z_0-9.-]+\@[a-zA-Z_0-9.-]+\.\w+)(?=[\s]|$)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            return email.Replace(s, @"$1<a href=""mailto:$2"">$2</a>");
        }

        public static string HyperlinkLinks(string s)
        {
            s = Regex.Replace(s, @"([\s]|^)(www\..*?|https?://.*?)(?=[\s]|$)", @"$1<a href=""$2"">$2</a>");
            //fix www in the href links
            return Regex.Replace(s, @"href=""www\.", @"href=""http://www.");
        }

        public static string StripHtml(string s)
        {
            //probably not the most efficient way to do this...
            return Regex.Replace(s, @"<.*?>", string.Empty);
        }

        public static string StripWhiteSpace(string s)
        {
            return Regex.Replace(s, @"\s+", "");
        }
    }
}
