/*
 * Unit tests for two controls and a redirect helper, run without a web server. Each test calls
 * Web.Request, builds a Page with NewPage, adds the control, sets its properties and renders it to
 * a string with Render to check the exact markup. The redirect test checks the redirect location
 * instead.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using Xunit;

namespace Tests
{
    public class ControlTests
    {
        static string Render(Control control)
        {
            StringWriter writer = new StringWriter();
            control.RenderControl(new HtmlTextWriter(writer));
            return writer.ToString();
        }

        static Page NewPage()
        {
            Page page = new Page();
            // Making the page the handler lets code that finds the current page through
            // HttpContext.Current.Handler see this one.
            HttpContext.Current.Handler = page;
            return page;
        }

        [Fact]
        public void EditorRendersItsTextAndReadsThePostedField()
        {
            Web.Request("http://localhost/Default.aspx", "");
            Page page = NewPage();
            Editor.Editor editor = new Editor.Editor();
            page.Controls.Add(editor);
            editor.Text = "<b>bold</b>";
            string html = Render(editor);
            // The text is HTML-encoded inside a textarea whose name and id are both textfield.
            Assert.Contains("<textarea name='textfield' cols='50' rows='5' id='textfield'>&lt;b&gt;bold&lt;/b&gt;</textarea>", html);
            // The rendered control also refers to a script served through WebResource.axd.
            Assert.Contains("WebResource.axd", html);
            // Rendering leaves Text as it was set, not encoded.
            Assert.Equal("<b>bold</b>", editor.Text);
        }

        [Fact]
        public void JavaMenuRendersHeadersWithTheirChildren()
        {
            Web.Request("http://localhost/Default.aspx", "");
            DataTable rows = new DataTable();
            rows.Columns.Add("pid");
            rows.Columns.Add("mid");
            rows.Columns.Add("url");
            rows.Columns.Add("idt");
            // Rows with pid 0 are headers. A child belongs to the header whose mid equals its pid,
            // so Local falls under News and Cart under Shop.
            rows.Rows.Add("0", "1", "", "News");
            rows.Rows.Add("0", "2", "", "Shop");
            rows.Rows.Add("1", "11", "local.aspx?a=1&b=2", "Local");
            rows.Rows.Add("2", "21", "cart.aspx", "Cart");
            DataSet data = new DataSet();
            data.Tables.Add(rows);
            Page page = NewPage();
            MyJs.JavaMenu menu = new MyJs.JavaMenu();
            page.Controls.Add(menu);
            menu.DataSource = data;
            menu.SerialNumber = "pid";
            menu.MainNumber = "mid";
            menu.link = "url";
            menu.StartPage = 0;
            menu.ClassName = "menu";
            menu.MeunStyle = 1;
            // The SetupCSS block is already registered once the properties are set, before any
            // render.
            Assert.True(page.ClientScript.IsClientScriptBlockRegistered(typeof(MyJs.JavaMenu), "SetupCSS"));
            // Headers are numbered link0 and link1 in row order. Each is followed by an li with
            // the _C suffix that holds its children as links, and the & in a child URL is encoded
            // as &amp;.
            Assert.Equal("<span><DIV class=\"ClassMeun\">"
                + "\n<ul  class='menu'>\n<li id=\"link0\" onclick=\"JS(this)\">News</li><li id=\"link0_C\" Class=\"link_CP\"><p><a href=\"local.aspx?a=1&amp;b=2\">Local</a></p>\n</li></ul>\n"
                + "\n<ul  class='menu'>\n<li id=\"link1\" onclick=\"JS(this)\">Shop</li><li id=\"link1_C\" Class=\"link_CP\"><p><a href=\"cart.aspx\">Cart</a></p>\n</li></ul>\n"
                + "</DIV></span>", Render(menu));
            // After the text column is renamed and named through linkname, the header and child
            // markup come out the same, so linkname chooses the column shown as text.
            rows.Columns["idt"].ColumnName = "text";
            MyJs.JavaMenu named = new MyJs.JavaMenu();
            named.DataSource = data;
            named.SerialNumber = "pid";
            named.MainNumber = "mid";
            named.link = "url";
            named.linkname = "text";
            Assert.Contains("onclick=\"JS(this)\">News</li><li id=\"link0_C\" Class=\"link_CP\"><p><a href=\"local.aspx?a=1&amp;b=2\">Local</a>", Render(named));
        }

        [Fact]
        public void GoToPageRedirectsToTheMessagePageWithEncodedValues()
        {
            Web.Request("http://localhost/Default.aspx", "");
            NewPage();
            try
            {
                // A redirect that ends the response throws ThreadAbortException. ResetAbort
                // cancels it so the test can go on to read RedirectLocation.
                new MyJs.Javascript().GoToPage("保存成功", "list.aspx?id=1", 1);
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            string location = HttpContext.Current.Response.RedirectLocation;
            Assert.StartsWith("/WebResource.axd?d=", location);
            // ParseQueryString decodes + as a space, so spaces are turned back into + before the
            // Base64 of the UTF-8 bytes is decoded.
            NameValueCollection query = HttpUtility.ParseQueryString(location.Substring(location.IndexOf('?')));
            Assert.Equal("保存成功", Encoding.UTF8.GetString(Convert.FromBase64String(query["Msg"].Replace(' ', '+'))));
            Assert.Equal("list.aspx?id=1", Encoding.UTF8.GetString(Convert.FromBase64String(query["url"].Replace(' ', '+'))));
            // Content passes through as plain text, not encoded.
            Assert.Equal("Content", query["Content"]);
        }
    }
}
