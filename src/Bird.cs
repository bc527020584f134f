/*
 * Turns string arrays, two-dimensional string arrays and objects into dump text for a web page,
 * with "<br />" line breaks and runs of "&nbsp;" as indentation. Each array element is shown with
 * its index, its length and its value. An object shows its ToString text, then each public
 * property's name and value. The private nbsp helper supplies one indent level, and the
 * two-dimensional dump uses two levels for inner elements.
 */
using System;
using System.Reflection;
using System.Text;
using System.Web;

namespace valrevo.util
{
    /// <summary>
    /// 驱鸟
    /// 一个实体对像方法
    /// </summary>
    public class Bird
    {
        public Bird()
        {
        }

        public static string dump(string[] data)
        {
            if (data == null)
            {
                return "NULL";
            }
            StringBuilder sb = new StringBuilder();
            int n = data.Length;
            // For {"ab"} the result is "Array(1){", then "<br />", an indent, "[ 0 ] =>
            // string(2)&nbsp; ab" and a CRLF, and finally "<br />}".
            sb.Append("Array(").Append(n).Append("){");
            for (int i = 0; i < n; i++)
            {
                sb.Append("<br />");
                // A null element prints as string(0) with an empty value, as in the two-dimensional dump.
                sb.Append(nbsp()).Append("[ ").Append(i).Append(" ]").Append(" => ").Append("string(").Append(data[i] == null ? "0" : data[i].Length.ToString()).Append(")&nbsp; ").Append(data[i]).Append("\r\n");

            }
            sb.Append("<br />}");
            return sb.ToString();
        }

        public static string dump(string[,] data)
        {
            if (data == null)
            {
                return "NULL";
            }
            int cols = data.GetLength(1);
            // The row count comes from total cells over columns: a 2×3 array gives 6 / 3 = 2.
            int rows = data.Length / cols;
            StringBuilder sb = new StringBuilder();
            sb.Append("Array(").Append(rows).Append("){");
            for (int i = 0; i < rows; i++)
            {
                sb.Append("<br />").Append(nbsp()).Append("[").Append(i).Append("] => array(").Append(cols).Append("){");
                for (int j = 0; j < cols; j++)
                {
                    sb.Append("<br />").Append(nbsp()).Append(nbsp()).Append("[ ").Append(j).Append(" ]").Append(" => ").Append("string(").Append(data[i, j] == null ? "0" : data[i, j].Length.ToString()).Append(")&nbsp; ").Append(data[i, j]).Append("\r\n");
                }
                sb.Append("<br />").Append(nbsp()).Append("}");
            }
            sb.Append("<br />}");
            return sb.ToString();
        }
        public static string dump(Object entity)
        {
            StringBuilder sb = new StringBuilder();
            Type mytype = entity.GetType();

            // Public properties are listed in the order reflection returns them, and a null value
            // prints as "NULL".
            PropertyInfo[] props = mytype.GetProperties();

            sb.Append(entity.ToString()).Append(" {<br />");

            Object val;
            foreach (PropertyInfo item in props)
            {
                val = item.GetValue(entity, null);
                sb.Append(nbsp()).Append(item.Name).Append(" => ").Append(val == null ? "NULL" : val.ToString()).Append("<br />");
            }
            sb.Append("}");

            return sb.ToString();
        }

        private static String nbsp()
        {
            return "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
        }
    }
}
