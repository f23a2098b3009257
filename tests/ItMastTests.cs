/*
 * Exercises the item master in four areas: writing an item through its DataSet, reading back
 * properties derived from its units, the checks that refuse blank or duplicate items, and prefix
 * search by code or name. It also covers tax and account lookups through the item's VAT group. The
 * one-time setup adds two units and the group IMG that newItem puts every item under. Items stay
 * in the shared database between tests, so each test uses its own IM-prefixed keys.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ItMastTests
    {
        private readonly ItMast itMast = new ItMast();

        [OneTimeSetUp]
        public void units()
        {
            TestSql.run("INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('IMU1', 'IM Piece', '#S1', NULL, 1),"
                + " ('IMU2', 'IM Box', '#C1', 'IMU1', 10); INSERT INTO Itmast (ItmastId, CitCode, ItName, Type) VALUES ('IMG', 'IMG', 'IM Group', 1)");
        }

        /// <summary>
        /// Fills the leading ItMast columns by position and passes the name twice. A blank name
        /// therefore blanks both name columns, as the blank-field test expects.
        /// </summary>
        internal static ItmastDS newItem(string id, string code, string name, string unitId)
        {
            ItmastDS ds = new ItmastDS();
            DataRow row = ds.Tables["ItMast"].Rows.Add(id, code, name, name, "IMG");
            row["UnitId"] = unitId;
            return ds;
        }

        [Test]
        public void insertUpdateCancelAndDeleteAnItem()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(itMast.insert(newItem("IM1", "IM-001", "IM Soap", "IMU2"), errorData));
            Common.Model.Item item = itMast.getItProperties("IM1");
            // The basic unit IMU1 and the 10 come from IMU2's ConvUnitId and ConvQty, not from the
            // item row. The 2 is the item type; the group was inserted with type 1.
            Assert.AreEqual(new object[] { "IM-001", "IMU2", "IMU1", 10m, 2 }, new object[] { item.citCode, item.unitId, item.basicUnitId, item.convQty, item.type });

            ItmastDS ds = new ItmastDS();
            itMast.fillByID(ds, "IM1");
            ds.Tables["ItMast"].Rows[0]["ItName"] = "IM Bath Soap";
            ds.Tables["ItMast"].Rows[0]["UnitId"] = "IMU1";
            // Switching to IMU1, whose ConvQty is 1, must bring the convQty read afterwards down
            // to 1.
            Assert.IsTrue(itMast.update(ds, errorData));
            Assert.AreEqual("IM Bath Soap", itMast.getItNameByItmastId("IM1"));
            Assert.AreEqual(1m, itMast.getItProperties("IM1").convQty);

            // Cancel keeps the row and marks R as 1; only delete removes it.
            Assert.IsTrue(itMast.cancel(ds, errorData));
            Assert.AreEqual(1, itMast.getByItMastID("IM1").Tables[0].Rows[0]["R"]);
            Assert.IsTrue(itMast.delete(ds, errorData));
            Assert.AreEqual(0, itMast.getByItMastID("IM1").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anItemMissingItsFieldsOrNamedOrCodedTwiceIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            ItmastDS ds = newItem("IM2", "", "", "IMU1");
            ds.Tables["ItMast"].Rows[0]["ItParentId"] = "";
            Assert.IsFalse(itMast.insert(ds, errorData));
            // A single insert reports every failed check, in this order, rather than stopping at
            // the first.
            Assert.AreEqual(new[] { "#CMITEMCITCODEBLANK", "#CMITEMNAMEBLANK", "#CMITPRINTNAMEBLANK", "#CMITEMGROUPCODEBLANK" }, new[] {
                errorData.Tables["Error"].Rows[0][0], errorData.Tables["Error"].Rows[1][0], errorData.Tables["Error"].Rows[2][0], errorData.Tables["Error"].Rows[3][0] });

            itMast.insert(newItem("IM3", "IM-003", "IM Oil", "IMU1"), new ErrorData());
            errorData = new ErrorData();
            // "im oil" clashes with the stored "IM Oil", so the name check ignores case.
            Assert.IsFalse(itMast.insert(newItem("IM4", "IM-004", "im oil", "IMU1"), errorData));
            Assert.AreEqual("An item of this name already exists", errorData.Tables["Error"].Rows[0]["Message"]);
            errorData = new ErrorData();
            // Reusing the ID IM3 is refused with its own code even though the code and name are
            // new.
            Assert.IsFalse(itMast.insert(newItem("IM3", "IM-005", "IM Ghee", "IMU1"), errorData));
            Assert.AreEqual("#CMITCODEDULPLICATE", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            // None of the refused items may have been written.
            Assert.AreEqual(0, itMast.getByCondi("ItmastId IN ('IM2', 'IM4') OR ItName = 'IM Ghee'").Tables[0].Rows.Count);
        }

        [Test]
        public void itemsAreFoundByTheStartOfTheirCodeOrName()
        {
            itMast.insert(newItem("IM5", "IMX-1", "IM Rice", "IMU1"), new ErrorData());
            itMast.insert(newItem("IM6", "_IMY", "IM Wheat", "IMU1"), new ErrorData());
            itMast.insert(newItem("IM7", "AIMY", "IM Barley", "IMU1"), new ErrorData());
            string column;
            // "imx" matches the start of CitCode "IMX-1" regardless of case, and the out parameter
            // reports which column matched.
            Assert.AreEqual("IM5", itMast.getListByCodeOrItName("imx", out column).Tables[0].Rows[0]["ItmastId"]);
            Assert.AreEqual("CitCode", column);
            Assert.AreEqual("IM5", itMast.getListByCodeOrItName("IM Ri", out column).Tables[0].Rows[0]["ItmastId"]);
            Assert.AreEqual("ItName", column);
            // "_IMY" must not also match "AIMY", so the underscore is taken literally and not as a
            // one-character wildcard.
            DataTable underscore = itMast.getListByCodeOrItName("_IMY", out column).Tables[0];
            Assert.AreEqual(new object[] { 1, "IM6" }, new[] { underscore.Rows.Count, underscore.Rows[0]["ItmastId"] });
            // Lower case and a trailing space still find IM Wheat.
            Assert.AreEqual("IM6", itMast.getIdItemNameByCodeORItname("im wheat ").Tables[0].Rows[0]["ItmastId"]);
            Assert.AreEqual("IM7", itMast.getItCodeByCitCode("AIMY"));
        }

        [Test]
        public void anItemTakesItsTaxRateAndAccountsFromItsVatGroup()
        {
            TestSql.run("INSERT INTO VatItClass (VatItClassId, Name, TaxRate) VALUES ('IMC', 'IM 5%', 5); INSERT INTO ItVatGrp (ItVatGrpId, Name, VatItClassId) VALUES ('IMV', 'IM VAT 5', 'IMC');"
                + " INSERT INTO TradeItConfig (TradeItConfigId, ItVatGrpId, VcTypeId, VcTypeSubId, AcmastId, AcHeadId, AcSubId) VALUES"
                + " ('IMT1', 'IMV', '#5', NULL, 'IMSALES', NULL, NULL), ('IMT2', 'IMV', '#5', 'IMSUB', 'IMSALES2', 'IMHEAD', 'IMSUBAC')");
            ItmastDS ds = newItem("IM8", "IM-008", "IM Sugar", "IMU1");
            ds.Tables["ItMast"].Rows[0]["ItVatGrpId"] = "IMV";
            itMast.insert(ds, new ErrorData());
            itMast.insert(newItem("IM9", "IM-009", "IM Salt", "IMU1"), new ErrorData());

            // IM8 takes 5 from class IMC through group IMV. IM9 has no group and gets 0.
            Assert.AreEqual(new[] { 5d, 0d }, new[] { itMast.getTaxRate("IM8"), itMast.getTaxRate("IM9") });
            Common.Model.BillItem account = itMast.getItemAcmastId("IM8", "#5", "IMSUB");
            // Sub type IMSUB matches IMT2 exactly. Any other sub type falls back to IMT1, whose
            // VcTypeSubId is NULL. An item without a group yields an empty acmastId rather than
            // null.
            Assert.AreEqual(new[] { "IMSALES2", "IMHEAD", "IMSUBAC" }, new[] { account.acmastId, account.acHeadId, account.acSubId });
            Assert.AreEqual("IMSALES", itMast.getItemAcmastId("IM8", "#5", "OTHER").acmastId);
            Assert.AreEqual(string.Empty, itMast.getItemAcmastId("IM9", "#5", "IMSUB").acmastId);
        }
    }
}
