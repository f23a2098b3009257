/*
 * Tests element lists and element accounts. The ids helper takes ElementId from each row of the
 * first table in order, so list comparisons also check ordering. The first test checks the fixed
 * element sets for deposits, loans and shares. The second saves account-to-element mappings and
 * reads them by account, by element and by voucher account.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ElementTests
    {
        private readonly Element element = new Element();

        private static string[] ids(DataSet ds)
        {
            DataTable table = ds.Tables[0];
            string[] result = new string[table.Rows.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = table.Rows[i]["ElementId"].ToString();
            }
            return result;
        }

        [Test]
        public void readTheElementsOfDepositsLoansSharesAndInterest()
        {
            // The lists are compared exactly, including their order.
            Assert.AreEqual(new[] { "#PRINCIPLE", "#INT", "#INT-PENAL", "#OTHER-CH", "#BONUS", "#COMISN" }, ids(element.getDepositElements()));
            Assert.AreEqual(new[] { "#PRINCIPLE", "#INT", "#INT-REBATE", "#INT-PENAL", "#INT-ODINT", "#INT-OCHINT", "#OTHER-CH", "#STAX", "#CG", "#SG", "#IG" },
                ids(element.getLoanElements()));
            Assert.AreEqual(new[] { "#PRINCIPLE", "#SHARE", "#STAX", "#CG", "#SG", "#IG" }, ids(element.getShareElements()));
            Assert.AreEqual(new[] { "#INT-ODINT", "#INT-OCHINT" }, ids(element.getIntElementList("ElementType = 'IO'")));
            Assert.AreEqual(10, element.getElementOrd("#SHARE"));
        }

        [Test]
        public void maintainElementAccountsAndReadThemByHead()
        {
            ElementAc elementAc = new ElementAc();
            DataSet ds = new DataSet();
            // Filling for two account heads provides the ElementAc table to add rows to. The #LOAN
            // row added below lies outside those heads.
            elementAc.fillByAcSuperIDList(ds, "#DEPOSIT,#SHARECAP");
            DataTable table = ds.Tables["ElementAc"];
            table.Rows.Add("EA1", "EAFD", "#DEPOSIT", "#INT", "EAINT");
            table.Rows.Add("EA2", "EAFD", "#DEPOSIT", "#INT-PENAL", "EAPEN");
            table.Rows.Add("EA3", "EASH", "#SHARECAP", "#SHARE", "EASHR");
            table.Rows.Add("EA4", "EALN", "#LOAN", "#INT", "EAINT");
            // update also writes the rows that were newly added.
            Assert.IsTrue(elementAc.update(ds, new ErrorData()));

            elementAc.fillByAcSuperIDList(ds = new DataSet(), "#DEPOSIT,#SHARECAP");
            // Only the three rows under the requested heads come back; the #LOAN row is left out.
            Assert.AreEqual(3, ds.Tables["ElementAc"].Rows.Count);
            Assert.AreEqual("EAPEN", element.getElementAccount("EAFD", "#INT-PENAL"));
            // Without an element filter, both mappings of EAFD are listed. With a filter, only the
            // matching one is listed.
            Assert.AreEqual(new[] { "#INT", "#INT-PENAL" }, ids(element.getAcIntElementList("EAFD")));
            Assert.AreEqual(new[] { "#INT-PENAL" }, ids(element.getAcIntElementList("EAFD", "#INT-PENAL")));
            Assert.AreEqual(new[] { "#SHARE" }, ids(element.getAcShareElementList("EASH")));
            // EAINT is the voucher account of two mappings, so both owning accounts come back,
            // with EAFD first.
            Assert.AreEqual(new object[] { "EAFD", "EALN" }, new[] { element.getAcElementListByVoAcmastID("EAINT").Tables[0].Rows[0]["AcMastId"],
                element.getAcElementListByVoAcmastID("EAINT").Tables[0].Rows[1]["AcMastId"] });
            Assert.AreEqual(14, elementAc.getElementList().Tables[0].Rows.Count);
        }
    }
}
