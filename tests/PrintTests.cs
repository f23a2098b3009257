/*
 * Runs the text prints QuotationPrint and DcBrametro against one quotation that setup saves and
 * reads back. Setup adds the section, title, accounts, unit and item that the headings draw on,
 * then 25 lines and two terms. Both tests pass the same filled DataSet through the print helper
 * and match fragments of the captured text. The quotation print runs over two pages, while the
 * challan fits these lines on one.
 */
using System.Configuration;
using System.Data;
using System.IO;
using BusinessRules.Rep;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    /// <summary>
    /// The text prints: each is written to the printer port of App.config (a file here) and read back.
    /// </summary>
    [TestFixture]
    public class PrintTests
    {
        /// <summary>
        /// Filled once in setup and shared by both tests, which only read it.
        /// </summary>
        private QuotationDS quotation;

        [OneTimeSetUp]
        public void masters()
        {
            // PRSEC supplies the name, address, TIN, CST, phone and fax printed in the heading.
            // The BillTypeSet row for PRVST supplies the title "PR QUOTATION".
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, MailName, Add1, Add2, Add3, Post, PinCode, TinNo, CstNo, PhoneNo, FaxNo)"
                + " VALUES ('PRSEC', 'PR Section', 'PR Traders', 'PR Road', 'PR Nagar', 'PR City', 'PR Post', '575001', 'TIN7', 'CST7', '0824-1', 'FAX7');"
                + " INSERT INTO BillTypeSet (AllMastId, RepTitle) VALUES ('PRVST', 'PR QUOTATION');"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('PRPARTY', 'PR Party', 2), ('PRVAT', 'PR Vat', 2), ('PRFRT', 'PR Freight', 2);"
                + " INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('PRNOS', 'Nos', '#C1', '#NA', 1);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, UnitId) VALUES ('PRIT', 'PRIT', 'PR Item', 'PRNOS')");
            QuotationDS ds = new QuotationDS();
            // The header uses subtype PRVST for its title, "PRQ/7" as the reference number,
            // PRPARTY as the party and PRSEC as the section.
            ds.Tables["QuotMast"].Rows.Add("PRQ1", "2024-05-10", "#5", "PRVST", null, null, null, 0, null, "PRQ/7", "PRPARTY", null, null, "PRSEC");
            // The last figure, 2504.5, is the total that appears in words and as the challan's
            // Total Amount. "LR-77" and "2 Boxes" are the dispatch details that the challan
            // prints.
            ds.Tables["QuotAdd"].Rows.Add("PRQ1", "PR Customer", "PR Street", "PR Town", "PR District", "ENQ-9", "2024-05-02", null, 2500, 10, 14.5, 0, 2504.5,
                "PR FM", "PR PSR", "LR-77", "2024-05-11", "PR Carriers", "2 Boxes");
            for (int i = 1; i <= 25; i++)
            {
                ds.Tables["QuotDet"].Rows.Add("PRQ1D" + i.ToString("00"), "PRQ1", "PRIT", null, "PRNOS", null, null, 2, 2, 50, i == 1 ? 10 : 0, i == 1 ? 90 : 100);
            }
            // The item VAT term of 4.5 prints as "Tot. Taxes" and the freight term of 10 as "Total
            // OC".
            ds.Tables["QuotTerm"].Rows.Add("PRQ1T1", "PRQ1", "#ALLMAONITEMVATRATE", "PRVAT", null, 5, 4.5);
            ds.Tables["QuotTerm"].Rows.Add("PRQ1T2", "PRQ1", "#FREIGHT", "PRFRT", null, 0, 10);
            Assert.IsTrue(new Quotation().insert(ds, new ErrorData()));
            quotation = new QuotationDS();
            new Quotation().fillByID(quotation, "PRQ1");
        }

        /// <summary>
        /// Prints through the class as the front end does and gives what the printer got.
        /// </summary>
        internal static string print(BasePrint print, DataSet ds)
        {
            // The port file is deleted first, so the text read back holds only this call's output.
            File.Delete(ConfigurationManager.AppSettings["PrinterPort"]);
            print.print(ds);
            return File.ReadAllText(ConfigurationManager.AppSettings["PrinterPort"]);
        }

        [Test]
        public void aQuotationPrintsItsHeadingLinesAndTotalsOverTwoPages()
        {
            string text = print(new QuotationPrint(), quotation);
            StringAssert.Contains("\u000e             PR QUOTATION\r", text);
            StringAssert.Contains("TIN:TIN7   CST NOCST7  Phone: 0824-1     FAX7", text);
            StringAssert.Contains("Ref No : PRQ/7", text);
            StringAssert.Contains("  1|PR Item                                      |Nos  |   50.000|    2.00|    100.00|\r", text);
            StringAssert.Contains("Continued to Next Page", text);
            StringAssert.Contains(" 25|PR Item ", text);
            StringAssert.Contains("Tot. Taxes :           4.50\r", text);
            StringAssert.Contains("Total OC :          10.00\r", text);
            StringAssert.Contains("Rupees Two Thousand Five Hundred Four and Fifty Paise Only", text);
            // Page numbers are right-aligned in 85 columns. The last page ends with an extra line
            // feed after "\r\n".
            StringAssert.Contains("1".PadLeft(85) + "\r\n", text);
            StringAssert.EndsWith("2".PadLeft(85) + "\r\n\n", text);
        }

        [Test]
        public void aDeliveryChallanPrintsItsDispatchDetailsOnOnePage()
        {
            string text = print(new DcBrametro(), quotation);
            StringAssert.Contains("PR QUOTATION", text);
            StringAssert.Contains("LR/RR NO:               LR-77  Dt : ", text);
            StringAssert.Contains("Packings:2 Boxes", text);
            StringAssert.Contains(" 25|PR Item ", text);
            // The challan prints all 25 lines without a page break.
            StringAssert.DoesNotContain("Continued to Next Page", text);
            StringAssert.Contains("Total Amount:        2504.50\r", text);
        }
    }
}
