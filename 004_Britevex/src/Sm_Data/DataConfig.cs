/*
 * Reads a table through the backend named in MyDate.config: MdbDataConfig for MDB or
 * MssqlDataConfig for MSSQL. It then shapes the result in memory with Generics. Each Select
 * overload fetches the whole table again and then sorts or filters it in memory. The overloads
 * that return a DataSet add a copy of their result to the single DataSet ds that the instance
 * keeps across calls. The SortSelect overloads skip the backend and work on a DataSet the caller
 * supplies.
 */
using System;
using System.Data;
namespace Britevex.Sm_Data
{
    public class DataConfig
    {
        public DataConfig(String Table)
        {
            Table_Name = Table;
            // With any value other than MDB or MSSQL, neither backend is created. The DataSet
            // overloads then return ds unchanged, and Select(Inquiry, Sort) returns null.
            DataFunction = new XmlDataConfig("MyDate.config").Select().Tables[0].Rows[0][0].ToString();
            switch (DataFunction)
            {
                case "MDB":
                    Data_Mdb = new MdbDataConfig(Table_Name);
                    break;
                case "MSSQL":
                    Data_Mssql = new MssqlDataConfig(Table_Name);
                    break;
            }
           
        }
        /// <summary>
        /// Leaves the backend unset. The Select overloads then do nothing useful, while SortSelect
        /// still works because it needs no backend.
        /// </summary>
        public DataConfig()
        { }
        MdbDataConfig Data_Mdb;
        MssqlDataConfig Data_Mssql;
        DataTable data_;
        string Table_Name = null;
        string DataFunction = null;
        DataSet ds = new DataSet();
        /// <summary>
        /// 返回全部数据
        /// </summary>
        public DataSet Select()
        {
            switch (DataFunction)
            {
                case "MDB":
                    data_ = Data_Mdb.NewSelect.Sort();
                    // Copy detaches the result: the table from Sort() still belongs to the DataSet
                    // it was read into, and a table that already belongs to another DataSet cannot
                    // be added to ds.
                    ds.Tables.Add(data_.Copy());
                    break;
                case "MSSQL":
                    data_ = Data_Mssql.NewSelect.Sort();
                    ds.Tables.Add(data_.Copy());
                    break;
            }
            return ds;
        }
        /// <summary>
        /// 返回有序的全部数据
        /// </summary>
        public DataSet Select(string Sort)
        {
            switch (DataFunction)
            {
                case "MDB":
                    // Sorting goes through Generics.Sort(string), which returns null for an
                    // invalid expression, and data_.Copy() then throws.
                    data_ = Data_Mdb.NewSelect.Sort(Sort);
                    ds.Tables.Add(data_.Copy());
                    break;
                case "MSSQL":
                    data_ = Data_Mssql.NewSelect.Sort(Sort);
                    ds.Tables.Add(data_.Copy());
                    break;
            }
            return ds;
        }
        /// <summary>
        /// 根据SQL条件，排序输出
        /// </summary>
        //////////////////////////
        ///功能：
        ///      Select("表字段;表字段;","表字段 DESC")
        ///返回类型：
        ///      Table
        //////////////////////////
        public DataTable Select(string Inquiry, string Sort)
        {
            // Filters with a DataTable.Select expression and sorts, then returns the table itself
            // rather than a DataSet. Nothing is added to ds here.
            switch (DataFunction)
            {
                case "MDB":
                    data_ = Data_Mdb.NewSelect.Sort(Inquiry, Sort);
                    break;
                case "MSSQL":
                    data_ = Data_Mssql.NewSelect.Sort(Inquiry, Sort);
                    break;
            }
            return data_;
        }
        /// <summary>
        /// 根据SQL条件，排序输出
        /// </summary>
        //////////////////////////
        ///功能：
        ///      SortSelect( DataSet ,"表字段;表字段;","表字段 DESC")
        ///返回类型：
        ///      Table 具有它DataSet条件的SQL语句和排序
        //////////////////////////
        public DataTable SortSelect(DataSet data, string Inquiry, string Sort)
        {
            // Uses the first table of the given DataSet. The backend and ds are not touched.
            Britevex.DataBaseConfig.Generics Data = new Britevex.DataBaseConfig.Generics(data);
            return Data.Sort(Inquiry, Sort);

        }
        /// <summary>
        /// 转换数据模式
        /// </summary>
        //////////////////////////
        ///功能：
        ///      转化DataSet数据集合
        ///返回类型：
        ///      DataTable
        //////////////////////////

        public DataTable SortSelect(DataSet data,string Sort)
        {
            Britevex.DataBaseConfig.Generics Data = new Britevex.DataBaseConfig.Generics(data);
            return Data.Sort(Sort);
        }
    }
}
