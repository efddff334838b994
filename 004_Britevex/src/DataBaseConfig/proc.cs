/*
 * When constructed, reads the first table of $config/Sql.xml and runs the second column of each
 * row as a non-query command against the sqlConnString connection from appSettings. Each row gets
 * its own connection, so the statements run one by one in row order with no shared transaction.
 */
using System.Data;
using System.Configuration;
using Britevex.Sm_Data;
using System.Data.SqlClient;
namespace Britevex.DataBaseConfig
{
    public class proc
    {
        public proc()
        {
            DataRowCollection rows = new XmlDataConfig("$config/Sql.xml").Select().Tables[0].Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                string connString = ConfigurationManager.AppSettings["sqlConnString"].ToString();
                SqlConnection conn = new SqlConnection(connString);
                conn.Open();
                SqlCommand cmd = new SqlCommand(rows[i][1].ToString());
                cmd.Connection = conn;
                try
                {
                    // An exception here stops the loop after the finally block closes the
                    // connection, so rows before it stay applied and later rows are not run.
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    conn.Close();
                    conn.Dispose();
                }
                cmd.Dispose();
            }
        }
    }
}
