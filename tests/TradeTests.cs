/*
 * Posts and reads trade bills through TradeWF, Trade and Purchase on masters that setUp makes once
 * a run. newBill builds a balanced bill with its item line, tax term, goods note, party bill and
 * three voucher lines, and addReference adds bill-to-bill stock references. Tests adjust the
 * dataset, post it and check stock, balances or rows. Every test starts as TRUSER and ends as
 * ADMIN; some switch to TRSTOCK for its bill-to-bill stock setting. Nothing is rolled back, so
 * each bill has its own id, and figures reads as on 2024-09-30 so only the first test's bills
 * count there.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public partial class TradeTests
    {
        private readonly TradeWF tradeWF = new TradeWF();
        private readonly Trade trade = new Trade("#3");
        private readonly Account account = new Account();
        private readonly SubAccount subAccount = new SubAccount();
        private readonly Stock stock = new Stock();
        /// <summary>
        /// Static, so the masters go in once a run even though TradeRepTests calls setUp on an
        /// instance of its own.
        /// </summary>
        private static bool mastersMade;

        /// <summary>
        /// A bill as a front end fills it: the party TRS1 (under debtors TRH1) and one item line of TRI1 (unit TRU), its amount
        /// posted to the head given (sales TRH2, purchases TRH3), the tax at 5% to TRH4, with the goods note and the party's bill.
        /// A sale debits the party, a purchase credits it.
        /// </summary>
        internal static TradeDS newBill(string id, string vcType, string dt, decimal qty, decimal rate)
        {
            // Only "#3" counts as a sale; "#4" and "#120" both build the purchase side.
            bool sale = vcType == "#3";
            TradeDS ds = new TradeDS();
            // By position: id, bill type and the subtype TRS or TRP.
            DataRow bill = ds.Billmast.Rows.Add(id, vcType, sale ? "TRS" : "TRP");
            bill["Dt"] = dt;
            // A VcNo of 0 still gets a "JV" number on posting; the series test posts with it empty
            // instead.
            bill["VcNo"] = 0;
            bill["LocId"] = bill["SecId"] = "TRL";
            bill["AcmastId"] = bill["AcHeadId"] = "TRH1";
            bill["AcSubId"] = "TRS1";
            // 4 at 8 gives amount 32 and tax 32 × 5 / 100 = 1.6, so TotDr and TotCr are 33.6.
            decimal amount = qty * rate, tax = amount * 5 / 100;
            bill["TotDr"] = bill["TotCr"] = amount + tax;
            ds.Tables["BillExtra"].Rows.Add(id);
            // Rows.Add returns the new row, so Totamt is set on it in the same statement.
            ds.Tables["BillAdd"].Rows.Add(id)["Totamt"] = amount;
            // The line id is the bill id plus "-1", which addReference points its reference line
            // at.
            DataRow line = ds.BillDet.Rows.Add(id + "-1", id, "TRI1", null, "TRU");
            line["EntryQty"] = qty;
            line["Rate"] = rate;
            line["Amount"] = line["Cost"] = amount;
            line["TaxRate"] = 5;
            // The 5% tax term, posted to TRH4.
            DataRow term = ds.Tables["BillTerm"].Rows.Add(id + "-T", id, "#ALLMAONITEMVATRATE", "TRH4");
            term["Percentage"] = 5;
            term["Amount"] = tax;
            // The goods note, its extra row and the party bill reference take ids derived from the
            // bill id.
            ds.Tables["GoodsMast"].Rows.Add(id + "-G");
            ds.Tables["GoodsAdd"].Rows.Add(id + "-G");
            ds.Tables["AcRefMast"].Rows.Add(id + "-A", id);
            // Each entry is head, sub account and a signed amount, positive for the party; the
            // three sum to zero, so the voucher balances.
            object[][] lines = { new object[] { "TRH1", "TRS1", amount + tax }, new object[] { sale ? "TRH2" : "TRH3", null, -amount }, new object[] { "TRH4", null, -tax } };
            foreach (object[] values in lines)
            {
                // The count is read before the add, so the ids run -V0, -V1, -V2, and row 0 is the
                // party line other tests address.
                DataRow voucher = ds.Voucher.Rows.Add(id + "-V" + ds.Voucher.Rows.Count);
                voucher["AcmastId"] = values[0];
                voucher["LocId"] = "TRL";
                // Only the party line carries head and sub account.
                if (values[1] != null)
                {
                    voucher["AcHeadId"] = values[0];
                    voucher["AcSubId"] = values[1];
                }
                // A purchase flips every sign. For 10 at 5: party credited 52.5, purchases debited
                // 50, tax debited 2.5.
                decimal dr = (decimal)values[2] * (sale ? 1 : -1);
                // Each side gets the magnitude in its own column and 0 in the other.
                voucher["Dr"] = Math.Max(dr, 0);
                voucher["Cr"] = Math.Max(-dr, 0);
            }
            return ds;
        }

        /// <summary>
        /// The stock reference of the bill's line: its own (ItRefMastId refId) against the base reference baseId.
        /// </summary>
        private static void addReference(TradeDS ds, string refId, string baseId, decimal qty)
        {
            // The bill's id ties the reference and its line to the bill, and to the bill line id
            // plus "-1".
            string id = ds.Billmast.Rows[0]["BillmastId"].ToString();
            // The purchases here pass the same id as reference and base; a sale passes the
            // purchase's reference as its base.
            DataRow reference = ds.Tables["ItRefMast"].Rows.Add(refId);
            reference["ItRefBaseId"] = baseId;
            reference["BillMastId"] = id;
            // By position: line id refId plus "-1", its reference, and the bill id.
            DataRow line = ds.Tables["ItRefDet"].Rows.Add(refId + "-1", refId, null, id);
            line["ItmastId"] = "TRI1";
            line["BillDetId"] = id + "-1";
            line["ItRefBaseId"] = baseId;
            line["LocId"] = "TRL";
            line["Qty"] = qty;
        }

        /// <summary>
        /// Location TRL (year 2024-25), the sales (TRS), purchase (TRP) and physical stock (TRX) bill types numbered by VCNO, debtors TRH1 and its party
        /// TRS1, sales TRH2, purchases TRH3, tax TRH4; the item TRI1 of unit TRU, counted in pieces (P). Back-dated bills are allowed for the user TRUSER.
        /// Made once a run (the trade registers' tests post on them too).
        /// </summary>
        [OneTimeSetUp]
        public void setUp()
        {
            // Both this fixture and TradeRepTests call setUp; the flag turns any later call into a
            // no-op.
            if (mastersMade)
            {
                return;
            }
            mastersMade = true;
            VoucherTests.setUpVoucherEntry();
            // Debtors carries the sub accounts TRS1 and TRS2; TRH2 to TRH4 are plain heads for
            // sales, purchases and tax.
            AccountDS debtors = AccountTests.newHead("TRH1", "Debtors TR", "#ASSETS", "TD");
            debtors.Acmast.Rows[0]["HasSubAc"] = 1;
            account.insert(debtors, new ErrorData());
            account.insert(AccountTests.newHead("TRH2", "Sales TR", "#TRINCOME", "TSL"), new ErrorData());
            account.insert(AccountTests.newHead("TRH3", "Purchases TR", "#TREXPENSES", "TPU"), new ErrorData());
            account.insert(AccountTests.newHead("TRH4", "Tax TR", "#LIABILITIES", "TTX"), new ErrorData());
            // The unit TRU that newBill puts on every line.
            new Unit().insert(UnitTests.newUnit("TRU", "Piece TR", "#S1", null, null, 1), new ErrorData());
            ItmastDS item = ItMastTests.newItem("TRI1", "TR-001", "TR Soap", "TRU");
            // StockCount "P", which a bill's stock reference lines read back.
            item.Tables["ItMast"].Rows[0]["StockCount"] = "P";
            new ItMast().insert(item, new ErrorData());
            // Raw SQL for the location and masters. TRL's books begin 2024-04-01 and its year ends
            // 2025-03-31, the bounds the date error cases cross. TRS2 is saved closed for the
            // closed-party case, and only bill type TRS has ValidateVat set. UserConfig lets
            // TRUSER and TRSTOCK post back-dated bills and gives TRSTOCK bill-to-bill stock.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, BookBeginDT, YearStartDt, YearEndDt, IsLoc, IsSec)"
                + " VALUES ('TRL', 'Trade', 'TR', '2024-04-01', '2024-04-01', '2025-03-31', 1, 1);"
                + " INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, IsClosed, T, UcId) VALUES"
                + " ('TRS1', 'TR1', 'Ravi', 3, 'TRH1', 'TRL', 'TRL', '2024-04-01', 0, 0, 'ADMIN'), ('TRS2', 'TR2', 'Old', 3, 'TRH1', 'TRL', 'TRL', '2024-04-01', 1, 0, 'ADMIN');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, NoId) VALUES"
                + " ('TRS', 'Sales TR', 2, '#3', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO'), ('TRP', 'Purchase TR', 2, '#4', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO'),"
                + " ('TRX', 'Physical stock TR', 2, '#120', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO');"
                + " INSERT INTO BillTypeSet (AllMastId, ValidateVat) VALUES ('TRS', 1), ('TRP', 0), ('TRX', 0);"
                + " INSERT INTO UserConfig (UserConfigId, ConfigMastId, AppUserId, NumValue) VALUES ('TRC1', '#CMVBACKDT', 'TRUSER', 1),"
                + " ('TRC2', '#CMVBACKDT', 'TRSTOCK', 1), ('TRC3', '#CMSTOCKBILLTOBILL', 'TRSTOCK', 1)");
        }

        [SetUp]
        public void user()
        {
            // TRUSER has the back-date right; the error cases show ADMIN, without it, refused.
            Settings.userInfo.userId = "TRUSER";
        }

        [TearDown]
        public void admin()
        {
            // Puts back the user TestDatabase set, for the fixtures that follow.
            Settings.userInfo.userId = "ADMIN";
        }

        private object[] figures()
        {
            // After the first test's purchase of 10 at 5 and sale of 4 at 8: stock 6, party 52.5 −
            // 33.6, sales 32, purchases −50, tax 1.6 − 2.5. Credits therefore read positive and
            // debits negative. The date 2024-09-30 keeps out the bills other tests date later.
            return new object[] { stock.getAccountingStock("TRI1", "TRL", "2024-09-30").Tables[0].Rows[0]["BalQty"],
                subAccount.getAcSubClbal("TRS1", "TRH1", "2024-09-30", "TRL", "TRL"), account.getClbal("TRH2", "2024-09-30", "TRL", "#ALL"),
                account.getClbal("TRH3", "2024-09-30", "TRL", "#ALL"), account.getClbal("TRH4", "2024-09-30", "TRL", "#ALL") };
        }

        [Test]
        public void aPostedBillMovesStockAndBalancesAndIsEditedCancelledAndDeleted()
        {
            ErrorData errorData = new ErrorData();
            // The message labels which post failed.
            Assert.IsTrue(tradeWF.insert(newBill("TRB1", "#4", "2024-05-02", 10, 5), errorData, "#4"), "purchase");
            TradeDS sale = newBill("TRB2", "#3", "2024-05-10", 4, 8);
            Assert.IsTrue(tradeWF.insert(sale, errorData, "#3"), "sale");
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
            // Posting writes a number, "JV" and digits, back into the dataset.
            Assert.That(sale.Billmast.Rows[0]["BillNo"].ToString(), Does.Match("^JV[0-9]+$"));
            Assert.AreEqual(new object[] { 6m, 52.5m - 33.6m, 32m, -50m, 1.6m - 2.5m }, figures());
            // The sale's goods note line holds the 4 sold.
            Assert.AreEqual(4m, TestSql.run("SELECT SalesQty FROM GoodsDet WHERE GoodsMastId = 'TRB2-G'"));

            TradeDS edited = new TradeDS();
            trade.fillByID(edited, "TRB2");
            // The edit is 3 at 8, that is 24 with tax 1.2, total 25.2; every dependent figure
            // changes with the quantity so the bill stays balanced.
            edited.BillDet.Rows[0]["EntryQty"] = 3;
            // Voucher rows are indexed in the order newBill gave them: 0 party, 1 sales, 2 tax.
            edited.BillDet.Rows[0]["Amount"] = edited.BillDet.Rows[0]["Cost"] = edited.Tables["BillAdd"].Rows[0]["Totamt"] = edited.Voucher.Rows[1]["Cr"] = 24m;
            edited.Tables["BillTerm"].Rows[0]["Amount"] = edited.Voucher.Rows[2]["Cr"] = 1.2m;
            edited.Voucher.Rows[0]["Dr"] = edited.Billmast.Rows[0]["TotDr"] = edited.Billmast.Rows[0]["TotCr"] = 25.2m;
            Assert.IsTrue(tradeWF.update(edited, errorData, "#3"), "edit");
            // Stock is now 10 − 3 = 7.
            Assert.AreEqual(new object[] { 7m, 52.5m - 25.2m, 24m, -50m, 1.2m - 2.5m }, figures());

            TradeDS cancelled = new TradeDS();
            trade.fillByID(cancelled, "TRB2");
            // Cancelling the sale takes all its effects away: stock back to 10, sales 0, and only
            // the purchase left on party and tax.
            Assert.IsTrue(trade.cancel(cancelled, errorData));
            Assert.AreEqual(new object[] { 10m, 52.5m, 0m, -50m, -2.5m }, figures());

            TradeDS deleted = new TradeDS();
            trade.fillByID(deleted, "TRB1");
            // The purchase's rows are counted over bill, line, voucher and goods tables together,
            // as one bigint.
            Assert.IsTrue(tradeWF.delete(deleted, errorData, "#4"));
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM Billmast WHERE BillmastId = 'TRB1') + (SELECT count(*) FROM BillDet WHERE BillMastId = 'TRB1')"
                + " + (SELECT count(*) FROM Voucher WHERE BillmastId = 'TRB1') + (SELECT count(*) FROM GoodsDet WHERE BillMastId = 'TRB1')"));
        }
    
        [Test]
        public void anInvalidBillFillsErrorDataAndWritesNothing()
        {
            // Each change breaks one rule on a bill built like the valid ones; the error at the
            // same index of expected must appear.
            Action<TradeDS>[] changes = {
                ds => ds.Billmast.Rows[0]["AcmastId"] = "",
                ds => ds.Billmast.Rows[0]["AcSubId"] = "",
                ds => ds.BillDet.Rows[0]["UnitId"] = "",
                ds => ds.BillDet.Rows[0]["StockBookId"] = "#FREE",
                ds => ds.BillDet.Rows[0]["TaxRate"] = 12,
                ds => ds.Billmast.Rows[0]["Dt"] = "2025-05-01",
                ds => ds.Billmast.Rows[0]["Dt"] = "2024-03-01",
                ds => Settings.userInfo.userId = "ADMIN",
                ds => ds.Billmast.Rows[0]["TotCr"] = 1,
                ds => ds.Voucher.Rows[0]["AcSubId"] = ds.Billmast.Rows[0]["AcSubId"] = "TRS2" };
            // Codes or message words, matched by index. The dates fall after the year end and
            // before the books begin; ADMIN has no back-date right; TotCr 1 no longer equals
            // TotDr; TRS2 is the closed party.
            string[] expected = { "#CMORDERPARTYAC", "#CMORDERPARTYSUBAC", "#CMUNITBLANK", "#CMINVALIDFREESTOCK", "#CMTAXRATEINVALID",
                "#CMVCHDTFINDPERIOD", "#CMVCHDTBOOKFRM", "Back Date Transaction", "#CMVCH4", "has Closed" };
            for (int i = 0; i < changes.Length; i++)
            {
                ErrorData errorData = new ErrorData();
                // A fresh bill each round, TRE0 to TRE9, each 1 at 10 on 2024-06-10.
                TradeDS ds = newBill("TRE" + i, "#3", "2024-06-10", 1, 10);
                // One change alters Settings rather than the dataset.
                changes[i](ds);
                Assert.IsFalse(tradeWF.insert(ds, errorData, "#3"), expected[i]);
                // Restored after every insert, since one change switches to ADMIN.
                Settings.userInfo.userId = "TRUSER";
                string errors = string.Empty;
                foreach (DataRow error in errorData.Tables["Error"].Rows)
                {
                    // The code and message of every error go into one string, so an expected code
                    // or message text can be found.
                    errors += error[0] + " " + error[1] + "; ";
                }
                StringAssert.Contains(expected[i], errors);
            }
            // No bill or line of any refused round was written.
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM Billmast WHERE BillmastId LIKE 'TRE%') + (SELECT count(*) FROM BillDet WHERE BillMastId LIKE 'TRE%')"));
        }

        [Test]
        public void aBillNumberedBySeriesIsPostedWithItsNumberLeftEmpty()
        {
            // Dated inside the year and after the figures date of the first test.
            TradeDS ds = newBill("H2TB1", "#3", "2025-03-20", 1, 10);
            // VcNo is left empty; posting still gives the bill a JV number.
            ds.Billmast.Rows[0]["VcNo"] = DBNull.Value;
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(tradeWF.insert(ds, errorData, "#3"));
            Assert.That(TestSql.run("SELECT BillNo FROM Billmast WHERE BillmastId = 'H2TB1'").ToString(), Does.Match("^JV[0-9]+$"));
        }

        [Test]
        public void billToBillStockIsSoldAgainstItsReferenceOnlyAsFarAsItLasts()
        {
            // TRSTOCK has bill-to-bill stock on and may back-date.
            Settings.userInfo.userId = "TRSTOCK";
            ErrorData errorData = new ErrorData();
            TradeDS purchase = newBill("TRB3", "#4", "2024-10-02", 10, 5);
            // The purchase reference TRR3 is its own base and holds 10.
            addReference(purchase, "TRR3", "TRR3", 10);
            Assert.IsTrue(tradeWF.insert(purchase, errorData, "#4"), "purchase");

            // A sale of 12 against the 10 of TRR3 is refused; the message is matched as the code
            // spells it.
            TradeDS tooMuch = newBill("TRB4", "#3", "2024-10-05", 12, 8);
            addReference(tooMuch, "TRR4", "TRR3", 12);
            Assert.IsFalse(tradeWF.insert(tooMuch, errorData, "#3"));
            StringAssert.Contains("Stock for TR-001(TR Soap) is moving to negetive", errorData.Tables["Error"].Rows[0][1].ToString());
            // The same id again, since the refused bill wrote nothing; now the line's 4 and the
            // reference's 3 differ.
            TradeDS unequal = newBill("TRB4", "#3", "2024-10-05", 4, 8);
            addReference(unequal, "TRR4", "TRR3", 3);
            // The errors pile up in one ErrorData, so this message is the second row.
            Assert.IsFalse(tradeWF.insert(unequal, errorData, "#3"));
            StringAssert.Contains("Qty is not equal", errorData.Tables["Error"].Rows[1][1].ToString());
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM Billmast WHERE BillmastId = 'TRB4'"));

            TradeDS sale = newBill("TRB4", "#3", "2024-10-05", 4, 8);
            addReference(sale, "TRR4", "TRR3", 4);
            // A sale of 4 against the 10 of TRR3 posts.
            Assert.IsTrue(tradeWF.insert(sale, errorData, "#3"), "sale");
            TradeDS edited = new TradeDS();
            trade.fillByID(edited, "TRB4");
            // The line and its reference line are both raised to 5, so they stay equal.
            edited.BillDet.Rows[0]["EntryQty"] = edited.Tables["ItRefDet"].Rows[0]["Qty"] = 5;
            Assert.IsTrue(tradeWF.update(edited, errorData, "#3"), "edit");
            // TRR3 has 10 − 5 = 5 still pending.
            Assert.AreEqual(5m, new ItRef().getPendingItRefList("TRI1", "TRL").Tables[0].Rows[0]["BalQty"]);
            TradeDS soldFrom = new TradeDS();
            trade.fillByID(soldFrom, "TRB3");
            // The purchase cannot be deleted while a sale draws on its reference.
            Assert.IsFalse(tradeWF.delete(soldFrom, errorData, "#4"));
        }
    
        [Test]
        public void aBillReadBackGivesItsStockLinesTheItemsStockCount()
        {
            Settings.userInfo.userId = "TRSTOCK";
            TradeDS purchase = newBill("TRB8", "#4", "2025-02-03", 2, 5);
            addReference(purchase, "TRR8", "TRR8", 2);
            Assert.IsTrue(tradeWF.insert(purchase, new ErrorData(), "#4"));
            TradeDS read = new TradeDS();
            trade.fillByID(read, "TRB8");
            // The reference line was saved with no StockCount; the read fills it from the item's
            // "P".
            Assert.AreEqual("P", read.Tables["ItRefDet"].Rows[0]["StockCount"]);
        }

        [Test]
        public void aBillIsReadByIdNumberAndConditionWithItsLinesAndHistory()
        {
            // A batch of TRI1, put in by raw SQL, for the line to point at.
            TestSql.run("INSERT INTO ItSub (ItSubId, ItmastId, BatchNo) VALUES ('TRIS1', 'TRI1', 'TRBATCH')");
            TradeDS ds = newBill("TRB5", "#4", "2024-11-20", 2, 7);
            ds.BillDet.Rows[0]["ItSubId"] = "TRIS1";
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), "#4"));
            // The number posting gave.
            string billNo = ds.Billmast.Rows[0]["BillNo"].ToString();
            DataRow line = trade.getBillDetailByID("TRB5").Tables[0].Rows[0];
            // The bill is found by number, id and condition, with party, item, unit and batch
            // names joined in; the date comes back as a DateTime.
            Assert.AreEqual(new object[] { "TRB5", billNo, "Ravi", "TR Soap", "Piece TR", "TRBATCH", 2m, new DateTime(2024, 11, 20) }, new[] {
                trade.getByBillNo(billNo), trade.getByBillMastID("TRB5").Tables[0].Rows[0]["BillNo"],
                trade.getTradeListByCondi("Billmast.BillmastId = 'TRB5'").Tables[0].Rows[0]["PartyName"], line["ItName"], line["UnitName"],
                line["BatchNo"], trade.getBillDetListByBillmastID("TRB5").Tables[0].Rows[0]["Qty"], trade.getBillDt("TRB5") });
            Assert.AreEqual(new object[] { "TRI1", "TRU", "TRBATCH", "TR1" }, new[] { trade.getItemnNoValueListByBillmastId("TRB5").Tables[0].Rows[0]["ItmastId"],
                trade.getUnitListByBillmastId("TRB5").Tables[0].Rows[0]["UnitId"], trade.getBatchNoListByBillmastId("TRB5").Tables[0].Rows[0]["BatchNo"],
                trade.getAcSubNoListByBillmstId("TRB5").Tables[0].Rows[0]["Account"] });
            // TRB5 is the only purchase of November 2024 here, so that month's list has one row;
            // getLastTran puts the bill in its second table.
            Assert.AreEqual(new object[] { "TRB5", "TRB5", 1 }, new[] { trade.showHistory("TRP", "TRH1", "TRH1", "TRS1", "TRI1").Tables[0].Rows[0]["BillmastId"],
                trade.getLastTran("Billdet.ItmastId = 'TRI1'").Tables[1].Rows[0]["BillmastId"],
                trade.getTradeTranList("2024-11-01", "2024-11-30", "TRL", "TRL", "Billmast.VcTypeId = '#4'", null).Tables[0].Rows.Count });
        }
    
        [Test]
        public void aPurchaseEntryIsWrittenWithItsCostAndDeletedInTheCallersTransaction()
        {
            // A purchase entry writes the bill and its lines: it makes no voucher lines.
            Purchase purchase = new Purchase();
            // Qty is set on the line besides EntryQty, and the round off 0.5 goes into the line
            // cost.
            TradeDS ds = newBill("TRB6", "#4", "2024-12-05", 3, 7);
            ds.BillDet.Rows[0]["Qty"] = 3;
            ds.Tables["BillAdd"].Rows[0]["Roundoff"] = 0.5m;
            // The three voucher lines newBill made are dropped.
            ds.Voucher.Clear();
            // Opens a connection and transaction from DataAccess.DataBase, runs the call in it,
            // commits whatever the call returned and hands that result back.
            Func<Func<IDbTransaction, DataAccess.DataBase, bool>, bool> inTransaction = post => {
                DataAccess.DataBase db = new DataAccess.DataBase();
                using (IDbConnection connection = db.GetConnection())
                using (IDbTransaction tran = connection.BeginTransaction())
                {
                    bool done = post(tran, db);
                    tran.Commit();
                    return done;
                }
            };
            Assert.IsTrue(inTransaction((tran, db) => purchase.insert(ds, new ErrorData(), false, tran, db)));
            DataRow line = trade.getBillDetListByBillmastID("TRB6").Tables[0].Rows[0];
            // Cost 21.5 is 3 × 7 = 21 plus the round off 0.5.
            Assert.AreEqual(new object[] { 3m, 21.5m, 1 }, new[] { line["PurchQty"], line["Cost"], purchase.getByCondi("Billmast.BillmastId = 'TRB6'").Tables[0].Rows.Count });

            TradeDS saved = new TradeDS();
            purchase.fillByID(saved, "TRB6");
            // The delete runs in a transaction of the same helper.
            Assert.IsTrue(inTransaction((tran, db) => purchase.delete(saved, new ErrorData(), false, tran, db)));
            Assert.AreEqual(0, purchase.getByCondi("Billmast.BillmastId = 'TRB6'").Tables[0].Rows.Count);
        }
    
        [Test]
        public void aBillsReferenceIsPendingUnderItsControlHead()
        {
            AccountDS creditors = AccountTests.newHead("TRH5", "Creditors TR", "#LIABILITIES", "TCR");
            // A creditors head with sub accounts and bill-to-bill references.
            creditors.Acmast.Rows[0]["HasSubAc"] = creditors.Acmast.Rows[0]["BillToBill"] = 1;
            account.insert(creditors, new ErrorData());
            // The supplier TRS5 under TRH5, put in by raw SQL.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, IsClosed, T, UcId)"
                + " VALUES ('TRS5', 'CR1', 'Supplier', 3, 'TRH5', 'TRL', 'TRL', '2024-04-01', 0, 0, 'ADMIN')");
            // 10 at 20 is 200 plus 10 tax, 210 in all.
            TradeDS ds = newBill("TRB11", "#4", "2025-02-03", 10, 20);
            // The bill, its party voucher line and its party bill reference all move to TRH5 and
            // TRS5.
            foreach (DataRow row in new[] { ds.Billmast.Rows[0], ds.Voucher.Rows[0], ds.Tables["AcRefMast"].Rows[0] })
            {
                row["AcmastId"] = row["AcHeadId"] = "TRH5";
                row["AcSubId"] = "TRS5";
            }
            DataRow reference = ds.Tables["AcRefMast"].Rows[0];
            reference["ConAcmastId"] = "TRH5";
            reference["RefNo"] = "PB-12";
            reference["BillDt"] = "2025-02-03";
            reference["LocId"] = "TRL";
            // The reference line ties TRB11-A to the party voucher line TRB11-V0 for 210.
            ds.Tables["AcRefDet"].Rows.Add("TRB11-R", "TRB11-A", "TRB11-V0", null, null, "TRH5", "TRS5", 1, 0, 210m);
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), "#4"));
            // As on 2025-02-28, the one reference PB-12 is pending with all 210 open.
            DataTable pending = new AcRef().getPendingAcRefList("TRH5", "TRH5", null, "TRS5", "2025-02-28").Tables[0];
            Assert.AreEqual(new object[] { 1, "PB-12", 210m }, new[] { pending.Rows.Count, pending.Rows[0]["RefNo"], pending.Rows[0]["Bal"] });
        }

        [Test]
        public void theRowsOfABillWhoseHeaderIsGoneAreDeleted()
        {
            TradeDS ds = newBill("TRB9", "#4", "2025-02-10", 1, 10);
            // A narration row, so three kinds of child rows exist once the bill is posted.
            ds.Tables["Narration"].Rows.Add("TRB9", "By lorry");
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), "#4"));
            // The header is removed by raw SQL, leaving its child rows behind.
            TestSql.run("DELETE FROM Billmast WHERE BillmastId = 'TRB9'");
            // deleteDeletedRecords clears the rows whose bill is gone.
            new Maintenance().deleteDeletedRecords();
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM AcRefMast WHERE BillMastId = 'TRB9') + (SELECT count(*) FROM BillTerm WHERE BillMastId = 'TRB9')"
                + " + (SELECT count(*) FROM Narration WHERE BillmastId = 'TRB9')"));
        }

        [Test]
        public void aTermChargedToASubAccountReadsBackItsName()
        {
            TradeDS ds = newBill("TRB10", "#4", "2025-02-12", 1, 10);
            // A freight term of 20 charged to TRS1 under TRH1; values follow the bill id and term
            // code by position.
            ds.Tables["BillTerm"].Rows.Add("TRB10-F", "TRB10", "#FREIGHT", "TRH1", "TRH1", "TRS1")["Amount"] = 20;
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), "#4"));
            // The bill's term rows come back with the sub account's name.
            Assert.AreEqual("Ravi", new BillTerm().getSubNoValuelistByBillmastId("TRB10").Tables[0].Select("AcSubId = 'TRS1'")[0]["AcSubName"]);
        }

        [Test]
        public void aPhysicalStockEntryTakesInWhatIsFoundAndOutWhatIsMissing()
        {
            // Read as on 2025-01-31, which takes in other tests' bills of TRI1, so the check is on
            // the change from before.
            Func<object> balance = () => stock.getAccountingStock("TRI1", "TRL", "2025-01-31").Tables[0].Rows[0]["BalQty"];
            decimal before = Convert.ToDecimal(balance());
            // "#120" builds the purchase side in newBill; the rate 0 leaves no amounts.
            TradeDS ds = newBill("TRB7", "#120", "2025-01-15", 3, 0);
            // Bill type TRX against the purchases head, with no party.
            ds.Billmast.Rows[0]["VcTypeSubId"] = "TRX";
            ds.Billmast.Rows[0]["AcmastId"] = "TRH3";
            ds.Billmast.Rows[0]["AcHeadId"] = ds.Billmast.Rows[0]["AcSubId"] = DBNull.Value;
            ds.BillDet.Rows[0]["Qty"] = 3;
            // The first line takes in 3 found; this second line has −1 for a piece missing.
            ds.BillDet.Rows.Add("TRB7-2", "TRB7", "TRI1", null, "TRU")["Qty"] = -1;
            // The entry is posted with no voucher lines.
            ds.Voucher.Clear();
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), "#120"));
            DataTable lines = trade.getBillDetListByBillmastID("TRB7").Tables[0];
            // Stock moves by 3 − 1 = 2; the missing piece is stored as SalesQty 1 with Qty 1, its
            // sign dropped.
            Assert.AreEqual(new object[] { before + 2, 3m, 1m, 1m }, new[] { balance(), lines.Rows[0]["PurchQty"], lines.Rows[1]["SalesQty"], lines.Rows[1]["Qty"] });
        }
    }
}
