/*
 * Runs the branch-to-head-office synchronisation code against two PostgreSQL databases. The test
 * database acts as branch VPBR1, and a second database with the suffix _ho acts as the head
 * office, served by a HeadOfficeHost started once from a config file written at setup. Tests call
 * server methods by class and method name through VPN_Helper, register the branch for
 * notifications, push a price list from head office to branch, send the branch's pending DataForHo
 * rows upward and pull roles down. headOfficeSql writes and reads the head-office database
 * directly so each side can be checked. The teardown stops the host and clears the branch
 * settings.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Common;
using DataAccess;
using Npgsql;
using NUnit.Framework;
using VPNConnectionService;

namespace BusinessRules.Tests
{
    /// <summary>
    /// The branch (the test database) and its head office (a database of its own, made from the same
    /// schema), reached through the head-office stand-in at the CentralURL and NotifyURL of App.config.
    /// </summary>
    [TestFixture]
    public class VPNTests
    {
        private HeadOfficeHost host;
        private string headOffice;
        private readonly VPN_Helper helper = new VPN_Helper();

        [OneTimeSetUp]
        public void startHeadOffice()
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString);
            headOffice = builder.Database + "_ho";
            TestDatabase.create(headOffice);
            builder.Database = headOffice;
            // The host is given this file, and getDataBaseName returning the head-office name
            // shows that server-side calls connect to that database.
            string config = Path.Combine(TestContext.CurrentContext.WorkDirectory, "HeadOffice.config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><connectionStrings><add name=\"BusinessRules\" connectionString=\""
                + builder.ConnectionString + "\" /></connectionStrings></configuration>");
            // Both databases get the same three locations, so either side can resolve VPHO, VPBR1
            // and VPBR2.
            string branches = "INSERT INTO LocSec (LocSecId, Name, IsLoc, IsHO) VALUES ('VPHO', 'Head office', 1, 1), ('VPBR1', 'Branch one', 1, 0), ('VPBR2', 'Branch two', 1, 0)";
            TestSql.run(branches);
            headOfficeSql(branches);
            host = HeadOfficeHost.Start(ConfigurationManager.AppSettings["CentralURL"], ConfigurationManager.AppSettings["NotifyURL"], config);
            // ActivePHID marks this database as branch VPBR1, and the client key VPBR1-ADMIN
            // checked below is built from it.
            Settings.companyInfo.ActivePHID = "VPBR1";
            Settings.companyInfo.IsVPNNotify = true;
        }

        [OneTimeTearDown]
        public void stopHeadOffice()
        {
            host.Stop();
            Settings.companyInfo.ActivePHID = string.Empty;
            Settings.companyInfo.IsVPNNotify = false;
        }

        private object headOfficeSql(string sql)
        {
            // A new builder is pointed at the head-office database on each call. ExecuteScalar
            // returns the first column of the first row, or null when the statement returns no
            // rows.
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString);
            builder.Database = headOffice;
            using (NpgsqlConnection connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                return new NpgsqlCommand(sql, connection).ExecuteScalar();
            }
        }

        [Test]
        public void theTypedServerCallsReturnWhatTheHeadOfficeComputes()
        {
            // The ref arrays carry the method's arguments; an empty array calls a method that
            // takes none.
            object[] none = { };
            Assert.AreEqual(headOffice, helper.getServerStringValue("BusinessRules.BusinessHelper", "getDataBaseName", ref none));
            Assert.AreEqual(DateTime.Today, helper.getServerDateTime("DataAccess.DataBase", "GetEntrydt", ref none).Date);
            object[] table = { "X" };
            // Two calls for table X through two different typed wrappers are expected to give
            // consecutive ids, for example 41 then 42.
            int id = helper.getServerIntValue("DataAccess.DataBase", "NewPrimaryID", ref table);
            Assert.AreEqual(id + 1, helper.getServerDecimalValue("DataAccess.DataBase", "NewPrimaryID", ref table));
            object[] notify = { "#PRICELIST", "VPNONE" };
            // isDataSyncToHo is expected to be false for the unknown branch VPNONE.
            Assert.IsFalse(helper.getServerBoolValue("DataAccess.VPN_HelperDB", "isDataSyncToHo", ref notify));
            // An unknown method surfaces as an exception whose message names the class and method.
            // Assert.Catch returns it so the text can be checked.
            StringAssert.StartsWith("No method DataAccess.DataBase.NoSuchMethod", Assert.Catch(() => helper.getServerStringValue("DataAccess.DataBase", "NoSuchMethod", ref none)).Message);
        }

        [Test]
        public void aBranchClientRegistersForNotificationsAndUnregisters()
        {
            VPN_NotifyHelper notifyHelper = new VPN_NotifyHelper();
            // The flag is cleared first so the branch starts out unregistered.
            Settings.companyInfo.IsRegVPNClient = false;
            notifyHelper.registerClientAndPullData(true);
            // The host and the helper both report the one key, and unregistering empties the
            // host's list.
            Assert.AreEqual(new[] { "VPBR1-ADMIN" }, host.RegisteredClients());
            Assert.AreEqual(new[] { "VPBR1-ADMIN" }, notifyHelper.getRegdClientList().ToArray(typeof(string)));
            notifyHelper.unRegisterNotifyClient();
            Assert.IsEmpty(host.RegisteredClients());
        }

        [Test]
        public void whatTheHeadOfficeDistributesIsMergedIntoTheBranchAndMarkedMerged()
        {
            AllmastDS priceList = new AllmastDS();
            priceList.Allmast.Rows.Add("VPL1", "Festival prices", null, 2, "#USERPRICELIST", "#PRICELIST", "#PRICELIST");
            Assert.IsTrue(helper.prepareDsAndsendDataForBR(priceList, "Allmast", "AllMastId", "#PRICELIST"));
            // The head office is expected to record one DataForBRDet row per branch, both
            // unsynced. ORDER BY inside string_agg keeps the text stable.
            Assert.AreEqual("VPBR1:0,VPBR2:0", headOfficeSql("SELECT string_agg(BranchPhId || ':' || IsSync, ',' ORDER BY BranchPhId) FROM DataForBRDet WHERE BranchPhId LIKE 'VP%'"));

            // The branch already holds VPL1 under another name, so the distributor must overwrite
            // it rather than add a row.
            TestSql.run("INSERT INTO Allmast (AllMastId, Name, Type, EntityId) VALUES ('VPL1', 'Prices', 2, '#PRICELIST')");
            new NotifyCallBack().DataDistributor("#PRICELIST");
            // The merged row carries the head-office name and T 0. Only VPBR1's detail row is
            // marked synced, because this database is VPBR1.
            Assert.AreEqual("Festival prices:0", TestSql.run("SELECT Name || ':' || T FROM Allmast WHERE AllMastId = 'VPL1'"));
            Assert.AreEqual("VPBR1:1,VPBR2:0", headOfficeSql("SELECT string_agg(BranchPhId || ':' || IsSync, ',' ORDER BY BranchPhId) FROM DataForBRDet WHERE BranchPhId LIKE 'VP%'"));
        }

        [Test]
        public void theBranchSendsItsPendingDataToTheHeadOfficeAndMarksItSent()
        {
            // Two pending rows are stored as XML with their schema: VPH1 with priority 0 and VPH2
            // with priority 1. Single quotes are doubled for the SQL literal.
            foreach (string id in new[] { "VPH1", "VPH2" })
            {
                AllmastDS ds = new AllmastDS();
                ds.Allmast.Rows.Add(id, "From the branch", null, 2);
                StringWriter xml = new StringWriter();
                ds.WriteXml(xml, XmlWriteMode.WriteSchema);
                TestSql.run("INSERT INTO DataForHo (DataForHoId, EDt, byteData, Priority) VALUES ('D" + id + "', '2024-01-01', '" + xml.ToString().Replace("'", "''") + "', " + (id == "VPH1" ? 0 : 1) + ")");
            }
            StringAssert.Contains("not yet sent", VPN_Helper.checkBranch());
            VPN_HelperDB branch = new VPN_HelperDB();
            // The first call sends the priority-0 row, and the second finds nothing left for it,
            // so only VPH1 reaches the head-office Allmast.
            Assert.IsTrue(branch.getDataForHOandUpdate());
            Assert.IsFalse(branch.getDataForHOandUpdate());
            Assert.AreEqual("VPH1", headOfficeSql("SELECT string_agg(AllMastId, ',') FROM Allmast WHERE AllMastId LIKE 'VPH%'"));
            // getDataPForHOandUpdate takes the remaining row. Afterwards both rows are flagged
            // IsSync 1 and checkBranch reports the branch in sync.
            Assert.IsTrue(branch.getDataPForHOandUpdate());
            Assert.AreEqual("DVPH1:1,DVPH2:1", TestSql.run("SELECT string_agg(DataForHoId || ':' || IsSync, ',' ORDER BY DataForHoId) FROM DataForHo WHERE DataForHoId LIKE 'DVPH%'"));
            Assert.AreEqual("Branch is in sync with head office", VPN_Helper.checkBranch());
        }

        [Test]
        public void theRolesOfTheHeadOfficeArePulledIntoTheBranch()
        {
            // Before the pull, the role and its UserM row exist only at the head office.
            headOfficeSql("INSERT INTO Rolemast (RolemastID, RoleName, Edt, R, T) VALUES ('VPROLE', 'Cashier', localtimestamp, 0, 0);"
                + "INSERT INTO UserM (UserMID, RolemastID, MenuItemId, MISelect) VALUES ('VPUM1', 'VPROLE', '#MIVOUCHER', 1)");
            // After the pull, the branch holds the role with its menu right, and a last-pull date
            // is stored under #USERROLE.
            new UserRole().getUserRoleFromHeadOffice();
            Assert.AreEqual("Cashier:1", TestSql.run("SELECT RoleName || ':' || MISelect FROM Rolemast JOIN UserM ON UserM.RolemastID = Rolemast.RolemastID WHERE Rolemast.RolemastID = 'VPROLE'"));
            Assert.AreNotEqual(string.Empty, helper.getLastDateById("#USERROLE"));
        }
    }
}
