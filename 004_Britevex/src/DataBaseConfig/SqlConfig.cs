/*
 * Supplies opened database connections built from appSettings values: SqlConfig builds a SQL
 * Server connection, and MdbConfig and XlsConfig build OLE DB connections. Each does this in a
 * baselink getter that opens a new connection on every read and hands ownership to the caller;
 * Sql_Link and Mdb_Link close what they are given after one query. On any failure, including a
 * missing key, the getter writes the error message and failing method to the HTTP response, ends
 * the response and returns null.
 */
using System;
using System.Web;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Britevex.DataBaseConfig
{
    /// <summary>
    /// Sql链接字符串配置类
    /// </summary>
    public class SqlConfig:baseSqllinkInterface
    {
        #region 声明接口的方法

        public SqlConnection baselink
        {
            get
            {
                try
                {
                    // A missing sqlConnString key makes ToString throw, which lands in the catch
                    // below.
                    string ConnString = ConfigurationManager.AppSettings["sqlConnString"].ToString();
                    SqlConnection Sqlink = new SqlConnection(ConnString);
                    Sqlink.Open();
                    return Sqlink;
                }
                catch (Exception e)
                {
                    System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + e.Message + "<br>" + e.TargetSite);
                    System.Web.HttpContext.Current.Response.End();
                    return null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Mdb链接字符串配置类
    /// </summary>
    public class MdbConfig : baseMdblinkInterface
    {
        #region 声明接口的方法

        public OleDbConnection baselink
        {
            get
            {
                string appMdb = null;
                try
                {
                    // "OfficeBase" puts the MapFile() result between mdbConnString and mdbConn,
                    // while "SeverBase" joins the two keys directly. Any other value leaves appMdb
                    // null, so Open fails and the catch reports it.
                    switch (ConfigurationManager.AppSettings["mdbConfig"].ToString())
                    {
                        case "OfficeBase":
                            appMdb = ConfigurationManager.AppSettings["mdbConnString"].ToString();
                            appMdb +=new BasicConfig().MapFile()+ConfigurationManager.AppSettings["mdbConn"].ToString();
                            break;
                        case "SeverBase":
                            appMdb = ConfigurationManager.AppSettings["mdbConnString"].ToString();
                            appMdb += ConfigurationManager.AppSettings["mdbConn"].ToString();
                            break;
                    }
                    OleDbConnection link = new OleDbConnection(appMdb);
                    link.Open();
                    return link;
                }
                catch (Exception e)
                {
                    System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + e.Message + "<br>" + e.TargetSite);
                    System.Web.HttpContext.Current.Response.End();
                    return null;
                }
            }
        }

        #endregion
    }
    /// <summary>
    /// Xls链接字符串配置类
    /// </summary>
    public class XlsConfig :baseMdblinkInterface
    {
        /// <summary>
        /// This holds the workbook path given to the constructor.
        /// </summary>
        private string Data;

        public XlsConfig(string DataString)
        {
            Data = DataString;
        }
        public OleDbConnection baselink
        {
            get
            {
                try
                {
                    string appMdb = ConfigurationManager.AppSettings["mdbConnString"].ToString();
                    // The path is appended in single quotes after mdbConnString, so that setting
                    // must end just where a data source value goes; for example, Data C:\a.xls
                    // gives ...'C:\a.xls';Extended Properties=Excel 8.0.
                    appMdb = appMdb+"'"+Data+"';Extended Properties=Excel 8.0";
                    OleDbConnection link = new OleDbConnection(appMdb);
                    link.Open();
                    return link;
                }
                catch (Exception e)
                {
                    System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + e.Message + "<br>" + e.TargetSite);
                    System.Web.HttpContext.Current.Response.End();
                    return null;
                }
            }
        }
    }
}
