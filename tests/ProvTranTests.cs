/*
 * Writes provisions through ProvTran and checks them in its lists, in FinalAcDB's provision-entry
 * report and in the database. The one-time setup adds the number series PVNO (PR/ ... /25), the
 * bill subtype PVVST numbered from it, and the heads PVEXP (expense) and PVRES (liability). A
 * provision either stands alone under '#PROV' or, under '#403', carries its own bill and voucher
 * lines, which are written and deleted with it.
 */
using System.Data;
using Common;
using DataAccess;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ProvTranTests
    {
        private readonly ProvTran provTran = new ProvTran();

        [OneTimeSetUp]
        public void masters()
        {
            TestSql.run("INSERT INTO Nomast (NoMastId, Name) VALUES ('PVNO', 'PV Provisions'); INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, Pfix, Sfix, NoEntryType, NoLocId, NoSecId)"
                + " VALUES ('PVNC', 'PVNO', '2024-04-01', '#NR', 'PR/', '/25', 1, '#ALL', '#ALL');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('PVVST', 'PV Provision', 2, '#403', '#VOUCHERBILLTYPE', 'PVNO');"
                + " INSERT INTO Acmast (AcmastId, Account, Type, BalSheet, RefAcmastId) VALUES ('PVEXP', 'PV Audit Fees', 2, 3, '#EXPENSES'), ('PVRES', 'PV Outstanding Fees', 2, 1, '#LIABILITIES')");
        }

        private static ProvTrDS newProvision(string id, string vcTypeId, string billmastId, decimal amount)
        {
            ProvTrDS ds = new ProvTrDS();
            // Prefix PR/, number 1 and suffix /25 dated 2025-03-31; billmastId is null for a
            // standalone provision.
            ds.Tables["ProvTrMast"].Rows.Add(id, billmastId, vcTypeId, "PVVST", null, null, "PR/", 1, "/25", null, "2025-03-31");
            // One line pairing PVEXP with PVRES for the amount, with empty sub-account ids.
            ds.Tables["ProvTrDet"].Rows.Add(id + "A", id, "PVEXP", "", "PVRES", "", amount, 0, "N");
            return ds;
        }

        private static DataTable provisions(int provType)
        {
            // March 2025 at all locations and sections. As asserted below, provType 1 lists the
            // standalone PV1 and 0 lists the bill-backed PV2.
            return new FinalAcDB().GetProvisionEntry("2025-03-01", "2025-03-31", "#ALL", "#ALL", provType, false).Tables[0];
        }

        [Test]
        public void insertUpdateAndDeleteAProvision()
        {
            ProvTrDS ds = newProvision("PV1", "#PROV", null, 500);
            // Lines without heads or amounts are dropped, so only PV1A is read back.
            ds.Tables["ProvTrDet"].Rows.Add("PV1B", "PV1", "", "", "", "", 0, 0, "N");
            ds.Tables["ProvTrDet"].Rows.Add("PV1C", "PV1", "", "", "", "", 0, 0, "N");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(provTran.insert(ds, errorData));
            // A second insert with the same id is refused.
            Assert.IsFalse(provTran.postAnyWay(newProvision("PV1", "#PROV", null, 500), EntryEnum.Insert));
            DataRow mast = provTran.getProvisionMastList("ProvTrMast.ProvTrMastId = 'PV1'").Tables[0].Rows[0];
            // The bill number is prefix, number and suffix: PR/ + 1 + /25 = PR/1/25.
            Assert.AreEqual(new object[] { "PVNO", "PR/1/25", 500m }, new[] { mast["NoMastId"], mast["BillNo"], mast["Dr"] });
            DataTable lines = provTran.getSubNoValuelistByProvTrMastId("PV1").Tables[0];
            // The empty sub-account id is stored as null.
            Assert.AreEqual(new object[] { 1, System.DBNull.Value }, new[] { lines.Rows.Count, lines.Rows[0]["IncomeExpAcSubId"] });
            Assert.AreEqual("PV1A", provisions(1).Rows[0]["ProvTrDetId"]);
            Assert.AreEqual(0, provisions(0).Select("ProvTrMastId = 'PV1'").Length);

            ds = new ProvTrDS();
            provTran.fillByID(ds, "PV1", "#PROVTR");
            // Renumbering to 7 rebuilds the bill number as PR/7/25.
            ds.Tables["ProvTrMast"].Rows[0]["Vcno"] = 7;
            Assert.IsTrue(provTran.update(ds, errorData));
            Assert.AreEqual("PR/7/25", provTran.getByCondi("ProvTrMastId = 'PV1'").Tables[0].Rows[0]["BillNo"]);

            Assert.IsTrue(provTran.delete(ds, errorData, "#PROVTR"));
            Assert.AreEqual(new[] { 0L, 0L }, new[] { TestSql.run("SELECT count(*) FROM ProvTrMast WHERE ProvTrMastId = 'PV1'"),
                TestSql.run("SELECT count(*) FROM ProvTrDet WHERE ProvTrMastId = 'PV1'") });
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aProvisionVoucherIsPostedAsABillAndDeletedWithIt()
        {
            ProvTrDS ds = newProvision("PV2", "#403", "PV2B", 300);
            // The bill PV2B is numbered 2, and its lines debit PVEXP and credit PVRES 300.
            ds.Tables["BillMast"].Rows.Add("PV2B", "#403", "PVVST", null, null, "PR/", 2, "/25", null, "2025-03-31", "2025-03-31 10:00");
            ds.Tables["Voucher"].Rows.Add("PV2V1", null, null, null, null, null, "PVEXP", null, null, 300, 0);
            ds.Tables["Voucher"].Rows.Add("PV2V2", null, null, null, null, null, "PVRES", null, null, 0, 300);
            Assert.IsTrue(provTran.insert(ds, new ErrorData()));
            Assert.AreEqual("PR/2/25", provTran.getByCondi("1=1", "#403").Tables[0].Rows[0]["BillNo"]);
            // With Voucher.Cr as the second argument, the expense line (credit 0) comes before the
            // liability line (credit 300).
            DataTable print = provTran.getProvisionPrintData("PV2B", "Voucher.Cr").Tables[0];
            Assert.AreEqual(new object[] { "PV Audit Fees", "#403", "PV Outstanding Fees" }, new[] { print.Rows[0]["Account"], print.Rows[0]["VcTypeId"], print.Rows[1]["Account"] });
            Assert.AreEqual("PV2A", provisions(0).Rows[0]["ProvTrDetId"]);
            Assert.AreEqual(0, provisions(1).Select("ProvTrMastId = 'PV2'").Length);

            ds = new ProvTrDS();
            provTran.fillByID(ds, "PV2B", "#403");
            // Deleting by the bill id removes the provision, its lines, the bill and its voucher
            // lines; the four counts sum to 0.
            Assert.IsTrue(provTran.delete(ds, new ErrorData(), "#403"));
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM ProvTrMast WHERE ProvTrMastId = 'PV2') + (SELECT count(*) FROM ProvTrDet WHERE ProvTrMastId = 'PV2')"
                + " + (SELECT count(*) FROM Billmast WHERE BillmastId = 'PV2B') + (SELECT count(*) FROM Voucher WHERE BillmastId = 'PV2B')"));
        }

        [Test]
        public void aLineWithOneHeadOrAVoucherLineWithNoAccountIsNotWritten()
        {
            ProvTrDS ds = newProvision("PV3", "#PROV", null, 100);
            // A line with no balance-sheet head is refused.
            ds.Tables["ProvTrDet"].Rows[0]["BalSheetAcMastId"] = "";
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(provTran.insert(ds, errorData));
            Assert.AreEqual("Balance Sheet Account should not be null, Pls select the A/c", errorData.Tables["Error"].Rows[0]["Message"]);

            ds = newProvision("PV4", "#403", "PV4B", 100);
            ds.Tables["BillMast"].Rows.Add("PV4B", "#403", "PVVST", null, null, "PR/", 4, "/25", null, "2025-03-31");
            // A voucher line with an empty account is refused too. The errorData is reused, so
            // this message is row 1, and neither provision is written.
            ds.Tables["Voucher"].Rows.Add("PV4V1", null, null, null, null, null, "");
            Assert.IsFalse(provTran.insert(ds, errorData));
            Assert.AreEqual("Account should not be null, Pls select the A/c", errorData.Tables["Error"].Rows[1]["Message"]);
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM ProvTrMast WHERE ProvTrMastId IN ('PV3', 'PV4')"));
        }
    }
}
