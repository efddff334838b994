/*
 * Collects column/value pairs through the indexer and replays them onto an MdbAUD or MssqlAUD for
 * the named table. The backend is chosen by the first cell of the first table in MyDate.config.
 * The pairs are applied in the order they were set, then the chosen object's update or insert
 * runs. ToDelete ignores the pairs. If the config value is neither MDB nor MSSQL, every method
 * does nothing. The parameterless constructor leaves the backend unset, so only the table
 * constructor makes these methods act.
 */
using System.Data;
using System.Collections.Generic;
namespace Britevex.Sm_Data
{
    public class DataAUD
    {
        public DataAUD()
        {
        }
        public DataAUD(string Table)
        {
            Table_Name = Table;
            // Read once per instance. The switch statements below match only the exact strings MDB
            // or MSSQL, including case.
            DataFunction = new XmlDataConfig("MyDate.config").Select().Tables[0].Rows[0][0].ToString();
        }
        string Table_Name = null;
        string DataFunction = null;

        /// <summary>
        /// Each entry is {column, value}. Setting the same column twice keeps both entries, and
        /// both are replayed in order.
        /// </summary>
        List<string[]> Pages = new List<string[]>();

        public string this[string index]
        {
            // value.ToString() throws when value is null, so a null value cannot be stored.
            set { Pages.Add(new string[2] { index, value.ToString() }); }
        }
        //data update char
        public void ToUpDate(string Inquiry)
        {
            // Every pair is copied onto a fresh backend object before the update, so pairs set
            // earlier on this instance always go along.
            switch (DataFunction)
            {
                case "MDB":
                    MdbAUD Mdb = new MdbAUD(Table_Name);
                    for (int i = 0; i <= Pages.Count - 1; i++)
                    {
                        string[] page = Pages[i];
                        Mdb[page[0]] = page[1];
                    }
                    Mdb.ToUpDate(Inquiry);
                    break;
                case "MSSQL":
                    MssqlAUD Mssql = new MssqlAUD(Table_Name);
                    for (int i = 0; i <= Pages.Count - 1; i++)
                    {
                        string[] page = Pages[i];
                        Mssql[page[0]] = page[1];
                    }
                    Mssql.ToUpDate(Inquiry);
                    break;
            }
        }
        public void ToAddNew()
        {
            switch (DataFunction)
            {
                case "MDB":
                    MdbAUD Mdb = new MdbAUD(Table_Name);
                    for (int i = 0; i <= Pages.Count - 1; i++)
                    {
                        string[] page = Pages[i];
                        Mdb[page[0]] = page[1];
                    }
                    Mdb.ToAddNew();
                    break;
                case "MSSQL":
                    MssqlAUD Mssql = new MssqlAUD(Table_Name);
                    for (int i = 0; i <= Pages.Count - 1; i++)
                    {
                        string[] page = Pages[i];
                        Mssql[page[0]] = page[1];
                    }
                    Mssql.ToAddNew();
                    break;
            }
        }
        /// <summary>
        /// A delete needs only the table name and the condition, so no pairs are copied.
        /// </summary>
        public void ToDelete(string Inquiry)
        {
            switch (DataFunction)
            {
                case "MDB":
                    MdbAUD Mdb = new MdbAUD(Table_Name);
                    Mdb.ToDelete(Inquiry);
                    break;
                case "MSSQL":
                    MssqlAUD Mssql = new MssqlAUD(Table_Name);
                    Mssql.ToDelete(Inquiry);
                    break;
            }
        }
    }
}
