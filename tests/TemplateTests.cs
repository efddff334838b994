/*
 * Tests of the template engine. Load fakes a request, writes a config naming /templates/ with
 * UTF-8 and the template file itself, adds a user cookie and clears Application. The Page text
 * exercises variables, a loop over a DataTable, two ifs, a cookie and a query-string value.
 */
using System.Data;
using System.Web;
using Britevex.Template;
using Xunit;

namespace Tests
{
    public class TemplateTests
    {
        const string Page = "<h1>{#title}</h1>{#for name=\"list\"}<li>{#list[name]}={#list[age]}</li>{#fornext=\"list\"}"
            + "{#if name=\"yes\"}shown{#ifend=\"yes\"}{#if name=\"no\"}hidden{#ifend=\"no\"}|{#cookies[user]}|{#request->querystring[q]}";

        static Template Load(string query)
        {
            Web.Request("http://localhost/a.aspx", query);
            Web.File("$config/Template.xml", "<xml><Data TemplatePath=\"/templates/\" Code=\"utf-8\" /></xml>");
            Web.File("templates/page.htm", Page);
            HttpContext.Current.Request.Cookies.Add(new HttpCookie("user", "li"));
            // Template caches the raw file text in Application under its name, so clearing
            // Application makes each test read the file just written.
            HttpContext.Current.Application.RemoveAll();
            return new Template("page.htm");
        }

        [Fact]
        public void FillsVariablesLoopsConditionsCookiesAndRequestValues()
        {
            Template template = Load("q=%22x%22");
            DataTable list = new DataTable();
            list.Columns.Add("name");
            list.Columns.Add("age");
            list.Rows.Add("a", "1");
            list.Rows.Add("b", "2");
            template.Add("title", "Hello");
            template.TemplateFor("list", list);
            template.TemplateIf("yes", true);
            template.TemplateIf("no", false);
            // The loop body repeats once per row with {#list[col]} filled, a false if drops its
            // body, and the quoted query value is HTML-encoded.
            Assert.Equal("<h1>Hello</h1><li>a=1</li><li>b=2</li>shown|li|&quot;x&quot;", template.Show());
            // TemplateRequest fills only the request tags of the text it is given.
            Assert.Equal("x-&quot;x&quot;", new TemplateParameters("x-{#request->querystring[q]}").TemplateRequest());
        }

        [Fact]
        public void AbsentTagsAndRequestValuesLeaveTheRestRendered()
        {
            Template template = Load("");
            template.TemplateFor("missing", new DataTable());
            template.TemplateIf("absent", true);
            template.TemplateIf("yes", true);
            template.TemplateIf("no", false);
            // A loop for an absent name leaves the list block as it is, an if for an absent name
            // changes nothing, and a missing query value renders as empty.
            Assert.EndsWith("{#fornext=\"list\"}shown|li|", template.Show());
            Assert.Equal("x-", new TemplateParameters("x-{#request->form[f]}").TemplateRequest());
        }

        [Fact]
        public void KeepsTheTemplateInApplicationUntilDelmemory()
        {
            Load("q=1");
            Assert.Equal(Page, HttpContext.Current.Application["page.htm"]);
            Web.File("templates/page.htm", "changed {#title}");
            Template cached = new Template("page.htm");
            cached.Add("title", "t");
            // The cached text is used instead of the changed file.
            Assert.StartsWith("<h1>t</h1>", cached.Show());
            cached.Delmemory(false);
            Assert.Equal(Page, HttpContext.Current.Application["page.htm"]);
            // Only Delmemory(true) removes the cached copy. The next Template then reads the
            // changed file, and the Replace lets the unfilled tag either stay or vanish.
            cached.Delmemory(true);
            Assert.Null(HttpContext.Current.Application["page.htm"]);
            Assert.Equal("changed ", new Template("page.htm").Show().Replace("{#title}", ""));
        }
    }
}
