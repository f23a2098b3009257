/*
 * Extends the TradeTests and GoodsTests fixtures with tests that post a bill or a goods note, read
 * it back and check the printed text. postBill seeds the location header and a bill type for the
 * given voucher type, then posts one line through TradeWF. It returns the bill as stored, so every
 * layout prints the same known figures. The checks use StringAssert.Contains, so only the listed
 * fragments are compared, never whole pages.
 */
using System.Data;
using System.Linq;
using BusinessRules.Rep;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// The text prints of the trade bills, on the masters of TradeTests: a bill posted through TradeWF and read back
    /// through Trade.fillByID, as the front end prints it (PrintTests.print reads back what the printer got).
    /// </summary>
    public partial class TradeTests
    {
        /// <summary>
        /// Posts a bill of 4 TR Soap at 8 less a discount of 2.5% (0.80), 5% tax, with the details its prints show,
        /// in a bill type of the type given titled TR INVOICE; gives the bill as read back.
        /// </summary>
        private TradeDS postBill(string id, string vcType)
        {
            // The conflict clauses let several tests post bills of the same type, as three of them
            // do with #3; the LocSec update simply rewrites the same header each time.
            TestSql.run("UPDATE LocSec SET MailName = 'TR Traders', Add1 = 'Car Street', PinCode = '575001', PhoneCode = '0824', PhoneNo = '2420' WHERE LocSecId = 'TRL';"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('TR" + vcType + "', 'TR " + vcType + "', 2, '" + vcType
                + "', '#VOUCHERBILLTYPE', 'VCNO') ON CONFLICT DO NOTHING; INSERT INTO BillTypeSet (AllMastId, RepTitle) VALUES ('TR" + vcType + "', 'TR INVOICE') ON CONFLICT DO NOTHING");
            TradeDS ds = newBill(id, vcType, "2025-02-10", 4, 8);
            // Points the bill at the type just seeded, whose RepTitle becomes the heading of the
            // print.
            ds.Billmast.Rows[0]["VcTypeSubId"] = "TR" + vcType;
            ds.Billmast.Rows[0]["Tm"] = "2025-02-10 10:30";
            ds.BillDet.Rows[0]["DisRate"] = 2.5m;
            // 2.5% of the gross 4 × 8 = 32 is 0.80.
            ds.BillDet.Rows[0]["Discount"] = 0.8m;
            DataRow add = ds.Tables["BillAdd"].Rows[0];
            add["Name"] = "Ravi Stores";
            add["OrderNo"] = "ORD-5";
            add["LrNo"] = "LR-9";
            add["GrossTot"] = 32;
            add["TotTerm"] = 1.6m;
            // GrossTot 32 plus TotTerm 1.60 (5% of 32) gives 33.60, which prints as the total and
            // in words.
            add["TotNetAmt"] = 33.6m;
            ds.Tables["Narration"].Rows.Add(id, "As per order ORD-5");
            if (vcType == "#53")
            {
                // A transfer takes the quantity as entered, clears it off a goods note and writes no voucher lines.
                ds.BillDet.Rows[0]["Qty"] = 4;
                // Ties line id + "-1" to TRG53, with the same item, accounts and quantity 4 as the
                // bill line.
                DataRow track = ds.Tables["GoodsTrack"].Rows.Add(id + "-K", "TRG53", null, id, id + "-1");
                track["ItMastId"] = "TRI1";
                track["AcmastId"] = "TRH1";
                track["AcSubId"] = "TRS1";
                track["Qty"] = 4;
                ds.BillDet.Rows[0]["TradeCode"] = "OUT";
                ds.Voucher.Clear();
            }
            // The type is passed as the failure message, so a failing call names the bill type
            // that broke.
            Assert.IsTrue(tradeWF.insert(ds, new ErrorData(), vcType), vcType);
            // The prints read this stored copy, so they show the number and values that the insert
            // saved.
            TradeDS saved = new TradeDS();
            trade.fillByID(saved, id);
            return saved;
        }

        private static void assertPrint(BasePrint print, TradeDS bill, params string[] expected)
        {
            string text = PrintTests.print(print, bill);
            foreach (string part in expected)
            {
                // The bill number is only known after posting, so "{no}" in a fragment is filled
                // from the saved row; the print class name labels any failure.
                StringAssert.Contains(part.Replace("{no}", bill.Billmast.Rows[0]["BillNo"].ToString()), text, print.GetType().Name);
            }
        }

        [Test]
        public void aSaleIsPrintedInEachInvoiceLayout()
        {
            TradeDS sale = postBill("TRP1", "#3");
            // This is the shared start of the item line (serial, name, unit, 8.000 and 4.00), and
            // each layout appends its own tail.
            string line = "  1|TR Soap                            |Piece TR|    8.000|   4.00|";
            string[] common = { "\u000e                  TR INVOICE\r", "Inv No : {no}\t Date : ", "Ravi Stores", "L.R.No. :           LR-9",
                "Total Amount:   33.60\r", "As per order ORD-5\r", "Rupees Thirty Three and Sixty Paise Only                                        33.60\r" };
            // SalesPrint adds the 5.00 tax rate and the 2.50 discount rate, the VAT line, and the
            // phone joined from PhoneCode and PhoneNo.
            assertPrint(new SalesPrint(), sale, common.Concat(new[] { line + " 5.00| 2.50|     32.80|\r", "5.0000% VAT:1.60", "Phone: 0824-2420" }).ToArray());
            // The CST layout leaves the tax rate column blank.
            assertPrint(new SalesPrintCST(), sale, common.Concat(new[] { line + "     | 2.50|     32.80|\r" }).ToArray());
            assertPrint(new SalesPrintCredit(), sale, common.Concat(new[] { line + " 5.00| 2.50|     32.80|\r", "Terms.  :     CREDIT" }).ToArray());
        }

        [Test]
        public void theInvoiceFooterPrintsTheThirdTermAndTheOthersInTheirColumn()
        {
            TradeDS sale = postBill("H3P1", "#3");
            foreach (BasePrint print in new BasePrint[] { new SalesPrint(), new SalesPrintCredit() })
            {
                // Tot. Taxes is the 1.60 term, and the second line shows the other charges at zero
                // for this bill.
                assertPrint(print, sale, "|                     |                     | Tot. Taxes :    1.60\r",
                    "EXAMPTED SALE:       |                     |     OTHERS        :0|   Total OC :   0.00\r");
            }
        }

        [Test]
        public void purchasesReturnsAndTransfersArePrinted()
        {
            // The purchase layout puts quantity before rate, while both returns keep the sale
            // order; only the sales return shows the tax and discount columns.
            assertPrint(new PurchasePrint(), postBill("TRP2", "#4"), "TR INVOICE\r", "Pur No :{no}\t Date : ",
                "  1|TR Soap                                      |Piece TR|   4.00|    8.000|     32.80|\r", "Net Amt :33.60", "Remarks :       As per order ORD-5");
            assertPrint(new PurchaseReturnPrint(), postBill("TRP3", "#123"), "TR INVOICE\r", "Ref No : {no}\t Date : ",
                "  1|TR Soap                                      |Piece TR|    8.000|   4.00|     32.80|\r", "Net Amount:   33.60");
            assertPrint(new SalesReturnPrint(), postBill("TRP4", "#124"), "TR INVOICE\r", "Ref No : {no}\t Date : ",
                "  1|TR Soap                            |Piece TR|    8.000|   4.00| 5.00| 2.50|     32.80|\r", "Rupees Thirty Three and Sixty Paise Only");
            // The transfer line puts the item code before the name and shows 32.00, the plain 4 ×
            // 8.
            assertPrint(new TransferIssue(), postBill("TRP5", "#53"), "TR INVOICE\r", "TR  No : {no}\t Date : ",
                "  1|TR-001-TR Soap                |Piece TR|    0.000|    4.00|    8.0000| 5.00|    32.00|\r", "Net Amount :", "33.60\r",
                "Particulars: As per order ORD-5");
        }

        [Test]
        public void theBillPrintsShowTheTimeOfTheBill()
        {
            // One sale serves every layout here, including the purchase and transfer ones, since
            // only the time fragment is checked.
            TradeDS sale = postBill("TRP6", "#3");
            foreach (BasePrint print in new BasePrint[] { new SalesPrint(), new SalesPrintCST(), new SalesPrintCredit(), new PurchasePrint() })
            {
                assertPrint(print, sale, "Time: 10:30");
            }
            // TransferIssue spaces its time label differently.
            assertPrint(new TransferIssue(), sale, "Time :10:30");
        }
    }

    /// <summary>
    /// The goods receipt print, on the masters of GoodsTests: a note posted through Goods and read back through Goods.fillByID.
    /// </summary>
    public partial class GoodsTests
    {
        [Test]
        public void aGoodsReceiptIsPrintedWithItsLinesTermsAndTotals()
        {
            // Gives the location a mail name, titles the GDGRN type, and adds the freight account
            // and the item that the note uses.
            TestSql.run("UPDATE LocSec SET MailName = 'GD Stores' WHERE LocSecId = 'GD'; UPDATE BillTypeSet SET RepTitle = 'GOODS RECEIPT' WHERE AllMastId = 'GDGRN';"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('GDFRT', 'GD Freight', 2); INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('GDIP', 'GDIP', 'GD Soap')");
            GoodsDS ds = newNote("GDP1", "GDGRN", "GDIP", 5, null);
            ds.Tables["GoodsMast"].Rows[0]["Remark"] = "Checked";
            ds.Tables["GoodsDet"].Rows[0]["Amount"] = 9.5m;
            // 9.50 is the gross 5 × 2 = 10 less this 0.50 discount.
            ds.Tables["GoodsDet"].Rows[0]["Discount"] = 0.5m;
            DataRow add = ds.Tables["GoodsAdd"].Rows[0];
            add["Add1"] = "Market Road";
            add["PartyBillNo"] = "PB-12";
            add["LRNo"] = "LR-3";
            add["GrossTot"] = 10;
            add["TotDiscount"] = 0.5m;
            add["TotTerm"] = 1.5m;
            // 10 gross − 0.50 discount + 1.50 terms = 11, which prints as "Rupees Eleven Only".
            add["TotNetAmt"] = 11;
            // The VAT term at rate 5 is 0.50, which is 5% of the gross 10; together with the
            // freight term of 1 below it makes TotTerm 1.50.
            ds.Tables["GoodsTerm"].Rows.Add("GDP1V", "GDP1", "#ALLMAONITEMVATRATE", "GDPARTY", null, null, 5, 0.5m);
            ds.Tables["GoodsTerm"].Rows.Add("GDP1F", "GDP1", "#FREIGHT", "GDFRT", null, null, 0, 1);
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(goods.insert(ds, errorData), messages(errorData));
            GoodsDS saved = new GoodsDS();
            goods.fillByID(saved, "GDP1");
            // Prints the note as read back, so BillNo holds the number that insert assigned.
            string text = PrintTests.print(new GrnPrint(), saved);
            foreach (string part in new[] { "\u000e                 GOODS RECEIPT\r", "GRN No       : " + saved.Tables["GoodsMast"].Rows[0]["BillNo"],
                "Party BillNo :PB-12", "GD Party", "Market Road", "  1|GD Soap                                      |     |   5.00|    2.000|     10.00|\r",
                "5 % VAT : 0.50    GROSS AMT :10.00\r", "GD Freight:1.00", "Net Amt :11.00\r", "LR/GC NOTE NO   :                LR-3",
                "Remarks :                  Checked", "Rupees Eleven Only" })
            {
                StringAssert.Contains(part, text);
            }
        }
    }
}
