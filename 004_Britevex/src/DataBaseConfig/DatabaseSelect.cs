/*
 * Each read of Selectabstract builds an MdbConfig link, wraps it in a new Mdb_Link and returns the
 * DataSet from running the SQL text given to the constructor.
 */
using System.Data;
namespace Britevex.DataBaseConfig
{
    public class DatabaseSelect : SelectConfig
    {
        public DatabaseSelect(string SqlLanguage)
        {
            SqlAction = SqlLanguage;
        }
        public override DataSet Selectabstract
        {
            get
            {
                baseMdblinkInterface link = new MdbConfig();
                DataConfig DataTransfer = new Mdb_Link(link.baselink);
                return DataTransfer.Sql(SqlAction);
            }
        }
    }
}
