/*
 * Builds insert, update and delete calls to the [$root_work] stored procedure for one table.
 * Field-value pairs are gathered through the write-only indexer, then ToAddNew, ToUpDate or
 * ToDelete turns them into an Exec string and passes it to MssqlSelect. Pairs are never cleared,
 * so every later call on the same instance reuses them.
 */
using System.Collections.Generic;
using System.Web;

namespace Britevex.Sm_Data
{
    public class MssqlAUD
    {
        #region 字段定义

        /// <summary>
        /// These operation codes are sent as the procedure's last argument.
        /// </summary>
        private int Update_Sql = 2;
        private int Delete_Sql = 3;
        private int AddNew_Sql = 1;
        private List<string[]> Pages = new List<string[]>();
        private string Table_Name = null;

        #endregion

        #region 构造函数

        public MssqlAUD()
        {
        }

        public MssqlAUD(string Table)
        {
            this.Table_Name = Table;
        }

        #endregion

        #region 重写索引器

        /// <summary>
        /// Each assignment appends a name-value pair in order; repeating a name adds a second pair,
        /// and a null value throws on ToString.
        /// </summary>
        public string this[string index]
        {
            set { Pages.Add(new string[2] { index, value.ToString() }); }
        }

        #endregion

        #region 修改

        public void ToUpDate(string Inquiry)
        {
            string Fields = null;
            for (int i = 0; i <= Pages.Count - 1; i++)
            {
                string[] Set = Pages[i];
                if (i == Pages.Count - 1)
                {
                    // Quotes are doubled because the list sits inside a single-quoted literal in
                    // the Exec string; if ToText leaves the values unchanged, pairs a=x and b=y
                    // give a=''x'',b=''y''. With no pairs, the list is empty.
                    Fields = Fields + Set[0] + "=''" + new BasicConfig().ToText(Set[1]) + "''";
                }
                else
                {
                    Fields = Fields + Set[0] + "=''" + new BasicConfig().ToText(Set[1]) + "'',";
                }
            }
            // The condition passes through ToText with "'" and "''" as arguments, and the update
            // is sent with code 2.
            string Sql = "Exec [$root_work]'" + Table_Name + "','" + Fields + "','" + new BasicConfig().ToText(Inquiry, "'", "''") + "'," + Update_Sql + "";
            DataBaseConfig.SelectConfig Select = new DataBaseConfig.MssqlSelect(Sql);
            System.Data.DataSet ds = Select.Selectabstract;
        }

        #endregion

        #region 追加

        public void ToAddNew()
        {
            string Field = null;
            string Value = null;
            for (int i = 0; i <= Pages.Count - 1; i++)
            {
                string[] Set = Pages[i];
                if (i == Pages.Count - 1)
                {
                    Field = Field + Set[0];
                    Value = Value + "''" + new BasicConfig().ToText(Set[1]) + "''";
                }
                else
                {
                    Field = Field + Set[0] + ",";
                    Value = Value + "''" + new BasicConfig().ToText(Set[1]) + "'',";
                }
            }
            // The field list and value list go as separate arguments with code 1, so pairs a=x and
            // b=y give 'T','a,b','''x'',''y''',1.
            string Sql = "Exec [$root_work]'" + Table_Name + "','" + Field + "','" + Value + "'," + AddNew_Sql + "";
            DataBaseConfig.SelectConfig Select = new DataBaseConfig.MssqlSelect(Sql);
            System.Data.DataSet ds = Select.Selectabstract;
        }

        #endregion

        #region 删除

        public void ToDelete(string Inquiry)
        {
            // Delete sends the condition as the second argument, a single space as the third, and
            // code 3.
            string Sql = "Exec [$root_work]'" + Table_Name + "','" + new BasicConfig().ToText(Inquiry, "'", "''") + "',' '," + Delete_Sql + "";
            DataBaseConfig.SelectConfig Select = new DataBaseConfig.MssqlSelect(Sql);
            System.Data.DataSet ds = Select.Selectabstract;
        }

        #endregion
    }
}
