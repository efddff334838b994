/*
 * Runs read queries against one table. Sql() yields "Select * from [table]", and each overload
 * appends a WHERE condition, an ORDER BY clause or both before handing the text to DatabaseSelect
 * and returning its Selectabstract. Conditions and sort text are inserted verbatim. A DataSet that
 * is already loaded can also be sorted in memory through Generics.
 */
using System;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// 系统库处理
    /// </summary>
    public class MdbDataConfig
    {
        /// <summary>
        /// Stays null after the parameterless constructor, in which case Sql() produces "Select *
        /// from []".
        /// </summary>
        private string Table_Name = null;

        public MdbDataConfig(string Table)
        {
            this.Table_Name = Table;
        }

        public MdbDataConfig()
        {
        }

        private string Sql()
        {
            string Sqlstring = "Select * from [" + this.Table_Name + "]";
            return Sqlstring;
        }

        /// <summary>
        /// Each read of this property runs the full-table query again and wraps the result in
        /// Generics.
        /// </summary>
        public Britevex.DataBaseConfig.Generics NewSelect
        {
            get
            {

                Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql());
                return new Britevex.DataBaseConfig.Generics(Generics.Selectabstract);

            }
        }

        /// <summary>
        /// 搜索所有
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet Select()
        {
         
                Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql());
                return Generics.Selectabstract;


        }



        /// <summary>
        /// 用于相应的查询,在与SQL中的整个任务
        /// </summary>
        /// <param name="Inquiry"></param>
        /// <returns></returns>
        public System.Data.DataSet Select(string Inquiry)
        {
           
                // For table T and Inquiry "id=1" the text becomes "Select * from [T] Where id=1".
                Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql() + " Where " + Inquiry) ;
             
                return Generics.Selectabstract;
            

        }


       

        /// <summary>
        /// 情况为空的时候排序相关的参数
        /// </summary>
        /// <param name="Sort"></param>
        /// <returns></returns>
        public System.Data.DataSet Select(string Inquiry,string Sort)
        {
           
                // Produces the same statement as SortSelect(Inquiry, Sort).
                Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql() + " Where " + Inquiry + " ORDER BY " + Sort);
                return Generics.Selectabstract;
           
        }

        
        public System.Data.DataSet SortSelect(string Sort)
        {
          
                // For Sort "id DESC" the text becomes "Select * from [T] ORDER BY id DESC".
                Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql() + " ORDER BY " + Sort);
                return Generics.Selectabstract;
            

        }



        public System.Data.DataSet SortSelect(string Inquiry, string Sort)
        {

            Britevex.DataBaseConfig.SelectConfig Generics = new Britevex.DataBaseConfig.DatabaseSelect(this.Sql() + " Where " + Inquiry + " ORDER BY " + Sort);
                return Generics.Selectabstract;
           

        }

        public System.Data.DataTable SortSelect(System.Data.DataSet data,string Inquiry, string Sort)
        {
            // No database call here; the supplied DataSet is filtered and sorted by Generics.Sort.
            return new Britevex.DataBaseConfig.Generics(data).Sort(Inquiry,Sort);
        }
    }
}
