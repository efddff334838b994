/*
 * Renders a two-level HTML menu from the first table of an assigned DataSet. meun uses Inquiry to
 * find the top-level rows whose SerialNumber column equals StartPage, then finds each such row's
 * children, and appends the markup to _meun, which RenderContents writes. DataSource and the
 * column-name properties must be set before rendering. MeunStyle registers a stylesheet, and
 * CreateChildControls registers the embedded scripts outside design mode.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
///javascript 菜单
///2008-03-11
/// </summary>
namespace MyJs
{
    [ToolboxData("<{0}:JavaMenu runat=server></{0}:JavaMenu>")]
    public class JavaMenu : WebControl
    {
        /// <summary>
        /// Copies the rows whose Name column equals value into an empty table with the source
        /// schema. Single quotes are doubled so the value stays inside the filter literal: Name
        /// "pid" and value "a'b" give pid='a''b'. A null value becomes ''.
        /// </summary>
        public DataTable Inquiry(String Name, String value)
        {
            string expression = Name + "='" + (value ?? "").Replace("'", "''") + "'";
            DataRow[] dr = _DataSource.Tables[0].Select(expression);
            DataTable dt = _DataSource.Tables[0].Clone();
            dt.Clear();
            foreach (DataRow temp in dr)
            {
                dt.ImportRow(temp);
            }
            return dt;
        }
        /// <summary>
        /// Markup built by meun; it starts null, which concatenation treats as empty.
        /// </summary>
        private string _meun = null;
        private string _linkname = "idt";
        private string _link = null;
        private string _MainNumber = null;
        private string _SerialNumber = null;
        private int _StartPage;
        private string _ClassName = null;
        private DataSet _DataSource = null;
        public DataSet DataSource
        {
            set { _DataSource = value; }
        }
        /// <summary>
        /// 初始化菜单
        /// </summary>
        /// <returns></returns>
        public String meun()
        {
            int count = 0;
            DataTable dt = null;
            DataTable dtp = null;
            // Any failure of the top-level lookup, such as an unset or unknown column name, is
            // swallowed and leaves count at 0, so only the empty DIV is written.
            try
            {
                dt = Inquiry(_SerialNumber, _StartPage.ToString());
                if (dt.Rows.Count > 0)
                {
                    count = dt.Rows.Count;
                }
            }
            catch
            {

            }
            _meun += "<DIV class=\"ClassMeun\">";
            for (int i = 0; i < count; i++)
            {
                if (_ClassName != null)
                {
                    _meun = _meun + "\n<ul  class='" + _ClassName + "'>\n";
                }
                else
                {
                    _meun += "\n<ul >\n";
                }
                // The header li with id link{i} and the child li with id link{i}_C share the
                // index, e.g. link0 and link0_C, which pairs each header with its link list.
                _meun = _meun + "<li id=\"link" + i + "\" onclick=\"JS(this)\">" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i][_linkname])) + "</li>";
                // Children are rows whose SerialNumber column holds this row's MainNumber value;
                // e.g. a header with MainNumber 5 lists the rows with SerialNumber '5'.
                dtp = Inquiry(_SerialNumber, dt.Rows[i][_MainNumber].ToString());
                _meun = _meun + "<li id=\"link" + i + "_C\" Class=\"link_CP\">";
                for (int j = 0; j < dtp.Rows.Count; j++)
                {
                    // Link and text columns are HTML encoded; the text comes from the linkname column
                    // ("idt" unless set).
                    _meun = _meun + "<p><a href=\"" + HttpUtility.HtmlEncode(Convert.ToString(dtp.Rows[j][_link])) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(dtp.Rows[j][_linkname])) + "</a></p>\n";
                }
                _meun += "</li>";
                _meun += "</ul>\n";
            }
            _meun += "</DIV>";
            return null;
        }

        public string linkname
        {
            set { _linkname = value; }
        }
        public string link
        {
            set { _link = value; }
        }
        public string MainNumber
        {
            set { _MainNumber = value; }
        }
        public string SerialNumber
        {
            set { _SerialNumber = value; }
        }
        public int StartPage
        {
            set { _StartPage = value; }
        }
        public string ClassName
        {
            set { _ClassName = value; }
        }
        public int MeunStyle
        {
            // Values 0 to 3 select one of four embedded stylesheets; any other value leaves uri
            // null and gives the link an empty href. The setter uses Page, so the control must
            // already be on a page, and the fixed key SetupCSS lets only the first registration
            // per page take effect.
            set
            {
                string uri = null;
                switch (value)
                {
                    case 0:
                        uri = Page.ClientScript.GetWebResourceUrl(GetType(), "MyJs.CSS1.css");
                        break;
                    case 1:
                        uri = Page.ClientScript.GetWebResourceUrl(GetType(), "MyJs.CSS2.css");
                        break;
                    case 2:
                        uri = Page.ClientScript.GetWebResourceUrl(GetType(), "MyJs.CSS3.css");
                        break;
                    case 3:
                        uri = Page.ClientScript.GetWebResourceUrl(GetType(), "MyJs.CSS4.css");
                        break;
                }
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "SetupCSS", "<link href=\"" + uri + "\" rel=\"stylesheet\" type=\"text/css\"/>");
            }
        }
        protected override void CreateChildControls()
        {
            if (!this.DesignMode)
            {
                this.Page.ClientScript.RegisterClientScriptResource(GetType(), "MyJs.jquery.js");
                this.Page.ClientScript.RegisterClientScriptResource(GetType(), "MyJs.JScript1.js");
            }
        }
        protected override void RenderContents(HtmlTextWriter output)
        {
            meun();
            output.Write(_meun);
        }
    }
}
