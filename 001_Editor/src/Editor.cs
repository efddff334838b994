/*
 * Renders a server control that writes an inline stylesheet of toolbar icon classes followed by a
 * textarea named "textfield", and links a stylesheet and two scripts embedded in the assembly as
 * web resources. The Text property returns the value set in code, else the value posted for that
 * textarea. Resource registration runs in CreateChildControls and again in RenderContents. In the
 * designer only a fixed placeholder label is written.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Editor
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:Editor runat=server></{0}:Editor>")]
    public class Editor : WebControl
    {
        public  string id = "0";
        /// <summary>
        /// Stays null until the setter runs; while it is null, the Text getter falls back to the
        /// posted form value.
        /// </summary>
        private string Text_;


        [Bindable(true),

        Category("Appearance"),

        DefaultValue(""),

        Localizable(true)]

        public string Text
        {
            get
            {
                // The value stored by the setter, else the posted value of the field named
                // "textfield". Every instance posts under that same field name.
                String s = HttpContext.Current.Request.Form["textfield"];

                // An empty string stored by the setter is returned as is, because ?? only skips
                // null.
                return Text_ ?? s;






            }

            set
            {

                // content() encodes this value into the textarea.
                Text_ = value;

            }
        }

        private string content()//定义标签
        {


            // URL of one embedded image sprite; each CSS class below shows a different icon from
            // it by shifting the background position.
            string picture = this.Page.ClientScript.GetWebResourceUrl(GetType(), "JS.picture.gif");
            
            string s = "<STYLE type=text/css>\n" +
"\n" +
".forecolor   {MARGIN-TOP: 15px; DISPLAY: block; BACKGROUND: url(" + picture + ") 0px -62px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 16px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 15px}\n" +
".backcolor {MARGIN-TOP: 15px; BACKGROUND: url(" + picture + ") 0px -38px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 17px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 15px}\n"+
".picture   {MARGIN-TOP: 6px; BACKGROUND: url(" + picture + ") 0px 0px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 16px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 15px}\n" +

".table {MARGIN-TOP:5px;BACKGROUND: url(" + picture + ") 0px -104px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 16px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 15px}\n" +

".swf {MARGIN-TOP: 4px;  BACKGROUND: url(" + picture + ") 0px -127px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 20px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 17px}\n" +
".preview{MARGIN-TOP: 4px;  BACKGROUND: url(" + picture + ") 0px -150px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 20px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 17px}\n" +



".html  {MARGIN-TOP: 15px; BACKGROUND: url(" + picture + ") 0px -18px; FLOAT: left; MARGIN-LEFT: 8px; OVERFLOW: hidden; WIDTH: 7px; CURSOR: pointer; MARGIN-RIGHT: 8px; HEIGHT: 5px}" +

".over  {BACKGROUND: url(" + picture + ") 0px -81px; OVERFLOW: hidden; WIDTH: 17px; CURSOR: pointer; HEIGHT: 17px}\n" +"</STYLE>";
            // Uses the stored value, not Text, so after a postback with no setter call the
            // textarea renders empty: HtmlEncode of null gives null, which concatenates as
            // nothing.
            s += "<div id='text'><textarea name='textfield' cols='50' rows='5' id='textfield'>"+HttpUtility.HtmlEncode(Text_)+"</textarea></div>";
            return s;
        }
        private void html()//注册样式和脚本
        {


            string CSS3 = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "JS.CSS3.css");
            // Keyed on the control type and "SetupCSS", so repeated calls and several instances on
            // a page add the link only once.
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "SetupCSS", "<link href=\"" + CSS3 + "\" rel=\"stylesheet\" type=\"text/css\"/>");//连接css样式文件

          
          


            // The page emits registered resource scripts in registration order, so jquery.js comes
            // before JScript2.js.
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "JS.jquery.js");//注册jquery.js文件
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "JS.JScript2.js");//注册jscript文件


        }
        protected override void CreateChildControls()
        {
            if (!DesignMode)
            {
                html();
            }




        }
        protected override void RenderContents(HtmlTextWriter writer)

        {
            if (!DesignMode)
            {

                // Repeats the registration from CreateChildControls; the same keys are used, so no
                // duplicate tags result.
                html();
                writer.Write(content());
              

            }
            else
            {
                writer.Write("编辑控件");
            }
        }
    }
}
