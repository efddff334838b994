/*
 * Builds and runs UPDATE, INSERT and DELETE statements for one table. Callers first fill
 * column/value pairs through the write-only indexer, then call ToUpDate or ToAddNew, which turn
 * the pairs into SQL text. Each value passes through BasicConfig.ToText and is wrapped in single
 * quotes. The WHERE condition for update and delete is inserted as raw text. Each statement is
 * handed to DatabaseSelect.
 */
using System;
using System.Collections.Generic;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// 系统库处理
    /// </summary>
    public class MdbAUD
    {
        /// <summary>
        /// Each entry is {column, value} in the order set. Setting the same column twice keeps both
        /// entries.
        /// </summary>
        private List<string[]> Pages = new List<string[]>();
        private string Table_Name;

        public MdbAUD()
        {

        }

        public MdbAUD(string Table)
        {
            Table_Name = Table;
        }

        /// <summary>
        /// Write-only; value.ToString() throws on a null value.
        /// </summary>
        public string this[string index]
        {
            set
            {
                string[] Collection = { index, value.ToString() };
                Pages.Add(Collection);
            }
        }

        public void ToUpDate(string Inquiry)
        {
            String Collection = null;
            // The last pair gets no trailing comma. With pairs (Name,"a") and (Age,"3"), the SET
            // part is Name='a',Age='3' once ToText has handled the values. With no pairs
            // Collection stays null, which concatenation treats as empty.
            for (int i = 0; i <= Pages.Count - 1; i++)
            {
                String[] page = Pages[i];
                if (i == Pages.Count - 1)
                {
                    Collection = Collection
                        + page[0]
                        + "='"
                        + (new Britevex.BasicConfig()).ToText(page[1])
                        + "'"
                        ;
                }
                else
                {
                    Collection = Collection
                        + page[0]
                        + "='"
                        + (new Britevex.BasicConfig()).ToText(page[1])
                        + "',"
                        ;
                }
            }
            String[] UpdateSql = { 
							  "UPDATE ["
							  ,Table_Name 
							  ,"] SET " 
							  ,Collection 
							  ," Where " 
							  ,Inquiry 
							  }; 
            Britevex.DataBaseConfig.SelectConfig Select = new Britevex.DataBaseConfig.DatabaseSelect(string.Concat(UpdateSql));
            // Selectabstract is read on the DatabaseSelect built from the statement; the returned
            // DataSet is not used.
            System.Data.DataSet ds = Select.Selectabstract;

        }

        public void ToAddNew()
        {


            string First = null;
            string Last = null;
            // Column names and quoted values are built in the same loop, so position n in each
            // list refers to the same pair. For example, (A,"1"),(B,"2") gives "A,B" and
            // "'1','2'".
            for (int i = 0; i <= Pages.Count - 1; i++)
            {
                String[] page = Pages[i];
                if (i == Pages.Count - 1)
                {
                    First += page[0];
                    Last += "'" + (new Britevex.BasicConfig()).ToText(page[1]) + "'";
                }
                else
                {
                    First = First + page[0] + ",";
                    Last = Last + "'" + (new Britevex.BasicConfig()).ToText(page[1]) + "'" + ",";
                }
            }
            Britevex.DataBaseConfig.SelectConfig Select
                = new Britevex.DataBaseConfig.DatabaseSelect
                ("INSERT INTO ["
                 + Table_Name
                 + "] ("
                 + First
                 + ") values ("
                 + Last
                 + ")"
                );
            System.Data.DataSet ds = Select.Selectabstract;
        }

        public void ToDelete(string Inquiry)
        {
            // Inquiry is required. It is pasted after Where as-is.
            Britevex.DataBaseConfig.SelectConfig Select = new Britevex.DataBaseConfig.DatabaseSelect("delete from [" + Table_Name + "] Where " + Inquiry + "");
            System.Data.DataSet ds = Select.Selectabstract;
        }

    }
}
