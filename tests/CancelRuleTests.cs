/*
 * Tests CancelRule against a CrBill table that is created once for the fixture. cancelEntry runs a
 * rule's update string on the rows keyed by the ids in a DataSet and logs each cancel. Two listers
 * read the cancel log and the delete log by condition. The second test checks that an update
 * failing on one row leaves every row as it was.
 */
using System.Data;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CancelRuleTests
    {
        private readonly CancelRule cancelRule = new CancelRule();

        [OneTimeSetUp]
        public void createAFactTable()
        {
            // Cancel starts at 0 for CR1 to CR3, the #CRBILL rule holds the table, key and update
            // string that the first test reads back, and CR9 appears only in the deleted log.
            TestSql.run("CREATE TABLE CrBill (CrBillId varchar(20) PRIMARY KEY, Cancel int DEFAULT 0);"
                + " INSERT INTO CrBill (CrBillId) VALUES ('CR1'), ('CR2'), ('CR3');"
                + " INSERT INTO CancelRule VALUES ('CR', '#CRBILL', 'Bill', 'CrBill', 'CrBillId', 'Cancel = 1');"
                + " INSERT INTO DeletedTranMast VALUES ('CRD1', 'CrBill', 'CR9', 'ADMIN', 'Admin', now())");
        }

        private static DataSet bill(params string[] ids)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("CrBill").Columns.Add("CrBillId");
            foreach (string id in ids)
            {
                ds.Tables[0].Rows.Add(id);
            }
            return ds;
        }

        [Test]
        public void cancelAnEntryByItsRuleAndListCancelledAndDeletedEntries()
        {
            DataRow rule = cancelRule.getByFactID("#CRBILL").Tables[0].Rows[0];
            Assert.IsTrue(cancelRule.cancelEntry(bill("CR1"), rule["FactTblName"].ToString(), rule["FactTblFieldName"].ToString(), rule["UpdtString"].ToString()));
            DataTable cancelled = cancelRule.getCancelTranMastlst("FactTblName = 'CrBill'").Tables[0];
            Assert.AreEqual(new object[] { 1, "CR1", "ADMIN" }, new[] { cancelled.Rows.Count, cancelled.Rows[0]["TranId"], cancelled.Rows[0]["UID"] });
            Assert.AreEqual(1, TestSql.run("SELECT Cancel FROM CrBill WHERE CrBillId = 'CR1'"));
            Assert.AreEqual("CR9", cancelRule.getDeletedTranMastlst("FactTblName = 'CrBill'").Tables[0].Rows[0]["TranId"]);
        }

        [Test]
        public void aCancelThatFailsOnOneEntryCancelsNone()
        {
            // The CASE makes the update divide by zero for CR3 alone; CR2 staying at 0 and
            // unlogged shows that the whole call is undone.
            Assert.Catch(() => cancelRule.cancelEntry(bill("CR2", "CR3"), "CrBill", "CrBillId", "Cancel = 1 / (CASE CrBillId WHEN 'CR3' THEN 0 ELSE 1 END)"));
            Assert.AreEqual(0, TestSql.run("SELECT Cancel FROM CrBill WHERE CrBillId = 'CR2'"));
            Assert.AreEqual(0, cancelRule.getCancelTranMastlst("TranId = 'CR2'").Tables[0].Rows.Count);
        }
    }
}
