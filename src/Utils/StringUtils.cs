/*
 * Small string helpers for padding numbers and normalizing line breaks.
 */
using System;

using Xamarin.Forms;

namespace NordaLix.Utils
{
    public static class StringUtils
    {
        public static string LeadingZero (int value, int characters)
        {
            // Adds 10^characters, then drops the leading 1: LeadingZero(7, 3) gives 1007, then
            // "007". Only values from 0 to 10^characters − 1 keep the exact width.
            return (Math.Pow (10, characters) + value).ToString ().Substring (1);
        }

        public static bool Blank (this string s)
        {
            return (s == null) || (s == "");
        }

        public static string NormaliseLines (string s)
        {
            // Replacing CRLF before a lone CR keeps each CRLF from turning into two newlines.
            return s.Replace ("\r\n", "\n").Replace ("\r", "\n");
        }

        public static string DoubleLine (string s)
        {
            return NormaliseLines (s).Replace ("\n", "\n\n");
        }

        public static string LineFeeds (string s)
        {
            return NormaliseLines (s).Replace ("\n", " ");
        }
    }
}
