/*
 * Pairs a SQL text with optional SqlParameters. Each read of Selectabstract builds a SqlConfig
 * link, gives the parameters to a new Sql_Link and returns the DataSet from running the SQL.
 */
using System.Data;
using System.Data.SqlClient;
namespace Britevex.DataBaseConfig
{
    public class MssqlSelect : SelectConfig
    {
        SqlParameter[] SqlParameters;
        public MssqlSelect(string SqlLanguage, params SqlParameter[] Parameters)
        {
            SqlAction = SqlLanguage;
            SqlParameters = Parameters;
        }
        public override DataSet Selectabstract
        {
            get
            {
                baseSqllinkInterface link = new SqlConfig();
                DataConfig DataTransfer = new Sql_Link(link.baselink) { Parameters = SqlParameters };
                return DataTransfer.Sql(SqlAction);
            }
        }
    }
}
