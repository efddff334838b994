/*
 * Renders the adapted control through a FormRewriteTextWriter that wraps the given writer.
 */
using System.Web.UI;
using System.Web.UI.Adapters;
namespace Britevex.WebConConfig
{
    public class HtmlFormAdapter : ControlAdapter
    {
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(new FormRewriteTextWriter(writer));
        }
    }
}
