/*
 * Checks the stock quantities and valuations computed from bills and goods movements. A one-time
 * setup seeds items, bills, bill details, movement records, a price list and stock transaction
 * amounts, all with ST ids, and every test reads that same data through one Stock instance.
 * Accounted figures follow the bill details, and physical figures follow the movement records.
 * Each expected value can be traced back to the seeded rows.
 */
using System.Data;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class StockTests
    {
        private readonly Stock stock = new Stock();

        /// <summary>
        /// Rice (STI1) bought 10 at 5 and 2 at 6, sold 4 at STLOC, 5 more at STLOC2, 100 on a cancelled bill; Dal (STI2) bought 5 at 3.
        /// Goods moved: the 10 and the 4 billed, 3 more in not billed yet.
        /// </summary>
        [OneTimeSetUp]
        public void billsAndGoods()
        {
            // STB4 has R set to 1 and is left out of the figures below. STB5 is at STLOC2 and
            // counts under #ALL. BillAdd rows exist for STB1 to STB3, and movement STR3 has no
            // bill.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, LocId, IsLoc) VALUES ('STLOC', 'ST Location', 'STLOC', 1);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, PurchRate, PriceListId) VALUES ('STI1', 'STI1', 'ST Rice', 4, '#IPR'), ('STI2', 'STI2', 'ST Dal', 9, '#LPC');"
                + " INSERT INTO Billmast (BillmastId, Dt, TNo, LocId, SecId, R) VALUES ('STB1', '2024-04-10', 1, 'STLOC', 'STSEC', 0), ('STB2', '2024-05-05', 2, 'STLOC', 'STSEC', 0),"
                + " ('STB3', '2024-06-01', 3, 'STLOC', 'STSEC', 0), ('STB4', '2024-06-02', 4, 'STLOC', 'STSEC', 1), ('STB5', '2024-04-11', 5, 'STLOC2', 'STSEC', 0);"
                + " INSERT INTO BillAdd (BillmastId) VALUES ('STB1'), ('STB2'), ('STB3');"
                + " INSERT INTO BillDet (BillDetId, BillMastId, ItmastId, PurchQty, SalesQty, Rate, Amount) VALUES ('STD1', 'STB1', 'STI1', 10, 0, 5, 50),"
                + " ('STD2', 'STB1', 'STI2', 5, 0, 3, 15), ('STD3', 'STB2', 'STI1', 0, 4, 8, 32), ('STD4', 'STB3', 'STI1', 2, 0, 6, 12),"
                + " ('STD5', 'STB4', 'STI1', 100, 0, 1, 100), ('STD6', 'STB5', 'STI1', 5, 0, 5, 25);"
                + " INSERT INTO ItRefMast (ItRefMastId, TrackNo, TNo, LocId, ItRefBaseId, BillMastId) VALUES ('STR1', 'T1', 1, 'STLOC', 'STR1', 'STB1'),"
                + " ('STR2', 'T2', 2, 'STLOC', 'STR1', 'STB2'), ('STR3', 'T3', 3, 'STLOC', 'STR3', NULL);"
                + " INSERT INTO ItRefDet (ItRefDetId, ItRefMastId, ItmastId, Dt, LocId, PurchQty, SalesQty) VALUES ('STRD1', 'STR1', 'STI1', '2024-04-10', 'STLOC', 10, 0),"
                + " ('STRD2', 'STR2', 'STI1', '2024-05-05', 'STLOC', 0, 4), ('STRD3', 'STR3', 'STI1', '2024-05-20', 'STLOC', 3, 0);"
                + " INSERT INTO RateMast (RateMastId, PriceListId, Dt) VALUES ('STP1', 'STPL', '2024-04-01'); INSERT INTO RateDet (RateDetId, RateMastId, ItmastId, Rate) VALUES ('STPD1', 'STP1', 'STI1', 7);"
                + " INSERT INTO StockTrDet (StockTrDetId, Dt, AcmastId, LocId, Amount) VALUES ('STM1', '2024-06-30', 'STSTOCK', 'STLOC', 900),"
                + " ('STM2', '2024-05-31', 'STSTOCK2', 'STLOC3', 100), ('STM3', '2024-06-15', 'STSTOCK3', 'STLOC3', 20)");
        }

        private static object balance(DataSet ds)
        {
            // Single-item queries return their balance in BalQty of the first row.
            return ds.Tables[0].Rows[0]["BalQty"];
        }

        [Test]
        public void accountedPhysicalUnrealisedAndCurrentStock()
        {
            // At STLOC the balance is 10 − 4 + 2 = 8, with the cancelled 100 excluded. #ALL adds
            // the 5 at STLOC2 for 13. Opening stock on 2024-06-01 leaves out that day's purchase
            // of 2, giving 6.
            Assert.AreEqual(new object[] { 8m, 13m, 6m }, new[] { balance(stock.getAccountingStock("STI1", "STLOC", "2024-06-30")),
                balance(stock.getAccountingStock("STI1", "#ALL", "2024-06-30")), balance(stock.getAccountingOpStock("STI1", "STLOC", "2024-06-01")) });
            // Physical stock counts the movements: 10 − 4 + 3 = 9. The unbilled movement gives 3.
            // Current stock is 11, which is the 8 accounted plus those 3.
            Assert.AreEqual(new object[] { 9m, 3m, 11m }, new[] { balance(stock.getPhyisicalStock("STI1", "STLOC", "2024-06-30")),
                balance(stock.getUnRealisedStock("STI1", "STLOC")), balance(stock.getCurrentStock("STI1", "STLOC", "2024-06-30")) });
        }

        [Test]
        public void closingStockIsValuedByTheMethodChosen()
        {
            // The condition text is spliced into the query as written and refers to the BillSum
            // alias.
            const string condition = "1=1 AND BillSum.LocId ='STLOC'";
            // With #LPC, 8 Rice at the last purchase rate of 6 plus 5 Dal at 3 gives 63. Opening
            // stock on 2024-05-31 is 6 Rice at 5 plus 5 Dal at 3, which is 45. STPL gives 8 Rice
            // at 7 = 56, since Dal has no rate there. #ML sums the location's stock transaction
            // amounts: 900 at STLOC and 100 + 20 at STLOC3.
            Assert.AreEqual(new[] { 63m, 45m, 56m, 900m, 120m }, new[] { stock.getTotAcClStock(condition, "2024-06-30", "#LPC"),
                stock.getTotAcOpStock(condition, "2024-05-31", ""), stock.getTotAcClStock(condition, "2024-06-30", "STPL"),
                stock.getTotAcClStock(condition, "2024-06-30", "#ML"), stock.getTotAcClStock("1=1 AND BillSum.LocId ='STLOC3'", "2024-06-30", "#ML") });

            // Rows are sorted by item name, so Dal comes first. Dal's master method #LPC gives 3,
            // Rice's #IPR gives the master purchase rate of 4, and Rice's balance over all
            // locations is 13.
            DataTable byItem = stock.GetAccountedQtyLocWiseWithMasterCostMethod("BillSum.ItmastId LIKE 'ST%'", "ItMast.ItName", "ItMast.ItName", "ItMast.Itname", "2024-06-30", "#ALL", "#ALL").Tables[0];
            Assert.AreEqual(new object[] { "STI2", 3m, "STI1", 4m, 13m }, new[] { byItem.Rows[0]["ItmastId"], byItem.Rows[0]["Rate"],
                byItem.Rows[1]["ItmastId"], byItem.Rows[1]["Rate"], byItem.Rows[1]["BalQty"] });
        }

        [Test]
        public void monthWiseStockOfTheYear()
        {
            // One row per month from April to June: 10 in during April, 4 out during May, and 2 in
            // during June, with the cancelled bill not counted.
            DataTable months = stock.getMonthwiseAcStock("STI1", "STLOC", "2024-06-30", "2024-04-01").Tables[0];
            Assert.AreEqual(new object[] { 3, 10m, 4m, 2m }, new[] { months.Rows.Count, months.Rows[0]["INQTY"], months.Rows[1]["OUTQTY"], months.Rows[2]["INQTY"] });
            // Counting movements up to 2024-05-31, April shows 10 in, and May shows the 3 unbilled
            // in and the 4 out.
            months = stock.getMonthwiseRefStock("STI1", "STLOC", "2024-05-31", "2024-04-01").Tables[0];
            Assert.AreEqual(new object[] { 10m, 3m, 4m }, new[] { months.Rows[0]["INQTY"], months.Rows[1]["INQTY"], months.Rows[1]["OUTQTY"] });
        }

        [Test]
        public void stockLedgersOpenWithTheBalanceBeforeThePeriod()
        {
            // The period starts on 2024-05-01, so April's 10 becomes the opening quantity on the
            // first row, which also holds the 4 sold on 5 May. The second row is the 2 bought in
            // June.
            DataTable ledger = stock.getAcStockLedger("ItAll.ItName", "ItAll.ItmastId = 'STI1'", "Billmast.LocId = 'STLOC'", "1=1", "", "", "ItAll.ItName",
                "STLOC", "2024-05-01", "2024-06-30", "2024-04-01").Tables[0];
            Assert.AreEqual(new object[] { 2, 10m, 4m, 2m }, new[] { ledger.Rows.Count, ledger.Rows[0]["OpQty"], ledger.Rows[0]["SalesQty"], ledger.Rows[1]["PurchQty"] });
            ledger = stock.getRefStockLedger("ItAll.ItName", "ItAll.ItmastId = 'STI1'", "ItRefMast.LocId = 'STLOC'", "1=1", "", "", "OpStock.ItName",
                "STLOC", "2024-05-01", "2024-06-30", "2024-04-01").Tables[0];
            // The movement ledger opens the same way, with 10 and the 4 out. Its second row is the
            // unbilled movement T3.
            Assert.AreEqual(new object[] { 2, 10m, 4m, "T3" }, new[] { ledger.Rows.Count, ledger.Rows[0]["OpQty"], ledger.Rows[0]["SalesQty"], ledger.Rows[1]["TrackNo"] });
        }
    }
}
