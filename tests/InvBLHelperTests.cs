/*
 * Checks three lookups of the inventory helper against rows each test inserts for itself. The
 * lookups are: which units an item can be entered in, which GST rate applies for a tax act, trade
 * type, date and state, and which track numbers still hold stock for a bar code at a location.
 * Keys carry an IB prefix, and each result is read from the first table of the returned DataSet.
 */
using System.Data;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class InvBLHelperTests
    {
        private readonly InvBLHelper helper = new InvBLHelper();

        [Test]
        public void anItemOfOneUnitOrOfManyListsItsUnits()
        {
            // All three units share the basic unit IBU1 through ConvUnitId. IBI1 has HasMultiUnit
            // 0 and IBI2 has 1, which is what separates the two cases below.
            TestSql.run("INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('IBU1', 'IB Can', '#S1', NULL, 1),"
                + " ('IBU2', 'IB Pack', '#C1', 'IBU1', 6), ('IBU3', 'IB Case', '#C1', 'IBU1', 24);"
                + " INSERT INTO Itmast (ItmastId, ItName, UnitId, BasicUnitId, HasMultiUnit) VALUES ('IBI1', 'IB Juice', 'IBU2', 'IBU1', 0), ('IBI2', 'IB Soda', 'IBU1', 'IBU1', 1)");
            DataTable one = helper.getUnits("IBI1").Tables[0];
            // A single-unit item lists only its own UnitId, IBU2, and not its basic unit.
            Assert.AreEqual(new object[] { 1, "IBU2" }, new[] { one.Rows.Count, one.Rows[0]["UnitId"] });
            DataTable many = helper.getUnits("IBI2").Tables[0];
            // The multi-unit item lists every unit of its family in UnitName order (Can, Case,
            // Pack), not in insertion order.
            Assert.AreEqual(new[] { "IB Can", "IB Case", "IB Pack" }, new[] { many.Rows[0]["UnitName"], many.Rows[1]["UnitName"], many.Rows[2]["UnitName"] });
        }

        [Test]
        public void theGstRateOfTheStateBeatsTheRateOfAllStates()
        {
            TestSql.run("INSERT INTO GSTData (GSTDataId, TaxActId, TradeType, StateCode, WefDt, TaxRate) VALUES ('IBG1', 'IBTAX', '#SALE', NULL, '2017-07-01', 18),"
                + " ('IBG2', 'IBTAX', '#SALE', '29', '2017-07-01', 12), ('IBG3', 'IBTAX', '#SALE', NULL, '2030-01-01', 28), ('IBG4', 'IBTAX', '#PURCH', '29', '2017-07-01', 5)");
            // State 29 gets its own 12% row IBG2 over the stateless IBG1. State 33 has no row, so
            // it falls back to IBG1. By 2030-02-01 the later WefDt of IBG3 wins. The #PURCH row
            // IBG4 is never picked for #SALE.
            Assert.AreEqual(new[] { "IBG2", "IBG1", "IBG3" }, new[] { helper.getGSTData("IBTAX", "#SALE", "2024-07-01", "29").Tables[0].Rows[0]["GSTDataId"],
                helper.getGSTData("IBTAX", "#SALE", "2024-07-01", "33").Tables[0].Rows[0]["GSTDataId"],
                helper.getGSTData("IBTAX", "#SALE", "2030-02-01", "33").Tables[0].Rows[0]["GSTDataId"] });
            // 2017-06-30 falls before every WefDt, so no rate is in force and no row comes back.
            Assert.AreEqual(0, helper.getGSTData("IBTAX", "#SALE", "2017-06-30", "29").Tables[0].Rows.Count);
        }

        [Test]
        public void aBarCodeListsTheTrackNumbersThatHoldStockAtTheLocation()
        {
            TestSql.run("INSERT INTO Itmast (ItmastId, ItName, BarCode) VALUES ('IBI3', 'IB Tea', 'IB-BAR');"
                + " INSERT INTO ItRefMast (ItRefMastId, TrackNo, ItRefBaseId) VALUES ('IBR1', 'IBT1', 'IBR1'), ('IBR2', 'IBT2', 'IBR1'), ('IBR3', 'IBT3', 'IBR3'), ('IBR4', 'IBT4', 'IBR4');"
                + " INSERT INTO ItRefDet (ItRefDetId, ItRefMastId, ItmastId, LocId, PurchQty, SalesQty, R) VALUES ('IBD1', 'IBR1', 'IBI3', 'IBLOC', 10, 0, 0),"
                + " ('IBD2', 'IBR2', 'IBI3', 'IBLOC', 0, 4, 0), ('IBD3', 'IBR3', 'IBI3', 'IBLOC', 5, 0, 1), ('IBD4', 'IBR4', 'IBI3', 'IBLOC2', 2, 0, 0)");
            DataTable tracks = helper.getItBarCodeTrackNoList("IB-BAR", "IBLOC").Tables[0];
            // IBT2's reference has base IBR1, so IBT1 shows 10 in less 4 out, which is 6. IBR3
            // carries R = 1 and is expected to be left out.
            Assert.AreEqual(new object[] { 1, "IBT1", 6m }, new[] { tracks.Rows.Count, tracks.Rows[0]["TrackNo"], tracks.Rows[0]["BalQty"] });
            // "#ALL" spans locations, so IBT4, held at IBLOC2, is added.
            Assert.AreEqual(2, helper.getItBarCodeTrackNoList("IB-BAR", "#ALL").Tables[0].Rows.Count);
        }
    }
}
