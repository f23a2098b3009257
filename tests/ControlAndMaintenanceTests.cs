/*
 * Tests control bookkeeping and database maintenance. newRows builds an untyped data set from a
 * comma-separated column list, which is used to feed agent rows and to post backlog rows directly
 * through DataBase. The tests cover agent codes in the control table, cleaning the backlog up to a
 * day, rebuilding the category and account trees, and calling the remaining maintenance routines.
 */
using System;
using System.Configuration;
using System.Data;
using Common;
using DataAccess;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ControlAndMaintenanceTests
    {
        private readonly Maintenance maintenance = new Maintenance();

        /// <summary>
        /// Column names are split on commas without trimming, so the list must not contain spaces.
        /// Each row array must match the columns in count and order.
        /// </summary>
        private static DataSet newRows(string tableName, string columns, params object[][] rows)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add(tableName);
            foreach (string column in columns.Split(','))
            {
                table.Columns.Add(column);
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return ds;
        }

        [Test]
        public void controlRowsFollowTheTablesAndTakeTheAgentsCodes()
        {
            ControlBs control = new ControlBs();
            DataTable agent = newRows("Agent", "ControlId,ImpCode,TblPrefix",
                new object[] { "Allmast", "HO", "AM" }, new object[] { "gone", "X", "Y" }).Tables[0];
            using (IDbConnection connection = new DataBase().GetConnection())
            {
                // With the two agent rows given, one of them naming no known table, the call is
                // expected to return "2".
                Assert.AreEqual("2", control.updateAgentControl(agent, connection));
            }
            // After recreateControl, the Allmast codes from the agent row can be read. The unknown
            // ControlId gives empty strings, and exactly one lockind row exists.
            control.recreateControl();
            Assert.AreEqual(new[] { "HO", "AM", "", "" },
                new[] { control.getImpCode("Allmast"), control.getTblPrefix("Allmast"), control.getImpCode("gone"), control.getTblPrefix("gone") });
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString))
            {
                connection.Open();
                Assert.AreEqual(1L, new NpgsqlCommand("SELECT count(*) FROM Control WHERE ControlId = 'lockind'", connection).ExecuteScalar());
            }
        }

        [Test]
        public void theBackLogIsCleanedUpToADateAndReadByLocation()
        {
            // Two HO rows, one on either side of the first cutoff, and one BR row.
            new DataBase().post(newRows("BackLog", "BackLogId,LocId,Edt", new object[] { "MT1", "HO", "2024-01-10" },
                new object[] { "MT2", "HO", "2024-03-01 10:00" }, new object[] { "MT3", "BR", "2024-01-10" }), EntryEnum.Insert);
            Company company = new Company();
            // Cleaning HO up to a day removes earlier HO rows but keeps a row later on that same
            // day, and the BR row is untouched. Cleaning to the following day leaves HO with
            // nothing.
            maintenance.cleanBackLog("HO", "2024-03-01");
            Assert.AreEqual(new DateTime(2024, 3, 1, 10, 0, 0), DateTime.Parse(company.getLastEdtByLocSecID("HO")));
            Assert.AreEqual(new DateTime(2024, 1, 10), DateTime.Parse(company.getLastEdtByLocSecID("BR")));
            maintenance.cleanBackLog("HO", "2024-03-02");
            Assert.AreEqual("", company.getLastEdtByLocSecID("HO"));
            Assert.AreEqual("", company.getTransactionLastEdtByLocSecID("BR", "2025"));
        }

        [Test]
        public void rebuildingTheTreeGivesEntriesTheSuperGroupOfTheirParents()
        {
            AllmastDS ds = new AllmastDS();
            // MT5 sits under MT4, which sits under #CATEGORY. After the rebuild, MT5 must carry
            // #CATEGORY as both its super group and its entity.
            ds.Allmast.Rows.Add("MT4", "Retail", null, 1, "#CATEGORY", "X", "X");
            ds.Allmast.Rows.Add("MT5", "Shops", null, 2, "MT4", "Y", "Y");
            new DataBase().post(ds, EntryEnum.Insert);
            maintenance.rebuildAllTree();
            DataRow row = new Allmast().getByID("MT5").Tables[0].Rows[0];
            Assert.AreEqual(new[] { "#CATEGORY", "#CATEGORY" }, new[] { row["AllSuperId"], row["EntityId"] });

            // MT6 is placed under #LIABILITIES but with super group #ASSETS, and MT7 sits under
            // MT6. After rebuildAcTree, MT7 takes super group #LIABILITIES and DrCr 2, which are
            // checked together as one concatenated string.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Type, AcParentId, AcSuperId, RefAcmastId, BalSheet, DrCr) VALUES "
                + "('MT6', 'Moved', 1, '#LIABILITIES', '#ASSETS', '#LIABILITIES', 1, 1), ('MT7', 'Under moved', 2, 'MT6', '#ASSETS', '#LIABILITIES', 1, 1)");
            maintenance.rebuildAcTree();
            Assert.AreEqual("#LIABILITIES2", TestSql.run("SELECT AcSuperId || DrCr FROM Acmast WHERE AcmastId = 'MT7'"));
        }

        [Test]
        public void theMaintenanceCallsRun()
        {
            // These calls are checked only for running without throwing. Afterwards, the database
            // list must include the configured database name.
            maintenance.reorganizeandreindex();
            maintenance.repaireDB();
            maintenance.resetCurItem();
            maintenance.rebuildVoucher();
            maintenance.rebuildInventory();
            maintenance.clearUnUsedBatch();
            maintenance.deleteDeletedRecords();
            string database = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString).Database;
            Assert.Contains(database, maintenance.getDataBaseList().Split(','));
        }
    }
}
