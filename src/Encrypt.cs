/*
 * Produces MD5 hex digests through the FormsAuthentication hashing helper, in upper or lower case,
 * and derives cache keys from them.
 */
using System;
using System.Web;
using System.Web.Security;

namespace valrevo.util
{
    public class Encrypt
    {
        public Encrypt()
        { 
        }
        private static string Md5(string s)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(s, "MD5");
        }

        public static string Md5_32_Upper(string s)
        {
            return Md5(s).ToUpper();
        }

        public static string Md5_32_Lower(string s)
        {
            return Md5(s).ToLower();
        }

        public static string GetCacheKey(string s)
        {
            // Trimming and lowercasing first makes " Foo " and "foo" share one key, and null or
            // empty input gives an empty key.
            return string.IsNullOrEmpty(s) ? string.Empty : Md5_32_Lower(s.Trim().ToLower());
        }
    }
}
