/*
 * Stateless helpers for pages: the application root, text replacement with single quotes doubled
 * for SQL literals, a .txt extension check, date and Base64 formatting, reading a request value
 * from a name/value path segment or the query string, and turning a DataTable into a JSON array.
 * Each method stands alone, except the one-argument ToText, which forwards to the three-argument
 * overload.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Britevex
{
    /// <summary>
    /// 基本操作
    /// </summary>
    public class BasicConfig
    {
        /// <summary>
        /// 程序根目录,不含末尾的分隔符
        /// </summary>
        public string MapFile()
        {
            // TrimEnd removes every trailing slash or backslash, so callers add their own
            // separator, as in MapFile() + "/typed.xml".
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        }

        /// <summary>
        /// 替换字符
        /// </summary>
        public string ToText(string Text, string OldValue, string NewValue)
        {
            return Text.Replace(OldValue, NewValue);
        }

        /// <summary>
        /// SQL文本中的单引号
        /// </summary>
        public string ToText(string Text)
        {
            return ToText(Text, "'", "''");
        }

        /// <summary>
        /// 是否为文本文件
        /// </summary>
        public bool ToSuffix(string File)
        {
            return System.IO.Path.GetExtension(File).ToLower() == ".txt";
        }

        /// <summary>
        /// 日期格式
        /// </summary>
        public string TransformationDate(DateTime Date, string Format)
        {
            return Date.ToString(Format);
        }

        /// <summary>
        /// Base64编码
        /// </summary>
        public string EncodeBase64(string Code, string Text)
        {
            return Convert.ToBase64String(Encoding.GetEncoding(Code).GetBytes(Text));
        }

        /// <summary>
        /// 地址中 name/值 的值,否则为QueryString的值
        /// </summary>
        public string UrlPage(string Name)
        {
            HttpRequest Request = HttpContext.Current.Request;
            // Example: for the raw URL /list.aspx?page/1 and Name page, the pattern matches
            // ?page/1 and returns 1. The name must open the URL or follow /, ? or &, and the value
            // stops at the next /, ?, & or #.
            Match Value = Regex.Match(Request.RawUrl, "(?:^|[/?&])" + Regex.Escape(Name) + "/([^/?&#]*)");
            return Value.Success ? Value.Groups[1].Value : Request.QueryString[Name];
        }

        /// <summary>
        /// DataTable转为Json数组
        /// </summary>
        public string DataTable2Json(DataTable Table)
        {
            // Every value is written as a JSON string through ToString, so DBNull becomes "". One
            // row whose id column holds 1 gives [{"id":"1"}], and an empty table gives [].
            StringBuilder Json = new StringBuilder("[");
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                Json.Append(i == 0 ? "{" : ",{");
                for (int j = 0; j < Table.Columns.Count; j++)
                {
                    Json.Append((j == 0 ? "\"" : ",\"") + HttpUtility.JavaScriptStringEncode(Table.Columns[j].ColumnName) + "\":\"");
                    Json.Append(HttpUtility.JavaScriptStringEncode(Table.Rows[i][j].ToString()) + "\"");
                }
                Json.Append("}");
            }
            return Json.Append("]").ToString();
        }
    }
}
