/*
 * Posts, reads and checks vouchers through VoucherWF and Voucher against the test database.
 * setUpVoucherEntry seeds the number series VCNO, the voucher types VCJ and VCC, and the entry
 * date. setUp adds location VC with its book and year dates, the heads VCH1 and VCH2, and the sub
 * accounts of VCH2. newVoucher builds a VoucherDS from groups of four values, which tests either
 * submit as built or change to plant errors. Results are read back through Account, SubAccount,
 * FinalAc and direct SQL; bill-type settings and service tax are checked in tests of their own.
 * Settings flags a test turns on are turned off again within that test.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class VoucherTests
    {
        /// <summary>
        /// Inserts, updates and deletes go through VoucherWF, while reads, cancel and the lock go
        /// through Voucher.
        /// </summary>
        private readonly VoucherWF voucherWF = new VoucherWF();
        private readonly Voucher voucher = new Voucher();
        private readonly Account account = new Account();
        private readonly SubAccount subAccount = new SubAccount();

        /// <summary>
        /// The journal (VCJ of #7) and cash (VCC of #1) voucher types, numbered by the series VCNO (prefix JV),
        /// and the entry date at the end of the year 2024-25.
        /// </summary>
        internal static void setUpVoucherEntry()
        {
            Settings.userInfo.today = "2025-03-31";
            // ON CONFLICT DO NOTHING lets this run again without failing when the rows already
            // exist. Prefix JV gives bill numbers that the tests match against ^JV[0-9]+$.
            TestSql.run("INSERT INTO Nomast (NoMastId, Name, NoGenCode) VALUES ('VCNO', 'Vouchers', 'C') ON CONFLICT DO NOTHING;"
                + " INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, StartNo, EndNo, NoEntryType, NoLocId, NoSecId, Pfix)"
                + " VALUES ('VCC1', 'VCNO', '2000-01-01', '#NR', 1, 0, 0, '#ALL', '#ALL', 'JV') ON CONFLICT DO NOTHING;"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, NoId) VALUES"
                + " ('VCJ', 'Journal', 2, '#7', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO'),"
                + " ('VCC', 'Cash', 2, '#1', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO') ON CONFLICT DO NOTHING");
        }

        /// <summary>
        /// A journal voucher as a front end fills it: lines of four values each, the head, its sub account (or null),
        /// the debit and the credit.
        /// </summary>
        internal static VoucherDS newVoucher(string id, string dt, string loc, params object[] lines)
        {
            VoucherDS ds = new VoucherDS();
            // Every voucher starts as type #7 with sub type VCJ; tests that need another type
            // overwrite VcTypeId and VcTypeSubId afterwards.
            DataRow bill = ds.Billmast.Rows.Add(id, "#7", "VCJ");
            bill["Dt"] = dt;
            bill["LocId"] = bill["SecId"] = loc;
            // BillExtra and BillAdd each get one row keyed by the bill id.
            ds.Tables["BillExtra"].Rows.Add(id);
            ds.Tables["BillAdd"].Rows.Add(id);
            decimal total = 0;
            // Values are read four at a time, so lines.Length must be a multiple of four. Line ids
            // are the bill id, a hyphen and the line index, for example VCB1-0 and VCB1-1.
            for (int i = 0; i < lines.Length; i += 4)
            {
                DataRow line = ds.Voucher.Rows.Add(id + "-" + i / 4);
                line["AcmastId"] = lines[i];
                line["LocId"] = loc;
                // AcmastId always holds the head. With a sub account, AcHeadId repeats the head
                // and AcSubId holds the sub account.
                if (lines[i + 1] != null)
                {
                    line["AcHeadId"] = lines[i];
                    line["AcSubId"] = lines[i + 1];
                }
                line["Dr"] = lines[i + 2];
                line["Cr"] = lines[i + 3];
                total += Convert.ToDecimal(lines[i + 2]);
            }
            bill["TotDr"] = bill["TotCr"] = total;
            return ds;
        }

        /// <summary>
        /// Location VC (year 2024-25), wages VCH1 and deposits VCH2 whose sub accounts are VCS1 (opening balance 150),
        /// VCS2 closed, VCS3 disabled and VCS4 not authenticated.
        /// </summary>
        [OneTimeSetUp]
        public void setUp()
        {
            setUpVoucherEntry();
            // newHead comes from AccountTests. VCH2 is marked HasSubAc before insert because it
            // heads the sub accounts written below.
            account.insert(AccountTests.newHead("VCH1", "Wages VC", "#EXPENSES", "VW"), new ErrorData());
            AccountDS deposits = AccountTests.newHead("VCH2", "Deposits VC", "#LIABILITIES", "VD");
            deposits.Acmast.Rows[0]["HasSubAc"] = 1;
            account.insert(deposits, new ErrorData());
            // The book and the year both start 2024-04-01 and the year ends 2025-03-31; the
            // invalid-voucher test dates vouchers on either side of this range. VCS2, VCS3 and
            // VCS4 each differ from VCS1 in one column: IsClosed 1, T 1, and a null UcId.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, BookBeginDT, YearStartDt, YearEndDt, IsLoc, IsSec)"
                + " VALUES ('VC', 'Vouchers', 'VC', '2024-04-01', '2024-04-01', '2025-03-31', 1, 1);"
                + " INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, IsClosed, T, UcId) VALUES"
                + " ('VCS1', 'VC1', 'Anu', 3, 'VCH2', 'VC', 'VC', '2024-04-01', 0, 0, 'ADMIN'), ('VCS2', 'VC2', 'Old', 3, 'VCH2', 'VC', 'VC', '2024-04-01', 1, 0, 'ADMIN'),"
                + " ('VCS3', 'VC3', 'Off', 3, 'VCH2', 'VC', 'VC', '2024-04-01', 0, 1, 'ADMIN'), ('VCS4', 'VC4', 'New', 3, 'VCH2', 'VC', 'VC', '2024-04-01', 0, 0, NULL);"
                + " INSERT INTO AcOpBal VALUES ('VCS1', 150)");
        }

        [Test]
        public void aPostedVoucherShowsInTheBalancesAndACancelledOneLeavesThem()
        {
            ErrorData errorData = new ErrorData();
            VoucherDS ds = newVoucher("VCB1", "2024-05-10", "VC", "VCH1", null, 545, 0, "VCH2", "VCS1", 0, 545);
            Assert.IsTrue(voucherWF.insert(ds, errorData));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
            string billNo = ds.Billmast.Rows[0]["BillNo"].ToString();
            Assert.That(billNo, Does.Match("^JV[0-9]+$"));
            // getByBillNo maps the generated number back to the bill id.
            Assert.AreEqual("VCB1", voucher.getByBillNo(billNo));
            FinalAc finalAc = new FinalAc();
            // Six figures for VC at 2024-05-31: the closing balances of VCH2 and VCH1, the sub
            // balance of VCS1, the ledger line counts for VCH1 and VCS1, and the trial-balance sum
            // of the two heads.
            Func<object[]> figures = () => new object[] { account.getClbal("VCH2", "2024-05-31", "VC", "#ALL"), account.getClbal("VCH1", "2024-05-31", "VC", "#ALL"),
                subAccount.getAcSubClbal("VCS1", "VCH2", "2024-05-31", "VC", "VC"), account.getAcLedger("2024-04-01", "2024-05-31", "VC", "#ALL", "Voucher.AcmastId = 'VCH1'", null).Tables[0].Rows.Count,
                subAccount.getAcSubLedger("2024-04-01", "2024-05-31", "VC", "VC", "Voucher.AcSubId = 'VCS1'", null, null).Tables[0].Rows.Count,
                finalAc.getTrialBal("2025-03-31", "VC", "VC", null, null, "2024-04-01").Tables[0].Compute("Sum(Amount)", "AcmastId IN ('VCH1', 'VCH2')") };
// After posting, VCH2 and VCS1 are 150 opening + 545 credit = 695, and VCH1 is -545 for its debit.
// Each ledger shows one line, and the trial balance sums 695 - 545 = 150.
Assert.AreEqual(new object[] { 695m, -545m, 695m, 1, 1, 150m }, figures());

            VoucherDS cancelled = new VoucherDS();
            // Cancel works on a dataset filled from the database, not on the one inserted.
            voucher.fillByID(cancelled, "VCB1");
            Assert.IsTrue(voucher.cancel(cancelled, errorData));
            // Cancelling removes the voucher from every figure: the balances return to the opening
            // 150, VCH1 to 0, and both ledgers to no lines.
            Assert.AreEqual(new object[] { 150m, 0m, 150m, 0, 0, 150m }, figures());
        }

        [Test]
        public void aBankVoucherKeepsTheSubAccountOfItsLines()
        {
            AccountDS bank = AccountTests.newHead("H1BK", "Bank H1", "#ASSETS", "H1B");
            // The bank head is marked by AcActId #ACACTBANK. The voucher uses type #2 with sub
            // type H1VB, numbered by VCNO.
            bank.Acmast.Rows[0]["AcActId"] = "#ACACTBANK";
            account.insert(bank, new ErrorData());
            AccountDS deposits = AccountTests.newHead("H1DP", "Deposits H1", "#LIABILITIES", "H1D");
            deposits.Acmast.Rows[0]["HasSubAc"] = 1;
            account.insert(deposits, new ErrorData());
            TestSql.run("INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, NoId) VALUES ('H1VB', 'Bank H1', 2, '#2', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', 'VCNO');"
                + " INSERT INTO Acmast (AcmastId, Account, Name, Type, AcParentId, LocId, SecId, AcOpenDt, IsClosed, T, UcId) VALUES ('H1S1', 'H11', 'Hema', 3, 'H1DP', 'VC', 'VC', '2024-04-01', 0, 0, 'ADMIN')");
            // Debits 10 to sub account H1S1 and 20 to #ACMASPANDLAC, and credits 30 to the bank.
            VoucherDS ds = newVoucher("H1VB1", "2024-06-20", "VC", "H1DP", "H1S1", 10, 0, "#ACMASPANDLAC", null, 20, 0, "H1BK", null, 0, 30);
            ds.Billmast.Rows[0]["VcTypeId"] = "#2";
            ds.Billmast.Rows[0]["VcTypeSubId"] = "H1VB";
            ds.Billmast.Rows[0]["TotDr"] = ds.Billmast.Rows[0]["TotCr"] = 30;
            // The bank line, the third, is given the prefix #TO.
            ds.Voucher.Rows[2]["PrefixId"] = "#TO";
            Assert.IsTrue(voucherWF.insert(ds, new ErrorData()));
            // The bill header is expected to carry the sub account H1S1 taken from its line.
            Assert.AreEqual("H1S1", TestSql.run("SELECT AcSubId FROM Billmast WHERE BillmastId = 'H1VB1'"));
        }

        [Test]
        public void anInvalidVoucherFillsErrorDataAndWritesNothing()
        {
            // Each change spoils one otherwise valid voucher. expected holds, at the same index,
            // text that must appear in the first error.
            Action<VoucherDS>[] changes = {
                ds => ds.Billmast.Rows[0]["TotCr"] = 1,
                ds => ds.Voucher.Rows[1]["AcSubId"] = "VCS2",
                ds => ds.Voucher.Rows[1]["AcSubId"] = "VCS3",
                ds => ds.Voucher.Rows[1]["AcSubId"] = "VCS4",
                ds => { ds.Voucher.Rows[0]["AcHeadId"] = "VCH1"; ds.Voucher.Rows[0]["AcSubId"] = "VCS1"; },
                ds => ds.Voucher.Rows[0]["AcmastId"] = "#CASH",
                ds => { ds.Billmast.Rows[0]["VcTypeId"] = "#1"; ds.Billmast.Rows[0]["VcTypeSubId"] = "VCC"; },
                ds => ds.Billmast.Rows[0]["Dt"] = "2025-05-01",
                ds => ds.Billmast.Rows[0]["Dt"] = "2024-03-01" };
            // In order: mismatched totals; a closed, a disabled and an unauthenticated sub
            // account; VCS1 booked under VCH1; #CASH in a journal; cash type #1 with VCC; a date
            // past the year end; and a date before the book start.
            string[] expected = { "#CMVCH4", "has Closed", "is Disabled", "Authontication", "Not beloings proper account head",
                "Cash A/c is not allowed", "#CMINVALIDCASHINVOUCHER", "#CMVCHDTFINDPERIOD", "#CMVCHDTBOOKFRM" };
            // Master security from 2024-01-01 is turned on so that VCS4, with no UcId, fails the
            // authentication check; it is turned off after the loop.
            Settings.companyInfo.mastSecurity = 1;
            Settings.companyInfo.mastSecurityFdt = new DateTime(2024, 1, 1);
            for (int i = 0; i < changes.Length; i++)
            {
                ErrorData errorData = new ErrorData();
                VoucherDS ds = newVoucher("VCE" + i, "2024-06-10", "VC", "VCH1", null, 10, 0, "VCH2", "VCS1", 0, 10);
                changes[i](ds);
                Assert.IsFalse(voucherWF.insert(ds, errorData), expected[i]);
                DataRow error = errorData.Tables["Error"].Rows[0];
                // The code and the message of the first error are joined with a space, so an
                // expected text may match either column.
                StringAssert.Contains(expected[i], error[0] + " " + error[1]);
            }
            Settings.companyInfo.mastSecurity = 0;
            // None of the nine vouchers may leave a Billmast row.
            Assert.AreEqual(0, Convert.ToInt32(TestSql.run("SELECT count(*) FROM Billmast WHERE BillmastId LIKE 'VCE%'")));
        }

        [Test]
        public void editDeleteAndTheLockOfAllTransactions()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(voucherWF.insert(newVoucher("VCB2", "2024-07-01", "VC", "VCH1", null, 40, 0, "VCH2", "VCS1", 0, 40), errorData));
            VoucherDS ds = new VoucherDS();
            voucher.fillByID(ds, "VCB2");
            // Both lines and both totals are raised from 40 to 60 together, so the edited voucher
            // stays balanced.
            ds.Voucher.Rows[0]["Dr"] = ds.Voucher.Rows[1]["Cr"] = ds.Billmast.Rows[0]["TotDr"] = ds.Billmast.Rows[0]["TotCr"] = 60m;
            Assert.IsTrue(voucherWF.update(ds, errorData));
            Assert.AreEqual(60m, voucher.getVoucherByBillMastID("VCB2").Tables[0].Rows[1]["Cr"]);

            TestSql.run("INSERT INTO Company (CompanyId, Name, PridalinCustomerId) VALUES ('VCO', 'Vouchers', 'VC') ON CONFLICT DO NOTHING");
            // lockAllTransactions stores the lock date on the Company row. The test reads it back
            // into addLockDt, which the insert below is then refused by.
            voucher.lockAllTransactions("2024-07-31", "VC", "ADMIN", "Admin");
            Settings.companyInfo.addLockDt = TestSql.run("SELECT to_char(AddLockDt, 'YYYY-MM-DD') FROM Company WHERE CompanyId = 'VCO'").ToString();
            // VCB3, dated 2024-07-15, falls before the lock date 2024-07-31.
            Assert.IsFalse(voucherWF.insert(newVoucher("VCB3", "2024-07-15", "VC", "VCH1", null, 5, 0, "VCH2", "VCS1", 0, 5), errorData));
            // addLockDt is cleared before the delete of VCB2, itself dated inside the lock, and
            // before the VCB5 insert, both of which must go through.
            Settings.companyInfo.addLockDt = string.Empty;
            StringAssert.StartsWith("Entry Date is less than Add Lock Date", errorData.Tables["Error"].Rows[0][1].ToString());

            Assert.IsTrue(voucherWF.delete(ds, errorData));
            Assert.IsTrue(voucherWF.insert(newVoucher("VCB5", "2024-07-01", "VC", "VCH1", null, 5, 0, "VCH2", "VCS1", 0, 5), errorData));
            // Removing the VCB5 header directly leaves its Voucher and BillExtra rows behind.
            // deleteDeletedRecords is expected to clear them along with any rows left from VCB2.
            TestSql.run("DELETE FROM Billmast WHERE BillmastId = 'VCB5'");
            new Maintenance().deleteDeletedRecords();
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM Voucher WHERE BillmastId IN ('VCB2', 'VCB3', 'VCB5')"));
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM BillExtra WHERE BillmastId IN ('VCB2', 'VCB5')"));
        }

        [Test]
        public void readsVouchersTheirBalancesAndPrintData()
        {
            Assert.IsTrue(voucherWF.insert(newVoucher("VCB4", "2024-08-01", "VC", "VCH1", null, 70, 0, "VCH2", "VCS1", 0, 70), new ErrorData()));
            // getByCondi takes a raw SQL condition on Billmast.
            Assert.AreEqual(1, voucher.getByCondi("Billmast.BillmastId = 'VCB4' AND Billmast.TotDr = 70").Tables[0].Rows.Count);
            Assert.AreEqual("VCB4", voucher.getLast10VoucherList("Billmast.LocId = 'VC'").Tables[0].Rows[0]["BillmastId"]);
            Assert.AreEqual(new DateTime(2024, 8, 1), voucher.getVchDt("VCB4"));
            // For a plain voucher, the fact table id is its own bill id.
            Assert.AreEqual("VCB4", voucher.getFactTableID("VCB4"));
            Assert.AreEqual(220m, voucher.getCurVoucherBalance("VCB4", "VCH2", "VCH2", "VCS1"));
            // Print data is expected to have one row per voucher line. The second row carries the
            // code VC1 and the name Anu from VCS1's account row.
            DataTable print = voucher.getVoucherPrintData("VCB4", null, null).Tables[0];
            Assert.AreEqual(new object[] { 2, "VCH1", "VC1", "Anu" }, new[] { print.Rows.Count, print.Rows[0]["AcmastId"], print.Rows[1]["SubAccount"], print.Rows[1]["SubAcName"] });
        }

        [Test]
        public void theBalanceAsOnAVoucherHoldsTheOpeningBalance()
        {
            Assert.IsTrue(voucherWF.insert(newVoucher("VCQ1", "2024-09-02", "VC", "VCH1", null, 10, 0, "VCH2", "VCS1", 0, 10), new ErrorData()));
            // The expected value comes from SubAccount on the voucher date rather than being
            // hard-coded, so the voucher balance must agree with the sub balance, opening 150
            // included.
            Assert.AreEqual(subAccount.getAcSubClbal("VCS1", "VCH2", "2024-09-02", "VC", "VC"), voucher.getCurVoucherBalance("VCQ1", "VCH2", "VCH2", "VCS1"));
        }

        [Test]
        public void aVoucherPostedInEntryModeIsNumbered()
        {
            ErrorData errorData = new ErrorData();
            // Both entry-mode paths are used: Voucher's, with an extra argument of 1, and
            // VoucherWF's.
            Assert.IsTrue(voucher.insertupdateEntryMode(newVoucher("VCB7", "2024-06-15", "VC", "VCH1", null, 5, 0, "VCH2", "VCS1", 0, 5), errorData, EntryEnum.Insert, 1));
            Assert.IsTrue(voucherWF.insertupdateEntryMode(newVoucher("VCB8", "2024-06-15", "VC", "VCH1", null, 5, 0, "VCH2", "VCS1", 0, 5), errorData, EntryEnum.Insert));
            // Counting distinct numbers that match ^JV[0-9]+$ proves that each voucher got its own
            // JV number.
            Assert.AreEqual(2L, TestSql.run("SELECT count(DISTINCT BillNo) FROM Billmast WHERE BillmastId IN ('VCB7', 'VCB8') AND BillNo ~ '^JV[0-9]+$'"));
        }

        [Test]
        public void billTypesKeepTheirSettingsAndASubTypeTakesItsParentsTradeSettings()
        {
            BillSet billSet = new BillSet();
            BillSetDS parent = new BillSetDS();
            // Parent type #7 is filled from the database and given a BillTypeSet row whose
            // round-off 0.5, trade head SALES and head VCH1 the sub type inherits below.
            billSet.fillByID(parent, "#7");
            parent.Tables["BillTypeSet"].Rows.Add("#7", 0, 0, 0, "VCH1", "SALES", 0.5m, 0, "PL1", 0, 1);
            Assert.IsTrue(billSet.update(parent, new ErrorData()));

            BillSetDS ds = new BillSetDS();
            // Sub type VCT1 under #7 starts with no NoId and with two BillRight rows for the same
            // location and section.
            DataRow type = ds.Tables["Allmast"].Rows.Add("VCT1", "Sales VC", null, 2, "#7");
            type["SecId"] = "VC";
            ds.Tables["BillTypeSet"].Rows.Add("VCT1", 0, 0, 0, null, null, 0, 1, "PL2", 0, 0, 1, 1, 2);
            ds.Tables["BillRight"].Rows.Add("VCR1", "VCT1", "VC", "VC");
            ds.Tables["BillRight"].Rows.Add("VCR2", "VCT1", "VC", "VC");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(billSet.insert(ds, errorData));
            // Two errors are expected: #CMBLANKNOID first, then one with an empty code.
            Assert.AreEqual(new object[] { "#CMBLANKNOID", string.Empty }, new[] { errorData.Tables["Error"].Rows[0][0], errorData.Tables["Error"].Rows[1][0] });
            // Setting the number series and dropping the second BillRight row lets the insert
            // pass.
            type["NoId"] = "VCNO";
            ds.Tables["BillRight"].Rows[1].Delete();
            Assert.IsTrue(billSet.insert(ds, new ErrorData()));

            Common.Model.BillSet properties = billSet.getBillSetProperties("#7", "VCT1");
            // Round-off, trade head and account head come from parent #7. The price list PL2 and
            // the other flags are VCT1's own, and the entity resolves to #VOUCHERBILLTYPE.
            Assert.AreEqual(new object[] { 0.5m, "SALES", "VCH1", 1, 1, "PL2", true, 1, 2, "#VOUCHERBILLTYPE" }, new object[] {
                billSet.getRoundOfftype("#7", "VCT1"), billSet.getTradeHeadTypeByBilltype("#7", "VCT1"), billSet.getBillTypeAcmastId("#7", "VCT1"),
                properties.validateVat, billSet.getLineNarYN("VCT1"), billSet.getPriceListId("VCT1"), billSet.isLockAfterPrint("VCT1"),
                billSet.getLicenceValidationRequired("VCT1"), billSet.getSaveType("VCT1"), billSet.getentityproperty("VCT1").Tables[0].Rows[0]["EntityId"] });

            BillSetDS saved = new BillSetDS();
            billSet.fillByID(saved, "VCT1");
            // With IsOverride set, the sub type stops taking the parent's trade settings, so
            // round-off falls to 0 and the trade head to empty. One BillRight row remains.
            saved.Tables["BillTypeSet"].Rows[0]["IsOverride"] = 1;
            Assert.IsTrue(billSet.update(saved, new ErrorData()));
            Assert.AreEqual(new object[] { 0m, string.Empty, 1 }, new object[] { billSet.getRoundOfftype("#7", "VCT1"),
                billSet.getTradeHeadTypeByBilltype("#7", "VCT1"), saved.Tables["BillRight"].Rows.Count });
            Assert.IsTrue(billSet.delete(saved, new ErrorData()));
            // Deleting the bill type also removes its BillTypeSet row.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM BillTypeSet WHERE AllMastId = 'VCT1'"));
        }

        [Test]
        public void aSalesBillTypeIsAddedUnderTheSeededSalesGroup()
        {
            BillSetDS ds = new BillSetDS();
            // #3 is the parent here. The BillTypeSet row holds only the id, and the entity still
            // comes out as #VOUCHERBILLTYPE.
            DataRow type = ds.Tables["Allmast"].Rows.Add("VCT2", "Sales VC", null, 2, "#3");
            type["SecId"] = "VC";
            type["NoId"] = "VCNO";
            ds.Tables["BillTypeSet"].Rows.Add("VCT2");
            BillSet billSet = new BillSet();
            Assert.IsTrue(billSet.insert(ds, new ErrorData()));
            Assert.AreEqual("#VOUCHERBILLTYPE", billSet.getentityproperty("VCT2").Tables[0].Rows[0]["EntityId"]);
        }

        [Test]
        public void serviceTaxIsWorkedOutAndPostedOnTheVoucherLines()
        {
            // VCH1 is given class VCG, with #CG 9% and #SG 9% from 2024-04-01 and an older #SG
            // rate of 6% from 2023-04-01.
            TestSql.run("UPDATE Acmast SET VatClassId = 'VCG' WHERE AcmastId = 'VCH1';"
                + " INSERT INTO ItVatGrpDet (ItVatGrpDetId, ItVatGrpId, VatClassHeadId, WefDt, TaxRate, OutputTaxAcmastId) VALUES"
                + " ('VCG1', 'VCG', '#CG', '2024-04-01', 9, 'VCCG'), ('VCG2', 'VCG', '#SG', '2024-04-01', 9, 'VCSG'), ('VCG3', 'VCG', '#SG', '2023-04-01', 6, 'VCSG')");
            Settings.generalSetting.isServiceTaxEnabled = true;
            ServiceTax serviceTax = new ServiceTax();
            // On 2024-05-01 both 9% rates apply, and 18% of 1000 is 180. On 2024-03-01 only the 6%
            // #SG rate is in force, giving 60.
            Assert.AreEqual(180m, serviceTax.getServiceTax("VCH1", "2024-05-01", "VC", 1000m, "", ""));
            Assert.AreEqual(60m, serviceTax.getServiceTax("VCH1", "2024-03-01", "VC", 1000m, "", ""));

            VoucherDS ds = newVoucher("VCB6", "2024-05-01", "VC", "VCH1", null, 0, 1005, "VCH2", "VCS1", 1005, 0);
            // autoFillServiceTax works on the lines whose VomastId matches the id it is given,
            // here VM1.
            ds.Voucher.Rows[0]["VomastId"] = "VM1";
            serviceTax.autoFillServiceTax(ds.Voucher, "VM1", "2024-05-01", "VC", "VOUCHER", "", "", 1m);
            // The flag is cleared before the asserts, so a failing assert does not leave service
            // tax on for later tests.
            Settings.generalSetting.isServiceTaxEnabled = false;
            // Two tax lines are added, making four, and Sum(Cr) rises by 180, from 1005 to 1185.
            // The first line records 90 as SGSTAMT and 9 as CGST.
            Assert.AreEqual(new object[] { 1185m, 90m, 9m, 4 }, new object[] { ds.Voucher.Compute("Sum(Cr)", null), ds.Voucher.Rows[0]["SGSTAMT"],
                ds.Voucher.Rows[0]["CGST"], ds.Voucher.Rows.Count });
        }

        [Test]
        public void serviceTaxOfAHeadTaxedByATaxActIsWorkedOutFromItsGstRates()
        {
            // VCH3 has no VatClassId. Its rates come from GSTData for tax act VCGST and trade type
            // #SALE, which both calls pass.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Name, Type, TaxActId) VALUES ('VCH3', 'VF', 'Fees VC', 2, 'VCGST');"
                + " INSERT INTO GSTData (GSTDataId, TaxActId, TradeType, WefDt, VatClassHeadId, TaxRate, OutputTaxAcmastId) VALUES"
                + " ('VCT1', 'VCGST', '#SALE', '2024-04-01', '#CG', 9, 'VCCG'), ('VCT2', 'VCGST', '#SALE', '2024-04-01', '#SG', 9, 'VCSG')");
            Settings.generalSetting.isServiceTaxEnabled = true;
            ServiceTax serviceTax = new ServiceTax();
            Assert.AreEqual(180m, serviceTax.getServiceTax("VCH3", "2024-05-01", "VC", 1000m, "#SALE", ""));
            VoucherDS ds = newVoucher("VCB7", "2024-05-01", "VC", "VCH3", null, 0, 1000, "VCH2", "VCS1", 1000, 0);
            ds.Voucher.Rows[0]["VomastId"] = "VM2";
            serviceTax.autoFillServiceTax(ds.Voucher, "VM2", "2024-05-01", "VC", "VOUCHER", "#SALE", "", 1m);
            Settings.generalSetting.isServiceTaxEnabled = false;
            // The added lines credit the output accounts VCCG and VCSG with 9% of 1000, that is 90
            // each, for four lines in all.
            Assert.AreEqual(new object[] { 90m, 90m, 4 }, new object[] { ds.Voucher.Select("AcmastId = 'VCCG'")[0]["Cr"],
                ds.Voucher.Select("AcmastId = 'VCSG'")[0]["Cr"], ds.Voucher.Rows.Count });
        }
    }
}
