/*
 * Queries one worksheet of a spreadsheet file and returns it as a DataSet, an XML string, the bare
 * file name or the file's first schema row. Data and Table only have setters, and the other
 * members read them: Data builds the full path from BasicConfig().MapFile(), and Sql() turns Table
 * into the query that Select hands to XlsSelect. Each read of ToXml calls Select again.
 */
using System;
using System.Text;
using System.Data;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Britevex.DataBaseConfig;
using System.Data.OleDb;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// Excel 文件配置
    /// </summary>
    public class OfficeDataConfig
    {
        #region 变量定义部分

        string Data_Name_NoPath; //文件名(不含路径)
        String Table_Name = null; //表名称
        String Data_Name = null; //文件名(含路径)
        /// <summary>
        /// 构造函数
        /// </summary>
        public OfficeDataConfig()
        {

        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 带path的Xls数据文件
        /// </summary>
        public string Data
        {
            set
            {
                // The value is appended to the mapped base with no separator added, and the bare
                // name is kept for ToName.
                Data_Name = new BasicConfig().MapFile() + value;
                Data_Name_NoPath = value;
            }
        }
        /// <summary>
        ///  表名
        /// </summary>
        public string Table
        {
            set
            {
                Table_Name = value;
            }
        }

        /// <summary>
        /// 根据表名返回带有select * 的sql语句
        /// </summary>
        /// <returns></returns>
        string Sql()
        {
            // For Table "Sheet1" this gives select * from [Sheet1$]. Any ] is removed so the name
            // cannot close the bracket, and a null name gives [$].
            return "select * from [" + (Table_Name ?? "").Replace("]", "") + "$]";
        }
        /// <summary>
        /// 统一的控制
        /// </summary>
        /// <returns></returns>
        public DataSet Select()
        {
            SelectConfig d = new XlsSelect(Data_Name, Sql());
            return d.Selectabstract;
        }

        /// <summary>
        /// 自动转化成Xml字符型
        /// </summary>
        public string ToXml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                DataTable dt = this.Select().Tables[0];
                sb.Append("<xml>");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // 如果首列为空 则停止操作
                    if (dt.Rows[i][0] == null || dt.Rows[i][0].ToString() == "")
                        break;
                    // Each row that passes becomes one self-closing Data element with one
                    // attribute per column.
                    sb.Append("<Data ");
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // Column names are encoded as XML names (a space becomes _x0020_) and cell
                        // values escaped, so the output stays well formed.
                        sb.Append(System.Xml.XmlConvert.EncodeLocalName(dt.Columns[j].ColumnName));
                        sb.Append("=\"");
                        sb.Append(System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()));
                        sb.Append("\" ");
                    }
                    sb.Append("/>");
                }
                sb.Append("</xml>");
                return sb.ToString();
            }
        }

        /// <summary>
        /// 返回不含扩展名的文件名
        /// </summary>
        public string ToName
        {
            get
            {
                string[] strArray = Data_Name_NoPath.Split('.');
                // Only the part before the first dot is returned, so "report.v2.xls" gives
                // "report". Data must be set first or Split fails on null.
                return strArray[0];
            }
        }

        /// <summary>
        /// 返回表的基本信息
        /// </summary>
        public DataRow ToTable
        {
            get
            {
                OleDbConnection Odb = new XlsConfig(Data_Name).baselink;
                // The restriction keeps only entries of type TABLE. The connection is closed
                // before returning because the filled DataTable no longer needs it, and an empty
                // result makes Rows[0] throw.
                DataTable DT = Odb.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                Odb.Close();
                Odb.Dispose();
                return DT.Rows[0];              
            }

        }
        #endregion


    }

}
