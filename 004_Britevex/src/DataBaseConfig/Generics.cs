/*
 * Holds one DataTable, taken from the first table of a DataSet, and sorts or filters it in memory
 * with DataView and DataTable.Select. Each Sort overload replaces the held table with its result,
 * so later calls work on rows that are already filtered or sorted. The parameterless Sort returns
 * the current table. The parameterless constructor leaves the table null, so the other Sort
 * overloads need the DataSet constructor first.
 */
using System;
using System.Web;
using System.Data;
namespace Britevex.DataBaseConfig
{
    public class Generics
    {
        DataTable DataTransfer;
        string Inquiry_ = "";
        string Sort_ = "";
        public Generics()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public Generics(DataSet Data)
        {
            DataTransfer = Data.Tables[0];
        }

        /// <summary>
        /// 排序方法
        /// </summary>
        public DataTable Sort(string Sort)
        {
            try
            {
                DataView sort = new DataView(DataTransfer);
                sort.Sort = Sort;
                // ToTable copies the view's rows in Sort order, so the stored table stays sorted
                // for later calls.
                DataTransfer = sort.ToTable();
                return DataTransfer;
            }
            catch (Exception ex)
            {
                // If the sort expression is invalid, the error text is written into the current
                // HTTP response and null is returned, so callers must handle null.
                HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + ex.Message + "<br>" + ex.TargetSite);
                return null;
            }
        }
        /// <summary>
        /// 转入查询和排序的字段
        /// </summary>
        /// <param name="Inquiry" >查询字段</param>
        /// <param name="Sort">排序字段</param>
        public DataTable Sort(string Inquiry, string Sort)
        {
            Sort_ = Sort;
            Inquiry_ = Inquiry;
            DataRow[] rows = DataTransfer.Select(Inquiry_, Sort_);
            // Clone copies only the schema, so ImportRow can add the matched rows in Sort_ order.
            // An empty Inquiry makes Select keep every row.
            DataTable newDataTable = DataTransfer.Clone();
            newDataTable.Clear();
            foreach (DataRow row in rows)
            {
                newDataTable.ImportRow(row);
            }
            this.DataTransfer = newDataTable;
            return DataTransfer;
        }
        /// <summary>
        /// 返回已查询和排序的字段
        /// </summary>
        public DataTable Sort() { return DataTransfer; }
    }
}
