/*
 * Serves string answers to client-side script: methods marked Ajax.AjaxMethod check a user name
 * against the SM_USER table, compare a typed code with the ValidateCode cookie, run email and
 * Chinese-text checks through Confirms, read the license text and a link from config files, and
 * clear the UserName cookie. Each call builds its own helper object and keeps no state between
 * calls.
 */
using System;
using System.Data;

namespace Britevex
{
    public class AjaxConfig
    {
        [Ajax.AjaxMethod]
        public string CheckUsername(string uname)
        {
            // Single quotes are doubled so the name stays inside the quoted literal, and null
            // becomes an empty string. A row count of zero means the name is free.
            int num = new Britevex.Sm_Data.MssqlDataConfig(
                 "SM_USER").Select("SM_USER='" + (uname ?? "").Replace("'", "''") + "'").Tables[0].Rows.Count;
            if (num == 0)
            {
                return "可以使用";
            }
            else
            {
                return "用户名已被占用";
            }
        }

        [Ajax.AjaxMethod]
        public string CheckValidateId(string vid)
        {
            if (vid == "" || vid == null)
            {
                return "不能为空";
            }
            
            else
            {
                // Only the input is upper-cased; the cookie is compared as stored. So "ab12"
                // matches a cookie holding "AB12" but not one holding "ab12".
                vid = vid.ToUpper ();
                string validate = new Britevex.CookieConfig().Cookies("ValidateCode").ToString();
                if (vid == validate)
                {
                    return "可以使用";
                }
                else
                    return "验证码错误!";
            }
        }

        [Ajax.AjaxMethod]
        public string LoadViewlicense()
        {
            return new Britevex.Sm_Data.TextConfig("$config/SM_viewlicense.txt").Select();
        }

        [Ajax.AjaxMethod]
        public string IsCheckEmail(string val)
        {
            // An empty string means the address passed; any other return value is the error
            // message.
            if (new Britevex.Confirms().ToIsMail(val))
            {
                return "";
            }
            else
                return "邮件格式错误";

        }

        [Ajax.AjaxMethod]
        public string IsCheckChinese(string val)
        {
            if (new Britevex.Confirms().IsChina(val))
            {
                return "是中文";
            }
            else
                return "不是";
        }

        [Ajax.AjaxMethod]
        public string CheckChineseSpace(string val)
        {
            if (new Britevex.Confirms().ToIsChinaText(val))
            {
                return "success";
            }
            else
            {
                return "error";
            }
        }

        /// <summary>
        /// Not marked AjaxMethod. An empty job returns the whole first table of the city XML;
        /// otherwise Select(job, "") filters it. The table is returned as JSON text.
        /// </summary>
        public string city(string job)
        {
            Britevex.Sm_Data.XmlDataConfig data = new Britevex.Sm_Data.XmlDataConfig("/$config/china_city.xml");
            DataTable dt = job == "" ? data.Select().Tables[0] : data.Select(job, "");

            return new Britevex.BasicConfig().DataTable2Json(dt);

        }

        [Ajax.AjaxMethod]
        public string GetBraleDexLink()
        {
            DataSet ds = new Britevex.Sm_Data.XmlDataConfig("/$config/BraleDex.xml").Select();
            // The link is returned only when the file yields exactly one row; zero rows or several
            // rows give null.
            if (ds.Tables[0].Rows.Count == 1)
                return ds.Tables[0].Rows[0]["link"].ToString();
            else
                return null;
        }

        [Ajax.AjaxMethod]
        public string DeleteUser()
        {
            try
            {
                Britevex.CookieConfig myc = new Britevex.CookieConfig();
                // Any exception while queuing the expired cookie is reported as "error" rather
                // than thrown.
                myc.DelCookies("UserName");
                return "success";
            }
            catch
            {
                return "error";
            }
        }


    }



}
