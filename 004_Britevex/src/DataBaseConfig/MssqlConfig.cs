/*
 * Defines an abstract data source with two Sql overloads and four subclasses that each fill a
 * DataSet in one way. Sql_Link and Mdb_Link run a query string over a SQL Server or OLE DB
 * connection handed to their constructor, Xml_Link reads an XML file, and Xsd_Link deserializes a
 * file into a given type. Each subclass implements one overload, and calling the other throws. The
 * two connection-based classes close and dispose their connection after a call, whether it
 * succeeds or fails, and report failures by writing HTML into the current HTTP response instead of
 * throwing.
 */
using System;
using System.Web;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Britevex.DataBaseConfig
{
    /// <summary>
    /// 数据库连接基类
    /// </summary>
    public abstract class DataConfig
    {
        /// <summary>
        /// Subclass constructors fill these shared slots: SQLLinks by Sql_Link, MDBLinks by
        /// Mdb_Link, and XmlLinks, a file path fragment, by Xml_Link and Xsd_Link, while the other
        /// fields stay null in each subclass.
        /// </summary>
        protected SqlConnection SQLLinks;
        protected string XmlLinks;
        protected OleDbConnection MDBLinks; 
        public abstract DataSet Sql(string Table);
        public abstract DataSet Sql();
    }
    /// <summary>
    /// Sql连接子类
    /// </summary>
    public class Sql_Link : DataConfig
    {
        /// <summary>
        /// These parameters are added to the select command in Sql(string), so they must be set
        /// before that call; the default empty array adds none.
        /// </summary>
        public SqlParameter[] Parameters = new SqlParameter[0];
        public Sql_Link(SqlConnection Table)
        {
            this.SQLLinks = Table;
        }
        public override DataSet Sql(string Table)
        {
            try
            {
                SqlDataAdapter SqlDa = new SqlDataAdapter(Table, SQLLinks);
                SqlDa.SelectCommand.Parameters.AddRange(Parameters);
                DataSet DatSet = new DataSet();
                // The connection is closed and disposed right after the fill, so the instance
                // cannot serve a second query on it.
                SqlDa.Fill(DatSet);
                SQLLinks.Close();
                SQLLinks.Dispose();
                return DatSet;
            }
            catch (Exception e)
            {
                try
                {
                    DataRowCollection rows = new Britevex.Sm_Data.XmlDataConfig("$config/Sql.xml").Select().Tables[0].Rows;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        SqlCommand comm = new SqlCommand(rows[i][1].ToString(), SQLLinks);
                        comm.ExecuteNonQuery();
                        comm.Dispose();
                    }

                    SQLLinks.Close();
                    SQLLinks.Dispose();

                    string code = "location.reload();";
                    string strScript = "\n<script language=\"javascript\">\n";
                    strScript += code;
                    strScript += "\n</script>\n";
                    System.Web.HttpContext.Current.Response.Write(strScript);
                    return null;
                }
                catch
                {
                    SQLLinks.Close();
                    SQLLinks.Dispose();
                    // If that recovery also fails, the original exception's source and message are
                    // written to the response and the response is ended.
                    System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + e.Source + "<br>" + e.Message);
                    System.Web.HttpContext.Current.Response.End();
                    return null;
                }
            }
        }

        public override DataSet Sql()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Mdb连接子类
    /// </summary>
    public class Mdb_Link : DataConfig
    {
        public Mdb_Link(OleDbConnection Table)
        {
            this.MDBLinks = Table;
        }
        public override DataSet Sql(string Table)
        {
            try
            {
                OleDbDataAdapter SqlDa = new OleDbDataAdapter(Table, MDBLinks);
                DataSet DatSet = new DataSet();
                SqlDa.Fill(DatSet);
                MDBLinks.Close();
                MDBLinks.Dispose();
                return DatSet;
            }
            catch (Exception e)
            {
                MDBLinks.Close();
                MDBLinks.Dispose();
                System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + e.Source + "<br>" + e.Message);
                System.Web.HttpContext.Current.Response.End();
                return null;
            }
        }

        public override DataSet Sql()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Xml配置文件连接子类
    /// </summary>
    public class Xml_Link : DataConfig
    {
        public Xml_Link(string index)
        {
            XmlLinks = index;
        }
        public override DataSet Sql()
        {
            try
            {
                // The path is MapFile(), a slash and the stored fragment joined together; any
                // failure, such as a missing file, yields null rather than an exception.
                string XmlLink = new BasicConfig().MapFile() + "/" + XmlLinks;
                DataSet DatSet = new DataSet();
                DatSet.ReadXml(XmlLink);
                return DatSet;
            }
            catch
            {
                return null;
            }
        }
        public override DataSet Sql(string Table)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Xsd文件连接类
    /// </summary>
    public class Xsd_Link : DataConfig
    {
        System.Type _ClassName;
        public override System.Data.DataSet Sql(string Table)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public Xsd_Link(string index, System.Type ClassName)
        {
            XmlLinks = index;
            _ClassName = ClassName;
        }
        public override DataSet Sql()
        {
            // Unlike Xml_Link, this adds no separator, so the fragment must carry its own leading
            // one. An open failure throws before the try, while the reader is still closed if
            // deserialization throws.
            System.IO.StreamReader sr = System.IO.File.OpenText(new BasicConfig().MapFile() + XmlLinks);
            System.Xml.Serialization.XmlSerializer Xm = new System.Xml.Serialization.XmlSerializer(_ClassName);
            object ob = null;
            try
            {
                ob = Xm.Deserialize(sr);
            }
            finally
            {
                sr.Close();
                sr.Dispose();
            }
            // The deserialized object must be a DataSet or derive from it, or this cast throws.
            return ((DataSet)ob);
        }
    }
}
