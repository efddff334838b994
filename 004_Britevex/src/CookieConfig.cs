/*
 * Reads, writes and expires cookies through the current HttpContext, so every method must run
 * inside a web request.
 */
using System;
using System.Web ;

namespace Britevex
{
    /// <summary>
    /// Cookie操作
    /// </summary>
    public class CookieConfig
    {
        /// <summary>
        /// Any exception, such as a missing HttpContext, is turned into a false return.
        /// </summary>
        public Boolean Cookies(string CookiesName, string strValue)
        {
            try
            {
                HttpCookie Hc = new HttpCookie(CookiesName);
                Hc.Value = strValue;
                HttpContext.Current.Response.Cookies.Add(Hc);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获得Cookie
        /// </summary>
        /// <param name="CookiesName"></param>
        /// <returns></returns>
        public string Cookies(string CookiesName)
        {

            try
            {
                // Missing cookies are caught and turned into null; a missing cookie throws when
                // .Value is read on the null lookup result.
                return HttpContext.Current.Request.Cookies[CookiesName].Value;
            }
            catch
            {

                return null;

            }
        }

        /// <summary>
        /// 删除Cookie
        /// </summary>
        /// <param name="CookiesName"></param>
        public void DelCookies(string CookiesName)
        {
            HttpCookie Hc = new HttpCookie(CookiesName);
            // Expiry one day in the past makes the browser discard a cookie of this name. The
            // replacement carries no value.
            Hc.Expires = DateTime.Now.AddDays(-1.0);
            HttpContext.Current.Response.Cookies.Add(Hc);
        }

        /// <summary>
        /// 获得所有Cookie
        /// </summary>
        /// <returns></returns>
        public HttpCookieCollection Cookies()
        {
            return HttpContext.Current.Request.Cookies;
        }
    }
}
