/*
 * Covers VAT groups, which link items to a VAT class and carry trade account settings, together
 * with VAT class lookups by rate and voucher type. Setup builds one heading class IVH with three
 * rated classes under it, plus the sub account IVSUB. newGroup fills the group row by position as
 * ID, name and class.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ItVatGrpTests
    {
        private readonly ItVatGrp itVatGrp = new ItVatGrp();

        [OneTimeSetUp]
        public void vatClasses()
        {
            TestSql.run("INSERT INTO VatItClass (VatItClassId, Name, ParentId, Type, TaxRate, VcTypeId) VALUES ('IVH', 'IV VAT', NULL, 1, 0, NULL),"
                + " ('IVC5', 'IV Sales 5%', 'IVH', 2, 5, '#3'), ('IVC12', 'IV Sales 12.5%', 'IVH', 2, 12.5, '#3'), ('IVP5', 'IV Purchase 5%', 'IVH', 2, 5, '#2');"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('IVSUB', 'IV Sub', 3)");
        }

        private static ItvatGrpDS newGroup(string id, string name, string vatItClassId)
        {
            ItvatGrpDS ds = new ItvatGrpDS();
            ds.Tables["ItvatGrp"].Rows.Add(id, name, vatItClassId);
            return ds;
        }

        [Test]
        public void aVatGroupGivesItsItemsTheRateOfItsClass()
        {
            ErrorData errorData = new ErrorData();
            ItvatGrpDS ds = newGroup("IVG1", "IV Grains", "IVC5");
            // The config row ties the group to sales account IVSALES and sub account IVSUB for
            // voucher type #3, leaving sub type and head blank.
            ds.Tables["TradeItConfig"].Rows.Add("IVT1", "IVG1", "#3", "", "IVSALES", "", "IVSUB");
            Assert.IsTrue(itVatGrp.insert(ds, errorData));
            TestSql.run("INSERT INTO Itmast (ItmastId, CitCode, ItName, ItVatGrpId) VALUES ('IVI1', 'IVI1', 'IV Wheat', 'IVG1')");
            // The item stores only its group ID, yet its rate equals the rate of the group's
            // class.
            Assert.AreEqual(new[] { 5d, 5d }, new[] { itVatGrp.getTaxRate("IVG1"), new ItMast().getTaxRate("IVI1") });
            Assert.AreEqual("IV Sub", itVatGrp.getSubNoValuelistByItVatGrpId("IVG1").Tables[0].Rows[0]["Account"]);
            Assert.AreEqual("IVSALES", new ItMast().getItemAcmastId("IVI1", "#3", "").acmastId);
            // Looked up by rate 5 with blank arguments, the same config row yields IVSALES.
            Assert.AreEqual("IVSALES", new BillSet().getTradeConfigItAcmastId("", "", 5).acmastId);

            ds = new ItvatGrpDS();
            itVatGrp.fillByID(ds, "IVG1");
            ds.Tables["ItvatGrp"].Rows[0]["VatItClassId"] = "IVC12";
            Assert.IsTrue(itVatGrp.update(ds, errorData));
            // Moving the group to IVC12 changes the item's rate to 12.5 without touching the item
            // row, so the rate is read through the group at lookup time.
            Assert.AreEqual(12.5d, new ItMast().getTaxRate("IVI1"));
            Assert.IsTrue(itVatGrp.delete(ds, errorData));
            // Deleting the group also removes its TradeItConfig rows. getByName returns "" for a
            // name that no longer exists.
            Assert.AreEqual(new object[] { "", 0 }, new object[] { itVatGrp.getByName("IV Grains"), itVatGrp.getTradeItConfigByCondi("ItVatGrpId = 'IVG1'").Tables[0].Rows.Count });
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aVatGroupBlankOrNamedTwiceIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            itVatGrp.insert(newGroup("IVG2", "IV Oils", "IVC5"), errorData);
            // Errors from both refused inserts collect in one ErrorData: first the two for the
            // blank group, then one for a name differing only by case.
            Assert.IsFalse(itVatGrp.insert(newGroup("IVG3", "", ""), errorData));
            Assert.IsFalse(itVatGrp.insert(newGroup("IVG4", "iv oils", "IVC5"), errorData));
            Assert.AreEqual(new[] { "#CMVATITGROUPNAMEBLANK", "#CMVATITCLASSIDBLANK", "#CMVATITGROUPDUPLICATE" }, new[] {
                errorData.Tables["Error"].Rows[0][0], errorData.Tables["Error"].Rows[1][0], errorData.Tables["Error"].Rows[2][0] });
            Assert.AreEqual(1, itVatGrp.getItVatGroupListByCondi("ItVatGrp.ItVatGrpId LIKE 'IVG%'").Tables[0].Rows.Count);
        }

        [Test]
        public void vatClassesByRateAndVoucherType()
        {
            VatItClass vatItClass = new VatItClass();
            // A rate with no class for the voucher type yields "" rather than null.
            Assert.AreEqual(new[] { "IVC5", "IVP5", "" }, new[] { vatItClass.getVatItClassId(5, "#3"), vatItClass.getVatItClassId(5, "#2"), vatItClass.getVatItClassId(4, "#3") });
            // An unknown class ID gives a rate of 0.
            Assert.AreEqual(new[] { 12.5d, 0d }, new[] { vatItClass.getTaxRateByID("IVC12"), vatItClass.getTaxRateByID("IVNONE") });
            DataTable sales = vatItClass.getVatClassListByVatType("#3").Tables[0];
            // Only the two #3 classes come back, each with its parent's name as HeadName.
            Assert.AreEqual(new object[] { 2, "IV VAT" }, new[] { sales.Rows.Count, sales.Rows[0]["HeadName"] });
        }
    }
}
