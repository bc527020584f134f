/*
 * Builds JavaScript snippets as strings (alert, history back, redirect) and wraps them in a script
 * element.
 */
namespace valrevo.util
{
    public class JScript
    {
        public static string Append2Head(string s)
        {
            string script = "<script type=\"text/javascript\">\r\n";
            script += s;
            script += "\r\n</script>";
            return script;
        }

        public static string AlertWithBack(string s)
        {
            return Alert(s) + HistoryBack();
        }

        public static string Alert(string s)
        {
            // The message is placed inside double quotes as given, so it must already be valid in
            // a JavaScript string.
            return "alert(\"" + s + "\");\r\n";
        }

        public static string HistoryBack()
        {
            return "history.back();\r\n";
        }

        public static string LocaltionHref(string s)
        {
            return "window.location.href = '" + s + "'\r\n";
        }
    }
}
