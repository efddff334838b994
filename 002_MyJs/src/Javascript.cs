/*
 * Emits small client-side scripts into the current HTTP response. Each public method except
 * GoToPage builds one JavaScript statement and passes it to JS, which wraps it in a script
 * element, keeps the wrapped text in echo and writes it. GoToPage instead redirects to an embedded
 * HTML resource that carries an encoded message and URL.
 */
using System.Web;
using System.Web.UI;

/// <summary>
/// 一些JS操作
/// 2007-09-30
/// </summary>
namespace MyJs
{
    public class Javascript
    {
        /// <summary>
        /// Holds the most recent wrapped script written by JS.
        /// </summary>
        public string echo = null;
        /// <summary>
        /// 封装JS
        /// </summary>
        /// <param name="msg"></param>
        private void JS(string msg)
        {
            echo = "\n<script language=\"javascript\">\n";
            echo += msg;
            echo += "\n</script>\n";
            HttpContext.Current.Response.Write(echo);
        }
        /// <summary>
        /// 返回以前页面
        /// </summary>
        public void Back()
        {
            string step = " -1";
            string js = "history.go(" + step + ");";
            JS(js);
        }
        /// <summary>
        /// 返回 step 页面
        /// </summary>
        /// <param name="step"></param>
        public void Back(string step)
        {
            // step is inserted unquoted, so it must be a number such as "-2".
            string js = "history.go(" + step + ");";
            JS(js);
        }
        /// <summary>
        /// 警告框
        /// </summary>
        /// <param name="msg"></param>
        public void Alert(string msg)
        {
            // JavaScriptStringEncode escapes quotes and control characters so msg stays inside the
            // double-quoted literal.
            msg = "alert(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\");";
            JS(msg);
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Reload()
        {
            string js = "location.reload();";
            JS(js);
        }

        /// <summary>
        /// 刷新父窗口
        /// </summary>
        public void ReloadOpener()
        {
            string js = "if (opener)    opener.location.reload();";
            JS(js);
        }

        /// <summary>
        /// 打开指定页面
        /// </summary>
        /// <param name="url"></param>
        public void Goto(string url)
        {
            string js = "location.href = '" + HttpUtility.JavaScriptStringEncode(url) + "';";
            JS(js);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void Close()
        {
            string js = "window.close()";
            JS(js);
        }

        /// <summary>
        /// 表单
        /// </summary>
        /// <param name="frm"></param>
        public void Submit(string frm)
        {
            // frm is inserted as a client-side expression; e.g. "document.form1" gives
            // document.form1.submit();
            string js = frm + ".submit();";
            JS(js);
        }

        /// <summary>
        /// 窗口出错转向
        /// 若Display=1则直接显示
        /// </summary>
        /// <param name="Msg"></param>
        /// <param name="Url"></param>
        /// <param name="Display"></param>
        public void GoToPage(string Msg, string Url, int Display)
        {
            // The cast requires the current handler to be a Page.
            Page page = (Page)HttpContext.Current.Handler;
            page.ClientScript.RegisterClientScriptResource(GetType(), "MyJs.JScript1.js");
            string HtmlUrl = page.ClientScript.GetWebResourceUrl(GetType(), "MyJs.Fwindows.htm");
            string show = (Display == 1 ? "Content" : "Err");
            Msg = new Britevex.BasicConfig().EncodeBase64("utf-8", Msg);
            Url = new Britevex.BasicConfig().EncodeBase64("utf-8", Url);
            // GetWebResourceUrl returns a URL that already has a query string, so the parameters
            // are appended with &. Display 1 sets Content to "Content", and any other value sets
            // it to "Err".
            HttpContext.Current.Response.Redirect(HtmlUrl + "&Msg=" + Msg + "&url=" + Url + "&Content=" + show);
        }
    }
}
