/*
 * Strips tags by deleting each run from a < to the next >, so a lone < with no closing > stays.
 */
using System.Text.RegularExpressions;

namespace Qcms
{
    /// <summary>
    /// 去除HTML标记
    /// </summary>
    public class delhtml
    {
        public string checkStr(string html)
        {
            return Regex.Replace(html, "<[^>]*>", "");
        }
    }
}
