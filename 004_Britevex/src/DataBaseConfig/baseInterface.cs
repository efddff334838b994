/*
 * Declares two read-only connection contracts, one yielding a SqlConnection and one an
 * OleDbConnection, through a property named baselink.
 */
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Britevex.DataBaseConfig
{
    /// <summary>
    /// 声明Sql链接接口
    /// </summary>
    public interface baseSqllinkInterface
    {
        SqlConnection baselink { get; }
    }
    /// <summary>
    /// 声明Mdb链接接口
    /// </summary>
    public interface baseMdblinkInterface
    {
        OleDbConnection baselink { get; }
    }
}
