/*
 * Posts goods receipts and delivery notes through Goods and checks the physical stock, the
 * numbering, the read-back and the rules that refuse a note. The one-time setup creates location
 * GD, series GDNO numbering with prefix GR, three note types (only GDVAT checks VAT), party
 * GDPARTY and four items. newNote builds a one-line note in which the line, its reference movement
 * and its tracking row share the note id plus a suffix. Tests check results through stock, which
 * reads physical stock at GD as of today, and through messages, which joins the error texts so
 * they can be compared exactly. Because every note is dated today, rows posted by one test stay in
 * place for the others.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// Goods notes posted through Goods: receipts (GDGRN of #11, numbered GR..., GDVAT checking VAT) and delivery notes
    /// (GDDN of #12) of the party GDPARTY at GD, dated the entry date (the notes may be neither back- nor future-dated).
    /// </summary>
    [TestFixture]
    public partial class GoodsTests
    {
        private readonly Goods goods = new Goods();
        /// <summary>
        /// Entry date as text, set once in the setup; every note, stock read and date-range call
        /// uses it.
        /// </summary>
        private static string today;

        [OneTimeSetUp]
        public void masters()
        {
            // Cleaning the date to text lets it go straight into DataRow fields and report date
            // arguments.
            today = Utility.CleanDate(BusinessHelper.getEntryDt().ToString());
            // NoConfig with #ALL location and section and prefix GR makes one running series; all
            // three note types draw from GDNO, so receipts and deliveries share it.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BookBeginDT, YearStartDt, YearEndDt, IsLoc, IsSec) VALUES ('GD', 'Goods', '2000-04-01', '2000-04-01', '2099-03-31', 1, 1);"
                + " INSERT INTO Nomast (NoMastId, Name, NoGenCode) VALUES ('GDNO', 'Goods notes', 'C');"
                + " INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, StartNo, NoLocId, NoSecId, Pfix) VALUES ('GDNC', 'GDNO', '2000-01-01', '#NR', 1, '#ALL', '#ALL', 'GR');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, NoId) VALUES ('GDGRN', 'GD Receipt', 2, '#11', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'GDNO'),"
                + " ('GDVAT', 'GD VAT Receipt', 2, '#11', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'GDNO'), ('GDDN', 'GD Delivery', 2, '#12', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'GDNO');"
                + " INSERT INTO BillTypeSet (AllMastId, ValidateVat) VALUES ('GDGRN', 0), ('GDVAT', 1), ('GDDN', 0);"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('GDPARTY', 'GD Party', 2);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('GDI1', 'GDI1', 'GD Rice'), ('GDI2', 'GDI2', 'GD Dal'), ('GDI3', 'GDI3', 'GD Oil'), ('GDI4', 'GDI4', 'GD Salt')");
        }

        /// <summary>
        /// A note of one line of the item as a front end fills it: a new stock reference (id + "R"), or the note's
        /// own reference moving against the reference given (RefType 2); the line's tracking row.
        /// </summary>
        private static GoodsDS newNote(string id, string subType, string item, decimal qty, string against)
        {
            GoodsDS ds = new GoodsDS();
            // Row order is id, voucher type, subtype and date; GDDN is the only subtype that
            // becomes a delivery note (#12), and any other becomes a receipt (#11).
            DataRow note = ds.Tables["GoodsMast"].Rows.Add(id, subType == "GDDN" ? "#12" : "#11", subType, today);
            note["Vcno"] = 0;
            note["AcmastId"] = "GDPARTY";
            note["LocId"] = note["SecId"] = "GD";
            // EDt is the time the note was entered; the locked case moves it back to before the
            // edit lock date.
            note["EDt"] = DateTime.Now;
            ds.Tables["GoodsAdd"].Rows.Add(id, "GD Party");
            // Unit GDU is placed on every line; the noUnit case clears it to trigger the
            // missing-unit error.
            DataRow line = ds.Tables["GoodsDet"].Rows.Add(id + "D", id, item, null, "GDU");
            line["Qty"] = qty;
            line["Rate"] = 2;
            // The reference id is always the note id plus R; for a receipt its base is itself, and
            // for a delivery it is the receipt reference being drawn from.
            DataRow reference = ds.Tables["ItRefMast"].Rows.Add(id + "R");
            reference["AcmastId"] = "GDPARTY";
            reference["ItRefBaseId"] = against ?? id + "R";
            reference["GoodsMastId"] = id;
            DataRow move = ds.Tables["ItRefDet"].Rows.Add(id + "M", id + "R", against ?? id + "R", null, id + "D", item);
            move["Qty"] = qty;
            // RefType 1 opens a new stock reference and RefType 2 moves against an existing one.
            move["RefType"] = against == null ? 1 : 2;
            // The tracking row points at the note's own reference twice, even when the line moves
            // against another one.
            DataRow track = ds.Tables["GoodsTrack"].Rows.Add(id + "T", id, id + "D", id + "R", id + "R", item);
            track["Qty"] = qty;
            return ds;
        }

        /// <summary>
        /// Closing physical stock of the item at GD on today's date, counting every note of the
        /// fixture posted so far.
        /// </summary>
        private static decimal stock(string item)
        {
            return new ITStock().getCLItPhStock(item, today, "GD", "GD");
        }

        /// <summary>
        /// Each error message is followed by a semicolon, including the last, so the exact string
        /// compared in the asserts ends with one.
        /// </summary>
        private static string messages(ErrorData errorData)
        {
            string texts = string.Empty;
            foreach (DataRow row in errorData.Tables["Error"].Rows)
            {
                // ErrorData is never cleared between calls, so one instance builds up the messages
                // of several refused calls in order.
                texts += row["Message"] + ";";
            }
            return texts;
        }

        [Test]
        public void receiptShowsInPhysicalStockAndReadsBack()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(newNote("GDG1", "GDGRN", "GDI1", 10, null), errorData), messages(errorData));
            // A receipt of 10 of an item that no other test touches gives a closing stock of 10.
            Assert.AreEqual(10m, stock("GDI1"));

            string billNo = TestSql.run("SELECT BillNo FROM Goodsmast WHERE GoodsmastId = 'GDG1'").ToString();
            // The bill number is the GR prefix followed by the running number from the GDNO
            // series.
            Assert.That(billNo, Does.Match("^GR[0-9]+$"));
            Assert.AreEqual("GDG1", goods.getByBillNo(billNo));
            GoodsDS ds = new GoodsDS();
            goods.fillByID(ds, "GDG1");
            // Quantity is read back as PurchQty and GoodsQty on a receipt, TotQty is a text
            // formatted to three decimals, the base reference is the note's own GDG1R, and the
            // reference's TrackNo is the bill number.
            Assert.AreEqual(new object[] { 10m, 10m, "10.000", "GDG1R", billNo, "GD Rice" }, new[] { ds.Tables["GoodsDet"].Rows[0]["PurchQty"],
                ds.Tables["GoodsTrack"].Rows[0]["GoodsQty"], ds.Tables["GoodsAdd"].Rows[0]["TotQty"], ds.Tables["ItRefDet"].Rows[0]["ItRefBaseId"],
                ds.Tables["ItRefMast"].Rows[0]["TrackNo"], goods.getGoodsDetailByID("GDG1").Tables[0].Rows[0]["ItName"] });
            string condition = "Goodsmast.GoodsmastId = 'GDG1'";
            Assert.AreEqual(new[] { 1, 1, 1, 1 }, new[] { goods.getGoodsListByCondi(condition).Tables[0].Rows.Count,
                goods.getVchWiseDailyTransaction(today, today, "GD", "", condition, "").Tables[0].Rows.Count,
                goods.getGoodsTranList(today, today, "GD", "GD", condition, "").Tables[0].Rows.Count, goods.getItemnNoValueListByGoodsMastId("GDG1").Tables[0].Rows.Count });
            // With no bill yet drawn against it, the whole 10 is still pending on the receipt.
            Assert.AreEqual(10m, new GoodsTrack().getGRNNoPendingList("#11", "GDPARTY", "", "GD", "").Tables[0].Select("GoodsmastId = 'GDG1'")[0]["BalQty"]);
        }

        /// <summary>
        /// Sets the quantity of the note's line, of its reference line and of its tracking row.
        /// </summary>
        private static void setQty(GoodsDS ds, decimal qty)
        {
            // The three rows have to be changed together; when the reference quantity differs from
            // the line, the insert is refused (see refOff).
            foreach (string table in new[] { "GoodsDet", "ItRefDet", "GoodsTrack" })
            {
                ds.Tables[table].Rows[0]["Qty"] = qty;
            }
        }

        private GoodsDS read(string id)
        {
            GoodsDS ds = new GoodsDS();
            goods.fillByID(ds, id);
            return ds;
        }

        [Test]
        public void deliveryIsEditedCancelledAndDeleted()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(newNote("GDG2", "GDGRN", "GDI2", 10, null), errorData), messages(errorData));
            Assert.IsTrue(goods.insert(newNote("GDD2", "GDDN", "GDI2", 4, "GDG2R"), errorData), messages(errorData));
            // A receipt of 10 less a delivery of 4 gives 6.
            Assert.AreEqual(6m, stock("GDI2"));

            // a receipt that a delivery moved against is not deleted
            Assert.IsFalse(goods.delete(read("GDG2"), errorData));
            // The refused delete leaves the receipt row in the table.
            Assert.AreEqual(1L, TestSql.run("SELECT COUNT(*) FROM Goodsmast WHERE GoodsmastId = 'GDG2'"));

            GoodsDS dn = read("GDD2");
            setQty(dn, 5);
            // Changing the delivery from 4 to 5 gives stock of 10-5 = 5.
            Assert.IsTrue(goods.update(dn, errorData), messages(errorData));
            Assert.AreEqual(5m, stock("GDI2"));

            // Cancelling the delivery restores the full 10 and sets R to 1 while the row stays in
            // the table.
            Assert.IsTrue(new Goods().cancel(read("GDD2"), errorData), messages(errorData));
            Assert.AreEqual(new object[] { 10m, 1 }, new[] { stock("GDI2"), TestSql.run("SELECT R FROM Goodsmast WHERE GoodsmastId = 'GDD2'") });

            // The delivery is deleted first; once nothing moves against the receipt, the receipt
            // can be deleted as well.
            Assert.IsTrue(goods.delete(read("GDD2"), errorData));
            Assert.IsTrue(goods.delete(read("GDG2"), errorData));
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM Goodsmast WHERE GoodsmastId IN ('GDD2', 'GDG2')"));
            // Deleting a note also removes the reference movements of both notes.
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM ItRefDet WHERE ItRefMastId IN ('GDD2R', 'GDG2R')"));
        }

        [Test]
        public void clearingUnusedBatchesKeepsTheBatchOfAReceiptLine()
        {
            // Two batches of GDI4, of which only GDB1 is given to a receipt line.
            TestSql.run("INSERT INTO ItSub (ItSubId, ItmastId, BatchNo) VALUES ('GDB1', 'GDI4', 'GD-1'), ('GDB2', 'GDI4', 'GD-2')");
            GoodsDS ds = newNote("GDG5", "GDGRN", "GDI4", 1, null);
            ds.Tables["GoodsDet"].Rows[0]["ItSubId"] = "GDB1";
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(ds, errorData), messages(errorData));
            new Maintenance().clearUnUsedBatch();
            // clearUnUsedBatch drops GDB2 and keeps GDB1, the batch used by the line, so only GDB1
            // is left.
            Assert.AreEqual("GDB1", TestSql.run("SELECT string_agg(ItSubId, ',') FROM ItSub WHERE ItSubId LIKE 'GDB%'"));
        }

        [Test]
        public void aNoteRefusedOnItsAgainstQuantityUsesUpNoNumber()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(newNote("GDG4", "GDGRN", "GDI1", 3, null), errorData), messages(errorData));
            // A delivery of 9 against a receipt of 3 is refused.
            Assert.IsFalse(goods.insert(newNote("GDX7", "GDDN", "GDI1", 9, "GDG4R"), errorData));
            // A fresh ErrorData keeps this accepted note's outcome out of the message compared
            // below.
            Assert.IsTrue(goods.insert(newNote("GDD4", "GDDN", "GDI1", 3, "GDG4R"), new ErrorData()));
            Assert.AreEqual("Against Qty is not matching;", messages(errorData));
            // substr from position 3 strips the two-letter GR prefix, so the rest parses as the
            // running number.
            Func<string, int> number = id => int.Parse(TestSql.run("SELECT substr(BillNo, 3) FROM Goodsmast WHERE GoodsmastId = '" + id + "'").ToString());
            // Receipt GDG4 and delivery GDD4 share series GDNO, so consecutive numbers show that
            // the refused GDX7 used none.
            Assert.AreEqual(number("GDG4") + 1, number("GDD4"));
        }

        [Test]
        public void aSecondLineMovesNoMoreThanItsOwnReceiptHolds()
        {
            TestSql.run("INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('H2I1', 'H2I1', 'H2 Rice'), ('H2I2', 'H2I2', 'H2 Dal')");
            Assert.IsTrue(goods.insert(newNote("H2G1", "GDGRN", "H2I1", 10, null), new ErrorData()));
            Assert.IsTrue(goods.insert(newNote("H2G2", "GDGRN", "H2I2", 3, null), new ErrorData()));
            // The first line draws 2 of the 10 on H2G1R and is within limits.
            GoodsDS dn = newNote("H2D1", "GDDN", "H2I1", 2, "H2G1R");
            DataRow line = dn.Tables["GoodsDet"].Rows.Add("H2D1E", "H2D1", "H2I2", null, "GDU");
            line["Qty"] = 5;
            line["Rate"] = 2;
            DataRow reference = dn.Tables["ItRefMast"].Rows.Add("H2D1S");
            reference["AcmastId"] = "GDPARTY";
            reference["ItRefBaseId"] = "H2G2R";
            reference["GoodsMastId"] = "H2D1";
            DataRow move = dn.Tables["ItRefDet"].Rows.Add("H2D1N", "H2D1S", "H2G2R", null, "H2D1E", "H2I2");
            move["Qty"] = 5;
            move["RefType"] = 2;
            // The second line draws 5 against H2G2R, which holds only 3; the note's total of 7 is
            // within the 13 of both receipts, so the refusal shows each line is checked against
            // its own reference.
            dn.Tables["GoodsTrack"].Rows.Add("H2D1U", "H2D1", "H2D1E", "H2D1S", "H2D1S", "H2I2")["Qty"] = 5;
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(goods.insert(dn, errorData));
            Assert.AreEqual("Against Qty is not matching;", messages(errorData));
        }

        [Test]
        public void rejectedNotesLogTheirErrorAndWriteNothing()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(newNote("GDG3", "GDGRN", "GDI3", 10, null), errorData), messages(errorData));

            // A delivery of 20 against the 10 received on GDG3R.
            GoodsDS over = newNote("GDX1", "GDDN", "GDI3", 20, "GDG3R");
            GoodsDS backDated = newNote("GDX2", "GDGRN", "GDI3", 1, null);
            // Dated the day before the entry date.
            backDated.Tables["GoodsMast"].Rows[0]["Dt"] = DateTime.Parse(today).AddDays(-1);
            GoodsDS noUnit = newNote("GDX3", "GDGRN", "GDI3", 1, null);
            noUnit.Tables["GoodsDet"].Rows[0]["UnitId"] = DBNull.Value;
            // GDVAT is the only type with ValidateVat 1, so a tax rate of 5 is checked for a VAT
            // term.
            GoodsDS noVatTerm = newNote("GDX4", "GDVAT", "GDI3", 1, null);
            noVatTerm.Tables["GoodsDet"].Rows[0]["TaxRate"] = 5;
            GoodsDS locked = newNote("GDX5", "GDGRN", "GDI3", 1, null);
            // EDt two days back falls before the edit lock date set below to yesterday, while the
            // other notes' EDt of now falls after it.
            locked.Tables["GoodsMast"].Rows[0]["EDt"] = DateTime.Parse(today).AddDays(-2);
            GoodsDS refOff = newNote("GDX6", "GDGRN", "GDI3", 1, null);
            // The reference moves 2 while the line and tracking row hold 1.
            refOff.Tables["ItRefDet"].Rows[0]["Qty"] = 2;
            // editLockDt is shared static state; the finally block clears it so other tests are
            // not locked.
            Settings.companyInfo.editLockDt = Utility.CleanDate(DateTime.Parse(today).AddDays(-1).ToString());
            try
            {
                foreach (GoodsDS ds in new[] { over, backDated, noUnit, noVatTerm, locked, refOff })
                {
                    Assert.IsFalse(goods.insert(ds, errorData));
                }
            }
            finally
            {
                Settings.companyInfo.editLockDt = null;
            }
            // Each of the six refused inserts adds exactly one message, in the order the notes
            // were tried.
            Assert.AreEqual("Against Qty is not matching;Back Date Transaction should not be allowed;Select the unit of each item;"
                + "The VAT rate of the item has no VAT term;allocated Modification Time is over;Reference adjustment is invalid ;", messages(errorData));
            // No refused note leaves a row, and GDI3 keeps the 10 of its only receipt.
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM Goodsmast WHERE GoodsmastId LIKE 'GDX%'"));
            Assert.AreEqual(10m, stock("GDI3"));
        }
    }
}
