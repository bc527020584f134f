/*
 * Covers the small helper classes, one test each: MD5 hashing and cache keys, JavaScript snippet
 * building, Bird's HTML dumps, dictionary union and Unix time. Pair gives Bird.dump an object with
 * one property set and one left null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace valrevo.util.Tests
{
    public class HelperTests
    {
        private class Pair
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        [Fact]
        public void Md5IsHexOfTheTrimmedLowerKey()
        {
            // abc is the standard MD5 test vector. GetCacheKey trims and lowercases its input
            // before hashing, so " ABC " gives the same hex, and null gives an empty string.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Encrypt.Md5_32_Upper("abc"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.Md5_32_Lower("abc"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.GetCacheKey(" ABC "));
            Assert.Equal("", Encrypt.GetCacheKey(null));
        }

        [Fact]
        public void JScriptBuildsSnippets()
        {
            // AlertWithBack yields the alert line and the history.back line; Append2Head wraps
            // them in a script element with CRLF breaks.
            Assert.Equal("<script type=\"text/javascript\">\r\nalert(\"hi\");\r\nhistory.back();\r\n\r\n</script>",
                JScript.Append2Head(JScript.AlertWithBack("hi")));
            Assert.Equal("window.location.href = '/x'\r\n", JScript.LocaltionHref("/x"));
        }

        [Fact]
        public void BirdDumpsArraysAndProperties()
        {
            // Each nesting level is indented by twelve &nbsp; entities.
            string nbsp = string.Concat(Enumerable.Repeat("&nbsp;", 12));
            Assert.Equal("NULL", Bird.dump((string[])null));
            Assert.Equal("Array(1){<br />" + nbsp + "[ 0 ] => string(2)&nbsp; ab\r\n<br />}", Bird.dump(new[] { "ab" }));
            // A two-dimensional array prints each row as a nested array and shows a null element
            // as string(0).
            Assert.Equal("Array(1){<br />" + nbsp + "[0] => array(2){"
                + "<br />" + nbsp + nbsp + "[ 0 ] => string(1)&nbsp; a\r\n"
                + "<br />" + nbsp + nbsp + "[ 1 ] => string(0)&nbsp; \r\n"
                + "<br />" + nbsp + "}<br />}", Bird.dump(new string[,] { { "a", null } }));
            Pair pair = new Pair { Name = "a" };
            // An object is headed by its ToString text, then one line per property, with a null
            // value shown as NULL.
            Assert.Equal(pair + " {<br />" + nbsp + "Name => a<br />" + nbsp + "Value => NULL<br />}", Bird.dump(pair));
        }

        [Fact]
        public void UnionKeepsTheTargetsValues()
        {
            Dictionary<string, bool> target = new Dictionary<string, bool> { { "a", false } };
            // Union adds only the keys the target lacks and returns the target itself, so a keeps
            // false.
            Dictionary<string, bool> merged = ColleHelper.Union(new Dictionary<string, bool> { { "a", true }, { "b", true } }, target);
            Assert.Same(target, merged);
            Assert.False(merged["a"]);
            Assert.True(merged["b"]);
        }

        [Fact]
        public void TimeIsUnixSeconds()
        {
            // Allows two seconds either way between the two clock reads.
            Assert.InRange(PHP.Time() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
        }
    }
}
