/*
 * Runs SQL against the database path given to the constructor. Each read of Selectabstract builds
 * an XlsConfig for that path, reuses the Mdb_Link runner and returns its DataSet.
 */
using System.Data;
namespace Britevex.DataBaseConfig
{
    public class XlsSelect : SelectConfig
    {
        string Database_ = null;
        public XlsSelect(string Database, string SqlLanguage)
        {

            SqlAction = SqlLanguage;
            Database_ = Database;
        }
        public override DataSet Selectabstract
        {
            get
            {
                baseMdblinkInterface link = new XlsConfig(Database_);
                DataConfig DataTransfer = new Mdb_Link(link.baselink);
                return DataTransfer.Sql(SqlAction);
            }
        }
    }
}
