/*
 * Seeds rows with and without a UCID across Acmast, PartyMast, Billmast and Allmast. It then
 * checks that each AuthenticationLst reader, given a SQL condition, counts or lists only the
 * expected rows. Every id shares the AL prefix, so the conditions keep other test data out.
 */
using System;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AuthenticationLstTests
    {
        private const string BILLS = "BillMastId LIKE 'AL%'";

        [Test]
        public void pendingAccountsMastersAndTransactionsAreListedAndCounted()
        {
            // AL1 and AL4 have no UCID, AL2 and AL5 carry ADMIN, and AL7 has none but is Type 1.
            TestSql.run("INSERT INTO Acmast (AcMastId, Account, AcSuperId, Type, UCID) VALUES ('AL1', 'Rent', '#EXP', 2, NULL), ('AL2', 'Salary', '#EXP', 2, 'ADMIN'), ('AL7', 'Costs', '#EXP', 1, NULL);"
                + "INSERT INTO PartyMast (PartyMastId, Name, PName) VALUES ('AL3', 'Ravi', 'Kumar');"
                + "INSERT INTO Billmast (BillMastId, Dt, BillNo, UCID) VALUES ('AL4', '2024-04-01', 'B1', NULL), ('AL5', '2024-04-02', 'B2', 'ADMIN')");
            AllmastDS master = new AllmastDS();
            master.Allmast.Rows.Add("AL6", "Retail");
            master.Allmast.Rows[0]["AllParentId"] = "#CATEGORY";
            new Allmast().insert(master, new ErrorData());

            AuthenticationLst lst = new AuthenticationLst();
            // Only AL1 counts here, because AL2 has a UCID and AL7 is Type 1.
            Assert.AreEqual(1, lst.getTotAcAuthenAcMast("AcMastId LIKE 'AL%'"));
            Assert.AreEqual("AL1", lst.getAuthenMastlstByAcSuperId("AcSuperId = '#EXP'").Tables[0].Rows[0]["AcMastId"]);
            Assert.AreEqual(1, lst.getTotAcAuthenPartyMast("PartyMastId LIKE 'AL%'"));
            Assert.AreEqual(1, lst.getAuthenMastlstForAllMaster("AllMastId = 'AL6'").Tables[0].Rows.Count);
            Assert.AreEqual(0, lst.getAuthenMastlstForOtherMaster("AllMastId = 'AL6'").Tables[0].Rows.Count);
            // Select sorts the rows by MastId, so the joined string does not depend on the order
            // the query returns them in.
            Assert.AreEqual("AL1 Rent,AL3 Ravi,AL6 Retail", string.Join(",", Array.ConvertAll(lst.getAllAuthenMastlstForMaster("MastId LIKE 'AL%'").Tables[0].Select("", "MastId"), r => r["MastId"] + " " + r["Name"])));
            Assert.AreEqual(1, lst.getTotAcAuthenMast(BILLS));
            Assert.AreEqual("AL4", lst.getAcUnAuthenApprovelst(BILLS).Tables[0].Rows[0]["BillMastId"]);
            // getAcPostlist is expected to list the bill that has a UCID, and the approval list
            // the one without.
            Assert.AreEqual("AL5", lst.getAcPostlist(BILLS).Tables[0].Rows[0]["BillMastId"]);
            // getAuthenDetlst takes no condition, so the AL rows are picked out on the client.
            Assert.AreEqual(1, lst.getAuthenDetlst().Tables[0].Select("FactId LIKE 'AL%'").Length);
        }
    }
}
