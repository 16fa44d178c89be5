/*
 * Unit tests that pin down the static helpers: relative and fixed date formatting and parsing,
 * HTML-to-text conversion, link and whitespace regexes, query-string encoding, JSON access and
 * comparison, numeric equality across types, string helpers, and the embed and ID helpers for
 * Facebook, SoundCloud and YouTube. Each Fact stands alone and compares outputs with exact strings
 * or values, so any change in a helper's wording or format fails here. One test needs a reachable
 * Server and then switches the connectivity override to simulate being offline.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NordaLix.Api.Facebook;
using NordaLix.Api.SoundCloud;
using NordaLix.Api.YouTube;
using NordaLix.Utils;
using Xamarin.Forms;
using Xunit;

namespace NordaLix.Tests
{
    /// <summary>
    /// Server and Printed are used unqualified and are reached through the Host base class.
    /// </summary>
    public class UtilsTests : Host
    {
        [Fact]
        public void DateUtilsFormatsByAgeAndParses()
        {
            // Captured once so that every offset below is measured from the same instant, which
            // keeps boundary cases such as 90 seconds in their bucket.
            DateTime now = DateTime.Now;
            Assert.Equal("just now", DateUtils.FormatRelative(now.AddSeconds(-10)));
            // A time in the future is also reported as "just now", so negative ages fall into the
            // shortest bucket.
            Assert.Equal("just now", DateUtils.FormatRelative(now.AddDays(2)));
            // Ages are truncated to whole units: 90 seconds is 90/60 = 1, giving the singular "1
            // Minute".
            Assert.Equal("1 Minute ago", DateUtils.FormatRelative(now.AddSeconds(-90)));
            Assert.Equal("5 Minutes ago", DateUtils.FormatRelative(now.AddMinutes(-5)));
            Assert.Equal("3 Hours ago", DateUtils.FormatRelative(now.AddHours(-3)));
            // 30 hours gives "1 Day" rather than rounding up; likewise 20 days is 20/7 = 2 weeks,
            // 45 days one month and 800 days two years.
            Assert.Equal("1 Day ago", DateUtils.FormatRelative(now.AddHours(-30)));
            Assert.Equal("2 Weeks ago", DateUtils.FormatRelative(now.AddDays(-20)));
            Assert.Equal("1 Month ago", DateUtils.FormatRelative(now.AddDays(-45)));
            Assert.Equal("2 Years ago", DateUtils.FormatRelative(now.AddDays(-800)));

            DateTime old = new DateTime(2020, 3, 4);
            // With a seven-day cutoff and a format string, ages past the cutoff print the absolute
            // date in that format, while a three-day age still gets relative text.
            Assert.Equal("2020-03-04", DateUtils.FormatRelative(old, TimeSpan.FromDays(7), "yyyy-MM-dd"));
            Assert.Equal("3 Days ago", DateUtils.FormatRelative(now.AddDays(-3), TimeSpan.FromDays(7), "yyyy-MM-dd"));
            Assert.Equal("Mar 4, 2020", DateUtils.FormatMedium(old));

            // The RSS parse honours the zone offset: 10:00 at +01:00 is 09:00 UTC. A bare ISO date
            // is not accepted and throws FormatException.
            Assert.Equal(new DateTime(2024, 5, 1, 9, 0, 0, DateTimeKind.Utc), DateUtils.ParseRSS("Wed, 01 May 2024 10:00:00 +01:00").ToUniversalTime());
            Assert.Throws<FormatException>(() => DateUtils.ParseRSS("2024-05-01"));
            // A trailing Z must give a Utc-kind value with the hour unchanged, with no conversion
            // to local time.
            DateTime iso = DateUtils.Parse8601("2024-05-01T10:00:00Z");
            Assert.Equal(DateTimeKind.Utc, iso.Kind);
            Assert.Equal(10, iso.Hour);
        }

        [Fact]
        public void HtmlUtilsTurnsHtmlIntoText()
        {
            // Every break spelling, including the paired form, becomes one newline; uppercase BR
            // is left untouched, so the match is case-sensitive.
            Assert.Equal("a\nb\nc\nd\ne", "a<br></br>b<br>c<br/>d<br />e".RemoveBreaks());
            Assert.Equal("a<BR>b", "a<BR>b".RemoveBreaks());
            // Breaks become newlines and other tags are dropped, yet escaped markup decoded from
            // entities survives as literal text.
            Assert.Equal("One\nTwo & <b>", "<p>One<br>Two</p> &amp; &lt;b&gt;".DecodeHtml());
            Assert.Equal("a<br />b", HtmlUtils.AddBreaks("a\nb"));
            // Channels run from 0 to 1, and 0.5 maps to 7F (0.5 × 255 = 127.5, truncated to 127).
            // The transparent form appends alpha after RGB, so red with zero alpha gives FF, 00,
            // 00, 00.
            Assert.Equal("#7F0000", HtmlUtils.ToHex(new Color(0.5, 0, 0)));
            Assert.Equal("#FF000000", HtmlUtils.ToHexTransparent(new Color(1, 0, 0, 0)));
            Assert.Contains("<body><b>x</b></body>", HtmlUtils.Wrap("<b>x</b>"));
            Assert.Equal(@"<iframe src=""u"" frameborder=""0"" allowfullscreen></iframe>", HtmlUtils.Iframe("u"));
        }

        [Fact]
        public void RegexUtilsLinksAndStrips()
        {
            Assert.Equal(@"see <a href=""http://www.x.org"">www.x.org</a> or <a href=""https://y.org/a"">https://y.org/a</a>",
                RegexUtils.HyperlinkLinks("see www.x.org or https://y.org/a"));
            Assert.Equal(@"mail <a href=""mailto:me@x.org"">me@x.org</a>", RegexUtils.Autohyperlink("mail me@x.org"));
            // StripHtml removes tags, including breaks, without inserting newlines, unlike
            // DecodeHtml; StripWhiteSpace removes all whitespace, not just the ends.
            Assert.Equal("ab", RegexUtils.StripHtml("<i>a</i><br/>b"));
            Assert.Equal("abc", RegexUtils.StripWhiteSpace(" a\tb\nc "));
        }

        [Fact]
        public void NetUtilsEncodesAndDecodesParameters()
        {
            // Values are percent-encoded with %20 for spaces and the query starts with "?"; an
            // empty dictionary yields an empty string with no "?".
            Assert.Equal("?a=1&b=x%20y", NetUtils.EncodeParams(new Dictionary<string, string> { { "a", "1" }, { "b", "x y" } }));
            Assert.Equal("", NetUtils.EncodeParams(new Dictionary<string, string>()));
            // For object values, null becomes an empty value, bool uses the .NET text "True", and
            // insertion order is kept.
            Assert.Equal("?n=&t=True&c=2", NetUtils.EncodeParams(new Dictionary<string, object> { { "n", null }, { "t", true }, { "c", 2 } }));
            // A key without "=" decodes to null. A URL without a query throws UriFormatException,
            // and a repeated key throws ArgumentException.
            Dictionary<string, string> decoded = NetUtils.DecodeParams("http://h/p?a=x%20y&flag");
            Assert.Equal("x y", decoded["a"]);
            Assert.Null(decoded["flag"]);
            Assert.Throws<UriFormatException>(() => NetUtils.DecodeParams("http://h/p"));
            Assert.Throws<ArgumentException>(() => NetUtils.DecodeParams("http://h/p?a=1&a=2"));
            // AddParam joins with "&" when the URL already has a query and with "?" otherwise.
            Assert.Equal("page?a=1&b=2", NetUtils.AddParam("page?a=1", "b", "2"));
            Assert.Equal("page?b=2", NetUtils.AddParam("page", "b", "2"));
        }

        [Fact]
        public async System.Threading.Tasks.Task NetUtilsNeedsTheInternet()
        {
            // Needs a live server answering the posts route; a JSON array response begins with
            // "[".
            string url = Server + "/wp-json/wp/v2/posts";
            Assert.StartsWith("[", await NetUtils.GetString(url));
            // Forcing local-only access makes both GetString and Connect fail, and the test pins
            // each exception message.
            global::Xamarin.Essentials.Connectivity.Override = global::Xamarin.Essentials.NetworkAccess.Local;
            Exception e = await Assert.ThrowsAnyAsync<Exception>(() => NetUtils.GetString(url));
            Assert.Equal(NetUtils.NOCONNECTION, e.Message);
            e = await Assert.ThrowsAnyAsync<Exception>(() => NetUtils.Connect(url));
            Assert.Equal("No Internet Connection", e.Message);
        }

        [Fact]
        public void JsonUtilsReadsComparesAndConverts()
        {
            // The document covers a string, a number, a nested object holding a mixed array, and
            // an explicit null.
            JObject json = JObject.Parse(@"{""s"":""x"",""n"":3,""o"":{""a"":[1,""b"",{""c"":2.5}]},""z"":null}");
            Assert.Equal("x", json.GetString("s"));
            // GetString returns numbers as text but null for objects, missing keys and a null
            // JObject; the number and bool getters fall back to 0 and false.
            Assert.Equal("3", json.GetString("n"));
            Assert.Null(json.GetString("o"));
            Assert.Null(json.GetString("missing"));
            Assert.Null(JsonUtils.GetString((JObject)null, "s"));
            Assert.Equal(3L, json.GetLong("n"));
            Assert.Equal(3.0, JsonUtils.GetDouble(json, "n"));
            Assert.Equal(0.0, JsonUtils.GetDouble(json, "missing"));
            Assert.Equal(0L, json.GetLong("missing"));
            Assert.False(JsonUtils.GetBool(json, "missing"));
            Assert.Equal(3, json.GetObject("o").GetArray("a").Count);

            // ToDictionary converts recursively: objects become HashMap, arrays List<object>,
            // integers long and decimals double. Get returns null or the given default for a
            // missing key.
            HashMap<string, object> dict = json.ToDictionary();
            List<object> list = (List<object>)((HashMap<string, object>)dict["o"])["a"];
            Assert.Equal(1L, list[0]);
            Assert.Equal(2.5, ((HashMap<string, object>)list[2])["c"]);
            Assert.Null(dict.Get("missing"));
            Assert.Equal("d", dict.Get("missing", "d"));

            JArray array = JArray.Parse(@"[1,""1"",2.0,{""id"":7},{""id"":""7""}]");
            // Matching is numeric across types (2 matches 2.0) but never crosses string and
            // number. Find with "7" returns the string-id object and with 7L the numeric one.
            Assert.True(JsonUtils.Contains(array, 2));
            Assert.True(JsonUtils.Contains(array, "1"));
            Assert.False(JsonUtils.Contains(new JArray("x"), "y"));
            // Nulls and nested containers in the array do not stop the scan for a plain value.
            Assert.True(JsonUtils.Contains(JArray.Parse(@"[{""id"":2},[2],null,2]"), 2));
            Assert.Equal("7", JsonUtils.Find(array, "id", "7").GetString("id"));
            Assert.Equal(7L, JsonUtils.Find(array, "id", 7L).GetLong("id"));
            Assert.Null(JsonUtils.Find(array, "id", 8));
            JArray values = JArray.Parse(@"[1,""1"",1.0,2]");
            // Remove deletes every numeric match and returns the count: from [1,"1",1.0,2],
            // removing 1 takes 1 and 1.0, so 2; no match returns 0.
            Assert.Equal(2, JsonUtils.Remove(values, 1));
            Assert.Equal(0, JsonUtils.Remove(values, 99));
        }

        [Fact]
        public void MathUtilsComparesNumbersAcrossTypes()
        {
            // Equality is numeric across int, long, float and double. ulong.MaxValue must not
            // equal -1L, so values are not simply cast to long. A string never equals a number.
            Assert.True(MathUtils.Equal(2, 2L));
            Assert.True(MathUtils.Equal(2.0f, 2));
            Assert.False(MathUtils.Equal(2.5, 2));
            Assert.True(MathUtils.Equal(ulong.MaxValue, ulong.MaxValue));
            Assert.False(MathUtils.Equal(ulong.MaxValue, -1L));
            Assert.True(MathUtils.Equal("a", "a"));
            Assert.False(MathUtils.Equal("1", 1));
            // Only finite numbers count as having a value; NaN and infinities do not.
            Assert.False(MathUtils.HasValue(double.NaN));
            Assert.False(MathUtils.HasValue(double.PositiveInfinity));
            Assert.True(MathUtils.HasValue(1.5));
        }

        [Fact]
        public void TextHelpersAndUrlHelpers()
        {
            Assert.Equal("05", StringUtils.LeadingZero(5, 2));
            // Null counts as blank but a single space does not, so Blank is not a whitespace test.
            Assert.True(((string)null).Blank());
            Assert.False(" ".Blank());
            // CRLF and a lone CR are both line breaks: DoubleLine turns each into a blank-line
            // gap, while LineFeeds turns each into one space.
            Assert.Equal("a\n\nb\n\nc", StringUtils.DoubleLine("a\r\nb\rc"));
            Assert.Equal("a b", StringUtils.LineFeeds("a\r\nb"));
            Assert.True(MiscUtils.IsDictionary(new Dictionary<string, object>()));
            // A List<int> also counts, so IsDictionary accepts collections in general; a string is
            // excluded.
            Assert.True(MiscUtils.IsDictionary(new List<int>()));
            Assert.False(MiscUtils.IsDictionary("x"));
            Assert.True(MiscUtils.IsPrimitive(1L) && !MiscUtils.IsPrimitive(new object()));
            // Printed captures what Dump writes, and carriage returns are removed so the check
            // holds for either line ending.
            Assert.Equal("k: v\n", Printed(() => MiscUtils.Dump(new Dictionary<string, string> { { "k", "v" } })).Replace("\r", ""));

            // Embed helpers percent-encode the whole target URL into a query value.
            Assert.EndsWith("href=http%3A%2F%2Ffb.com%2Fv%2F1", Facebook.GetVideoEmbedUrl("http://fb.com/v/1"));
            Assert.Equal(SoundCloud.EMBED + "https%3A%2F%2Fapi.soundcloud.com%2Ftracks%2F42", SoundCloud.GetEmbedId("42"));
            Assert.Equal(SoundCloud.RSSPREFIX + "7/sounds.rss", SoundCloud.ChannelRSS("7"));
            // The ID is the path of a short link or the v parameter of a watch link, with other
            // parameters ignored. A watch URL without v, or another host, throws
            // UriFormatException, and an API response with no items gives null.
            Assert.Equal("abc", YouTube.GetVideoId("https://youtu.be/abc?t=3"));
            Assert.Equal("xyz", YouTube.GetVideoId("https://www.youtube.com/watch?v=xyz&list=PL1"));
            Assert.Throws<UriFormatException>(() => YouTube.GetVideoId("https://www.youtube.com/watch?list=PL1"));
            Assert.Throws<UriFormatException>(() => YouTube.GetVideoId("https://www.youtube.com/watch"));
            Assert.Throws<UriFormatException>(() => YouTube.GetVideoId("https://vimeo.com/1"));
            Assert.Null(YouTube.GetVideoId(JObject.Parse(@"{""items"":[]}")));
            // A UC channel maps to its uploads playlist by swapping the prefix to UU, and back
            // again; other prefixes and null give null.
            Assert.Equal("UUabc", YouTube.ChannelUploads("UCabc"));
            Assert.Null(YouTube.ChannelUploads("PLabc"));
            Assert.Equal("UCabc", YouTube.UploadsChannel("UUabc"));
            Assert.Null(YouTube.UploadsChannel(null));
        }
    }
}
