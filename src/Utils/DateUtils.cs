/*
 * Formats dates as relative "x ago" text or fixed patterns, and parses RSS and ISO 8601 date
 * strings. FormatRelative with a cutoff chooses between the relative wording and an absolute
 * format depending on how long ago the date was.
 */
using System;
using System.Globalization;

namespace NordaLix.Utils
{
    //Formatting options: https://docs.microsoft.com/en-us/dotnet/api/system.datetime.tostring?redirectedfrom=MSDN&view=netframework-4.8#System_DateTime_ToString_System_String_
    public static class DateUtils
    {
        public static string RSS = "ddd, dd MMM yyyy HH:mm:ss zzz";

        public static string FormatRelative(DateTime date, TimeSpan cutoff)
        {
            return FormatRelative(date, cutoff, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        public static string FormatRelative(DateTime date, TimeSpan cutoff, string format)
        {
            // With a cutoff of 7 days, a date 10 days old prints with format, while a date 3 days
            // old gives "3 Days ago".
            return (DateTime.Now - date).Ticks > cutoff.Ticks ? date.ToString(format) : FormatRelative(date);
        }

        public static string FormatRelative(DateTime date)
        {
            // Subtraction ignores DateTimeKind, so date should be in local time. A future date
            // gives a negative span and lands on "just now".
            TimeSpan timeSince = DateTime.Now - date;

            if (timeSince.TotalMinutes < 1d)
                return "just now";
            if (timeSince.TotalHours < 1d)
                return ((int)timeSince.TotalMinutes == 1) ? "1 Minute ago" : ((int)timeSince.TotalMinutes) + " Minutes ago";

            if (timeSince.TotalDays < 1d)
                return ((int)timeSince.TotalHours == 1) ? "1 Hour ago" : ((int)timeSince.TotalHours) + " Hours ago";

            if (timeSince.TotalDays < 7)
                return ((int)timeSince.TotalDays == 1) ? "1 Day ago" : ((int)timeSince.TotalDays) + " Days ago";

            // Counts are truncated, and 30.4368 and 365.242 serve as average month and year
            // lengths: 20 days gives "2 Weeks ago" and 45 days gives "1 Month ago".
            if (timeSince.TotalDays < 30.4368)
                return ((int)(timeSince.TotalDays / 7) == 1) ? "1 Week ago" : ((int)(timeSince.TotalDays / 7)) + " Weeks ago";

            if (timeSince.TotalDays < 365.242)
                return ((int)(timeSince.TotalDays / 30.4368) == 1) ? "1 Month ago" : ((int)(timeSince.TotalDays / 30.4368)) + " Months ago";

            return ((int)(timeSince.TotalDays / 365.242) == 1) ? "1 Year ago" : ((int)(timeSince.TotalDays / 365.242)) + " Years ago";
        }

        public static string FormatMedium(DateTime date)
        {
            return date.ToString("MMM d, yyyy");
        }

        public static DateTime ParseRSS(string date)
        {
            // Input must match RSS exactly, with an offset such as "+01:00" for zzz, or ParseExact
            // throws FormatException.
            return DateTime.ParseExact(date, RSS, CultureInfo.InvariantCulture);
        }

        public static DateTime Parse8601(string date)
        {
            return DateTime.Parse(date, null, DateTimeStyles.RoundtripKind);
        }
    }
}
