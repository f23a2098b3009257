/*
 * Looks up rows of an arbitrary table through SubOrgNoHelper, by a typed number or name, using
 * report and control type rows of Allmast that the test itself does not insert.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class SubOrgNoHelperTests
    {
        [Test]
        public void findARecordOfAnyTableByItsNumberOrName()
        {
            SubOrgNoHelper helper = new SubOrgNoHelper();
            Assert.AreEqual("#GQRPTSUMMARY", helper.getAnyIdAndNameByTypedText("Summary", "Allmast", "OrdNo", "Name", "AllMastId, Name", "EntityId = '#GQRPTTYPE'").Tables[0].Rows[0]["AllMastId"]);
            Assert.AreEqual("#GQRPTLIST", helper.getAnyIdAndNameByTypedText("1", "Allmast", "OrdNo", "Name", "AllMastId", "EntityId = '#GQRPTTYPE'").Tables[0].Rows[0]["AllMastId"]);
            Assert.AreEqual("List", helper.getOrgNoByID("#GQRPTLIST", "Allmast", "AllMastId", "Name").Tables[0].Rows[0]["Name"]);
            string field;
            // "Su" is matched on the name column, and the out parameter says so.
            Assert.AreEqual("#GQRPTSUMMARY", helper.getListByOrgNoOrName("Su", "Allmast", "OrdNo", "Name", "AllMastId", "EntityId = '#GQRPTTYPE'", out field).Tables[0].Rows[0]["AllMastId"]);
            Assert.AreEqual("Name", field);
            // Empty text lists every row the condition allows: here two control types numbered
            // above 2.
            Assert.AreEqual(2, helper.getListByOrgNoOrName("", "Allmast", "OrdNo", "Name", "AllMastId", "EntityId = '#GQCTRLTYPE' AND OrdNo > 2", out field).Tables[0].Rows.Count);
            // "3" is matched on the number column, with no extra condition.
            helper.getListByOrgNoOrName("3", "Allmast", "OrdNo", "Name", "AllMastId", null, out field);
            Assert.AreEqual("OrdNo", field);
        }
    }
}
