/*
 * Renders a pager summary and navigation links for a paged query. PageFun must run first: it reads
 * the zero-based page index from the request and configures a PageDataConfig with the key column,
 * filter, page size, table and page. It then stores the labels, link URLs and the page's DataSet
 * in fields. RenderContents writes the list that PageListFun builds from those fields, and
 * PageListdData returns the stored DataSet.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyJs
{
    public class PageList : WebControl
    {
        private System.Data.DataSet Database;

        private String lblPageCur = null;//当前页标
        private String lblPageCount = null;//总页数
        private String lblPage = null;//总条数
        private String lblrowcount = null;//多少条
        private string PreviousLink = null;
        private string NextLink = null;
        private string _strurl;

        public void PageFun(string strurl, string rowname, string inquiry, int rowcount, string tablename)
        {
            Britevex.Sm_Data.PageDataConfig Pdc = new Britevex.Sm_Data.PageDataConfig();
            _strurl = strurl;
            Britevex.BasicConfig basic = new Britevex.BasicConfig();
            // A null result converts to page 0; values outside the Int16 range throw.
            int page =Convert.ToInt16(basic.UrlPage("page"));
            Pdc.DataPageId = rowname;
            Pdc.DataPageInquiry = inquiry;
            Pdc.DataPageRow = rowcount;
            Pdc.DataTable = tablename;
            Pdc.DataPageCont = page;
            // The shown page number is one-based, e.g. page 2 is shown as 3.
            lblPageCur = Convert.ToString(page+1);
            List<object> count = Pdc.FunctionCount;
            Pdc.Openlist = count[2];
            lblPageCount = Convert.ToString(Pdc.Txt.Count);
            lblPage =count[3].ToString();
            // When count[0] is the string "true", the previous link points to page-1; otherwise it
            // stays on the current page. E.g. page 2 gives page/1.
            if (count[0].ToString() == "true") 
                PreviousLink = strurl + "page/" + Convert.ToString(page - 1);
            else 
                PreviousLink = strurl + "page/" + Convert.ToString(page);
            // A next link moves forward only while more pages follow: with 5 pages, page 3 links
            // to page/4, but page 4 links to itself.
            if (Pdc.Txt.Count > page + 1) 
                NextLink = strurl + "page/" + Convert.ToString(page + 1);
            else
                NextLink = strurl + "page/" + Convert.ToString(page);
            lblrowcount = rowcount.ToString();
            Database = Pdc.FunctionData;

        }


        private String PageListFun
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<div>");
                sb.Append("<ul>");
                sb.Append("<li>总共" + lblPage + "条</li>");
                sb.Append("<li>" + lblPageCount + " 页</li>");
                sb.Append("<li>每页" + lblrowcount + "条</li>");
                sb.Append("<li>第" + lblPageCur + "页</li>");
                sb.Append("<li><a href='" + HttpUtility.HtmlEncode(_strurl) + "page/0 '>首页</a></li>");
                sb.Append("<li><a href='" + HttpUtility.HtmlEncode(PreviousLink) + "'>上一页</a></li>");
                sb.Append("<li><a href='" + HttpUtility.HtmlEncode(NextLink) + "'>下一页</a></li>");
                // The last page index is the page count minus one, e.g. 5 pages give page/4.
                sb.Append("<li><a href='" + HttpUtility.HtmlEncode(_strurl) + "page/"+(Convert.ToInt16(lblPageCount)-1).ToString()+"'>末页</a></li>");
                sb.Append("</ul>");
                sb.Append("</div>");
                return sb.ToString();
            }
        }

        public DataSet PageListdData
        {
            get {
                return Database;
            }
        }

        protected override void CreateChildControls()
        {
            if (!this.DesignMode)
            {

            }
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write(PageListFun);

        }
    }
}
