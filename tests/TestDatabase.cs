/*
 * As a SetUpFixture in BusinessRules.Tests, its one-time setup runs before any fixture of the
 * namespace. recreate reads the database name from the BusinessRules connection string and hands
 * it to create, which drops and rebuilds that database and runs the schema script. The Settings
 * user and location filled afterwards are what other fixtures switch away from and back to.
 */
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
            create(new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString).Database);

            Settings.userInfo.userId = "ADMIN";
            Settings.userInfo.userName = "Admin";
            Settings.locationInfo.locationID = "HO";
            Settings.locationInfo.brPfix = "HO";
        }

        /// <summary>
        /// Makes the database anew from db/schema.sql, on the server App.config names.
        /// </summary>
        internal static void create(string database)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(
                ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString);
            // A database cannot be dropped from a session on it, so these two statements run on
            // the postgres database of the same server.
            builder.Database = "postgres";
            // WITH (FORCE) ends other sessions still open on the database; the quotes keep the
            // name's case.
            execute(builder.ConnectionString, "DROP DATABASE IF EXISTS \"" + database + "\" WITH (FORCE)");
            execute(builder.ConnectionString, "CREATE DATABASE \"" + database + "\"");
            builder.Database = database;
            DirectoryInfo dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            // Walks up from the test output folder to the first one holding db/schema.sql.
            while (!File.Exists(Path.Combine(dir.FullName, "db", "schema.sql")))
            {
                dir = dir.Parent;
            }
            // The whole script is sent as one command to the new database.
            execute(builder.ConnectionString, File.ReadAllText(Path.Combine(dir.FullName, "db", "schema.sql")));
        }

        /// <summary>
        /// Opens a new connection for each call; using closes it.
        /// </summary>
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
