/*
 * Checks the Text helpers in four groups: HTML stripping and escaping, substring and regex
 * extraction, conversions with fallbacks, and random numbers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace valrevo.util.Tests
{
    public class TextTests
    {
        [Fact]
        public void HtmlHelpersStripEscapeAndRead()
        {
            // FilterHtmlTags removes every tag. RemoveHtmlTags removes only tag-shaped runs, so a
            // lone < survives.
            Assert.Equal("ab", Text.FilterHtmlTags("<p>a<br/>b</p>"));
            Assert.Equal("x < y", Text.RemoveHtmlTags("<b>x</b> < y"));
            // NoHtmlTags drops the whole script block and turns &amp; into & and &#160; into a
            // space. It also removes the &lt; and &gt; entities, leaving the d between them.
            Assert.Equal("a & b c d", Text.NoHtmlTags("<script>\nalert(1)\n</script><p>a &amp; b&#160;c &lt;d&gt;</p>"));
            // SafeHtml escapes <, > and the double quote but leaves ' and &. ReplaceHtmlTags also
            // escapes ', and UnReplaceHtmlTags reverses it.
            Assert.Equal("&lt;a href=&#34;x&#34;&gt;'&", Text.SafeHtml("<a href=\"x\">'&"));
            Assert.Equal("&lt;&#39;&#34;&gt;", Text.ReplaceHtmlTags("<'\">"));
            Assert.Equal("<'\">", Text.UnReplaceHtmlTags("&lt;&#39;&#34;&gt;"));
            // A missing attribute returns the given default.
            Assert.Equal("x.html", Text.getAttributeValue("<a href=\"x.html\">", "href"));
            Assert.Equal("def", Text.getAttributeValue("<a href=\"x.html\">", "title", "def"));
        }

        [Fact]
        public void ExtractionFindsTheFirstOrEveryValue()
        {
            // The end marker must follow the start marker; otherwise, or when either marker is
            // absent, the result is empty.
            Assert.Equal("x", Text.SubString("a[x]b", "[", "]"));
            Assert.Equal("", Text.SubString("a]x[b", "[", "]"));
            Assert.Equal("", Text.SubString("axb", "[", "]"));
            // Cut takes a start index and a length, clamped at the end of the string: from index 4
            // with length 5, only ef is left.
            Assert.Equal("bc", Text.Cut("abcdef", 1, 2));
            Assert.Equal("ef", Text.Cut("abcdef", 4, 5));
            // GetValue returns the val group of the first match, or an empty string. GetValues
            // collects that group from every match.
            Assert.Equal("12", Text.GetValue("id=12;id=34", @"id=(?<val>\d+)"));
            Assert.Equal("", Text.GetValue("none", @"id=(?<val>\d+)"));
            Assert.Equal(new List<string> { "12", "34" }, Text.GetValues("id=12;id=34", @"id=(?<val>\d+)"));
            Assert.Equal("12", Text.getValueByRegExp("id=12", @"id=(?<n>\d+)", "n", "def"));
            Assert.Equal("def", Text.getValueByRegExp("none", @"id=(?<n>\d+)", "n", "def"));
            // The pattern is a ||-separated list matched case-sensitively, and one hit is enough.
            Assert.True(Text.IsContain("a||b", "xbx"));
            Assert.False(Text.IsContain("B", "abc"));
            // Domain keeps the port; a string without a scheme gives an empty string.
            Assert.Equal("www.a.com:81", Text.Domain("http://www.a.com:81/x"));
            Assert.Equal("", Text.Domain("bad"));
            // The second argument is how many trailing octets become *.
            Assert.Equal("192.168.1.*", Text.IP("192.168.1.1", 1));
            Assert.Equal("192.168.*.*", Text.IP("192.168.1.1", 2));
            // Chinese characters are removed, but the full-width comma stays.
            Assert.Equal("ab，", Text.RemoveChineseCharacters("a你好b，"));
            // Every byte is percent-encoded in lowercase hex, ASCII letters included; 中 is three
            // UTF-8 bytes.
            Assert.Equal("%41%e4%b8%ad", Text.UrlEncode("A中", Encoding.UTF8));
        }

        [Fact]
        public void ConversionsFallBackOnBadInput()
        {
            // IsEmptyOrNull counts whitespace as empty but not the number 0; IsEmpty counts only
            // the empty string.
            Assert.True(Text.IsEmptyOrNull("  "));
            Assert.False(Text.IsEmptyOrNull(0));
            Assert.False(Text.IsEmpty(" "));
            Assert.True(Text.IsEmpty(""));
            Assert.True(Text.IsNull(null));
            Assert.Equal(12, Text.ToInt32("12"));
            // Only whole numbers parse, so 2.5 and null give 0. With a default given, "0" returns
            // 0, yet "00" returns the default.
            Assert.Equal(0, Text.ToInt32("2.5"));
            Assert.Equal(0, Text.ToInt32(null));
            Assert.Equal(7, Text.ToInt32("abc", 7));
            Assert.Equal(0, Text.ToInt32("0", 7));
            Assert.Equal(7, Text.ToInt32("00", 7));
            Assert.Equal(2f, Text.ToFloat("2", 9f));
            Assert.Equal(9f, Text.ToFloat("x", 9f));
            // ToString trims its input, so whitespace alone becomes empty.
            Assert.Equal("", Text.ToString("  "));
            Assert.Equal("5", Text.ToString(5));
            // Pads on the left to the given width; a longer string comes back unchanged.
            Assert.Equal("007", Text.FillWithZero("7", 3));
            Assert.Equal("1234", Text.FillWithZero("1234", 3));
            // The first letter is raised and the rest of the word is lowercased.
            Assert.Equal("Hello", Text.FirstCharUpper("hELLO"));
            Assert.Equal("a", Text.Trim(" a "));
            Assert.Equal("", Text.Trim(null));
            // A two-dimensional array reports its first dimension, 3, not its 12 elements; null
            // gives 0.
            Assert.Equal(3, Text.GetArrayLength(new string[3, 4]));
            Assert.Equal(0, Text.GetArrayLength((string[])null));
        }

        [Fact]
        public void RandomNumbersVaryAndStayInRange()
        {
            int first = Text.RandomNumber();
            // The pause separates the two calls in time before they are required to differ.
            Thread.Sleep(50);
            Assert.NotEqual(first, Text.RandomNumber());
            // The range 5 to 6 always gives 5. The list form returns count values, each 1 or 2,
            // and an empty list for a count of 0.
            Assert.Equal(5, Text.RandomNumber(5, 6));
            List<int> values = Text.RandomNumber(1, 2, 20);
            Assert.Equal(20, values.Count);
            Assert.True(values.All(v => v == 1 || v == 2));
            Assert.Empty(Text.RandomNumber(1, 2, 0));
        }
    }
}
