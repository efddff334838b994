/*
 * Writes form markup with the first "action" attribute of each request replaced by Request.RawUrl,
 * so the form posts back to the URL the browser asked for. A marker in HttpContext.Items limits
 * this to one rewrite per request.
 */
namespace Britevex.WebConConfig
{
    public class FormRewriteTextWriter : System.Web.UI.HtmlTextWriter
    {
        public FormRewriteTextWriter(System.IO.TextWriter writer)
            : base(writer)
        {
            // An HtmlTextWriter passed in is unwrapped so output goes to its underlying writer
            // instead of through a second HTML layer.
            if (writer is System.Web.UI.HtmlTextWriter)
                InnerWriter = (writer as System.Web.UI.HtmlTextWriter).InnerWriter;
            else
                InnerWriter = writer;
        }
        public override void WriteAttribute(string name, string value, bool fEncode)
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            object rewroteAlready = context.Items["FormActionRewroteAlready"];
            // Only the first "action" in a request is changed; later forms keep their own value.
            if ((name == "action") && rewroteAlready == null)
            {
                value = context.Request.RawUrl;
                context.Items["FormActionRewroteAlready"] = new object();
            }
            base.WriteAttribute(name, value, fEncode);
        }
    }
}
