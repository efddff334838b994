/*
 * Reads an XML document into a DataSet through XmlSelect, passing along the optional type that
 * decides which loader is used. It offers in-memory sorting and filtering over the first table
 * through Generics. Every Select and Sort call builds a new XmlSelect, and the overloads that take
 * a DataSet skip loading and work on the one given. Each Sort overload returns the same result as
 * the Select overload with matching parameters.
 */
using System;
using System.Data;
using System.Xml;
namespace Britevex.Sm_Data
{
    public class XmlDataConfig
    {
        public XmlDataConfig()
        { }
        public XmlDataConfig(string Document, Type ClassName)
        {
            Xml_Sql = Document;
            _ClassName = ClassName;
        }
        public XmlDataConfig(string Document)
        {
            Xml_Sql = Document;
        }
        /// <summary>
        /// Passed unchanged to XmlSelect. When _ClassName is null, XmlSelect uses Xml_Link instead
        /// of Xsd_Link.
        /// </summary>
        string Xml_Sql = null;
        Type _ClassName = null;
        /// <summary>
        /// 输出指定条件
        /// </summary>
        public Britevex.DataBaseConfig.Generics NewSelect
        {
            get
            {
                // Returns a Generics over the first table, so a caller can chain Sort calls on one
                // loaded copy.
                Britevex.DataBaseConfig.SelectConfig Xml = new Britevex.DataBaseConfig.XmlSelect(Xml_Sql, _ClassName);
                return new Britevex.DataBaseConfig.Generics(Xml.Selectabstract);
            }
        }
        /// <summary>
        /// 返回全部数据
        /// </summary>
        public DataSet Select()
        {
            Britevex.DataBaseConfig.SelectConfig Xml = new Britevex.DataBaseConfig.XmlSelect(Xml_Sql, _ClassName);
            return Xml.Selectabstract;
        }
        /// <summary>
        /// 根据指定条件排序
        /// </summary>
        public DataTable Select(string Sort)
        {
            Britevex.DataBaseConfig.Generics Data = new Britevex.DataBaseConfig.Generics(Select());
            // Generics.Sort writes the error into the HTTP response and returns null when the sort
            // expression is invalid.
            return Data.Sort(Sort);
        }
        /// <summary>
        /// 根据指定条件查询和排序指定表
        /// </summary>
        /// <overloads> 
        /// 1,提供四个参数重载 
        /// 2，用于排序输出和查询输出指定字段并且支持DataSet提供的排序 
        /// </overloads> 
        public DataTable Select(string Inquiry, string Sort)
        {
            Britevex.DataBaseConfig.Generics Data = new Britevex.DataBaseConfig.Generics(Select());
            // An empty Inquiry keeps every row, so Select("", "col DESC") only sorts.
            return Data.Sort(Inquiry, Sort);
        }
        /// <summary>
        /// 转入指定的数据集合，并此数据锁包含的条件和排序
        /// </summary>
        public DataTable Select(DataSet Data, string Inquiry, string Sort)
        {
            Britevex.DataBaseConfig.Generics Datas = new Britevex.DataBaseConfig.Generics(Data);
            return Datas.Sort(Inquiry, Sort);
        }
        public DataTable Sort(string Sort)
        {
            return new Britevex.DataBaseConfig.Generics(Select()).Sort(Sort);
        }
        public DataTable Sort(string Inquiry, string Sort)
        {
            return new Britevex.DataBaseConfig.Generics(Select()).Sort(Inquiry, Sort);
        }
        public DataTable Sort(DataSet Data, string Inquiry, string Sort)
        {
            return new Britevex.DataBaseConfig.Generics(Data).Sort(Inquiry, Sort);
        }
    }
}
