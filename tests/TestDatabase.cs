using System.Configuration;
using System.IO;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// Recreates the test database that App.config names from db/schema.sql once a run,
    /// and fills Settings as the front end does after log-in.
    /// </summary>
    [SetUpFixture]
    public class TestDatabase
    {
        [OneTimeSetUp]
        public void recreate()
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(
                ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString);
            string database = builder.Database;
            builder.Database = "postgres";
            execute(builder.ConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            execute(builder.ConnectionString, "CREATE DATABASE " + database);
            builder.Database = database;
            DirectoryInfo dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "db", "schema.sql")))
            {
                dir = dir.Parent;
            }
            execute(builder.ConnectionString, File.ReadAllText(Path.Combine(dir.FullName, "db", "schema.sql")));

            Settings.userInfo.userId = "ADMIN";
            Settings.userInfo.userName = "Admin";
            Settings.locationInfo.locationID = "HO";
            Settings.locationInfo.brPfix = "HO";
        }

        private static void execute(string connectionString, string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                new NpgsqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
