/*
 * Static helpers for HTTP work: checking that a URL answers 200 OK, downloading a page as text,
 * finding where a request ends up after redirects, reading a single redirect's Location header,
 * and resolving a relative link against a base URL. One download overload decodes with a
 * caller-chosen encoding, and the other takes the charset from the Content-Type header. Each
 * network method catches its own exceptions and reports failure through its return value (false,
 * an empty string, or the input URL) instead of throwing. The only exception is GetRedirectUrl,
 * which lets a malformed URL throw. The methods share no state, except that GetRedirectUrl sets
 * the process-wide ServicePointManager.Expect100Continue flag.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

namespace valrevo.util
{
    /// <summary>
    /// 网页抓取助手类
    /// </summary>
    public class Crawler
    {
        /// <summary>
        /// 检查网址是否存在
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsExist(string url, int seconds)
        {
            // A null or empty URL counts as not existing, and no request is sent.
            if (string.IsNullOrEmpty(url)) { return false; }

            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            try
            {
                httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.Method = "GET";
                // Timeout is in milliseconds, so seconds = 20 gives 20000.
                httpWebRequest.Timeout = seconds * 1000;
                httpWebRequest.Referer = url;
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;

                // GetResponse throws WebException for error statuses and timeouts, so those reach
                // the catch. Here, other success codes such as 204 still return false.
                return httpWebResponse.StatusCode == HttpStatusCode.OK;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Close releases the response's connection, and Abort then cancels the request if
                // it is still pending.
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                    httpWebRequest = null;
                }
            }
        }

        public static bool IsExist(string url)
        {
            // Uses a default timeout of 20 seconds.
            return IsExist(url, 20);
        }

        /// <summary>
        /// 下载源码
        /// </summary>
        public static string DownLoad(string url, Encoding encoding)
        {
            string html = string.Empty;
            HttpWebRequest req = null;
            HttpWebResponse res = null;
            Stream resStream = null;
            StreamReader sr = null;


            try
            {
                // Unlike the one-argument overload, this one ignores any charset the server
                // declares and decodes with the caller's encoding. new Uri throws on a null or
                // malformed URL, and the catch turns that into an empty string.
                req = WebRequest.Create(new Uri(url)) as HttpWebRequest;
                req.Timeout = 45000;                            //超时时间
                req.UserAgent = "Mozilla/5.0 (Windows NT 5.2; rv:2.0) Gecko/20100101 Firefox/4.0";
                req.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                req.Headers.Add("Accept-Language", "zh-cn,zh;q=0.5");
                // Only deflate is offered, and AutomaticDecompression inflates a deflate reply.
                req.Headers.Add("Accept-Encoding", "deflate");
                req.AutomaticDecompression = DecompressionMethods.Deflate;
                req.Headers.Add("Accept-Charset", "GB2312,utf-8;q=0.7,*;q=0.7");
                req.Headers.Set("Pragma", "no-cache");
                req.Headers.Set("Cache-Control", "no-cache");
                req.Headers.Set("Keep-Alive", "115");
                req.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                res = req.GetResponse() as HttpWebResponse;
                resStream = res.GetResponseStream();
                sr = new StreamReader(resStream, encoding);
                // ReadToEnd holds the whole body in memory as one string.
                html = sr.ReadToEnd();
            }
            catch (Exception)
            {
                // Any failure, including error statuses and the 45-second timeout, gives an empty
                // string, so a caller cannot tell a failure from an empty page.
                return string.Empty;
            }
            finally
            {
                if (resStream != null)
                {
                    resStream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return html;
        }


        /// <summary>
        /// 抓取源码
        /// </summary>
        public static string DownLoad(string url)
        {
            string html = string.Empty;
            WebRequest req = null;
            HttpWebResponse res = null;
            Stream resStream = null;
            StreamReader sr = null;

            string charset = "";

            try
            {
                // Uses default request settings, with no timeout override, user agent or extra
                // headers.
                req = WebRequest.Create(url);
                res = req.GetResponse() as HttpWebResponse;
                resStream = res.GetResponseStream();

                // Error statuses already throw inside GetResponse, so this check only turns away
                // non-OK responses that did not throw.
                if (res.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }
                string contentType = res.Headers["Content-Type"];


                // If the server sends no Content-Type, the lookup is null and ToLower throws,
                // which ends in the empty-string return.
                if (contentType.ToLower().IndexOf("charset") == -1)
                {
                    contentType = "";
                }

                if (contentType != "")
                {
                    // For "text/html; charset=utf-8", the split gives "text/html" and "
                    // charset=utf-8". The second part matches, and splitting it on '=' yields
                    // "utf-8", keeping its original case.
                    string[] contentTypeParts = Regex.Split(contentType, ";");
                    for (int i = 0; i < contentTypeParts.Length; i++)
                    {
                        if (contentTypeParts[i].ToLower().IndexOf("charset") > -1)
                        {
                            charset = Regex.Split(contentTypeParts[i], "=")[1];
                            break;
                        }
                    }

                }


                // With no charset, Encoding.Default decodes the body. An unknown charset name
                // makes GetEncoding throw, which leads to the empty-string return.
                sr = (charset == "") ? new StreamReader(resStream, Encoding.Default) : new StreamReader(resStream, Encoding.GetEncoding(charset));

                html = sr.ReadToEnd();
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                if (resStream != null)
                {
                    resStream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return html;
        }


        /// <summary>
        /// 获取重定向后的网址
        /// </summary>
        public static string GetRedirectUrl(string url)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            Uri uri = new Uri(url);
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            // This flag is process-wide, so it affects every later request in the process, not
            // just this one.
            ServicePointManager.Expect100Continue = false;

            try
            {
                ((HttpWebResponse)request.GetResponse()).Close();
                // Automatic redirects are on by default, and after the response Address holds the
                // URI that actually answered, which is where the redirect chain ended.
                return request.Address.ToString();
            }
            catch (WebException)
            {
                // Only WebException is caught. The Uri constructor above sits outside the try, so
                // a malformed URL throws to the caller.
                return string.Empty;
            }
        }


        public static string GetAutoRedirectUrl(string url)
        {
            HttpWebRequest req = null;
            try
            {
                //初始化Http请求
                req = (HttpWebRequest)WebRequest.Create(url);
                // A HEAD request with redirects disabled returns the first 3xx response itself,
                // whose Location header names the next hop. A non-redirect response has no
                // Location, so the result is null.
                req.Method = "HEAD";
                req.AllowAutoRedirect = false;
                req.Timeout = 50000;                            //超时时间
                req.Referer = url;
                req.ContentType = "application/x-www-form-urlencoded ";
                req.UserAgent = "";

                //获取Http响应
                using (WebResponse res = req.GetResponse())
                {
                    //输出响应头中Location
                    return res.Headers["Location"];
                }
            }
            catch
            {
                // On any failure the input URL comes back as if it did not redirect.
                return url;
            }
        }


        public static string GetFullUrl(string url, string uri)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(uri))
            {
                return string.Empty;
            }

            // Absolute http and https links pass through untouched. Everything else is resolved by
            // string splitting, not by System.Uri.
            if (uri.StartsWith("http://") || uri.StartsWith("https://")) { return uri; }

            // http://google.com/abc/   /e.com -->  http://google.com/e.com
            // http://google.com/abc/   e.com  -->  http://google.com/abc/e.com
            //http://google.com/abc/   /abc/a.php->  http://google.com/abc/a.php
            // http://yahoo.com/abc/d.php ../e.com  -->  http://yahoo.com/e.com
            // http://360.com/efg       ../e.com    -->  http://360.com/e.com

            string scheme = url.StartsWith("https://") ? "https://" : "http://";
            string[] urls = url.Replace(scheme, "").Split('/');
            string full = scheme + urls[0];
            int urlcount = urls.Length;

            if (uri.StartsWith("/"))
            {
                full += uri;
            }
            else if (uri.StartsWith("../"))
            {
                // Each leading "../" removes one more directory from the base.
                int up = Regex.Matches(uri, @"\G\.\./").Count;
                for (int i = 1; i < urlcount - 1 - up; i++)
                {
                    full = full + "/" + urls[i];
                }
                full += "/" + uri.Substring(3 * up);
            }
            else if (uri.StartsWith("./"))
            {
                for (int i = 1; i < urlcount - 1; i++)
                {
                    full = full + "/" + urls[i];
                }
                full += uri.Replace("./", "/");
            }
            else
            {
                for (int i = 1; i < urlcount - 1; i++)
                {
                    full = full + "/" + urls[i];
                }
                full = full + "/" + uri;
            }

            return full;
        }
    }
}
