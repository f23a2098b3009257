using System.Configuration;
using Npgsql;

namespace BusinessRules.Tests
{
    /// <summary>
    /// Runs SQL on the test database: puts in place rows the test needs without going through the rules,
    /// and reads what no public call reads.
    /// </summary>
    internal static class TestSql
    {
        /// <summary>
        /// Every call opens its own connection and runs outside any transaction, so rows stay for
        /// the rest of the run. ExecuteScalar returns the first column of the first row, or null
        /// when there is none.
        /// </summary>
        public static object run(string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString))
            {
                connection.Open();
                return new NpgsqlCommand(sql, connection).ExecuteScalar();
            }
        }
    }
}
