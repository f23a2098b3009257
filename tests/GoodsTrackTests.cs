/*
 * Checks the pending, tracking and unrealised-stock reads of GoodsTrack, and the term lists of
 * delivery notes and bills, over rows inserted directly by SQL. The tracking rows put 10 in on
 * receipt GTG and 4 on delivery GTD, and bill GTB realises 6 of the receipt. The first test reads
 * the pending lists and adds a second bill for a moment; the second reads unrealised stock and the
 * terms. Both tests share the one-time rows, so each test undoes any change it makes.
 */
using System.Data;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// The goods notes' tracking and terms, over notes and bills put in place by SQL:
    /// a GRN GTG of 10 and a DN GTD of 4 from the party GTPARTY, a bill GTB that realised 6 of the GRN.
    /// </summary>
    [TestFixture]
    public class GoodsTrackTests
    {
        private readonly GoodsTrack goodsTrack = new GoodsTrack();

        [OneTimeSetUp]
        public void notes()
        {
            // GTVAT is the account the terms post to, and it is read back as the term name GT Vat.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('GTPARTY', 'GT Party', 2), ('GTVAT', 'GT Vat', 2);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('GTIT', 'GTIT', 'GT Item');"
                + " INSERT INTO Goodsmast (GoodsmastId, VcTypeId, Dt, BillNo, AcmastId, LocId, SecId) VALUES"
                + " ('GTG', '#11', '2024-05-01', 'GRN/1', 'GTPARTY', 'GTLOC', 'GTSEC'), ('GTD', '#12', '2024-05-02', 'DN/1', 'GTPARTY', 'GTLOC', 'GTSEC');"
                + " INSERT INTO ItRefMast (ItRefMastId, TrackNo, Dt, LocId, AcmastId, ItRefBaseId, GoodsMastId) VALUES"
                + " ('GTRG', 'T/G', '2024-05-01', 'GTLOC', 'GTPARTY', 'GTRG', 'GTG'), ('GTRD', 'T/D', '2024-05-02', 'GTLOC', 'GTPARTY', 'GTRD', 'GTD');"
                + " INSERT INTO ItRefDet (ItRefDetId, ItRefMastId, ItmastId, Dt, LocId, PurchQty, SalesQty) VALUES"
                + " ('GTRG1', 'GTRG', 'GTIT', '2024-05-01', 'GTLOC', 10, 0), ('GTRD1', 'GTRD', 'GTIT', '2024-05-02', 'GTLOC', 0, 4);"
                + " INSERT INTO GoodsTrack (GoodsTrackId, GoodsMastId, BillMastId, ItRefMastId, ItRefBaseId, ItMastId, GoodsQty, FulfillQty, PurchQty, SalesQty) VALUES"
                + " ('GTT1', 'GTG', NULL, 'GTRG', 'GTRG', 'GTIT', 10, 0, 10, 0), ('GTT2', 'GTD', NULL, 'GTRD', 'GTRD', 'GTIT', 4, 0, 0, 4),"
                + " ('GTT3', NULL, 'GTB', 'GTRG', 'GTRG', 'GTIT', 0, 6, 0, 6);"
                + " INSERT INTO GoodsTerm (GoodsTermId, GoodsMastId, TermTypeId, AcmastId, Percentage, Amount) VALUES ('GTDT', 'GTD', '#ALLMAONITEMVATRATE', 'GTVAT', 5, 2);"
                + " INSERT INTO BillTerm (BillTermId, BillMastId, TermTypeId, AcmastId, Percentage, Amount) VALUES ('GTBT', 'GTB', '#ALLMAONITEMVATRATE', 'GTVAT', 5, 3)");
        }

        [Test]
        public void pendingNotesTheirLinesAndTrackNumbers()
        {
            // The receipt's balance is 10-6 = 4; the delivery's stays at its full 4 because no
            // bill draws on it.
            DataRow grn = goodsTrack.getGRNNoPendingList("#11", "GTPARTY", "", "GTLOC", "").Tables[0].Rows[0];
            DataRow dn = goodsTrack.getDNNoPendingList("#12", "GTPARTY", "", "", "GTSEC").Tables[0].Rows[0];
            // The argument is a quoted id list: the line shows the 10 received and the 4 left.
            DataRow line = goodsTrack.getGRNPendingList("'GTG'").Tables[0].Rows[0];
            DataRow track = goodsTrack.getGRNTrackNo("#11", "GTPARTY", "", "GTIT", "GTLOC", "GTSEC", "").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "GRN/1", 4m, "DN/1", 4m, "GT Item", 10m, 4m, "T/G", 4m }, new[] { grn["BillNo"], grn["BalQty"], dn["BillNo"], dn["BalQty"],
                line["ItName"], line["GoodsQty"], line["BalQty"], track["TrackNo"], track["BalQty"] });
            // GTG is a receipt, so the delivery-line list finds nothing for it.
            Assert.AreEqual(0, goodsTrack.getDNPendingList("'GTG'").Tables[0].Rows.Count);

            // what a trade bill checks its references against, and the rows of a bill
            DataRow cur = goodsTrack.getByCondi("(goodsTrackCurSum.BalQty <> 0 or goodsTrackCurSum.BalMqty <> 0 or goodsTrackCurSum.BalTQty <> 0)"
                + " AND goodsTrackCurSum.AcmastId ='GTPARTY' AND goodsTrackCurSum.LocId ='GTLOC' AND goodsTrackCurSum.VcTypeId='#11'").Tables[0].Rows[0];
            // Through the goodsTrackCurSum view, the receipt reference keeps the same balance of 4
            // that the pending list shows.
            Assert.AreEqual(new object[] { "GTRG", 4m }, new[] { cur["ItRefBaseId"], cur["BalQty"] });
            // The bill's tracking row carries the reference's track number T/G; GTRG has the
            // receipt row and the bill row, and all three rows of GTIT are listed as pending.
            Assert.AreEqual(new object[] { "T/G", 2, 3 }, new object[] { goodsTrack.getByBillMastID("GTB").Tables[0].Rows[0]["TrackNo"],
                goodsTrack.getByItRefMastID("GTRG").Tables[0].Rows.Count, goodsTrack.getGoodsTrackPendingList("GoodsTrack.ItMastId = 'GTIT'").Tables[0].Rows.Count });

            // A second bill realising the remaining 4 brings the receipt's balance to 10-6-4 = 0.
            TestSql.run("INSERT INTO GoodsTrack (GoodsTrackId, BillMastId, ItRefMastId, ItRefBaseId, ItMastId, SalesQty) VALUES ('GTT4', 'GTB2', 'GTRG', 'GTRG', 'GTIT', 4)");
            // With a balance of zero, the receipt leaves the pending list even with no location
            // filter.
            Assert.AreEqual(0, goodsTrack.getGRNNoPendingList("#11", "GTPARTY", "", "", "").Tables[0].Rows.Count);
            // Once the receipt is settled, the delivery is the first pending note and its tracking
            // row is the first pending row.
            Assert.AreEqual(new object[] { "GTD", "GTT2" }, new[] { goodsTrack.getPendingList("goodsTrackCurSum.AcmastId = 'GTPARTY'").Tables[0].Rows[0]["GoodsmastId"],
                goodsTrack.getGoodsTrackPendingList("GoodsTrack.ItMastId = 'GTIT'").Tables[0].Rows[0]["GoodsTrackId"] });
            // Removes the extra bill so the other test sees the original balances.
            TestSql.run("DELETE FROM GoodsTrack WHERE GoodsTrackId = 'GTT4'");
        }

        [Test]
        public void unrealisedStockOfTheNotesAndTheirTerms()
        {
            DataTable party = goodsTrack.getPartyWiseUnRealisedStockList("GTIT", "GTLOC").Tables[0];
            // Unrealised stock is +10 on the receipt reference and -4 on the delivery, and the 6
            // realised by bill GTB is not taken off here.
            Assert.AreEqual(new object[] { 2, 10m, -4m }, new object[] { party.Rows.Count, party.Select("ItRefBaseId = 'GTRG'")[0]["BalQty"],
                party.Select("ItRefBaseId = 'GTRD'")[0]["BalQty"] });
            // The receipt is dated 2024-05-01, so nothing is unrealised as of 2024-04-30.
            Assert.AreEqual(0, goodsTrack.getUnRealisedStockListByRefMastID("GTIT", "GTRG", "GTLOC", "2024-04-30").Tables[0].Rows.Count);
            TestSql.run("UPDATE ItRefMast SET BillMastId = 'GTB' WHERE ItRefMastId = 'GTRG'");
            // Once its ItRefMast row carries a bill id, the reference is no longer listed, and the
            // next line clears the id again.
            Assert.AreEqual(0, goodsTrack.getUnRealisedStockListByRefMastID("GTIT", "GTRG", "GTLOC").Tables[0].Rows.Count);
            TestSql.run("UPDATE ItRefMast SET BillMastId = NULL WHERE ItRefMastId = 'GTRG'");

            DataRow dnTerm = new DOTerm().getSubNoValuelistByDNoteMastId("GTD").Tables[0].Rows[0];
            DataRow billTerm = new BillTerm().getSubNoValuelistByBillmastId("GTB").Tables[0].Rows[0];
            // The term name comes from the Acmast row of GTVAT; the amounts 2 and 3 and the rate
            // of 5 come from the term rows.
            Assert.AreEqual(new object[] { "GT Vat", 2m, 5m, "GT Vat", 3m }, new[] { dnTerm["AcName"], dnTerm["Amount"], dnTerm["Percentage"],
                billTerm["AcName"], billTerm["Amount"] });
        }
    }
}
