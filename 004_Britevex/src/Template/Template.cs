/*
 * Loads an HTML template file, replaces placeholders in it and returns the result. The file's
 * folder and encoding come from the first row of $config/Template.xml. The file text is cached in
 * ASP.NET Application state under the file name, so later instances reuse it until Delmemory(true)
 * clears that state. Every assignment to Template_Value rebuilds the general and special helpers
 * around the new text, so each Add, TemplateFor or tag pass works on the output of the one before.
 * Show then fills cookie and request tags and applies the if blocks queued by TemplateIf, in that
 * order.
 */
using System;
using System.Collections;
using Britevex;
using Britevex.Sm_Data;
using System.Web;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
namespace Britevex.Template
{
    public class Template
    {
        /// <summary>
        /// Field initialisers run before this body, so both checks pass and the template is always
        /// loaded here, from the cache or from disk.
        /// </summary>
        public Template(string file)
        { if (Template_Value == null & !_Delmemory) Template_Value = new Config().config(file); }
        /// <summary>
        /// Leaves the template and both helpers null, so Add and Show need a template loaded by the
        /// file constructor.
        /// </summary>
        public Template()
        { }

        private bool _Delmemory = false;
        /// <summary>
        /// 定义模板调用的是否为内存方式
        /// </summary>
        /// <param name="Fun"></param>
        public void Delmemory(bool Fun)
        {
            _Delmemory = Fun;
            // Passing true clears the whole Application state, not only cached templates, so every
            // template is read from disk again on its next load.
            if (Fun) Config.DelDelmemory();
        }
        #region 模板变量初始化分开处理

        string Template_Value_ = null;//模板变量
        /// <summary>
        /// The setter rebuilds both helpers around the new text. Writing Template_Value_ directly
        /// would leave them working on old text.
        /// </summary>
        private string Template_Value
        {
            get
            {
                return Template_Value_;
            }
            set
            {
                Rs_General = new Template_General(value);
                Rs_Special = new Template_Special(value);
                Template_Value_ = value;
            }
        }
        class Config
        {
            /// <summary>
            /// Returns the cached text if there is any. Otherwise it reads the file through
            /// pagecontent first, and an exception from reading the file propagates to the caller.
            /// </summary>
            public string config(string file)
            {
                if ((arr(file) != null))
                    return arr(file);
                else
                {
                    pagecontent(file);
                    return arr(file);
                }
            }
            protected void pagecontent(string file)
            {
                string fileContent = null;
                Sm_Data.XmlDataConfig xml = new Sm_Data.XmlDataConfig("$config/Template.xml");
                // The file path is MapFile, TemplatePath and the file name joined with no
                // separator added, so TemplatePath must end with one.
                string path = xml.Select().Tables[0].Rows[0]["TemplatePath"].ToString();
                string filepath = new BasicConfig().MapFile() + path + file;
                string code = xml.Select().Tables[0].Rows[0]["Code"].ToString();
                // Code must be an encoding name that Encoding.GetEncoding accepts, such as utf-8
                // or gb2312, or GetEncoding throws.
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(code);
                StreamReader sr = null;
                sr = new StreamReader(filepath, encoding);
                fileContent = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                arr(file, fileContent);
            }
            /// <summary>
            /// 删除内存中的所有模板记忆
            /// </summary>
            public static void DelDelmemory()
            {
                HttpContext.Current.Application.RemoveAll();
            }
            void arr(string file, string content)
            {
                HttpContext.Current.Application[file] = content;
            }
            /// <summary>
            /// For a missing key the indexer returns null and ToString throws. The catch turns that
            /// into null, which config takes as a cache miss.
            /// </summary>
            string arr(string file)
            {
                try
                {
                    return HttpContext.Current.Application[file].ToString();
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
        #region 通用情况处理
        Template_General Rs_General;
        /// <summary>
        /// 普通情况的通用脚本
        /// </summary>
        class Template_General
        {
            /// <summary>
            /// Loads the whole template text into tp, so later Add calls replace placeholders in
            /// that text.
            /// </summary>
            public Template_General(string file)
            { tp.InString = file; }
            public Template_General()
            { }
            //添加模板到字符串
            Template_abstract tp = new Template_Abstract_General();
            /// <summary>
            /// Stores the pair in tp and returns the resulting text. Template.Add saves that text
            /// as the new template, which creates a fresh helper around it.
            /// </summary>
            public string Add(string name, string value)
            {
                tp[name] = value.ToString();
                return tp.Value();
            }
            public string show
            {
                get { return tp.Value(); }
            }
        }
        #endregion

        #region 特殊指定格式分析
        Template_Special Rs_Special;
        /// <summary>
        /// 模板变量特殊处理，P0,P1等系列和新的自定义特殊标签
        /// </summary>
        class Template_Special
        {
            string Template_Special_Value = null;
            public Template_Special(string file)
            { tp.InString = file; Template_Special_Value = file; }
            public Template_Special()
            { }
            //添加模板到字符串
            Template_abstract tp = new Template_Abstract_Special();
            public string Add(string name, string value)
            {
                tp[name] = value.ToString();
                return tp.Value();
            }
            public string show
            {
                get { return tp.Value(); }
            }
            #region 模板标签正则表达式分析
            /// <summary>
            ///  通过正则替换一系列的值
            /// </summary>
            public MatchCollection Template_Special_reg(string FunReg)
            {
                // The pattern is matched without regard to case.
                System.Text.RegularExpressions.Regex reg = new Regex(@FunReg, RegexOptions.IgnoreCase);
                MatchCollection mc = reg.Matches(Template_Special_Value);

                return mc;
            }
            #endregion
        }
        /// <summary>
        /// 追加if标签,加入正则表达式分析
        /// </summary> 
        private string Special_Add(string name, string fun)
        {
            string a = null;
            string b = null;
            switch (fun)
            {
                case "for":
                    a = "{#for name=\"" + name + "\"}";
                    b = "{#fornext=\"" + name + "\"}";
                    break;
                case "if":
                    a = "{#if name=\"" + name + "\"}";
                    b = "{#ifend=\"" + name + "\"}";
                    break;
            }
            // [\s\S]+? matches any characters, newlines included, and stops at the first closing
            // tag that follows.
            Special_Add_Rs = Rs_Special.Add(name, a + "(?<title>[\\s\\S]+?)" + b);
            string Value = Special_Add_Rs.Replace(a, "").Trim();
            return Value.Replace(b, "").Trim();
        }
        string Special_Add_Rs = null;
        #endregion

        //添加普通变量模板到字符串
        public void Add(string name, string value)
        {
            // Replaces one plain placeholder with value and stores the result, which rebuilds both
            // helpers. A null value throws inside the helper's ToString.
            Template_Value = Rs_General.Add(name, value);
        }
        /// <summary>
        /// for标签循环输出
        /// </summary>
        /// <param name="name">标签名</param>
        /// <param name="value">内容集合</param>
        public void TemplateFor(string name, DataTable value)
        {
            // For each row, every {#name[Column]} in the block body is replaced with that row's
            // value, and the filled copies are appended in row order. Example: body
            // <li>{#list[title]}</li> with rows A and B gives <li>A</li><li>B</li>. Any exception,
            // such as a null table, leaves the template as it was.
            try
            {
                StringBuilder sb = new StringBuilder();
                string for2 = Special_Add(name, "for");//循环参数存储
                string for3 = null;//循环参数存储临时存储
                for (int i = 0; i < value.Rows.Count; i++)
                {
                    for (int j = 0; j < value.Columns.Count; j++)
                    {
                        // Columns whose placeholder does not appear in the body are skipped. When
                        // no column appears, for3 stays null and Append adds nothing for that row.
                        if (for2.IndexOf("{#" + name + "[" + value.Columns[j].ColumnName + "]}") > -1)
                        {
                            if (for3 == null)//将for2的值赋予for3
                                for3 = for2.Replace("{#" + name + "[" + value.Columns[j].ColumnName + "]}", value.Rows[i][j].ToString());
                            else
                                for3 = for3.Replace("{#" + name + "[" + value.Columns[j].ColumnName + "]}", value.Rows[i][j].ToString());
                        }
                    }
                    sb.Append(for3);
                    for3 = null;
                }
                // When the helper returned an empty string, the template is left unchanged.
                // Otherwise the whole block, tags included, is replaced by the built rows.
                Template_Value = Special_Add_Rs == "" ? Template_Value : Template_Value.Replace(Special_Add_Rs, sb.ToString());//替换标签里边的内容
            }
            catch { }
        }
        /// <summary>
        /// if标签内容存储
        /// </summary>
        ArrayList ifcontent = new ArrayList();
        //if 标签最后输出
        private void TemplateIffun()
        {
            if (ifcontent.Count > 0)
            {
                string ifvalue;
                foreach (object[] pages in ifcontent)//处理标签中内容
                {
                    ifvalue = Special_Add(pages[0].ToString(), "if");
                    // A true flag keeps the block body without its tags. A false flag removes the
                    // whole block. An empty helper result leaves the template unchanged.
                    Template_Value = Special_Add_Rs == "" ? Template_Value : System.Convert.ToBoolean(pages[1]) ? Template_Value.Replace(Special_Add_Rs, ifvalue) : Template_Value.Replace(Special_Add_Rs, "");//参数为真输出
                }
            }
        }
        /// <summary>
        /// if标签加入
        /// </summary>
        /// <param name="name">标签名</param>
        /// <param name="value">标签内容</param>
        public void TemplateIf(string name, bool value)
        {
            // Nothing in the template changes until Show runs.
            ifcontent.Add(new object[2] { name, value });
        }

        #region 特殊标签处理
        //cookies标签处理
        private void Cookies()
        {
            // Each {#cookies[key]} is replaced with CookieConfig.Cookies(key). The key may not
            // contain whitespace, quotes or angle brackets, because the pattern excludes them.
            MatchCollection sd = Rs_Special.Template_Special_reg("{#cookies\\[(?<cookies>[^\\s\\t\\r\\n\"'<>]*)\\]}");
            string cookies;
            foreach (Match i in sd)
            {
                cookies = i.Groups["cookies"].Value;
                Template_Value = Template_Value.Replace("{#cookies[" + cookies + "]}", new CookieConfig().Cookies(cookies));
            }
        }
        //request标签
        private void TemplateRequest()
        {
            MatchCollection sd = Rs_Special.Template_Special_reg("{#request->form\\[(?<form>[^\\s\\t\\r\\n\"'<>]*)\\]}");
            MatchCollection sd1 = Rs_Special.Template_Special_reg("{#request->querystring\\[(?<querystring>[^\\s\\t\\r\\n\"'<>]*)\\]}");
            string form;
            foreach (Match i in sd)
            {
                form = i.Groups["form"].Value;
                // Form values are HTML-encoded before insertion. A missing key gives null,
                // HtmlEncode passes null through, and Replace with null removes the tag.
                Template_Value = Template_Value.Replace("{#request->form[" + form + "]}", HttpUtility.HtmlEncode(HttpContext.Current.Request.Form[form]));
            }
            string querystring;
            foreach (Match i in sd1)
            {
                querystring = i.Groups["querystring"].Value;
                // Query-string values follow the same rule: they are encoded, and a missing key
                // removes the tag.
                Template_Value = Template_Value.Replace("{#request->querystring[" + querystring + "]}", HttpUtility.HtmlEncode(HttpContext.Current.Request.QueryString[querystring]));
            }
        }
        #endregion

        //输出标签后的取代数据
        public string Show()
        {
            // Cookie and request tags are filled before the if blocks are resolved, so a kept if
            // body shows those tags already replaced.
            Cookies();//cookies标签解析
            TemplateRequest();//request标签解析
            TemplateIffun();
            return Template_Value;
        }
    }
}
