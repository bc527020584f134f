/*
 * Serves fixed test responses through HttpListener on a loopback port picked at construction. The
 * constructor starts the listener and a background thread whose loop hands each request to Serve,
 * which chooses status, headers and body by path. Dispose closes the listener, which makes the
 * pending GetContext throw and ends the loop.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace valrevo.util.Tests
{
    /// <summary>
    /// A web server on 127.0.0.1 with a few fixed pages, started by each test that needs HTTP.
    /// </summary>
    public class LocalServer : IDisposable
    {
        /// <summary>
        /// The /gbk, /nocharset and /deflate responses all carry this text, encoded once as GBK
        /// into GbkPage.
        /// </summary>
        public static readonly string Page = "<html><title>你好</title><body>生成</body></html>";

        private static readonly byte[] GbkPage = Encoding.GetEncoding("gbk").GetBytes(Page);

        private readonly HttpListener listener = new HttpListener();

        public readonly string Url;

        public LocalServer()
        {
            // Binding port 0 lets the OS pick a free port; the probe is then stopped so that
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Thread thread = new Thread(Listen);
            // A background thread does not keep the test process alive if Dispose is skipped.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until a request arrives. Once the listener is closed it
                    // throws, and returning ends the thread.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Serve(context.Request, context.Response);
            }
        }

        private static void Serve(HttpListenerRequest request, HttpListenerResponse response)
        {
            byte[] body = new byte[0];
            switch (request.Url.AbsolutePath)
            {
                case "/gbk":
                    // /gbk and /nocharset send the same bytes; only /gbk names the charset.
                    response.ContentType = "text/html; charset=gbk";
                    body = GbkPage;
                    break;
                case "/nocharset":
                    response.ContentType = "text/html";
                    body = GbkPage;
                    break;
                case "/deflate":
                    response.AddHeader("Content-Encoding", "deflate");
                    MemoryStream packed = new MemoryStream();
                    // The deflate stream is disposed before ToArray so that its final compressed
                    // block is flushed into packed.
                    using (DeflateStream deflate = new DeflateStream(packed, CompressionMode.Compress))
                    {
                        deflate.Write(GbkPage, 0, GbkPage.Length);
                    }
                    body = packed.ToArray();
                    break;
                case "/redirect":
                    // A 302 with Location /final and an empty body.
                    response.StatusCode = 302;
                    response.RedirectLocation = "/final";
                    break;
                // /final keeps the default 200 status and an empty body.
                case "/final":
                    break;
                default:
                    response.StatusCode = 404;
                    break;
            }
            // HEAD requests get headers only.
            if (request.HttpMethod != "HEAD")
            {
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
