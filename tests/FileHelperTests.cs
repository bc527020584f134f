/*
 * Exercises FileHelper reading, writing, listing and ASP note removal against real files. xUnit
 * makes a new instance for each test, so each test works in a fresh folder named by a new GUID
 * under the temp path. The constructor creates that folder, Dispose deletes it with all its
 * contents, and At builds paths inside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace valrevo.util.Tests
{
    public class FileHelperTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FileHelperTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string At(string name)
        {
            return Path.Combine(dir, name);
        }

        [Fact]
        public void WriteKeepsEncodingAppendAndLines()
        {
            Encoding gbk = Encoding.GetEncoding("gbk");
            // With no encoding given, Write stores GBK bytes and returns 1, and Read with no
            // encoding decodes them back, so both default to GBK.
            Assert.Equal(1, FileHelper.Write(At("g.htm"), "你好"));
            Assert.Equal(gbk.GetBytes("你好"), File.ReadAllBytes(At("g.htm")));
            Assert.Equal("你好", FileHelper.Read(At("g.htm")));

            FileHelper.Write(At("u.txt"), "a", Encoding.UTF8);
            // The bool argument appends, so "b" lands after "a" instead of replacing it.
            FileHelper.Write(At("u.txt"), "b", true, Encoding.UTF8);
            Assert.Equal("ab", File.ReadAllText(At("u.txt")));

            // A list is written one item per line, each ended by CRLF, the last one included.
            FileHelper.Write(At("l.txt"), new List<string> { "a", "b" });
            Assert.Equal("a\r\nb\r\n", File.ReadAllText(At("l.txt")));

            // NoOverWrite leaves an existing file as it was and returns -1; for a new path it
            // writes the file and returns 1.
            Assert.Equal(-1, FileHelper.NoOverWrite(At("u.txt"), "c", Encoding.UTF8));
            Assert.Equal("ab", File.ReadAllText(At("u.txt")));
            Assert.Equal(1, FileHelper.NoOverWrite(At("n.txt"), "c", Encoding.UTF8));

            // CreateDirectory takes a file path and creates only its folder, here sub.
            FileHelper.CreateDirectory(dir + @"\sub\f.htm");
            Assert.True(Directory.Exists(dir + @"\sub\"));
        }

        [Fact]
        public void ReadingSkipsNotesAndStopsAtEnd()
        {
            File.WriteAllBytes(At("r.txt"), Encoding.GetEncoding("gbk").GetBytes("#note\r\n\r\n你好\r\nb\r\nend\r\nc\r\n"));
            // Read returns the file verbatim. ReadPerLine drops the # note and the blank line and
            // stops at the line "end", so c is never reached. A missing file yields null, not an
            // empty list.
            Assert.Equal("#note\r\n\r\n你好\r\nb\r\nend\r\nc\r\n", FileHelper.Read(At("r.txt")));
            Assert.Equal(new List<string> { "你好", "b" }, FileHelper.ReadPerLine(At("r.txt")));
            Assert.Null(FileHelper.ReadPerLine(At("missing.txt")));

            File.WriteAllText(At("p.asp"), "<%\r\n' note\r\n'' kept\r\n\r\nx = 1\r\n%>\r\n", Encoding.Default);
            // In a .asp file, lines that start with one apostrophe are removed along with blank
            // lines, while lines starting with '' stay. The same note in a .txt file is left
            // alone, so the suffix decides whether anything is removed.
            FileHelper.RemoveNotesOfAsp(At("p.asp"));
            Assert.Equal("<%\r\n'' kept\r\nx = 1\r\n%>\r\n", File.ReadAllText(At("p.asp"), Encoding.Default));
            File.WriteAllText(At("p.txt"), "' note\r\n");
            FileHelper.RemoveNotesOfAsp(At("p.txt"));
            Assert.Equal("' note\r\n", File.ReadAllText(At("p.txt")));
        }

        [Fact]
        public void ListingFollowsFoldersAndSuffixes()
        {
            Directory.CreateDirectory(At("sub"));
            File.WriteAllText(At("a.html"), "");
            File.WriteAllText(At("b.txt"), "");
            File.WriteAllText(Path.Combine(At("sub"), "c.htm"), "");

            Assert.True(FileHelper.Exists(At("b.txt")));
            FileHelper.Delete(At("b.txt"));
            Assert.False(FileHelper.Exists(At("b.txt")));
            Assert.False(FileHelper.Exists(""));

            // b.txt is already deleted here, so GetFiles recurses and returns a.html first, then
            // c.htm from sub.
            Assert.Equal(new[] { At("a.html"), Path.Combine(At("sub"), "c.htm") }, FileHelper.GetFiles(dir));
            File.WriteAllText(At("d.txt"), "");
            // GetFilesInfo also recurses: a.html, c.htm and d.txt make 3. The pipe-separated
            // suffix list keeps just the two pages.
            Assert.Equal(3, FileHelper.GetFilesInfo(dir).Count);
            Assert.Equal(new[] { "a.html", "c.htm" }, FileHelper.GetFilesInfo(dir, ".html|.htm").Select(f => f.Name).OrderBy(n => n));

            // Suffix matching is case-sensitive, and an empty suffix list allows nothing.
            Assert.False(FileHelper.IsAllowSuffix("A.HTML", ".html"));
            Assert.False(FileHelper.IsAllowSuffix("a.html", ""));
            // 2 matches the files directly in dir, a.html and d.txt, without c.htm in sub; a
            // missing folder counts 0.
            Assert.Equal(2, FileHelper.CountFolderFiles(dir));
            Assert.Equal(0, FileHelper.CountFolderFiles(At("missing")));
        }
    }
}
