/*
 * Exercises BranchAc, which maintains branch and bank sub-accounts, and RepAcLink, which maintains
 * the report lines of a head that links sub-accounts. The one-time setup creates four shared heads
 * under #ASSETS: BLH1 for branches, BLH2 with a home location, BLH3 for banks, and BLH4, the
 * linked head whose report lines the RepAcLink tests write. Each test writes through the business
 * class and reads the result back. Where it adds lines that another test counts, it deletes them
 * at the end.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AccountLinkTests
    {
        /// <summary>
        /// The branches head BLH1 (sub-accounts numbered by series BLNO at BL), the head-office head BLH2 (home location BLHO),
        /// the banks head BLH3, and BLH4 that links sub-accounts.
        /// </summary>
        [OneTimeSetUp]
        public void setUpHeads()
        {
            Account account = new Account();
            AccountDS ds = head("BLH1", "Branches", "#BRDIV", 1);
            // Gives sub-accounts of BLH1 the numbering series BLNO at location and section BL, as
            // the branch test checks.
            ds.Tables["AcNoSec"].Rows.Add("BLN1", "BLH1", "BL", "BL", "BLNO");
            account.insert(ds, new ErrorData());
            ds = head("BLH2", "Head Office", "#HOAC", 0);
            ds.Acmast.Rows[0]["HomeLocId"] = "BLHO";
            account.insert(ds, new ErrorData());
            account.insert(head("BLH3", "Banks", "#ACACTBANK", 1), new ErrorData());
            ds = head("BLH4", "Linked", "#ACACTGENERAL", 0);
            ds.Acmast.Rows[0]["LinkSub"] = 1;
            account.insert(ds, new ErrorData());
        }

        /// <summary>
        /// Uses the id as the prefix too, and overrides the action and the sub-account flag that
        /// newHead sets.
        /// </summary>
        private static AccountDS head(string id, string name, string acActId, int hasSubAc)
        {
            AccountDS ds = AccountTests.newHead(id, name, "#ASSETS", id);
            ds.Acmast.Rows[0]["AcActId"] = acActId;
            ds.Acmast.Rows[0]["HasSubAc"] = hasSubAc;
            return ds;
        }

        /// <summary>
        /// The location and section get the same value, and an AcmastK row with the id is added
        /// alongside.
        /// </summary>
        private static SubAccountDS newBranchAc(string id, string account, string name, string parentId, string locId)
        {
            SubAccountDS ds = new SubAccountDS();
            DataRow row = ds.Tables["AcMast"].Rows.Add(id, account, name);
            row["AcParentId"] = parentId;
            row["LocId"] = row["SecId"] = locId;
            ds.Tables["AcmastK"].Rows.Add(id);
            return ds;
        }

        /// <summary>
        /// Each head becomes a detail row whose id is the line id plus D plus its position. A null
        /// head still adds a row.
        /// </summary>
        private static RepAcLinkDS newLine(string id, string dispName, params string[] heads)
        {
            RepAcLinkDS ds = new RepAcLinkDS();
            ds.Tables["RepAcLink"].Rows.Add(id, "BLH4", dispName, null, 1);
            for (int i = 0; i < heads.Length; i++)
            {
                ds.Tables["RepAcLinkDet"].Rows.Add(id + "D" + i, id, null, heads[i]);
            }
            return ds;
        }

        [Test]
        public void maintainABranchAccountAndReadTheBankBranchAndHeadOfficeLists()
        {
            BranchAc branchAc = new BranchAc();
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(branchAc.insert(newBranchAc("BLS1", "BR1", "North branch", "BLH1", "BL"), errorData));
            // BLS1 is a branch under BLH1 and BLS2 a bank branch under BLH3, both at BL.
            Assert.IsTrue(branchAc.insert(newBranchAc("BLS2", "SBI1", "SBI Main", "BLH3", "BL"), errorData));
            SubAccountDS ds = new SubAccountDS();
            branchAc.fillByID(ds, "BLS1");
            DataRow row = ds.Tables["AcMast"].Rows[0];
            // The stored row gives Type 3, the series BLNO from BLH1's setup at BL, and 1 for
            // NoEntryType, HasSubAc and BalSheet. All come back as strings.
            Assert.AreEqual(new object[] { "3", "BLNO", "1", "1", "1" }, new[] { row["Type"], row["NomastId"], row["NoEntryType"], row["HasSubAc"], row["BalSheet"] });

            row["Name"] = "North";
            Assert.IsTrue(branchAc.update(ds, errorData));
            DataTable branches = branchAc.getBranchSubAcList("AcSub.LocId = 'BL'").Tables[0];
            Assert.AreEqual(new object[] { 1, "North" }, new[] { branches.Rows.Count, branches.Rows[0]["Name"] });
            Assert.AreEqual(1, branchAc.getBranchSubAccounts(null).Tables[0].Select("AcmastId = 'BLS1'").Length);
            Assert.AreEqual("BLS2", branchAc.getBankBranchListByCondi("AcSub.Name LIKE 'SBI%'").Tables[0].Rows[0]["AcmastId"]);
            // Other rows may exist, so each list is checked for the one expected id rather than by
            // count.
            Assert.AreEqual(new[] { 1, 1, 1 }, new[] { branchAc.getBankList().Tables[0].Select("AcmastId = 'BLH3'").Length,
                branchAc.getBranchAccounts().Tables[0].Select("AcmastId = 'BLH1'").Length, branchAc.getHoAccounts().Tables[0].Select("AcmastId = 'BLH2'").Length });
            Assert.AreEqual("BLHO", branchAc.getHomeLocIdByAcMastId("BLH2"));

            Assert.IsTrue(branchAc.delete(ds, errorData));
            Assert.AreEqual(0, branchAc.getBranchSubAcList("AcSub.AcmastId = 'BLS1'").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aBranchAccountThatBreaksARuleIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // A blank name, no location and #CASH as the parent break four rules at once. The
            // messages come in this order and nothing is stored.
            Assert.IsFalse(new BranchAc().insert(newBranchAc("BLS3", "BR3", "", "#CASH", null), errorData));
            Assert.AreEqual(new[] { "Select Location ", "Select Section", "Name is Blank,Select/Enter proper customer number",
                "This is not a valid SubAccount ledger,Verfiy Account Ledger entry" }, NomastTests.messages(errorData));
            Assert.IsFalse(new Account().isAcmastId("BLS3"));
        }

        [Test]
        public void maintainTheReportLinesOfALinkedHead()
        {
            RepAcLink repAcLink = new RepAcLink();
            ErrorData errorData = new ErrorData();
            // The null third head adds a detail row, yet the list for BLH4 shows two lines, BLH3
            // before BLH1.
            RepAcLinkDS ds = newLine("BLR1", "Branch and bank", "BLH1", "BLH3", null);
            Assert.IsTrue(repAcLink.insert(ds, errorData));
            DataTable lines = repAcLink.getRepAcLinkList("BLH4").Tables[0];
            Assert.AreEqual(new object[] { 2, "BLH3", "BLH1" }, new[] { lines.Rows.Count, lines.Rows[0]["AcHeadId"], lines.Rows[1]["AcHeadId"] });
            Assert.AreEqual(new object[] { "BLR1D0", "BLR1", "BLR1" }, new object[] { TestSql.run("SELECT RepAcLinkDetId FROM RepAcLinkDet WHERE AcmastId = 'BLH4' AND AcHeadId = 'BLH1'"),
                repAcLink.getRepAcLinkIDByAcMastID("BLH4"), repAcLink.getFactTableIDbyAcMastID("BLH4") });

            ds = new RepAcLinkDS();
            repAcLink.fillByID(ds, "BLR1");
            ds.Tables["RepAcLink"].Rows[0]["DispName"] = "Branches";
            // Deleting a detail row in the filled data set and then updating removes that line.
            // updateOrder then saves the new print order 5 as a separate call.
            ds.Tables["RepAcLinkDet"].Select("AcHeadId = 'BLH3'")[0].Delete();
            Assert.IsTrue(repAcLink.update(ds, errorData));
            ds.Tables["RepAcLink"].Rows[0]["PrintOrder"] = 5;
            Assert.IsTrue(repAcLink.updateOrder(ds, errorData));
            DataRow line = repAcLink.getDispNameListByAcMastID("BLH4").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "Branches", 5, 1 }, new[] { line["DispName"], line["PrintOrder"], repAcLink.getRepAcLinkList("BLH4").Tables[0].Rows.Count });

            Assert.IsTrue(repAcLink.delete(ds, errorData));
            Assert.AreEqual(0, repAcLink.getRepAcLinkList("BLH4").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aReportLineThatBreaksARuleIsNotWritten()
        {
            RepAcLink repAcLink = new RepAcLink();
            repAcLink.insert(newLine("BLR2", "Branches", "BLH1"), new ErrorData());
            ErrorData errorData = new ErrorData();
            // Listing BLH3 twice gives the repeat message, and BLH1, already on BLR2 named
            // Branches, gives the duplicate one. The line with no heads gives the third message,
            // and neither BLR3 is stored.
            Assert.IsFalse(repAcLink.insert(newLine("BLR3", "Banks", "BLH3", "BLH3", "BLH1"), errorData));
            Assert.IsFalse(repAcLink.insert(newLine("BLR3", "Banks"), errorData));
            Assert.AreEqual(new[] { "Control A/c repeated, Please select unique account", "Duplicate Control A/c - Branches",
                "Control A/c not selected, Please select the account" }, NomastTests.messages(errorData));
            Assert.AreEqual(0, repAcLink.getRepAcLinkList("BLH4").Tables[0].Select("RepAcLinkId = 'BLR3'").Length);
            // Removes BLR2 through a rebuilt data set with the same ids, so the other test's count
            // of BLH4's lines does not include it.
            repAcLink.delete(newLine("BLR2", "Branches", "BLH1"), new ErrorData());
        }
    }
}
