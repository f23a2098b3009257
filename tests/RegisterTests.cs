/*
 * Exercises the IFSC look-up, installer notes, sync status, export maps, logs and events, undo
 * requests, renewal codes and database checks. Each test seeds rows prefixed I22 or I27, calls the
 * class and compares the DataSets it returns, which column flattens. Tables, a view or a company
 * row that a test creates are removed in its finally block.
 */
using System;
using System.Configuration;
using System.Data;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// The small registers and look-ups, the undo requests, and the checks of a database against its version.
    /// </summary>
    [TestFixture]
    public class RegisterTests
    {
        private static object[] column(DataSet ds, string name)
        {
            // Select with no filter returns every row in table order, so the result matches the
            // expected array position by position.
            return Array.ConvertAll(ds.Tables[0].Select(), r => r[name]);
        }

        [Test]
        public void lookUpIfscCodes()
        {
            TestSql.run("INSERT INTO IFSCMast (IFSCMastID, IFSCCode, BankName, Branch) VALUES ('I22IF1', 'I22B0000001', 'I22 State Bank', 'Fort'),"
                + " ('I22IF2', 'I22C0000002', 'I22 Co-op Bank', 'Market')");
            IFSCCode ifscCode = new IFSCCode();
            // The code is found even with spaces around it.
            Assert.AreEqual("Fort", ifscCode.getIFSCCodeByTypedText(" I22B0000001 ").Tables[0].Rows[0]["Branch"]);
            Assert.AreEqual("Market", ifscCode.getIFSCCodeDetails("I22IF2").Tables[0].Rows[0]["Branch"]);
            string searched;
            // Lower-case 'i22' matches both rows by code, and the out value names the column
            // searched. 'I22 Co' matches by bank name, and the Branch condition then leaves only
            // I22IF2.
            Assert.AreEqual(new[] { "I22IF1", "I22IF2" }, column(ifscCode.getIFSCCODELIST("i22", null, out searched), "IFSCMastID"));
            Assert.AreEqual("IFSCCode", searched);
            Assert.AreEqual(new[] { "I22IF2" }, column(ifscCode.getIFSCCODELIST("I22 Co", "IFSCCodeList.Branch = 'Market'", out searched), "IFSCMastID"));
            Assert.AreEqual("BankName", searched);
        }

        [Test]
        public void keepInstallerNotes()
        {
            InstallerNoteBL installerNote = new InstallerNoteBL();
            InstallerNoteDS ds = new InstallerNoteDS();
            ds.Tables["InstallerNote"].Rows.Add("I22IN1", "2024-06-01", "V", "5.1", "Run the voucher script");
            Assert.IsTrue(installerNote.insert(ds, new ErrorData()));
            ds = new InstallerNoteDS();
            ds.Tables["InstallerNote"].Rows.Add("I22IN2", "2024-06-02", "IV", "5.2", "Rebuild stock");
            Assert.IsTrue(installerNote.insert(ds, new ErrorData()));
            Assert.AreEqual("I22IN2", installerNote.getLastInstallerNoteId());

            // fillByID loads I22IN1 beside I22IN2, so the row to edit is picked by id.
            installerNote.fillByID(ds, "I22IN1");
            ds.Tables["InstallerNote"].Select("InstallerNoteId = 'I22IN1'")[0]["Note"] = "Run the voucher script twice";
            Assert.IsTrue(installerNote.update(ds, new ErrorData()));
            Assert.AreEqual("Run the voucher script twice", installerNote.getEntityProperty("I22IN1").Tables[0].Rows[0]["Note"]);
            Assert.AreEqual(2, installerNote.getInstallerNoteList().Tables[0].Select("InstallerNoteId LIKE 'I22%'").Length);
            // moduleList maps the code IV to Inventory.
            Assert.AreEqual("Inventory", installerNote.moduleList().Select("ModuleId = 'IV'")[0]["Module"]);
        }

        [Test]
        public void readTheSyncStatus()
        {
            TestSql.run("INSERT INTO DataForHo (DataForHoId, TableName, IsSync) VALUES ('I22H1', 'I22Unit', 1), ('I22H2', 'I22Item', 1);"
                + " INSERT INTO DataForBR (DataForBRId, NotifyId) VALUES ('I22BR1', '#ITMAST');"
                + " INSERT INTO DataForBRDet (DataForBRDetId, DataForBRId, BranchPhId, IsSync) VALUES ('I22BD1', 'I22BR1', 'I22LOC', 1)");
            IntegStatus integStatus = new IntegStatus();
            Assert.AreEqual(new[] { "I22H1" }, column(integStatus.getIntegrationStatusByCondi("TableName = 'I22Unit'"), "DataForHoId"));
            // The branch status for I22LOC pairs the notification #ITMAST with its IsSync of 1.
            Assert.AreEqual(new object[] { "#ITMAST", 1 }, new[] { integStatus.getVpnSyncStatusByLocId("I22LOC").Tables[0].Rows[0]["NotifyId"], integStatus.getVpnSyncStatusByLocId("I22LOC").Tables[0].Rows[0]["IsSync"] });

            // The _P read goes to a second database named after the configured one plus "_P". It
            // is created empty here, so no rows come back, and ClearAllPools then drops the pooled
            // Npgsql connections.
            string database = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString).Database;
            TestDatabase.create(database + "_P");
            Assert.AreEqual(0, integStatus.getIntegrationStatus_P_ByCondi(null).Tables[0].Rows.Count);
            NpgsqlConnection.ClearAllPools();
        }

        [Test]
        public void mapAnExportToNav()
        {
            InteropDataExportB export = new InteropDataExportB();
            Assert.AreEqual(new[] { "#EXPACMAST", "#EXPPARTY" }, column(export.getExportMasterList(), "IntExportMastID"));
            // Exactly two export masters exist, and #EXPACMAST exports the table Acmast.
            Assert.AreEqual("Acmast", export.getExportMasterListByID("#EXPACMAST").Tables[0].Rows[0]["TableName"]);
            InteropDataExportDS ds = new InteropDataExportDS();
            ds.Tables["IntExportDet"].Rows.Add("I22EX1", "#EXPACMAST", "Account", "Name", 1);
            ds.Tables["IntExportDet"].Rows.Add("I22EX2", "#EXPACMAST", "AcMastId", "No.", 0);
            Assert.IsTrue(export.insert(ds, new ErrorData()));
            // Lines come back ordered by their last value, 0 then 1, so No. precedes Name.
            Assert.AreEqual(new[] { "No.", "Name" }, column(export.getExportMapDetList("#EXPACMAST"), "NavFieldName"));

            InteropDataExportDS read = new InteropDataExportDS();
            export.fillByID(read, "#EXPACMAST");
            // In that order I22EX1 is row 1. The update stores its new name and sets MID to
            // INTEXPDB.
            read.Tables["IntExportDet"].Rows[1]["NavFieldName"] = "Search Name";
            Assert.IsTrue(export.update(read, new ErrorData()));
            Assert.AreEqual(new[] { "INTEXPDB", "Search Name" }, new[] { TestSql.run("SELECT MID FROM IntExportDet WHERE IntExportDetID = 'I22EX1'"),
                TestSql.run("SELECT NavFieldName FROM IntExportDet WHERE IntExportDetID = 'I22EX1'") });
        }

        [Test]
        public void aLineRemovedFromAnExportMapIsDeletedWithIt()
        {
            InteropDataExportB export = new InteropDataExportB();
            InteropDataExportDS ds = new InteropDataExportDS();
            ds.Tables["IntExportDet"].Rows.Add("I27EX1", "#EXPPARTY", "PartyNo", "No.", 0);
            ds.Tables["IntExportDet"].Rows.Add("I27EX2", "#EXPPARTY", "Name", "Name", 1);
            ds.Tables["IntExportDet"].Rows.Add("I27EX3", "#EXPPARTY", "PanNo", "P.A.N. No.", 2);
            Assert.IsTrue(export.insert(ds, new ErrorData()));
            InteropDataExportDS read = new InteropDataExportDS();
            export.fillByID(read, "#EXPPARTY");
            // Removing the middle line, Name, from the filled dataset and updating also deletes it
            // from the table.
            read.Tables["IntExportDet"].Rows[1].Delete();
            Assert.IsTrue(export.update(read, new ErrorData()));
            Assert.AreEqual(new[] { "PartyNo", "PanNo" }, column(export.getExportMapDetList("#EXPPARTY"), "FieldName"));
        }

        [Test]
        public void listTheLogsAndEvents()
        {
            TestSql.run("INSERT INTO BackLog (BackLogId, LocId, Edt, MenuItemId) VALUES ('I22BL1', 'I22L', '2024-06-01', '#MIACCOUNT'), ('I22BL2', 'I22L', '2024-06-02', NULL);"
                + " INSERT INTO RemoteLog (RemoteLogId, UserId, EDt) VALUES ('I22RL1', 'SUPPORT1', '2024-06-01'), ('I22RL2', 'SUPPORT2', '2024-06-02');"
                + " INSERT INTO SMSMast (SMSMastId, Name, isSMS) VALUES ('I22SMS1', 'I22 Receipt', 1)");
            BackLog backLog = new BackLog();
            // Each backlog row takes its menu item's name: Account for #MIACCOUNT, and null where
            // there is none. Only #MIACCOUNT appears in the menu list.
            Assert.AreEqual(new object[] { "Account", DBNull.Value }, column(backLog.getBackLogLstByCondi("LocId = 'I22L'"), "Name"));
            Assert.IsTrue(backLog.getBackLogList().Tables[0].Rows.Count >= 2);
            Assert.AreEqual(new[] { "#MIACCOUNT" }, column(backLog.getMenuItemListFromBacklog(), "MenuItemId"));
            // The remote user comes from the latest entry, dated 2024-06-02.
            Assert.AreEqual("SUPPORT2", new RemoteLog().getRemoteUserId());
            Assert.AreEqual(1, new SMSHelper().getSMSEventList().Tables[0].Select("SMSMastId = 'I22SMS1'").Length);
        }

        [Test]
        public void undoAFactOnRequest()
        {
            new Unit().insert(UnitTests.newUnit("I22U9", "I22 Crate", "#S1", null, null, 1), new ErrorData());
            UndoRule undoRule = new UndoRule();
            // updateUndoRule runs the given SQL, here recording the request I22UR1 for the unit
            // I22U9.
            undoRule.updateUndoRule("INSERT INTO UndoRule (UID, FactId, Reason) VALUES ('I22UR1', 'I22U9', 'Wrong name')");
            Assert.AreEqual(new[] { "Wrong name", "I22UR1" }, new[] { undoRule.getReasonById("I22U9"), undoRule.getRequestIdByFactId("I22U9") });

            UnitDS ds = new UnitDS();
            new Unit().fillByID(ds, "I22U9");
            ds.Tables["Unit"].Rows[0]["UnitName"] = DBNull.Value;
            // The update with a null unit name throws, and the request survives it.
            Assert.Catch(() => undoRule.update(ds, "Unit", "UnitId", "UPDATE UndoRule SET UCID = 'ADMIN' WHERE FactId = 'I22U9'"));
            Assert.AreEqual("I22UR1", undoRule.getRequestIdByFactId("I22U9"));
            ds.Tables["Unit"].Rows[0]["UnitName"] = "I22 Crates";
            // A valid update writes the unit and clears the request, so both look-ups return empty
            // strings.
            undoRule.update(ds, "Unit", "UnitId", "UPDATE UndoRule SET UCID = 'ADMIN' WHERE FactId = 'I22U9'");
            Assert.AreEqual("I22 Crates", TestSql.run("SELECT UnitName FROM Unit WHERE UnitId = 'I22U9'"));
            Assert.AreEqual(new[] { string.Empty, string.Empty }, new[] { undoRule.getReasonById("I22U9"), undoRule.getRequestIdByFactId("I22U9") });
        }

        [Test]
        public void renewTheMaintenanceContractAndListTheSoftwaresDataSets()
        {
            TestSql.run("INSERT INTO Company (CompanyId, PridalinCustomerId, SoftwareId) VALUES ('I22CO', 'C1', '#ACCOUNTS');"
                + " INSERT INTO SoftDs (SoftDsId, SoftwareId, ModuleName, DsName) VALUES ('I22SD1', '#ACCOUNTS', 'V', 'Common.UnitDS'), ('I22SD2', '#OTHER', 'V', 'Common.ItmastDS')");
            try
            {
                AMCRenewal amcRenewal = new AMCRenewal();
                // With no code stored the due date is empty. Storing the code made for 2027-03-31
                // and the customer id 4660 gives that date back, and a shortened code clears it.
                Assert.AreEqual(string.Empty, amcRenewal.getAmcDueDate());
                Settings.companyInfo.aiscustomerID = "4660";
                string code = amcRenewal.getRegistrationCode("2027-03-31");
                Assert.AreEqual("7EB-3-1F-1234", code);
                amcRenewal.updateRegistrationCode(code);
                Assert.AreEqual("2027-03-31", amcRenewal.getAmcDueDate());
                amcRenewal.updateRegistrationCode("7EB-3-1F");
                Assert.AreEqual(string.Empty, amcRenewal.getAmcDueDate());

                // Only the datasets of the company's software, #ACCOUNTS, are listed.
                Assert.AreEqual(new[] { "Common.UnitDS" }, column(new VersionTest().getSoftDsModulesAsPerSoftwareID(), "DsName"));
            }
            finally
            {
                TestSql.run("DELETE FROM Company WHERE CompanyId = 'I22CO'");
            }
        }

        [Test]
        public void checkTheDatabaseAgainstItsVersion()
        {
            // I22EdtDate has an EDt of type date and no primary key; UnitForBranch has just two of
            // Unit's columns.
            TestSql.run("CREATE TABLE I22EdtDate (I22Id varchar(20), EDt date); CREATE TABLE UnitForBranch (UnitId varchar(20), UnitName varchar(50))");
            try
            {
                VersionTest versionTest = new VersionTest();
                // Names come back lower-case, as PostgreSQL folds unquoted identifiers.
                Assert.AreEqual(new[] { "i22edtdate" }, column(versionTest.getInvalidEDTDescTableList(), "TBLNAME"));
                DataSet noKey = versionTest.getBlankPrimaryKeyTableList();
                CollectionAssert.Contains(column(noKey, "Tablename"), "i22edtdate");
                CollectionAssert.DoesNotContain(column(noKey, "Tablename"), "unit");
                CollectionAssert.IsSubsetOf(new[] { "unit", "acsub" }, column(versionTest.getDBTableList(), "TBLNAME"));
                // UnitForBranch is compared with Unit. Unit fields it lacks, such as unittypeid
                // and convqty, are listed, but not unitname, which it has.
                DataSet missing = versionTest.compareAndGetInvalidForBranchTableList();
                CollectionAssert.IsSubsetOf(new[] { "unittypeid", "convqty" }, column(missing, "FieldName"));
                CollectionAssert.DoesNotContain(column(missing, "FieldName"), "unitname");

                string view = null;
                Assert.IsTrue(versionTest.selectAndTestAllViews(ref view));
                TestSql.run("CREATE VIEW I22BrokenView AS SELECT 1 / 0 AS Nothing");
                // A view that divides by zero fails the check, and its name comes back through
                // view.
                Assert.IsFalse(versionTest.selectAndTestAllViews(ref view));
                Assert.AreEqual("i22brokenview", view);
            }
            finally
            {
                TestSql.run("DROP VIEW IF EXISTS I22BrokenView; DROP TABLE I22EdtDate; DROP TABLE UnitForBranch");
            }
        }

        [Test]
        public void aTestRowIsWrittenAndTakenBack()
        {
            VersionTest versionTest = new VersionTest();
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("UserConfig");
            table.Columns.Add("UserConfigId").AllowDBNull = false;
            table.Columns.Add("LocId");
            table.Columns.Add("PhID");
            table.Columns.Add("NumValue", typeof(decimal)).AllowDBNull = false;
            // A UserConfig table with required columns passes, and no row with id '1' is left
            // behind.
            Assert.IsTrue(versionTest.insertAndTestDataSet(ds));
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM UserConfig WHERE UserConfigId = '1'"));

            ds = new DataSet();
            ds.Tables.Add("I22NoTable").Columns.AddRange(new[] { new DataColumn("LocId"), new DataColumn("PhID") });
            // A table the database lacks fails, while InstallerNoteDS passes.
            Assert.IsFalse(versionTest.insertAndTestDataSet(ds));
            Assert.IsTrue(versionTest.insertAndTestDataSet(new InstallerNoteDS()));
        }
    }
}
