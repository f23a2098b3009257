/*
 * Checks stock figures for one item against bills, goods notes, job work and track references
 * seeded once for the fixture, and checks saving stock value transactions. Account stock follows
 * BillDet. Physical, job, rack and reference stock follow ItRefDet, whose ItRefBaseId groups each
 * movement with the reference it settles. Most tests only read the seeded rows. The exceptions are
 * the batch test, which deletes the unused batch, and the stock transaction tests, which write and
 * remove their own rows.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ItemStockTests
    {
        /// <summary>
        /// Rice (ISI1) at ISL: billed in 10 (free stock, rack ISK1, reference ISG1 of party ISP), billed out 4 against it,
        /// billed in 5 with no goods moved, 3 in on GRN ISG3 of party ISQ not billed yet; sent 6 to job worker ISP, 2 back.
        /// Batches B-1 (used) and B-2 (not). Oil (ISI2) is a consumable.
        /// </summary>
        [OneTimeSetUp]
        public void stockMoved()
        {
            // The LocSec year runs from 2024-04-01 to 2025-03-31, and ISPS is a sub account under
            // ISP. Allmast IS3 supplies the voucher name "IS Sales" used in the in and out report.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, LocId, IsLoc, YearStartDt, YearEndDt) VALUES ('ISL', 'IS Loc', 'ISL', 1, '2024-04-01', '2025-03-31');"
                + " INSERT INTO Allmast (AllMastId, Name, EntityId, Pfix) VALUES ('IS3', 'IS Sales', '#VOUCHERBILLTYPE', 'SI');"
                + " INSERT INTO Acmast (AcmastId, Account, Type, AcParentId, Name) VALUES ('ISP', 'IS Party', 2, NULL, NULL), ('ISPS', 'IS Sub', 3, 'ISP', 'IS Worker'),"
                + " ('ISQ', 'IS Party2', 2, NULL, NULL), ('ISSTK', 'IS Stock', 2, NULL, NULL);"
                + " INSERT INTO Rack (RackId, Name) VALUES ('ISK1', 'IS Rack');"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, IsBatch, IsCons) VALUES ('ISI1', 'ISC1', 'IS Rice', 1, 0), ('ISI2', 'ISC2', 'IS Oil', 0, 1);"
                + " INSERT INTO ItSub (ItSubId, ItmastId, BatchNo) VALUES ('ISS1', 'ISI1', 'B-1'), ('ISS2', 'ISI1', 'B-2');"
                + " INSERT INTO Billmast (BillmastId, Dt, TNo, LocId, SecId) VALUES ('ISB1', '2024-04-10', 1, 'ISL', 'ISL'), ('ISB2', '2024-05-05', 2, 'ISL', 'ISL'),"
                + " ('ISB3', '2024-06-10', 3, 'ISL', 'ISL');"
                + " INSERT INTO BillDet (BillDetId, BillMastId, ItmastId, VcTypeId, PurchQty, SalesQty, Amount, StockBookId) VALUES"
                + " ('ISD1', 'ISB1', 'ISI1', 'IS4', 10, 0, 50, '#FREE'), ('ISD2', 'ISB2', 'ISI1', 'IS3', 0, 4, 40, NULL), ('ISD3', 'ISB3', 'ISI1', 'IS3', 5, 0, 25, NULL);"
                + " INSERT INTO ItRefMast (ItRefMastId, TrackNo, TNo, Dt, VcTypeId, LocId, AcmastId, AcSubId, ItRefBaseId, GoodsMastId, BillMastId, StockBookId) VALUES"
                + " ('ISR1', 'ISG1', 1, '2024-04-10', '#11', 'ISL', 'ISP', 'ISPS', 'ISR1', 'ISGM1', 'ISB1', '#FREE'), ('ISR2', 'ISS2', 2, '2024-05-05', '#3', 'ISL', 'ISP', NULL, 'ISR1', NULL, 'ISB2', NULL),"
                + " ('ISR3', 'ISG3', 3, '2024-05-20', '#11', 'ISL', 'ISQ', NULL, 'ISR3', 'ISGM3', NULL, NULL), ('ISR4', 'ISJ4', 4, '2024-05-01', '#J1', 'ISL', 'ISP', 'ISPS', 'ISR4', NULL, NULL, NULL),"
                + " ('ISR5', 'ISJ5', 5, '2024-06-01', '#J2', 'ISL', 'ISP', 'ISPS', 'ISR4', NULL, NULL, NULL);"
                + " INSERT INTO ItRefDet (ItRefDetId, ItRefMastId, ItmastId, ItSubId, Dt, VcTypeId, LocId, SecId, RackId, AcSubId, WorkId, PurchQty, SalesQty, Qty) VALUES"
                + " ('ISRD1', 'ISR1', 'ISI1', 'ISS1', '2024-04-10', 'IS4', 'ISL', 'ISL', 'ISK1', NULL, '#T', 10, 0, 10), ('ISRD2', 'ISR2', 'ISI1', NULL, '2024-05-05', 'IS3', 'ISL', 'ISL', 'ISK1', NULL, '#T', 0, 4, 4),"
                + " ('ISRD3', 'ISR3', 'ISI1', NULL, '2024-05-20', '#11', 'ISL', 'ISL', 'ISK1', NULL, '#T', 3, 0, 3), ('ISRD4', 'ISR4', 'ISI1', NULL, '2024-05-01', 'IS3', 'ISL', 'ISL', NULL, 'ISPS', '#J', 6, 0, 6),"
                + " ('ISRD5', 'ISR5', 'ISI1', NULL, '2024-06-01', 'IS3', 'ISL', 'ISL', NULL, 'ISPS', '#J', 0, 2, 2);"
                + " INSERT INTO Goodsmast (GoodsmastId, Dt, BillNo, T) VALUES ('ISGM1', '2024-04-10', 'ISG1', 0), ('ISGM3', '2024-05-20', 'ISG3', 1)");
        }

        [Test]
        public void stockOfAnItemByLocationBookAndBatch()
        {
            ITStock itStock = new ITStock();
            // Account closing on 06-30 is 10 in, 4 out and 5 in, giving 11. Opening on 05-05
            // excludes that day's sale, giving 10. Closing on 05-31 is 10 - 4 = 6, and the #FREE
            // book holds only ISD1's 10. Physical closing is 9, which is 10 - 4 + 3 without the
            // job lines' 6 and 2. Reference ISR1 holds 10 less the 4 settled against it, so 6.
            // ISR3 was never billed, so its account stock is 0.
            Assert.AreEqual(new[] { 11m, 10m, 6m, 10m, 9m, 6m, 0m, 14m }, new[] { itStock.getCLItAcStock("ISI1", "2024-06-30", "ISL"),
                itStock.getOPItAcStock("ISI1", "2024-05-05", "ISL"), itStock.getCLItAcStock("ISI1", "2024-05-31", "ISL", "#ALL"),
                itStock.getCLItAcStock("ISI1", "2024-06-30", "ISL", null, null, "#FREE"), itStock.getCLItPhStock("ISI1", "2024-06-30", "ISL", null),
                itStock.getCLItPhStockWithBatch("ISI1", "2024-06-30", "ISL", null, "ISK1", null, "ISR1"),
                itStock.getCLItAcStockWithBatch("ISI1", "2024-06-30", "ISL", null, null, null, "ISR3"), itStock.getCurrentItStock("ISI1", "ISL") });
            // Reference ISR3 alone holds the GRN's 3. Opening on 06-10 is 9, before ISD3's 5 is
            // counted.
            Assert.AreEqual(new[] { 3m, 9m }, new[] { itStock.getCurrentItStock("ISI1", "ISL", null, null, "ISR3"),
                itStock.getOpItStock("ISI1", "2024-06-10", "ISL", "ISL", null, null, null) });
            DataRow byLocation = itStock.getCurrentItStockLocWise("ISI1").Tables[0].Rows[0];
            // The location-wise list gives one ISL row carrying the current 14.
            Assert.AreEqual(new object[] { "ISL", 14m }, new[] { byLocation["LocId"], byLocation["BalQty"] });
        }

        /// <summary>
        /// Builds a transaction at ISL with one line of 500 to ISSTK, with optional head and sub,
        /// and a second line holding only its IDs.
        /// </summary>
        private static StockTrDS stockValue(string id, string dt, string acHeadId, string acSubId)
        {
            StockTrDS ds = new StockTrDS();
            ds.Tables["StockTrMast"].Rows.Add(id, dt, "ISL", "ISL");
            ds.Tables["StockTrDet"].Rows.Add(id + "1", id, null, "ISSTK", acHeadId, acSubId, null, null, 500);
            ds.Tables["StockTrDet"].Rows.Add(id + "2", id);
            return ds;
        }

        [Test]
        public void stockTransactionsAreValidatedSavedAndDeleted()
        {
            StockTr stockTr = new StockTr();
            ErrorData errorData = new ErrorData();
            StockTrDS ds = stockValue("ISTR1", "2024-06-30", null, null);
            Assert.IsTrue(stockTr.insert(ds, errorData, "M1"));
            // Insert stamps M1 as MId, copies the date and location onto the line and stores 500
            // as Dr with code #ML. Only one line is saved, so the empty second line is dropped.
            Assert.AreEqual("M1 2024-06-30 ISL 500.00 #ML 1", TestSql.run("SELECT StockTrMast.MId || ' ' || StockTrDet.Dt || ' ' || StockTrDet.LocId || ' ' || Dr"
                + " || ' ' || StkValCode || ' ' || (SELECT COUNT(*) FROM StockTrDet WHERE StockTrMastId = 'ISTR1') FROM StockTrMast JOIN StockTrDet USING (StockTrMastId) WHERE StockTrMastId = 'ISTR1'"));
            ds = new StockTrDS();
            stockTr.fillByID(ds, "ISTR1");
            ds.Tables["StockTrDet"].Rows[0]["Amount"] = 700;
            // After update, Dr follows the changed Amount; the line keeps its ID, the transaction
            // ID plus "1".
            Assert.IsTrue(stockTr.update(ds, errorData, "M2"));
            Assert.AreEqual(700m, TestSql.run("SELECT Dr FROM StockTrDet WHERE StockTrDetId = 'ISTR11'"));
            Assert.IsTrue(stockTr.delete(ds, errorData));
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM StockTrDet WHERE StockTrMastId = 'ISTR1'"));

            // Setting a lock date makes the next two inserts fail. The finally block clears it
            // again so no later test is blocked by this shared setting.
            Settings.companyInfo.addLockDt = "2024-06-30";
            try
            {
                // 2023-06-30 is also before the year's start of 2024-04-01.
                Assert.IsFalse(stockTr.insert(stockValue("ISTR2", "2023-06-30", "ISP", null), errorData, "M1"));
                // ISPS is a sub account of ISP, not ISQ; the message checked below names it.
                Assert.IsFalse(stockTr.insert(stockValue("ISTR3", "2024-07-01", "ISQ", "ISPS"), errorData, "M1"));
            }
            finally
            {
                Settings.companyInfo.addLockDt = null;
            }
            // The two refusals write four errors into one ErrorData, with column 0 holding the
            // code and column 1 the message. Neither transaction is stored.
            Assert.AreEqual(new object[] { "#CMVCH6", "#CMVCHDTFINDPERIOD", "IS Sub Not beloings proper account head", 0L }, new[] { errorData.Tables[0].Rows[0][0],
                errorData.Tables[0].Rows[2][0], errorData.Tables[0].Rows[3][1], TestSql.run("SELECT COUNT(*) FROM StockTrMast WHERE StockTrMastId IN ('ISTR2', 'ISTR3')") });
            Assert.AreEqual(4, errorData.Tables[0].Rows.Count);
        }

        [Test]
        public void aStockTransactionWithoutItsDateIsRefusedWithItsError()
        {
            ErrorData errorData = new ErrorData();
            // Without a date the insert is refused with its own message and nothing is written.
            Assert.IsFalse(new StockTr().insert(stockValue("H2TR1", null, null, null), errorData, "M1"));
            Assert.AreEqual(new object[] { "Select the Date.", 0L }, new[] { errorData.Tables[0].Rows[0][1],
                TestSql.run("SELECT COUNT(*) FROM StockTrMast WHERE StockTrMastId = 'H2TR1'") });
        }

        [Test]
        public void jobWorkStockAndStockBooks()
        {
            StockJob stockJob = new StockJob();
            // ISJ4 sent 6, and ISJ5 brought 2 back against it through base ISR4, leaving 4. The
            // opening on 06-01 is still 6 because the return is dated that day. The ledger holds
            // the two job lines.
            DataRow pending = stockJob.getPhysicalStockJob("ISP", "ISPS", "ISI1", "ISL", "2024-06-30", "").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "ISJ4", 4m, 6m, 2 }, new[] { pending["TrackNo"], pending["BalQty"],
                stockJob.getPhysicalOpStockJob("ISP", "", "ISI1", "ISL", "2024-06-01", "").Tables[0].Rows[0]["BalQty"],
                stockJob.getItRefJobLedger("ISP", "", "ISI1", "ISL", "2024-04-01", "2024-06-30", "").Tables[0].Rows.Count });

            StockBook stockBook = new StockBook();
            // The stock book lookups map #FREE to its name and its account type, and back.
            Assert.AreEqual(new object[] { "#FREE", "Free", "#ALLACFREESTOCK" }, new[] { stockBook.getByActId("#ALLACFREESTOCK").Tables[0].Rows[0]["StockBookId"],
                stockBook.getName("#FREE"), stockBook.getStockBookActId("#FREE") });
        }

        [Test]
        public void batchesTrackNumbersAndClearingUnusedBatches()
        {
            ItBatch itBatch = new ItBatch();
            // This count holds only before clearUnUsedBatch runs. That call deletes B-2, which no
            // ItRefDet line uses, and keeps B-1, which ISRD1 uses.
            Assert.AreEqual(2, itBatch.getBatchListByItMastId("ISI1").Tables[0].Rows.Count);
            new Maintenance().clearUnUsedBatch();
            Assert.AreEqual(new object[] { 1, "ISS1" }, new object[] { itBatch.getBatchListByItMastId("ISI1").Tables[0].Rows.Count, itBatch.getByBatchNo("B-1") });

            // "ISG" matches the start of track numbers: ISG1 with 10 - 4 = 6, and ISG3 with 3.
            DataTable tracks = itBatch.getItTrackNoList("ISI1", "ISL", "ISG").Tables[0];
            Assert.AreEqual(new object[] { 2, "ISG1", 6m, 3m }, new[] { tracks.Rows.Count, tracks.Rows[0]["TrackNo"], tracks.Rows[0]["BalQty"],
                itBatch.getItTrackNoListByTrackNo("ISI1", "ISL", "ISG3").Tables[0].Rows[0]["BalQty"] });
        }

        [Test]
        public void consumableItemLookUps()
        {
            ConsItemBLHelper helper = new ConsItemBLHelper();
            string found;
            // "isc" starts both items' codes, but only the consumable ISI2 is returned. ISI1 is
            // not consumable, so its exact code finds nothing.
            Assert.AreEqual(new object[] { "ISI2", "CitCode", 0, 1 }, new object[] { helper.getCNListByCodeOrItName("isc", out found).Tables[0].Rows[0]["ItmastId"],
                found, helper.getCNIdItemNameByCodeORItname("ISC1").Tables[0].Rows.Count, helper.getByConsItemID("ISI2").Tables[0].Rows.Count });
        }

        [Test]
        public void pendingReferencesGoodsNotesAndTransfers()
        {
            ItRef itRef = new ItRef();
            // There are two pending references, ISR1 on rack ISK1 at 6 and one other. The #FREE
            // book narrows the list to one.
            DataTable pending = itRef.getPendingItRefList("ISI1", "ISL").Tables[0];
            Assert.AreEqual(new object[] { 2, "ISR1", "ISK1", 6m, 1 }, new object[] { pending.Rows.Count, pending.Rows[0]["ItRefBaseId"], pending.Rows[0]["RackId"],
                pending.Rows[0]["BalQty"], itRef.getPendingItRefList("ISI1", "#FREE", "ISL").Tables[0].Rows.Count });
            // ISQ's only reference is ISR3, and goods note ISGM3 maps to ISR3 with 3.
            Assert.AreEqual(new object[] { "ISR3", "ISR3", 3m, "ISR1" }, new[] { itRef.getListByPartyAndItem("ISQ", "", "ISI1", "ISL").Tables[0].Rows[0]["ItRefBaseId"],
                itRef.getByGoodsMastID("ISGM3").Tables[0].Rows[0]["ItRefBaseId"], itRef.getByGoodsMastID("ISGM3").Tables[0].Rows[0]["Qty"],
                itRef.getListByPartyAndTrack("ISP", "", "", "", "").Tables[0].Rows[0]["ItRefMastId"] });

            ItRefJob itRefJob = new ItRefJob();
            // ISJ4 is still open with 4. ISG3 from ISQ is the goods note with no bill linked.
            Assert.AreEqual(new object[] { "ISJ4", 4m, "ISG3" }, new[] { itRefJob.getAganistListByParty("ISP", "ISPS").Tables[0].Rows[0]["TrackNo"],
                itRefJob.getAganistListByParty("ISP", "ISPS").Tables[0].Rows[0]["BalQty"], itRefJob.getGrnDnNoPendingList("ISQ", "").Tables[0].Rows[0]["TrackNo"] });

            ItrackMast itrackMast = new ItrackMast();
            // ISI1 has one pending GRN. ISP's GRN ISG1 was billed on ISB1, so ISP has none. Only
            // one of ISGM1 and ISGM3 is listed as a transfer.
            Assert.AreEqual(new object[] { 1, 0, 1 }, new object[] { itrackMast.pendingGrnListbyItemid("ISI1").Tables[0].Rows.Count,
                itrackMast.pendingGrnListbyacmast("ISP").Tables[0].Rows.Count, new Gtransfer().getByCondi("Goodsmast.GoodsmastId LIKE 'ISGM%'").Tables[0].Rows.Count });
        }

        [Test]
        public void rackWiseJobWorkAndInAndOutLedgers()
        {
            Stock stock = new Stock();
            // Filters go in as SQL fragments, and "1=1" lets a clause filter nothing.
            DataTable ledger = stock.getRackWiseStockLedger("ItAll.ItName, ItAll.CitCode", "ItAll.ItmastId = 'ISI1'", "ItRefDet.LocId = 'ISL'", "1=1", "", "", "",
                "ISL", "2024-05-01", "2024-06-30").Tables[0];
            // The opening 10 on 05-01 is ISRD1, the 4 out is ISRD2, and the second row's 3 in is
            // ISRD3.
            Assert.AreEqual(new object[] { 2, "IS Rack", 10m, 4m, 3m }, new[] { ledger.Rows.Count, ledger.Rows[0]["RackName"], ledger.Rows[0]["OpQty"],
                ledger.Rows[0]["SalesQty"], ledger.Rows[1]["PurchQty"] });
            ledger = stock.getJowWorkStockLedger("ItAll.ItName, ItAll.CitCode", "ItAll.ItmastId = 'ISI1'", "ItRefDet.LocId = 'ISL'", "1=1", "", "", "",
                "ISL", "2024-05-15", "2024-06-30").Tables[0];
            // From 05-15, the job row opens with ISRD4's 6 and shows ISRD5's 2 out. Its name comes
            // from sub account ISPS.
            Assert.AreEqual(new object[] { 1, "IS Worker", 6m, 2m, "ISJ5" }, new[] { ledger.Rows.Count, ledger.Rows[0]["Name"], ledger.Rows[0]["OpQty"],
                ledger.Rows[0]["SalesQty"], ledger.Rows[0]["TrackNo"] });

            DataTable inOut = stock.getItInAndOutVcTypeWiseWithOpCl("ItAll.ItName", "ItAll.ItmastId = 'ISI1'", "billmast.LocId = 'ISL'", "1=1", "1=1", "ItAll.ItName",
                "ItAll.ItName", "2024-04-01", "2024-06-30", "").Tables["inout"];
            // Rows come per voucher type. IS3 takes its name from Allmast and shows ISD3's 5 in
            // and ISD2's 4 out.
            DataRow sales = inOut.Select("VcTypeId = 'IS3'")[0];
            Assert.AreEqual(new object[] { 2, "IS Sales", 5m, 4m }, new[] { inOut.Rows.Count, sales["Name"], sales["InQty"], sales["OutQty"] });
        }
    }
}
