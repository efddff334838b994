using System.Data;
namespace Britevex.DataBaseConfig
{
    public class MssqlSelect : SelectConfig
    {
        public MssqlSelect(string SqlLanguage)
        {
            SqlAction = SqlLanguage;
        }
        public override DataSet Selectabstract
        {
            get
            {
                baseSqllinkInterface link = new SqlConfig();
                DataConfig DataTransfer = new Sql_Link(link.baselink);
                return DataTransfer.Sql(SqlAction);
            }
        }
    }
}
