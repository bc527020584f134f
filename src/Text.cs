/*
 * Collects static string helpers: null and blank checks, slicing between markers,
 * percent-encoding, HTML tag stripping and entity escaping, regex extraction through a named group
 * "val", number conversion with defaults, random numbers, URL authority and IP masking. Most
 * conversions return an empty string, zero or a caller default instead of throwing. Several
 * helpers build on each other. ToInt32 with a default uses IsEmptyOrNull, ToString and the
 * one-argument ToInt32, and IP uses GetArrayLength.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace valrevo.util
{
    public class Text
    {
        public Text()
        { 
        }

        public static bool IsEmptyOrNull(Object s)
        {
            if (IsNull(s))
            {
                return true;
            }
            // An object whose ToString is only whitespace, such as "  ", also counts as empty.
            return s.ToString().Trim() == string.Empty ? true : false;
        }

        public static bool IsEmpty(string s)
        {
            // Only the exact empty string matches, so null and "  " both give false.
            return s == string.Empty ? true : false;
        }

        public static bool IsNull(Object s)
        {
            return s == null ? true : false;
        }

        public static string Cut(string s, int begin, int len)
        {
            // When the span runs past the end, the tail from begin is returned: ("abcdef", 4, 5)
            // gives "ef".
            return s.Length >= (begin + len) ? s.Substring(begin, len) : s.Substring(begin);
        }

        /// <summary>
        /// 取指定两个符串之间的字符串
        /// 
        /// </summary>
        /// <param name="input">整个字符串</param>
        /// <param name="begin">指定字符串</param>
        /// <param name="end">指定字符串</param>
        /// <returns></returns>
        public static string SubString(string input, string begin, string end)
        {
            try
            {
                if (string.IsNullOrEmpty(input))
                {
                    return string.Empty;
                }
                // Each marker is searched from the start on its own, so the first occurrence of
                // each is used.
                int b = input.IndexOf(begin);
                int e = input.IndexOf(end);
                if (b == -1 || e == -1)
                {
                    return string.Empty;
                }
                // For ("a[x]b", "[", "]"), b = 1 and e = 3, giving Substring(2, 1) = "x". If end
                // comes before begin the length is negative, Substring throws, and the catch
                // returns an empty string.
                return input.Substring(b + begin.Length, e - b - begin.Length);
            }
            catch
            {
                return "";
            }

        }

        public static string UrlEncode(string s, System.Text.Encoding encoding)
        {
            StringBuilder sb = new StringBuilder();
            byte[] byStr = encoding.GetBytes(s);
            for (int i = 0; i < byStr.Length; i++)
            {
                // Every byte is encoded as two lowercase hex digits, letters included: in UTF-8,
                // "A" becomes "%41" and a space becomes "%20".
                sb.Append(@"%" + Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
            }
            return (sb.ToString());
        }

        public static string FilterHtmlTags(string html)
        {
            Console.WriteLine(html.Length);
            // Removes each run from "<" to the next ">", so "<b>hi</b>" becomes "hi". A "<" with
            // no later ">" stays.
            Regex r = new Regex(@"<[^>]+>|</[^>]+>");
            html = r.Replace(html, "");

            return html;
        }

        public static string RemoveHtmlTags(string html)
        {
            // A "<" plus at least one more character up to the next ">" is removed, so "<p>" and
            // "</p>" go, while a lone "<" at the end stays.
            html = Regex.Replace(html, @"<(.[^>]*)>", "", RegexOptions.IgnoreCase);
            return html;
        }

        public static string NoHtmlTags(string html)
        {
            // Script blocks go first, with Singleline so their bodies may span lines. The later
            // tag pass would strip only the script tags and leave the code text behind.
            html = System.Text.RegularExpressions.Regex.Replace(html, @"<script[^>]*?>.*?</script>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"<(.[^>]*)>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // A CR or LF followed by whitespace is dropped together with that whitespace, so "\r\n
            // x" becomes "x".
            html = System.Text.RegularExpressions.Regex.Replace(html, @"([\r\n])[\s]+", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Comment ends are removed before starts. Without Singleline, "<!--.*" deletes only
            // from a comment start to the end of its line.
            html = System.Text.RegularExpressions.Regex.Replace(html, @"-->", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"<!--.*", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Named and numeric forms of a few entities are decoded only after every tag pass has
            // run.
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(quot|#34);", "\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(amp|#38);", "&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(lt|#60);", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(gt|#62);", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(nbsp|#160);", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(iexcl|#161);", "\xa1", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(cent|#162);", "\xa2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(pound|#163);", "\xa3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&(copy|#169);", "\xa9", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // This runs after the specific decodings, so &#34; has already become a quote, while
            // any other numeric entity, such as &#8212;, is dropped.
            html = System.Text.RegularExpressions.Regex.Replace(html, @"&#(\d+);", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // This also removes the "<" and ">" decoded from &lt; and &gt; above.
            html = html.Replace("<", "");
            html = html.Replace(">", "");
            html = html.Replace("\r\n", "");
            return html;
        }

        ///<summary>
        /// 标题关键字验证
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static bool IsContain(string keywords, string title)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(keywords))
            {
                return false;
            }

            string[] arr = keywords.Split('|');
            foreach (string item in arr)
            {
                // Empty pieces from "a||b" or a trailing "|" are skipped. For example, keywords
                // "sale|new" and title "new arrivals" give true at the second piece.
                if (item.Length > 0 && title.IndexOf(item) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 按正则表达式从字符串中提取出第一个匹配的数据
        /// </summary>
        /// <param name="s"></param>
        /// <param name="reg"></param>
        /// <returns></returns>
        public static string GetValue(string s, string reg)
        {
            // Multiline lets ^ and $ match at each line. The pattern must define a group named
            // "val", and that group's text from the first match is returned.
            var matches = Regex.Matches(s, reg, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
            if (matches.Count == 0)
            {
                return string.Empty;
            }
            else
            {
                return matches[0].Groups["val"].Value;
            }
        }
        /// <summary>
        /// 按正则表达式从字符串中提取出所有匹配的数据
        /// </summary>
        /// <param name="s"></param>
        /// <param name="reg"></param>
        /// <returns></returns>
        public static List<string> GetValues(string s, string reg)
        {
            List<string> vals = new List<string>();
            // Unlike GetValue there is no Multiline option here, so ^ and $ match only at the ends
            // of the whole input.
            var matches = Regex.Matches(s, reg, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            foreach (Match match in matches)
            {
                vals.Add(match.Groups["val"].Value);
            }
            return vals;
        }

        /// <summary>
        /// 替换特殊字符为方便浏览器显示的字符
        /// 主要不能显示"<", ">"符号
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string SafeHtml(string html)
        {
            // Ampersands and single quotes are left as they are. ReplaceHtmlTags also covers the
            // apostrophe.
            html = html.Replace("<", "&lt;");
            html = html.Replace(">", "&gt;");
            html = html.Replace("\"", "&#34;");
            return html;
        }

        public static string ReplaceHtmlTags(string html)
        {
            html = html.Replace("<", "&lt;");
            html = html.Replace(">", "&gt;");
            html = html.Replace("\"", "&#34;");
            html = html.Replace("'", "&#39;");
            return html;
        }

        public static string UnReplaceHtmlTags(string html)
        {
            // Reverses exactly the four replacements of ReplaceHtmlTags. Other entities such as
            // &amp; stay encoded.
            html = html.Replace("&lt;", "<");
            html = html.Replace("&gt;", ">");
            html = html.Replace("&#34;", "\"");
            html = html.Replace("&#39;", "'");
            return html;
        }

        public static string RemoveChineseCharacters(string s)
        {
            // The class 一-龥 spans U+4E00 to U+9FA5, the basic CJK Unified Ideographs range, and
            // characters outside it remain.
            return Regex.Replace(s, "[一-龥]+", "");
        }

        public static int RandomNumber()
        {
            Random ran = new Random();
            return ran.Next();
        }

        public static int RandomNumber(int min, int max)
        {
            Random ran = new Random();
            // Next(min, max) excludes max, so (1, 6) yields 1 to 5.
            return ran.Next(min, max);
        }

        public static List<int> RandomNumber(int min, int max, int total)
        {
            List<int> vals = new List<int>();
            Random ran = new Random();
            while (total > 0)
            {
                // Adding 1 makes max inclusive here: (1, 6, 3) gives three values, each from 1 to
                // 6. A total of zero or less returns an empty list.
                vals.Add(ran.Next(min, max + 1));
                total--;
            }
            return vals;
        }
        /// <summary>
        /// 把只符安全转换成数字,
        /// 如果转换失败,为0
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static int ToInt32(object s)
        {
            if (s == null)
            {
                return 0;
            }
            try
            {
                // Convert.ToInt32 accepts numeric strings and numbers and rounds fractional
                // numbers to even, so 2.5 gives 2. Text that is not an integer, or that is out of
                // range, throws and becomes 0.
                return Convert.ToInt32(s);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 转成
        /// </summary>
        /// <param name="s"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static int ToInt32(object s, int n)
        {
            if (IsEmptyOrNull(s))
            {
                return n;
            }
            int dc = ToInt32(s);
            // A 0 from the conversion is kept only when the value's text is exactly "0". So "0"
            // returns 0, while "abc" or "00" return n.
            if (ToString(s) != "0" && dc == 0)
            {
                return n;
            }
            return dc;
        }

        public static float ToFloat(object s, float f)
        {
            if (IsEmptyOrNull(s))
            {
                return f;
            }
            try
            {
                // Conversion failures such as "abc" return f, as blank input does.
                return Convert.ToSingle(s);
            }
            catch
            {
                return f;
            }
        }

        public static string ToString(object value)
        {
            // Blank values give an empty string, and other values keep their own ToString text
            // untrimmed.
            if (IsEmptyOrNull(value))
            {
                return string.Empty;

            }
            return value.ToString();
        }

        public static string FillWithZero(string s, int n)
        {
            int len = ToString(s).Length;
            if (len >= n)
            {
                return s;
            }
            // Prepends n - len zeros: ("7", 3) gives "007". A null s counts as length 0, so (null,
            // 3) gives "000".
            for (int i = 1; i <= (n - len); i++)
            {
                s = "0" + s;
            }
            return s;
        }
        /// <summary>
        /// 得到域名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string Domain(string url)
        {
            try
            {
                Uri ui = new Uri(url);
                return ui.Authority;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string getValueByRegExp(string s, string reg, string name, string def)
        {
            var matches = Regex.Matches(s, reg, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            foreach (Match match in matches)
            {
                // Only the first match is read. def is returned only when nothing matches, while a
                // match without the named group gives an empty string.
                return match.Groups[name].Value;
            }
            return def;
        }

        /// <summary>
        /// 取一属性的值
        /// </summary>
        /// <param name="s"></param>
        /// <param name="name"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static string getAttributeValue(string s, string name, string def)
        {
            string s1 = getAttributeValue(s, name);
            // A missing attribute and one with an empty value both fall back to def.
            return string.Empty == s1 ? def : s1;
        }

        /// <summary>
        /// 取一行中某个标签的属性   
        /// </summary>
        /// <param name="s"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string getAttributeValue(string s, string name)
        {
            if (!string.IsNullOrEmpty(s) && !string.IsNullOrEmpty(name))
            {
                // Only double-quoted values are read, and the shortest text up to the next quote
                // is taken: "href" on <a href="x.htm"> gives "x.htm".
                string cc = name + "=\"(?<val>.*?)\"";

                var matches = Regex.Matches(s, cc, RegexOptions.IgnoreCase | RegexOptions.Compiled);

                foreach (Match match in matches)
                {
                    return match.Groups["val"].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 还有得到数组的长度
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetArrayLength(string[,] data)
        {
            // Returns the row count as total cells over columns, so a 3×4 array gives 12 / 4 = 3.
            return data == null ? 0 : data.Length / data.GetLength(1);
        }

        public static int GetArrayLength(string[] data)
        {
            return data == null ? 0 : data.Length;
        }
        /// <summary>
        /// 字串转成第一个首字母大写,后面的小写
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string FirstCharUpper(string s)
        {
            if (IsEmptyOrNull(s))
            {
                return string.Empty;
            }
            // Only the first character is raised and the rest are lowered, so "hELLO" becomes
            // "Hello". Leading spaces are not trimmed.
            string first = s.Substring(0, 1);
            string end = s.Substring(1, s.Length - 1);
            return first.ToUpper() + end.ToLower();
        }

        /// <summary>
        /// 去除两头的空格
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string Trim(string s)
        {
            return string.IsNullOrEmpty(s) ? string.Empty : s.Trim();
        }

        public static string EncodingCovert(string s)
        {
            string s1 = "";
            try
            {
            }
            catch (Exception)
            {

            }
            return "";
        }

        public static string IP(string ip, int n)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return string.Empty;
            }
            string[] arr = ip.Split('.');
            int len = GetArrayLength(arr);
            string ips = arr[0];
            for (int i = 1; i < len; i++)
            {
                if ((i + 1) <= (len - n))
                {
                    ips = ips + "." + arr[i];
                }
                else
                {
                    ips = ips + ".*";
                }
            }
            return ips;
        }



    }
}
