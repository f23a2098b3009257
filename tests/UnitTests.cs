/*
 * Tests the Unit business rules against the database. A simple unit and a compound unit that
 * refers to it are inserted, read through the conversion and lookup queries, renamed and deleted.
 * Invalid or duplicate-named units are expected to be refused, with errors recorded in ErrorData
 * and nothing written.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class UnitTests
    {
        private readonly Unit unit = new Unit();

        /// <summary>
        /// Builds a one-row UnitDS in column order: id, name, type id, stock unit, conversion unit
        /// and conversion quantity.
        /// </summary>
        internal static UnitDS newUnit(string id, string name, string typeId, string stockUnitId, string convUnitId, object convQty)
        {
            UnitDS ds = new UnitDS();
            ds.Tables["Unit"].Rows.Add(id, name, typeId, stockUnitId, convUnitId, convQty);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteUnits()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(unit.insert(newUnit("UN1", "Piece", "#S1", null, null, 5), errorData));
            Assert.IsTrue(unit.insert(newUnit("UN2", "Dozen", "#C1", "UN2", "UN1", 12), errorData));
            // UN1 was given 5 yet is expected to read back 1, and an unknown id also gives 1; only
            // the compound UN2 returns its stored 12.
            Assert.AreEqual(new[] { 1m, 12m, 1m }, new[] { unit.getConvQtyByUnitId("UN1"), unit.getConvQtyByUnitId("UN2"), unit.getConvQtyByUnitId("UNNONE") });
            Assert.AreEqual("Dozen", unit.getCompUnitListbySimpID("UN1").Tables[0].Select("UnitId = 'UN2'")[0]["UnitName"]);

            UnitDS ds = new UnitDS();
            unit.fillByID(ds, "UN2");
            ds.Tables["Unit"].Rows[0]["UnitName"] = "Dozens";
            ds.Tables["Unit"].Rows[0]["ConvQty"] = 24;
            Assert.IsTrue(unit.update(ds, errorData));
            // The lookup by name is expected to ignore case, finding Dozens from dozens.
            Assert.AreEqual(new object[] { "UN2", 24m }, new object[] { unit.getByName("dozens"), unit.getConvQtyByUnitId("UN2") });

            Assert.IsTrue(unit.delete(ds, errorData));
            Assert.AreEqual(0, unit.getListByUnitId("UN2").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aCompoundUnitWithBlanksOrANameTakenIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // An empty first unit, a zero quantity and an empty conversion unit on a compound type
            // are each expected to add one error, in the order asserted.
            Assert.IsFalse(unit.insert(newUnit("UN3", "Box", "#C1", "", "", 0), errorData));
            Assert.AreEqual(new[] { "#CMUNITFIRSTUNITBALNK", "#CMCONVQTYBLANK", "#CMUNITCONVRTYPEBLANK" }, new[] {
                errorData.Tables["Error"].Rows[0][0], errorData.Tables["Error"].Rows[1][0], errorData.Tables["Error"].Rows[2][0] });

            unit.insert(newUnit("UN4", "Bag", "#S1", null, null, 1), new ErrorData());
            errorData = new ErrorData();
            // BAG differs from the saved Bag only in case, so the name check is expected to ignore
            // case.
            Assert.IsFalse(unit.insert(newUnit("UN5", "BAG", "#S1", null, null, 1), errorData));
            Assert.AreEqual("A unit of this name already exists", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual(0, unit.getUnitListByCondi("Unit.UnitId IN ('UN3', 'UN5')").Tables[0].Rows.Count);
        }
    }
}
