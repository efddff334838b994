/*
 * Fills page templates held as strings. Template_abstract keeps the text in Content. The General
 * variant replaces "{#name}" placeholders through its indexer, and the Special variant narrows
 * Content to the first match of a regular expression. InString on either replaces the whole text.
 * TemplateParameters separately swaps "{#request->form[x]}" and "{#request->querystring[x]}"
 * placeholders for HTML-encoded values from the current request.
 */
using System;
using System.Web;

namespace Britevex.Template
{
    /// <summary>
    /// 修改模板_Abstract
    /// </summary>
    abstract public class Template_abstract
    {
        /// <summary>
        /// Subclasses rewrite this in place. It is null after a parameterless constructor until
        /// InString is set.
        /// </summary>
        protected string Content;
        abstract public string Value();
        /// <summary>
        /// Write-only. The General variant treats index as a placeholder name; the Special variant
        /// ignores index.
        /// </summary>
        abstract public string this[string index] { set; }
        abstract public String InString { set; }
    }


    /// <summary>
    /// 修改模板_General
    /// </summary>
    public class Template_Abstract_General : Template_abstract
    {
        public Template_Abstract_General(string file)
        {

            Content = file;
        }
        public Template_Abstract_General()
        {
        }
        override public string Value()
        {
            return Content;

        }
        override public string this[string index]
        {
            set
            {

                // Every occurrence is replaced: "Hi {#name}" with this["name"] = "Ann" gives "Hi
                // Ann". Placeholders never set stay in the text, and a null value throws.
                Content = Content.Replace("{#" + index + "}", value.ToString());
            }
        }
        #region 缓存相关

        /// <summary>
        /// Replaces the whole text, letting one object be reused for another template.
        /// </summary>
        public override  String InString
        {
            set
            {
                Content = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// 修改模板_Special 
    /// </summary>
    public class Template_Abstract_Special : Template_abstract
    {



        public Template_Abstract_Special(string file)
        {

            Content = file;
        }

        public Template_Abstract_Special()
        {

        }

        
        override public string Value()
        {
            return Content;
        }
     
        #region Reg操作
        private string Reg(string TestText, string RegText)
        {


            // Match.Value is "" when nothing matches, so the caller's Content becomes empty.
            string value = System.Text.RegularExpressions.Regex.Match(TestText, RegText).Value;



            return value;
           
        }

        override public string this[string index]
        {
            set
            {
                // The assigned value is the pattern. "<b>x</b><b>y</b>" with "<b>.*?</b>" leaves
                // "<b>x</b>".
                Content = Reg(Content, value.ToString());
            
            }

        }
        #endregion
        #region 缓存相关


        public override string InString
        {
            set
            {
                Content = value;
            }
        }
        #endregion
    }


    public class TemplateParameters
    {
        private string Template_Special_Value = null;
        public TemplateParameters(string Content)
        {
            Template_Special_Value = Content;
        }


    
        public string TemplateRequest()
        {
            // Names may hold any character except whitespace, quotes and angle brackets. Both
            // match sets are taken from the text as it stood before any replacement.
            System.Text.RegularExpressions.MatchCollection Form = Template_Special_reg(@"{#request->form\[(?<form>[^\s\t\r\n""'<>]*)\]}");
            System.Text.RegularExpressions.MatchCollection Query = Template_Special_reg(@"{#request->querystring\[(?<querystring>[^\s\t\r\n""'<>]*)\]}");


            foreach (System.Text.RegularExpressions.Match m in Form)
            {
                string form = m.Groups["form"].Value;

                // The value is HTML-encoded before insertion. A missing field gives null from
                // HtmlEncode, and Replace with null removes the placeholder. Repeated placeholders
                // are all replaced by the first match.
                Template_Special_Value = Template_Special_Value.Replace(
                    "{#request->form[" + form + "]}", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request.Form[form]));
            }


            foreach (System.Text.RegularExpressions.Match m in Query)
            {
                string querystring = m.Groups["querystring"].Value;

                Template_Special_Value = Template_Special_Value.Replace(
                    "{#request->querystring[" + querystring + "]}", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request.QueryString[querystring]));
            }


            return Template_Special_Value;
        }

        /// <summary>
        /// 根据FunReg来匹配字符串
        /// </summary>
        /// <param name="FunReg">表达式</param>
        /// <returns>匹配的正则表达式</returns>
        public System.Text.RegularExpressions.MatchCollection Template_Special_reg(string FunReg)
        {
            // Matching ignores case and runs against the text held at the time of the call.
            System.Text.RegularExpressions.Regex Reg = new System.Text.RegularExpressions.Regex(FunReg,
                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            System.Text.RegularExpressions.MatchCollection Matches =
                Reg.Matches(Template_Special_Value);

            return Matches;
        }
    }
}
