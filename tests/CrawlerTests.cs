/*
 * Checks the Crawler helpers in two ways: the HTTP ones against a LocalServer started for each
 * test on a free loopback port, and GetFullUrl on plain strings with no network. Each server is
 * disposed by its using block, which closes the listener and ends its serving thread.
 */
using System.Text;
using Xunit;

namespace valrevo.util.Tests
{
    public class CrawlerTests
    {
        [Fact]
        public void IsExistIsTrueOnlyFor200()
        {
            using (LocalServer server = new LocalServer())
            {
                // /gbk answers 200 and /missing falls to the server's 404 branch; an empty URL
                // also yields false rather than throwing.
                Assert.True(Crawler.IsExist(server.Url + "gbk"));
                Assert.False(Crawler.IsExist(server.Url + "missing"));
                Assert.False(Crawler.IsExist(""));
            }
        }

        [Fact]
        public void DownLoadDecodesByCharsetOrGivenEncoding()
        {
            using (LocalServer server = new LocalServer())
            {
                // /gbk names its charset in Content-Type, so no encoding is passed. /nocharset
                // sends the same GBK bytes without a charset, so decoding relies on the given
                // encoding. A 404 gives an empty string with or without an encoding, and /deflate
                // shows the body is inflated before it is decoded.
                Assert.Equal(LocalServer.Page, Crawler.DownLoad(server.Url + "gbk"));
                Assert.Equal(LocalServer.Page, Crawler.DownLoad(server.Url + "nocharset", Encoding.GetEncoding("gbk")));
                Assert.Equal("", Crawler.DownLoad(server.Url + "missing"));
                Assert.Equal("", Crawler.DownLoad(server.Url + "missing", Encoding.UTF8));
                Assert.Equal(LocalServer.Page, Crawler.DownLoad(server.Url + "deflate", Encoding.GetEncoding("gbk")));
            }
        }

        [Fact]
        public void RedirectUrlsNameTheTarget()
        {
            using (LocalServer server = new LocalServer())
            {
                // GetRedirectUrl returns the target resolved against the request URL, while
                // GetAutoRedirectUrl returns the Location header as sent, "/final", and returns
                // null when the response is not a redirect.
                Assert.Equal(server.Url + "final", Crawler.GetRedirectUrl(server.Url + "redirect"));
                Assert.Equal("", Crawler.GetRedirectUrl(server.Url + "missing"));
                Assert.Equal("/final", Crawler.GetAutoRedirectUrl(server.Url + "redirect"));
                Assert.Null(Crawler.GetAutoRedirectUrl(server.Url + "final"));
            }
        }

        [Fact]
        public void GetFullUrlResolvesEachKindOfLink()
        {
            Assert.Equal("http://b.com/x", Crawler.GetFullUrl("http://a.com/abc/", "http://b.com/x"));
            Assert.Equal("https://b.com/x", Crawler.GetFullUrl("http://a.com/abc/", "https://b.com/x"));
            Assert.Equal("https://a.com/abc/e.com", Crawler.GetFullUrl("https://a.com/abc/", "e.com"));
            Assert.Equal("http://google.com/e.com", Crawler.GetFullUrl("http://google.com/abc/", "/e.com"));
            Assert.Equal("http://google.com/abc/e.com", Crawler.GetFullUrl("http://google.com/abc/", "e.com"));
            Assert.Equal("http://yahoo.com/e.com", Crawler.GetFullUrl("http://yahoo.com/abc/d.php", "../e.com"));
            Assert.Equal("http://a.com/e.com", Crawler.GetFullUrl("http://a.com/abc/def/d.php", "../../e.com"));
            Assert.Equal("http://a.com/abc/e.htm", Crawler.GetFullUrl("http://a.com/abc/d.php", "./e.htm"));
            // An empty base gives an empty result instead of a relative link.
            Assert.Equal("", Crawler.GetFullUrl("", "e.com"));
        }
    }
}
