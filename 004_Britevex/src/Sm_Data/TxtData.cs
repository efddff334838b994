/*
 * Parses comma-separated text into DataTables. The constructor reads the file through TextConfig,
 * splits it on '\n' into lines, and splits each line on ',' into a string array. Select returns a
 * row wrapper over all lines or over one line. Its Convert property builds a table of string
 * columns named table0, table1 and so on, with one row per line.
 */
using System;
using System.Collections;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// 文本模块
    /// </summary>
    public class TxtData
    {
        /// <summary>
        /// Each element is the string[] of fields from one line.
        /// </summary>
        ArrayList Pages = new ArrayList();

        ArrayList Filter = new ArrayList();

        public TxtData(string FileLocation)
        {
            TextToData(FileLocation);
        }
        public TxtData()
        {

        }

        #region private void TextToData(string txt) 成形
        /// <summary>
        /// 成形
        /// </summary>
        /// <param name="txt"></param>
        private void TextToData(string txt)
        {

            txt = new Britevex.Sm_Data.TextConfig(txt).Select();
            // Only '\n' is split on, so CRLF text keeps '\r' at the end of each line's last field.
            // Empty text still yields one line holding one empty field.
            string[] TextCollection = txt.Split('\n');
            for (int i = 0; i < TextCollection.Length; i++)
            {
                String Line = TextCollection[i];
                Pages.Add(Line.Split(','));
            }
        }
        #endregion

        public row Select()
        {
            return new row(Pages);
        }
        public row Select(int Node)
        {
            // Node is zero-based; a value past the last line throws ArgumentOutOfRangeException.
            return new row((string[])Pages[Node]);
        }

        public class row
        {
            private ArrayList DtList;
            private string[] Dt;
            public row()
            { }
            public row(ArrayList jobs)
            {
                DtList = jobs;
            }
            public row(string[] jobs)
            {
                Dt = jobs;
            }
            public System.Data.DataTable Convert
            {
                get
                {
                    // DtList is null when the wrapper was built from a single line, so the one-row
                    // conversion is used.
                    return DtList == null ? Convert_table() : Convert_list();
                }
            }

            //得到变换
            private System.Data.DataTable Convert_table()
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // One column is made per field, and the single row is filled in field order.
                for (int Columns = 0, i = Dt.Length; Columns < i; Columns++)
                {
                    dt.Columns.Add("table" + Columns, typeof(string));
                }
                System.Data.DataRow row = dt.NewRow();

                for (int Ra = 0, i = Dt.Length; Ra < i; Ra++)
                {
                    row[Ra] = Dt[Ra].ToString();
                }
                dt.Rows.Add(row);
                return dt;
            }

            //得到变换
            private System.Data.DataTable Convert_list()
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // Column count is taken from the first line. After the parameterless TxtData
                // constructor the list is empty and this index throws.
                for (int Columns = 0, i = ((String[])DtList[0]).Length; Columns < i; Columns++)
                {
                    dt.Columns.Add("table" + Columns, typeof(string));
                }
                for (int ii = 0; ii < DtList.Count; ii++)
                {
                    System.Data.DataRow row = dt.NewRow();
                    for (int Ra = 0, i = ((String[])DtList[ii]).Length; Ra < i; Ra++)
                    {
                        if (((String[])DtList[ii])[Ra].ToString() != "" || ((String[])DtList[ii])[Ra] != null)
                        {
                            // Longer lines add columns one at a time as they are reached. For
                            // "a,b" then "c,d,e", table2 is added while reading the second line,
                            // and the first row's table2 stays DBNull. Shorter lines leave their
                            // trailing cells DBNull.
                            if (Ra == dt.Columns.Count) dt.Columns.Add("table" + Ra, typeof(string));
                            row[Ra] = ((String[])DtList[ii])[Ra].ToString();
                        }
                    }
                    dt.Rows.Add(row);
                }
                return dt;
            }


        }
    }
}
