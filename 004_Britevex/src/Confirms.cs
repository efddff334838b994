/*
 * Simple checks on input strings: digits only, a limited e-mail shape, no spaces, and whether any
 * non-ASCII character is present. The methods share no state.
 */
using System;
using System.Text.RegularExpressions; 
namespace Britevex
{/// <summary>
    /// 一些验证类型
    /// </summary>
    public class Confirms
    {
        public bool ToIsInt(string Ifint)
        {
            // 必须为数字格式.
            string pattern = @"^[0-9]+$";
            Regex reg = new Regex(pattern);
            // Trim runs first, so " 42 " passes, while the + needs at least one digit, so an empty
            // string fails; null throws on Trim.
            return reg.IsMatch(Ifint.Trim());
        }
        /// <summary>
        /// 验证邮件名
        /// </summary>
        /// <param name="Ifmail"></param>
        /// <returns></returns>
        public bool ToIsMail(string Ifmail)
        {
            string pattern = @"^([a-zA-Z0-9._-]+@)([a-zA-Z0-9-_]+\.)+(cc|com|gov|net|com\.cn|edu\.cn|cn)$";

            Regex reg = new Regex(pattern);

            return reg.IsMatch(Ifmail.Trim());
        }

        public bool ToIsChinaText(string strtext)
        {
            if (strtext.IndexOf("\u3000")>-1|| strtext.IndexOf(" ") > -1)
                return false;
            return true;
        }

        public bool IsChina(string CString)
        {
            bool BoolValue = false;
            for (int i = 0; i < CString.Length; i++)
            {
                // The loop returns true at the first character with a code of 128 or above, so an
                // empty string gives false.
                if (CString[i] < 128)
                {
                    BoolValue = false;
                }
                else
                {
                    return BoolValue = true;
                }
            }
            return BoolValue;
        }
    }
}
