/*
 * Posts a fixed set of vouchers at location AB once for the fixture. Each test then checks reports
 * against figures that follow from those postings: AcRef's bill-reference reports, and Account's
 * day, cash, journal, receipts-and-payments and linked-head reports. The setup creates the heads,
 * the location with its book year, the supplier ABS1 and the reference masters ABR1 and ABR2
 * before any voucher, since each bill's reference line points at one of them. Tests that post
 * further vouchers date them in July 2024 or later.
 */
using System.Data;
using System.Linq;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AccountBookTests
    {
        private readonly Account account = new Account();
        private readonly AcRef acRef = new AcRef();

        /// <summary>
        /// At location AB, vouchers posted through Voucher: the bills INV-7 (ABR1, 1000) and INV-8 (ABR2, 300) of the
        /// supplier ABS1 (under ABH2, bill to bill) for purchases (ABH1), a cash payment of 900 (400 against INV-7,
        /// 300 against INV-8, 200 on account), and a purchase of 50 through the head ABH4 that links ABH2.
        /// </summary>
        [OneTimeSetUp]
        public void postVouchers()
        {
            VoucherTests.setUpVoucherEntry();
            account.insert(AccountTests.newHead("ABH1", "Purchases AB", "#TREXPENSES", "ABP"), new ErrorData());
            AccountDS ds = AccountTests.newHead("ABH2", "Suppliers AB", "#LIABILITIES", "ABS");
            // The chained assignment sets both HasSubAc and BillToBill to 1 on the supplier head.
            ds.Acmast.Rows[0]["HasSubAc"] = ds.Acmast.Rows[0]["BillToBill"] = 1;
            account.insert(ds, new ErrorData());
            ds = AccountTests.newHead("ABH4", "Creditors AB", "#LIABILITIES", "ABL");
            // ABH4 is marked LinkSub, and the AcLinkHasSub row ABK1 ties it to ABH2; this is what
            // lets ABB4 post ABH4 with ABH2's sub-account ABS1.
            ds.Acmast.Rows[0]["LinkSub"] = 1;
            ds.Tables["AcLinkHasSub"].Rows.Add("ABK1", "ABH4", "ABH2");
            account.insert(ds, new ErrorData());
            // Inserted by SQL are the location and section AB with a book year from 2024-04-01 to
            // 2025-03-31, the sub-account ABS1 under ABH2, and the references ABR1 (INV-7) and
            // ABR2 (INV-8), which already name the bills ABB1 and ABB2 posted next.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, BookBeginDT, YearStartDt, YearEndDt, IsLoc, IsSec)"
                + " VALUES ('AB', 'Books', 'AB', '2024-04-01', '2024-04-01', '2025-03-31', 1, 1);"
                + " INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, T, UcId) VALUES ('ABS1', 'AB1', 'Traders', 3, 'ABH2', 'AB', 'AB', '2024-04-01', 0, 'ADMIN');"
                + " INSERT INTO AcRefMast (AcRefMastId, BillmastId, ConAcmastId, AcmastId, AcSubId, RefNo, BillDt, LocId) VALUES"
                + " ('ABR1', 'ABB1', 'ABH2', 'ABH2', 'ABS1', 'INV-7', '2024-05-02', 'AB'), ('ABR2', 'ABB2', 'ABH2', 'ABH2', 'ABS1', 'INV-8', '2024-05-03', 'AB')");
            // Each bill opens its reference with refType 1 for its full credit, so INV-7 starts at
            // 1000 and INV-8 at 300.
            post(bill("ABB1", "2024-05-02", 1000, "ABR1", 1, 0, 1000));
            post(bill("ABB2", "2024-05-03", 300, "ABR2", 1, 0, 300));
            VoucherDS cash = VoucherTests.newVoucher("ABB3", "2024-05-20", "AB", "ABH2", "ABS1", 900, 0, "#CASH", null, 0, 900);
            cash.Billmast.Rows[0]["VcTypeId"] = "#1";
            cash.Billmast.Rows[0]["VcTypeSubId"] = "VCC";
            cash.Voucher.Rows[1]["PrefixId"] = "#BY";
            // The 900 on the supplier line is split into 400 against INV-7 (leaving 600) and 300
            // against INV-8 (leaving 0). The remaining 200 has no reference and uses refType 4, on
            // account; the three parts add up to the line's 900.
            adjust(cash, "ABR1", 2, 400, 0);
            adjust(cash, "ABR2", 2, 300, 0);
            adjust(cash, null, 4, 200, 0);
            post(cash);
            // ABB4 debits purchases 50 and credits ABH4 with ABS1. The second line's AcHeadId is
            // set to ABH2, the head that ABS1 belongs to.
            VoucherDS linked = VoucherTests.newVoucher("ABB4", "2024-05-21", "AB", "ABH1", null, 50, 0, "ABH4", "ABS1", 0, 50);
            linked.Voucher.Rows[1]["AcHeadId"] = "ABH2";
            post(linked);
        }

        /// <summary>
        /// A purchase of the amount from the supplier, its line on the supplier adjusting the reference.
        /// </summary>
        private static VoucherDS bill(string id, string dt, decimal amount, string acRefMastId, int refType, decimal dr, decimal cr)
        {
            VoucherDS ds = VoucherTests.newVoucher(id, dt, "AB", "ABH1", null, amount, 0, "ABH2", "ABS1", 0, amount);
            adjust(ds, acRefMastId, refType, dr, cr);
            return ds;
        }

        /// <summary>
        /// Adds an AcRefDet row to the first voucher line whose AcSubId is ABS1, so every voucher
        /// passed in needs such a line. The id is that line's id plus "R" plus the rows already in
        /// the table; the validateDelete test names rows in this form (ABB1-1R0, ABB3-0R0). A null
        /// acRefMastId leaves the row without a reference, as for the part on account.
        /// </summary>
        private static void adjust(VoucherDS ds, string acRefMastId, int refType, decimal dr, decimal cr)
        {
            DataTable det = ds.Tables["AcRefDet"];
            string line = ds.Voucher.Select("AcSubId = 'ABS1'")[0]["VoucherId"].ToString();
            det.Rows.Add(line + "R" + det.Rows.Count, acRefMastId, line, null, null, "ABH2", "ABS1", refType, dr, cr);
        }

        private static void post(VoucherDS ds)
        {
            ErrorData errorData = new ErrorData();
            // A refused insert fails the fixture with the bill id and the text of the first error,
            // if there is one.
            Assert.IsTrue(new VoucherWF().insert(ds, errorData), ds.Billmast.Rows[0]["BillmastId"] + " " + (errorData.Tables["Error"].Rows.Count > 0 ? errorData.Tables["Error"].Rows[0][1] : ""));
        }

        [Test]
        public void thePendingBalancedAndOnAccountBillsOfAParty()
        {
            // Only INV-7 is pending (1000 - 400 = 600), and INV-8 (300 - 300) is balanced. The 200
            // on account reads as Dr 200 and as a balance of -200. On 2024-05-10, before the cash
            // voucher, both references are pending.
            DataTable pending = acRef.getAcRefPendingListByParty("ABH2", "ABS1").Tables[0];
            Assert.AreEqual(new object[] { 1, "INV-7", 600m }, new[] { pending.Rows.Count, pending.Rows[0]["RefNo"], pending.Rows[0]["Bal"] });
            Assert.AreEqual("INV-8", acRef.getAcRefBalancedListByParty("ABH2", "ABS1").Tables[0].Rows[0]["RefNo"]);
            Assert.AreEqual(new object[] { 200m, -200m, 2 }, new object[] { acRef.getAcRefPendingOnAcListByParty("ABH2", "ABS1").Tables[0].Rows[0]["Dr"],
                acRef.getBalOnAcByParty("ABH2", "ABS1"), acRef.getPendingList("2024-05-10", "AcRefMast.AcSubId = 'ABS1'").Tables[0].Rows.Count });
            Assert.AreEqual(2, acRef.getOutStandingLedgerByPartyId("AcSub.AcmastId = 'ABS1'").Tables[0].Rows.Count);
            // The group balance of ABH2 is 600, the pending reference alone, not the net 400 that
            // would include the 200 on account.
            Assert.AreEqual(600m, acRef.getOutStandingGroup().Tables[0].Select("AcmastId = 'ABH2'")[0]["Bal"]);
            Assert.AreEqual(2, acRef.getPendingAcRefList("ABH2", "ABH2", null, "ABS1", "2024-05-31", "ABB3").Tables[0].Rows.Count);
        }

        [Test]
        public void theAgeingOfThePendingBills()
        {
            PrdSlabTrDS slabs = new PrdSlabTrDS();
            slabs.Tables["PrdSlabTr"].Rows.Add("ABP1", "#AQ409", "Ageing", "2024-01-01");
            slabs.Tables["PrdSlabTrDet"].Rows.Add("ABP11", "ABP1", 1, "0-30 days", 0, 30);
            slabs.Tables["PrdSlabTrDet"].Rows.Add("ABP12", "ABP1", 2, "31-90 days", 31, 90);
            new PrdSlabTr().insert(slabs, new ErrorData());
            // Aged at 2024-07-15, INV-7 of 2024-05-02 is 29 + 30 + 15 = 74 days old, so it falls
            // in slab 2, 31-90 days, with its 600 still due.
            DataRow bill = acRef.getAcRefWiseBalAgeWise("AcRefMast.AcSubId = 'ABS1'", "AB", "2024-07-15").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "INV-7", 600m, 74, 2, "31-90 days" }, new[] { bill["RefNo"], bill["Bal"], bill["Days"], bill["PRDSLABSLNO"], bill["PRDSLABNAME"] });
        }

        [Test]
        public void theReferenceLedgerAndItsBalances()
        {
            DataTable ledger = acRef.getAcRefSubLedger("AcRefDet.AcSubId = 'ABS1'", "AB", "#ALL").Tables[0];
            Assert.AreEqual(new object[] { 4, "INV-7", 1000m, "INV-8", 400m }, new[] { ledger.Rows.Count, ledger.Rows[0]["RefNo"], ledger.Rows[0]["Cr"],
                ledger.Rows[1]["RefNo"], ledger.Rows[2]["Dr"] });
            // The opening at 2024-05-10 is 1000 + 300 = 1300, and the closing at 2024-05-31 is
            // 1300 - 900 = 400. At the location XX the closing is 0.
            Assert.AreEqual(new[] { 1300m, 400m, 0m }, new[] { acRef.getAcRefSubOpBal("ABH2", "ABS1", "2024-05-10", "AB", "#ALL"),
                acRef.getAcRefSubClBal("ABH2", "ABS1", "2024-05-31", "AB", "#ALL"), acRef.getAcRefSubClBal("ABH2", "ABS1", "2024-05-31", "XX", "#ALL") });
            // Only ABR1 remains, with 600: ABR2 has come to 0, and the on-account part has no
            // reference.
            DataTable bills = acRef.getAcRefSubWiseClBalList("ABH2", "ABS1", "2024-05-31", "AB", "#ALL").Tables[0];
            Assert.AreEqual(new object[] { 1, "ABR1", 600m }, new[] { bills.Rows.Count, bills.Rows[0]["AcRefMastId"], bills.Rows[0]["Bal"] });
            Assert.AreEqual(new[] { 2, 3, 2 }, new[] { acRef.getReccountByAcRefMastId("ABR1"), acRef.getAcReferenceListByBillMastID("ABB3", null).Tables[0].Rows.Count,
                acRef.getAcRefMastList("AcRefMast.AcSubId = 'ABS1'").Tables[0].Rows.Count });
        }

        [Test]
        public void theReferenceBalancesOfAnotherSectionAreNil()
        {
            // In the section H3X the supplier's balances and list are empty, while section AB
            // itself gives the same 400 as #ALL.
            Assert.AreEqual(new[] { 0m, 0m }, new[] { acRef.getAcRefSubOpBal("ABH2", "ABS1", "2024-05-10", "AB", "H3X"),
                acRef.getAcRefSubClBal("ABH2", "ABS1", "2024-05-31", "AB", "H3X") });
            Assert.AreEqual(0, acRef.getAcRefSubWiseClBalList("ABH2", "ABS1", "2024-05-31", "AB", "H3X").Tables[0].Rows.Count);
            Assert.AreEqual(400m, acRef.getAcRefSubClBal("ABH2", "ABS1", "2024-05-31", "AB", "AB"));
        }

        [Test]
        public void aReferenceAdjustedElsewhereIsNotDeletedNorAdjustedBeyondWhatIsDue()
        {
            DataSet bill = new DataSet();
            bill.Tables.Add("AcRefMast").Columns.Add("AcRefMastId");
            bill.Tables["AcRefMast"].Columns.Add("VoMastId");
            bill.Tables.Add("AcRefDet").Columns.Add("AcRefDetId");
            bill.Tables["AcRefDet"].Columns.Add("VoMastId");
            bill.Tables["AcRefMast"].Rows.Add("ABR1");
            bill.Tables["AcRefDet"].Rows.Add("ABB1-1R0");
            ErrorData errorData = new ErrorData();
            // Removing ABR1 with only the bill's own line fails, because ABB3-0R0 also adjusts
            // ABR1; this logs the first message checked below. With that line added to the set,
            // the delete passes.
            Assert.IsFalse(acRef.validateDelete(bill, errorData, null));
            bill.Tables["AcRefDet"].Rows.Add("ABB3-0R0");
            Assert.IsTrue(acRef.validateDelete(bill, errorData, null));

            // Paying 700 against ABR1's balance of 600 fails and logs the second message, while
            // 600 passes. The errorData is shared, so the list holds exactly these two messages in
            // order.
            VoucherDS payment = VoucherTests.newVoucher("ABB5", "2024-06-01", "AB", "ABH2", "ABS1", 700, 0, "ABH1", null, 0, 700);
            adjust(payment, "ABR1", 2, 700, 0);
            Assert.IsFalse(acRef.tranValidate(payment, null, null, errorData, EntryEnum.Insert));
            payment.Tables["AcRefDet"].Rows[0]["Dr"] = 600;
            Assert.IsTrue(acRef.tranValidate(payment, null, null, errorData, EntryEnum.Insert));
            Assert.AreEqual(new[] { "Against bill Reference Already found in Another Transaction",
                "Pending Amount & Entered Amount is not equal for Ctrl.A/c: ABS No.: AB1 Ref.No.: INV-7 Balance : 600.00" }, NomastTests.messages(errorData));
        }

        [Test]
        public void theDayBookListsTheLinesOfThePeriod()
        {
            // May has four two-line vouchers, 8 lines, from ABB1's debit of 1000 to ABB4's credit
            // of 50. Only ABB1's two lines fall on 1-2 May.
            DataTable lines = account.getDayBook("2024-05-01", "2024-05-31", "AB", "#ALL", null, null).Tables[0];
            Assert.AreEqual(new object[] { 8, "ABB1", "ABH1", 1000m, "ABB4", "ABH4", 50m }, new[] { lines.Rows.Count, lines.Rows[0]["BillmastId"],
                lines.Rows[0]["AcmastId"], lines.Rows[0]["Dr"], lines.Rows[7]["BillmastId"], lines.Rows[7]["AcmastId"], lines.Rows[7]["Cr"] });
            Assert.AreEqual(2, account.getDayBook("2024-05-01", "2024-05-02", "AB", "#ALL", null, null).Tables[0].Rows.Count);
        }

        [Test]
        public void theCashBookShowsTheOtherSideOfTheCashVouchers()
        {
            // Only ABB3 touches #CASH, so the summary shows the opposite head ABH2 with 900, and
            // the detail shows one ABB3 line.
            DataTable heads = account.getCashChittaSummerised("2024-05-01", "2024-05-31", "AB", "#ALL", null, null).Tables[0];
            Assert.AreEqual(new object[] { 1, "ABH2", 900m, 0m }, new[] { heads.Rows.Count, heads.Rows[0]["AcmastId"], heads.Rows[0]["Dr"], heads.Rows[0]["Cr"] });
            DataTable lines = account.getCashChittaDetail("2024-05-01", "2024-05-31", "AB", "#ALL", null, null).Tables[0];
            Assert.AreEqual(new object[] { 1, "ABB3", "ABS1" }, new[] { lines.Rows.Count, lines.Rows[0]["BillmastId"], lines.Rows[0]["AcSubId"] });
        }

        [Test]
        public void theJournalListHoldsTheJournalsOfTheLocation()
        {
            // ABB3, whose type was set to '#1', is left out; the two bills and ABB4 match '#7'.
            DataTable journals = account.getJournalList("2024-05-01", "2024-05-31", "AB", "#ALL", "Billmast.VcTypeId = '#7'", null).Tables[0];
            Assert.AreEqual(new object[] { 3, "ABB1", "ABB2", "ABB4" }, new[] { journals.Rows.Count, journals.Rows[0]["BillmastId"], journals.Rows[1]["BillmastId"],
                journals.Rows[2]["BillmastId"] });
        }

        [Test]
        public void receiptsAndPaymentsMonthWiseAndDayWise()
        {
            // April to June gives one row per month. May, row 1, holds the 900, while April has a
            // null CR rather than 0.
            DataTable months = account.getMonthWiseRandD("2024-04-01", "2024-06-30", "AB", "#ALL", "#CASH", null, null).Tables[0];
            Assert.AreEqual(new object[] { 3, 900m, 0m }, new[] { months.Rows.Count, months.Rows[1]["CR"], months.Rows[1]["DR"] });
            Assert.AreEqual(System.DBNull.Value, months.Rows[0]["CR"]);
            DataTable days = account.getDayWiseRandD("2024-05-01", "2024-05-31", "AB", "#ALL", "ABH1", null, null).Tables[0];
            // For ABH1 there is one row per day with movement: 1000 on 2 May, 300 on 3 May and 50
            // on 21 May.
            Assert.AreEqual(new object[] { 3, 1000m, 300m, 50m }, new[] { days.Rows.Count, days.Rows[0]["DR"], days.Rows[1]["DR"], days.Rows[2]["DR"] });
        }

        [Test]
        public void aCancelledVoucherLeavesTheBooks()
        {
            // ABB6 receives 100 in cash on account in July, away from the May figures, and is then
            // reloaded and cancelled.
            VoucherDS cash = VoucherTests.newVoucher("ABB6", "2024-07-20", "AB", "ABH2", "ABS1", 0, 100, "#CASH", null, 100, 0);
            cash.Billmast.Rows[0]["VcTypeId"] = "#1";
            cash.Billmast.Rows[0]["VcTypeSubId"] = "VCC";
            cash.Voucher.Rows[1]["PrefixId"] = "#BY";
            adjust(cash, null, 4, 0, 100);
            post(cash);
            Voucher voucher = new Voucher();
            VoucherDS cancelled = new VoucherDS();
            voucher.fillByID(cancelled, "ABB6");
            Assert.IsTrue(voucher.cancel(cancelled, new ErrorData()));
            string from = "2024-07-01", to = "2024-07-31";
            Assert.AreEqual(System.DBNull.Value, account.getMonthWiseRandD(from, to, "AB", "#ALL", "#CASH", null, null).Tables[0].Rows[0]["DR"]);
            // After the cancel, each of the nine reports returns no rows; new int[9] is the nine
            // expected zeros.
            Assert.AreEqual(new int[9], new[] { account.getDayWiseRandD(from, to, "AB", "#ALL", "#CASH", null, null), account.getCashChittaSummerised(from, to, "AB", "#ALL", null, null),
                account.getAcLedgerEntrywiseSummerised(from, to, "AB", "#ALL", null, null), account.getAcDailyTransaction(from, to, "AB", "#ALL", null, null),
                account.getVchWiseDailyTransaction(from, to, "AB", "#ALL", null, null), account.getDailyTransactionSummary(from, to, "AB", "#ALL", null, null),
                account.getDayWiseTranbalList(from, to, "AB", "#ALL", null), account.getALLLinkedAcGroupBalanceList("Voucher.BillmastId = 'ABB6'", "AB", "#ALL"),
                account.getAcSalesRegWithTaxBreakUp(from, to, "AB", "#ALL", null, null) }.Select(ds => ds.Tables[0].Rows.Count));
        }

        [Test]
        public void theBalancesOfALinkedHeadBySubAccountAndHead()
        {
            // ABB4 is the only voucher on ABH4. That gives one row for ABS1 under Suppliers AB at
            // 50, an opening of 0 before 21 May and a closing of 50 at 31 May.
            DataTable subs = account.getLinkedAcBalance("Voucher.AcmastId = 'ABH4'", "2024-05-31", "AB", "#ALL", null).Tables[0];
            Assert.AreEqual(new object[] { 1, "ABS1", "Suppliers AB", 50m }, new[] { subs.Rows.Count, subs.Rows[0]["AcSubId"], subs.Rows[0]["AcHead"], subs.Rows[0]["Bal"] });
            Assert.AreEqual(50m, account.getLinkedAcHeadBalanceList("Trig_DayAc.AcmastId = 'ABH4'", "AB", "#ALL").Tables[0].Rows[0]["Bal"]);
            Assert.AreEqual(new[] { 0m, 50m }, new[] { account.getLinkedAcOpBal("Voucher.AcmastId = 'ABH4'", "Voucher.Dt < '2024-05-21'", "AB", "#ALL"),
                account.getLinkedAcClBal("Voucher.AcmastId = 'ABH4'", "Voucher.Dt <= '2024-05-31'", "AB", "#ALL") });
        }

        [Test]
        public void aLinkedHeadOutsideTheBalanceSheetOpensAtTheYearStart()
        {
            AccountDS ds = AccountTests.newHead("ABH5", "Commission AB", "#EXPENSES", "ABC");
            ds.Acmast.Rows[0]["LinkSub"] = 1;
            ds.Tables["AcLinkHasSub"].Rows.Add("ABK2", "ABH5", "ABH2");
            account.insert(ds, new ErrorData());
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, T, UcId) VALUES ('ABS2', 'AB2', 'Agents', 3, 'ABH2', 'AB', 'AB', '2024-04-01', 0, 'ADMIN')");
            // ABB7 debits the expense head ABH5 with the new sub-account ABS2 by 70 in January
            // 2025. Counted from the book year's start, February's opening is therefore -70.
            VoucherDS linked = VoucherTests.newVoucher("ABB7", "2025-01-15", "AB", "ABH5", "ABS2", 70, 0, "ABH1", null, 0, 70);
            linked.Voucher.Rows[0]["AcHeadId"] = "ABH2";
            post(linked);
            Assert.AreEqual(-70m, account.getRanddwithOpByLinkAc("ABH5", "2025-02-01", "2025-02-28", "AB", "#ALL").Tables[0].Rows[0]["OpBal"]);
        }

        [Test]
        public void theHeadsLinkedToAnAccountWithItsBalancesOnEach()
        {
            // The linked head ABH2 has no opening and no debit, and shows ABB4's 50 as its credit
            // and closing. At XX the row still comes back, with a closing of 0.
            DataRow head = new LinkList().getLinkedListByAcMastID("ABH4", "2024-05-01", "2024-05-31", "2024-04-01", "AB", "#ALL").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "ABH2", "Suppliers AB", 0m, 0m, 50m, 50m }, new[] { head["AcHeadId"], head["Account"], head["OpBal"], head["Dr"], head["Cr"], head["ClBal"] });
            Assert.AreEqual(0m, new LinkList().getLinkedListByAcMastID("ABH4", "2024-05-01", "2024-05-31", "2024-04-01", "XX", "#ALL").Tables[0].Rows[0]["ClBal"]);
        }
    }
}
