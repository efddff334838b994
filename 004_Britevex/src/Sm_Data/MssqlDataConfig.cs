/*
 * Builds the command text for an EXEC of the procedure [$root], passing the table name and,
 * optionally, a filter and a sort string as quoted arguments. The command is run through
 * MssqlSelect. Before quoting, the filter and sort are passed through BasicConfig.ToText with "'"
 * and "''". Each method builds a new MssqlSelect, so every call queries the server again. The
 * overloads that take a DataSet work in memory through Generics instead.
 */
using System;
using System.Data;
namespace Britevex.Sm_Data
{
    public class MssqlDataConfig
    {

        string Table_Name = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Table">table table</param>
        public MssqlDataConfig(string Table)
        {
            Table_Name = Table;

        }
        public MssqlDataConfig()
        {

        }

        /// <summary>
        /// 确定的本机地址加表名称
        /// </summary>
        string Sql()
        {
            // With Table_Name set to News, this gives Exec [$root]'News'. The other methods append
            // further comma-separated quoted arguments to it.
            return "Exec [$root]'" + Table_Name + "'";
        }
        /// <summary>
        /// 返回全部数据
        /// </summary>
        public Britevex.DataBaseConfig.Generics NewSelect
        {
            get
            {


                // Runs the procedure with only the table name and wraps the result in Generics, so
                // callers can sort or filter its first table in memory.
                Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql());
                return new Britevex.DataBaseConfig.Generics(Mssql.Selectabstract);
            }
        }
        public DataSet Select()
        {
            Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql());
            return Mssql.Selectabstract;

        }
        /// <summary>
        /// 根据SQL语句输出
        /// </summary>
        public DataSet Select(string Inquiry)
        {

            // Adds the filter as a second argument, giving Exec [$root]'News','<filter>'.
            Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql() + ",'" + new BasicConfig().ToText(Inquiry, "'", "''") + "'");
            return Mssql.Selectabstract;
        }

        /// <summary>
        /// 根据SQL条件，排序输出
        /// </summary>
        public DataSet Select(string Inquiry, string Sort)
        {
            // Sort ?? "" turns a null sort into an empty quoted third argument. The filter is
            // passed to ToText as given.
            Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql() + ",'" + new BasicConfig().ToText(Inquiry, "'", "''") + "','" + new BasicConfig().ToText(Sort ?? "", "'", "''") + "'");
            return Mssql.Selectabstract;
        }
        /// <summary>
        /// 根据排序条件输出返回DataSet
        /// </summary>
        public DataSet SortSelect(string Sort)
        {
            // Passes an empty filter argument, so the procedure receives '' followed by the sort:
            // Exec [$root]'News','','<sort>'.
            Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql() + ",''," + "'" + new BasicConfig().ToText(Sort ?? "", "'", "''") + "'");
            return Mssql.Selectabstract;
        }
        /// <summary>
        /// 根据SQL条件，排序输出
        /// </summary>
        public DataSet SortSelect(string Inquiry, string Sort)
        {
            // Builds the same command as Select(Inquiry, Sort).
            Britevex.DataBaseConfig.SelectConfig Mssql = new Britevex.DataBaseConfig.MssqlSelect(Sql() + ",'" + new BasicConfig().ToText(Inquiry, "'", "''") + "','" + new BasicConfig().ToText(Sort ?? "", "'", "''") + "'");
            return Mssql.Selectabstract;

        }
        /// <summary>
        /// 根据SQL条件，排序输出
        /// </summary>
        /// <overloads> 
        /// 1,提供四个参数重载 
        /// 2，用于排序输出和查询输出指定字段并且支持DataSet提供的排序 
        /// </overloads> 
        public DataTable SortSelect(DataSet data, string Inquiry, string Sort)
        {
            // Works in memory on the supplied DataSet without calling the procedure.
            Britevex.DataBaseConfig.Generics Data = new Britevex.DataBaseConfig.Generics(data);
            return Data.Sort(Inquiry, Sort);

        }
        public DataTable SortSelect(DataSet data, string Sort)
        {
            // An empty filter makes DataTable.Select keep every row, so this overload only sorts.
            return SortSelect(data, "", Sort);
        }
    }
}
