using System.Web;
using Xunit;

namespace Tests
{
    public class ScriptTests
    {
        [Fact]
        public void HelpersWriteTheirScriptIntoTheResponse()
        {
            var output = Web.Request("http://localhost/a.aspx", "");
            MyJs.Javascript js = new MyJs.Javascript();
            js.Alert("say \"hi\"");
            js.Back();
            js.Back("-2");
            js.Goto("b.aspx?x='1'");
            js.Submit("form1");
            HttpContext.Current.Response.Flush();
            string text = output.ToString();
            Assert.Contains("<script language=\"javascript\">\nalert(\"say \\\"hi\\\"\");\n</script>", text);
            // Back with no argument writes a space before -1.
            Assert.Contains("history.go( -1);", text);
            Assert.Contains("history.go(-2);", text);
            Assert.Contains("location.href = 'b.aspx?x=\\u00271\\u0027';", text);
            Assert.Contains("form1.submit();", text);
        }
    }
}
