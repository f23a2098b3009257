/*
 * Checks the trade report queries of TradeRep on three bills posted once for the fixture: a
 * purchase, a sale, and a sale then cancelled, all of one item and one party. The masters come
 * from TradeTests.setUp, which a static flag keeps to once a run whichever fixture calls it first.
 * The expected figures show the cancelled sale is left out: sales read 4 at 8, that is 32, never
 * the 6 and 48 it would make with the cancelled 2 at 8.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class TradeRepTests
    {
        private readonly TradeRep tradeRep = new TradeRep();

        /// <summary>
        /// A bill of the trade tests' masters (TradeTests.newBill) for the party RPS1 and the item RPI1 of its own, its line at
        /// the location TRL as a front end fills it, posted through TradeWF.
        /// </summary>
        private static TradeDS post(string id, string vcType, string dt, decimal qty, decimal rate)
        {
            // The bill is moved to this fixture's party and item, which keeps these figures apart
            // from the trade tests' TRS1 and TRI1.
            TradeDS ds = TradeTests.newBill(id, vcType, dt, qty, rate);
            // The party goes on the bill and on voucher row 0, the party line newBill makes.
            ds.Billmast.Rows[0]["AcSubId"] = ds.Voucher.Rows[0]["AcSubId"] = "RPS1";
            ds.BillDet.Rows[0]["ItmastId"] = "RPI1";
            ds.BillDet.Rows[0]["LocId"] = "TRL";
            // The bill id is the failure message.
            Assert.IsTrue(new TradeWF().insert(ds, new ErrorData(), vcType), id);
            return ds;
        }

        /// <summary>
        /// The party RPS1 (Mala) and item RPI1 (RP Soap) at the trade tests' location TRL: a purchase of 10 at 5 (RPB1),
        /// a sale of 4 at 8 (RPB2) and a cancelled sale of 2 (RPB3), all in January 2025.
        /// </summary>
        [OneTimeSetUp]
        public void bills()
        {
            // Calls the trade tests' setup directly; its static flag makes the call do nothing if
            // that fixture ran first.
            new TradeTests().setUp();
            ItmastDS item = ItMastTests.newItem("RPI1", "RP-001", "RP Soap", "TRU");
            // The same stock count as the trade tests' item.
            item.Tables["ItMast"].Rows[0]["StockCount"] = "P";
            new ItMast().insert(item, new ErrorData());
            // The party is inserted by raw SQL under the debtors head TRH1.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, IsClosed, T, UcId)"
                + " VALUES ('RPS1', 'RP1', 'Mala', 3, 'TRH1', 'TRL', 'TRL', '2024-04-01', 0, 0, 'ADMIN')");
            // TRUSER may post back-dated bills through its UserConfig row; ADMIN is put back at
            // the end.
            Settings.userInfo.userId = "TRUSER";
            post("RPB1", "#4", "2025-01-10", 10, 5);
            post("RPB2", "#3", "2025-01-20", 4, 8);
            // Cancelled next, so the registers must leave its 2 at 8 out.
            post("RPB3", "#3", "2025-01-25", 2, 8);
            TradeDS cancelled = new TradeDS();
            new Trade("#3").fillByID(cancelled, "RPB3");
            Assert.IsTrue(new Trade("#3").cancel(cancelled, new ErrorData()));
            Settings.userInfo.userId = "ADMIN";
        }

        [Test]
        public void theSalesRegistersCountTheLiveBillsItemPartySectionAndBranchWise()
        {
            const string sales = "BillDet.VcTypeId = '#3' AND BillDet.ItmastId = 'RPI1'", fields = "BillDet.ItmastId, ItAll.ItName";
            // The register conditions are raw SQL on BillDet and the joined item names.
            DataRow item = tradeRep.getTradeItem("", sales, "1=1", "", "", "").Tables[0].Rows[0];
            DataRow party = tradeRep.getTradeItemPartyWise(fields, sales, fields, "", "ItAll.ItName").Tables[0].Rows[0];
            DataRow section = tradeRep.getTradeItemSecWise(fields, sales, fields, "", "ItAll.ItName").Tables[0].Rows[0];
            DataRow branch = tradeRep.getTradeItemBranchWise(fields, sales, fields, "", "ItAll.ItName").Tables[0].Rows[0];
            DataRow line = tradeRep.getTradeItemFullDet(fields, sales, fields, "", "ItAll.ItName").Tables[0].Rows[0];
            DataRow count = tradeRep.getBillDetItemCountByCondi("BillDet.ItmastId = 'RPI1'").Tables[0].Rows[0];
            // The live sale is 4 at 8, so quantities read 4 and amounts 32; location, section and
            // branch all read the location name Trade. The count has no bill-type filter and is
            // expected to be 1 item on 2 lines.
            Assert.AreEqual(new object[] { "RP Soap", 4m, 32m, "Trade", "Mala", 4m, "Trade", "Trade", 32m, "Mala", "RPB2", 1L, 2L }, new[] { item["ItName"],
                item["Qty"], item["Amount"], item["LocName"], party["Name"], party["qty"], section["SecName"], branch["LocName"], branch["Amount"],
                line["AcSubName"], tradeRep.getBillDetByCondi(sales).Tables[0].Rows[0]["BillMastId"], count["ItemCount"], count["LineCount"] });
        }

        [Test]
        public void theProfitIsTheSaleLessWhatTheGoodsCostAndThePartiesAreSummed()
        {
            // RPB2 sells 4 for 32, and the same 4 cost 4 × 5 = 20 at the purchase rate.
            DataRow bill = tradeRep.getStatementWithProfit("billmast.billno", "billmast.vctypeid = '#3' AND billmast.billmastid LIKE 'RPB%'", "billmast.billno", "", "", 1).Tables[0].Rows[0];
            DataRow section = tradeRep.getSalesSecWise("2025-01-01", "2025-01-31", "#3", 1, "billdet.itmastid = 'RPI1'").Tables[0].Rows[0];
            // Purchases of RPI1 by party, passing -1 where the sales call passes 1.
            DataSet parties = tradeRep.getPurchasePartyWise("2025-01-01", "2025-01-31", "#4", -1, "billdet.itmastid = 'RPI1'");
            // Adds EndQty and EndAmt as on 2025-01-31, expected as the 10 bought at 5, that is 50.
            DataRow party = tradeRep.fillDSAsonDtPartyWisePurchase(parties, "2025-01-31", "EndQty", "EndAmt").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { 32m, 20m, 32m, 4m, "Trade", "Mala", 50m, 10m, 50m }, new[] { bill["BILLDETAMT"], bill["Purchcost"], section["crdr"],
                section["qty"], section["transecname"], party["name"], party["crdr"], party["EndQty"], party["EndAmt"] });
        }

        [Test]
        public void theGoodsAndAccountingRegistersReadTheBillsNotesAndVoucherLines()
        {
            const string fields = "GoodsDet.ItmastId, ItAll.ItName";
            // Goods notes come from the GoodsMast rows that newBill adds to each bill; RPB1 gives
            // 10 and 50.
            DataRow note = tradeRep.getGrnTradeItemPartyWise(fields, "Goodsmast.VcTypeId = '#4' AND GoodsDet.ItmastId = 'RPI1'", fields, "", "ItAll.ItName").Tables[0].Rows[0];
            DataRow grn = tradeRep.getGrnPartyWise("2025-01-01", "2025-01-31", "#4", 1, "GoodsDet.ItmastId = 'RPI1'").Tables[0].Rows[0];
            // The register holds the three voucher lines of RPB2. The debtors line, a debit of 32
            // + 1.6 tax = 33.6, reads as -33.6.
            DataTable voucher = tradeRep.getAccountingRegister("", "billmast.billmastid = 'RPB2'", "", "", "", 1).Tables[0];
            Assert.AreEqual(new object[] { "Mala", 10m, 50m, 50m, 3, -33.6m }, new[] { note["Name"], note["qty"], note["Amount"], grn["crdr"], voucher.Rows.Count,
                voucher.Select("heads = 'Debtors TR'")[0]["drcr"] });
        }

        [Test]
        public void theGoodsDrillDownGroupsByTheFieldsAsked()
        {
            const string fields = "GoodsDet.ItmastId, ItAll.ItName";
            // Grouped by the item fields asked, so the one purchase gives one row.
            DataRow note = tradeRep.getGrnTradeItemDrillDown(fields, "Goodsmast.VcTypeId = '#4' AND GoodsDet.ItmastId = 'RPI1'", fields, "", "ItAll.ItName").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "RP Soap", 10m, 50m }, new[] { note["ItName"], note["qty"], note["Amount"] });
        }
    }
}
