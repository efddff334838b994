/*
 * Pages through query results by executing [$RootPage] with table, page size, start row, id field,
 * condition and mode. The caller sets the public fields first. FunctionCount then runs mode "0" to
 * get the total row count and turns it into navigation data, and FunctionData runs mode "1" to
 * fetch the rows of the current page.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace Britevex.Sm_Data
{
    /// <summary>
    ///分页
    /// </summary>
    public class PageDataConfig
    {
        public string DataTable;
        public int DataPageRow;
        public string DataPageId;
        public string DataPageInquiry;
       
        public System.Collections.Generic.List<string> Txt;

        /// <summary>
        /// Zero-based index of the current page; 0 is the first page.
        /// </summary>
        public int DataPageCont = 0;

        /// <summary>
        /// The parameter names are appended after this text, giving an EXEC call with six
        /// positional arguments.
        /// </summary>
        private string SqlData="Exec [$RootPage]";

        List<string> Pages = new List<string>();

        public PageDataConfig()
        {
        }

        public List<object> FunctionCount
        {
            get
            {
                string Sql = " @table, @rows, @start, @idfield, @inquiry, @mode";
                DataSet Page = new Britevex.DataBaseConfig.MssqlSelect(this.SqlData + Sql, new SqlParameter("@table", DataTable), new SqlParameter("@rows", DataPageRow),
                    new SqlParameter("@start", DataPageCont == 0 ? DataPageCont : DataPageCont * (DataPageCont + 1)), new SqlParameter("@idfield", DataPageId),
                    new SqlParameter("@inquiry", DataPageInquiry != "" && DataPageInquiry != null ? DataPageInquiry : " "), new SqlParameter("@mode", "0")).Selectabstract;
                // The first cell of the first row is taken as the total row count; the cast throws
                // if that cell is not an int.
                int Count = (int)Page.Tables[0].Rows[0][0];

                List<string> _list = new List<string>();
                List<object> _object = new List<object>();
                int i;
                // DataPageRow must be non-zero. With Count 25 and DataPageRow 10, the loop adds
                // "0" and "1", and the remainder of 5 adds "2".
                for (i = 0; i < Count / DataPageRow; i++) _list.Add(i.ToString());
                if (Count % DataPageRow > 0) _list.Add(i.ToString());
                // Next is "false" only when Count / DataPageRow equals the current index. For
                // example, 25 / 10 = 2, so on page 2 it is "false".
                string Next = (Count / DataPageRow) != DataPageCont ? "true" : "false";
                string Previous = DataPageCont <= 0 ? "false" : "true";
                // Callers read the result by position: Previous, Next, the page-label list, then
                // the count as a string.
                _object.Add(Previous);
                _object.Add(Next);
                _object.Add(_list);
                _object.Add(Count.ToString());

                return _object;
            }
        }
        /// <summary>
        /// Any value that is not a List&lt;string&gt; throws InvalidCastException.
        /// </summary>
        public object Openlist
        {
            set
            {
                Txt = (List<string>)value;
            }
        }


        public DataSet FunctionData
        {
            get
            {
                string Sql = " @table, @rows, @start, @idfield, @inquiry, @mode";
                Britevex.DataBaseConfig.MssqlSelect Page
                = new Britevex.DataBaseConfig.MssqlSelect(this.SqlData + Sql, new SqlParameter("@table", DataTable), new SqlParameter("@rows", DataPageRow),
                    new SqlParameter("@start", DataPageCont == 0 ? DataPageCont : DataPageRow * DataPageCont), new SqlParameter("@idfield", DataPageId),
                    new SqlParameter("@inquiry", DataPageInquiry != "" && DataPageInquiry != null ? DataPageInquiry : " "), new SqlParameter("@mode", "1"));

                return Page.Selectabstract;
            }
        }
    }
}
