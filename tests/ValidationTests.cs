/*
 * Checks the Britevex input rules, the cookie helpers and the city lookup against fixed inputs.
 * Each web test first calls Web.Request, which gives HttpContext.Current a fresh request and
 * response.
 */
using System;
using System.Web;
using Britevex;
using Xunit;

namespace Tests
{
    public class ValidationTests
    {
        [Fact]
        public void ConfirmsRules()
        {
            Confirms confirms = new Confirms();
            Assert.True(confirms.ToIsInt(" 123 "));
            Assert.False(confirms.ToIsInt("12a"));
            Assert.False(confirms.ToIsInt(""));
            Assert.True(confirms.ToIsMail("li.ming@mail.com.cn"));
            Assert.False(confirms.ToIsMail("li@mail"));
            Assert.True(confirms.ToIsChinaText("中文"));
            // An ASCII space and the full-width space U+3000 both fail ToIsChinaText, while
            // IsChina passes with a single Chinese character among letters.
            Assert.False(confirms.ToIsChinaText("中 文"));
            Assert.False(confirms.ToIsChinaText("中\u3000文"));
            Assert.True(confirms.IsChina("ab中"));
            Assert.False(confirms.IsChina("abc"));
            Assert.False(confirms.IsChina(""));
        }

        [Fact]
        public void CookiesAreSetReadAndDeleted()
        {
            Web.Request("http://localhost/a.aspx", "");
            CookieConfig cookies = new CookieConfig();
            HttpContext.Current.Request.Cookies.Add(new HttpCookie("UserName", "li"));
            Assert.True(cookies.Cookies("ValidateCode", "AB12"));
            Assert.Equal("AB12", HttpContext.Current.Response.Cookies["ValidateCode"].Value);
            Assert.Equal("li", cookies.Cookies("UserName"));
            Assert.Null(cookies.Cookies("Missing"));
            Assert.Equal("li", cookies.Cookies()["UserName"].Value);
            cookies.DelCookies("UserName");
            // Deletion shows up as a past expiry on the response cookie, not as its removal.
            Assert.True(HttpContext.Current.Response.Cookies["UserName"].Expires < DateTime.Now);
        }

        [Fact]
        public void CityGivesTheXmlRowsAsJson()
        {
            Web.Request("http://localhost/a.aspx", "");
            // The backslash and the &quot; entity test escaping: the expected JSON doubles the
            // backslash and writes the quote as \".
            Web.File("$config/china_city.xml", "<xml><Data id=\"1\" name=\"北\\京\" pid=\"0\" /><Data id=\"2\" name=\"海&quot;淀\" pid=\"1\" /></xml>");
            AjaxConfig ajax = new AjaxConfig();
            Assert.Equal("[{\"id\":\"1\",\"name\":\"北\\\\京\",\"pid\":\"0\"},{\"id\":\"2\",\"name\":\"海\\\"淀\",\"pid\":\"1\"}]", ajax.city(""));
            // The argument filters the rows: pid='1' keeps only row 2, and an empty one keeps
            // both.
            Assert.Equal("[{\"id\":\"2\",\"name\":\"海\\\"淀\",\"pid\":\"1\"}]", ajax.city("pid='1'"));
        }
    }
}
