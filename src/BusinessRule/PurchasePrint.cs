/*
 * Writes a purchase bill as fixed-width text to a temporary file and sends that file to the
 * printer. print fetches the bill's item rows and writes them in pages of 72 counted lines. Each
 * page gets a header from printPageHeadder and a footer from printPageFooter, and pages other than
 * the last get a blank terms block. The last page is padded with empty rows and closed with the
 * real terms block. pgno and TotEdCessOtherAmt are fields shared between print and the helpers, so
 * printTerm must run after the item loop has filled the total.
 */
using System;
using System.Data;
using System.IO;

namespace BusinessRules.Rep
{
    /// <summary>
    /// print calls base.print() before building its own text. All data comes from the tables of the
    /// passed DataSet plus lookups made while writing.
    /// </summary>
    public class PurchasePrint : BasePrint
    {
        /// <summary>
        /// Page number printed top-right by printPageHeadder. print resets it to 1 and increments
        /// it before each later header.
        /// </summary>
        private int pgno;
        /// <summary>
        /// Running sum of the EDAmount, CessAmt and OtherAmt values of printed item rows. printTerm
        /// adds it into the OTHERS figure.
        /// </summary>
        decimal TotEdCessOtherAmt;
        public PurchasePrint()
            : base()
        {

        }

        public override void print(DataSet tradeDS)
        {
            base.print();
            pgno = 1;
            string strcPath;
            strcPath = Common.Utility.getTempTxtFileName();
            StreamWriter sw = new StreamWriter(strcPath);

            // Line budget: items may be written while nCurLine + 10 + 6 stays below 72, which
            // means while nCurLine is under 56. nCurLine starts each page at 20, so a page holds
            // 36 item rows.
            int nMaxLine = 72;
            int nHeadderLines = 10;
            int nFooderLines = 6;
            int nTermsLines = 20;
            int nCurLine = 0;
            TotEdCessOtherAmt = 0;
            printPageHeadder(sw, tradeDS);
            nCurLine = nCurLine + nTermsLines;
          
            DataSet billdetailDS;
            Trade trade = new Trade();
            // Item rows come from a separate query keyed on the first Billmast row's BillmastId.
            // The other tables of tradeDS feed only the header, footer and terms.
            billdetailDS = trade.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString());
            int i = 0;
            for (int indx = 0; indx < billdetailDS.Tables[0].Rows.Count; indx++)
            {
                DataRow mytradeDet = billdetailDS.Tables[0].Rows[indx];

                // Trace: the first row sees 20+16=36<72 and prints. The row seen at nCurLine 55
                // gives 71<72 and prints, leaving 56. The next row gives 72, which fails, so the
                // else branch starts a new page.
                if ((nCurLine + nHeadderLines + nFooderLines) < nMaxLine)
                {
                    nCurLine++;
                    i = i + 1;
                    decimal TotAmt=0;
                    decimal Amount = 0;
                    decimal Discount = 0;
                    decimal SDAmt=0;
                    decimal EdAmt=0;
                    decimal CessAmt=0;
                    decimal OtherAmt=0;
                     
                    // A DBNull, null or empty value counts as zero, and any other value is parsed
                    // as a decimal. The same pattern repeats for each amount column below.
                    if ((mytradeDet["AMOUNT"].Equals(System.DBNull.Value)) | (mytradeDet["AMOUNT"] == null) | (mytradeDet["AMOUNT"].ToString() == string.Empty))
                    {
                        Amount = 0;
                    }
                    else
                    {
                        Amount = decimal.Parse(mytradeDet["AMOUNT"].ToString());
                    }

                    if ((mytradeDet["Discount"].Equals(System.DBNull.Value)) | (mytradeDet["Discount"] == null) | (mytradeDet["Discount"].ToString() == string.Empty))
                    {
                        Discount = 0;
                    }
                    else
                    {
                        Discount = decimal.Parse(mytradeDet["Discount"].ToString());
                    }


                    if ((mytradeDet["SD"].Equals(System.DBNull.Value)) | (mytradeDet["SD"] == null) | (mytradeDet["SD"].ToString() == string.Empty))
                    {
                        SDAmt = 0;
                    }
                    else
                    {
                        SDAmt = decimal.Parse(mytradeDet["SD"].ToString());
                    }

                    if ((mytradeDet["EDAmount"].Equals(System.DBNull.Value)) | (mytradeDet["edAmount"] == null) | (mytradeDet["edAmount"].ToString() == string.Empty))
                    {
                        EdAmt = 0;
                    }
                    else
                    {
                        EdAmt = decimal.Parse(mytradeDet["EDAmount"].ToString());
                        // Only parsed, non-blank values are added. The same holds for cess and
                        // other amounts below.
                        TotEdCessOtherAmt = TotEdCessOtherAmt + EdAmt;
                    }

                    if ((mytradeDet["CessAmt"].Equals(System.DBNull.Value)) | (mytradeDet["cessAmt"] == null) | (mytradeDet["cessAmt"].ToString() == string.Empty))
                    {
                        CessAmt = 0;
                    }
                    else
                    {
                        CessAmt = decimal.Parse(mytradeDet["CessAmt"].ToString());
                        TotEdCessOtherAmt = TotEdCessOtherAmt + CessAmt;
                    }

                    if ((mytradeDet["OtherAmt"].Equals(System.DBNull.Value)) | (mytradeDet["OtherAmt"] == null) | (mytradeDet["OtherAmt"].ToString() == string.Empty))
                    {
                        OtherAmt = 0;
                    }
                    else
                    {
                        OtherAmt = decimal.Parse(mytradeDet["otherAmt"].ToString());
                        TotEdCessOtherAmt = TotEdCessOtherAmt + OtherAmt;
                    }
                    // Printed row amount, for example Amount 100, Discount 5, SD 0, EdAmt 8,
                    // CessAmt 2, OtherAmt 0 gives 95.
                    TotAmt = Amount + Discount + SDAmt - EdAmt - CessAmt - OtherAmt; 

                    // The column widths 3, 45, 5, 7, 9 and 10 match the heading row written by
                    // printPageHeadder. Item names longer than 45 characters are cut to 45.
                    sw.WriteLine(i.ToString().PadLeft(3) + "|"
                           + mytradeDet["itname"].ToString().Substring(0, (mytradeDet["itname"].ToString().Length > 45) ? 45 : mytradeDet["itname"].ToString().Length).PadRight(45) + "|"
                           + mytradeDet["unitname"].ToString().PadRight(5) + "|"
                           + mytradeDet["qty"].ToString().Substring(0, mytradeDet["qty"].ToString().Length - 1).PadLeft(7) + "|"
                           + mytradeDet["Rate"].ToString().Substring(0, mytradeDet["Rate"].ToString().Length - 1).PadLeft(9) + "|"
                           + decimal.Parse(TotAmt.ToString()).ToString().PadLeft(10) + "|\r");
                }
                else
                {
                    pgno++;
                    // Stepping indx back cancels the loop's increment, so the row that did not fit
                    // is printed first on the new page.
                    indx = indx - 1;
                    // The six blank lines take the place of printTerm's six lines, so continued
                    // pages keep the same height as the last page.
                    printDummyTerm(sw);
                    printPageFooter(sw, tradeDS);
                    printPageHeadder(sw, tradeDS);
                    // The new header counts as 20 lines, as on the first page.
                    nCurLine = nTermsLines;
                }
            }

            // Writes empty bordered rows until nCurLine reaches 72-6-10 = 56, so the last page's
            // grid runs to the same depth as full pages.
            for (int j = nCurLine; j < (nMaxLine - nFooderLines - nHeadderLines) ; j++)
            {
                nCurLine = nCurLine + 1;
                sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|"
                    + string.Empty.ToString().PadRight(45) + "|"
                    + string.Empty.ToString().PadRight(5) + "|"
                    + string.Empty.ToString().PadLeft(7) + "|"
                    + string.Empty.ToString().PadLeft(9) + "|"
                    + string.Empty.ToString().PadLeft(10) + "|\r");

            }
            // Writes a footer and a fresh header when the counted lines plus the header and footer
            // allowance exceed 72.
            if (nCurLine + nHeadderLines +  nFooderLines > nMaxLine)
            {
                pgno++;
                printPageFooter(sw, tradeDS);
                printPageHeadder(sw, tradeDS);
                nCurLine = nTermsLines;
            }


            pgno++;
            // The real terms block and footer are written once, at the end of the last page.
            printTerm(sw, tradeDS);
            nCurLine = nCurLine + nFooderLines;
            printPageFooter(sw, tradeDS);
            nCurLine = nCurLine + nTermsLines;


            // The writer is flushed and closed before printTxtFile reads the file, so the printed
            // file is complete.
            sw.Flush();
            sw.Close();
            Common.Utility.printTxtFile(strcPath);



        }

        /// <summary>
        /// Writes the page header: the page number, a centred report title from the voucher
        /// sub-type, the branch name, address and tax line, the bill and party details, and the
        /// item column heading. It looks up BillSet and Loc again on every page.
        /// </summary>
        private void printPageHeadder(StreamWriter sw, DataSet tradeDS)
        {
            BillSet billset = new BillSet();
            Loc loc = new Loc();
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            DataSet billsetDS = billset.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet LocDS = loc.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            sw.WriteLine(pgno.ToString().PadLeft(75));

            // Centres within 47 columns: a 21-character title gives nPad (47-21)/2 = 13, so it is
            // padded to 34. A title longer than 47 gives a negative nPad, and PadLeft then leaves
            // it unchanged.
            int nPad = (47 - billsetDS.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length) / 2;
            // The title, and the name below, are prefixed with control character 14.
            sw.WriteLine(((char)14).ToString() + billsetDS.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(billsetDS.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length + nPad) + "\r");

            sw.WriteLine("".PadLeft(87, '-') + "\r");

            // The mail name is centred within 40 columns the same way.
            nPad = (40 - LocDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
            sw.WriteLine(((char)14).ToString() + LocDS.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(LocDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + nPad) + "\r");

            string strAddress = LocDS.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " +
                                LocDS.Tables[0].Rows[0]["add2"].ToString().Trim() + "   " +
                                LocDS.Tables[0].Rows[0]["add3"].ToString().Trim() + "   " +
                                LocDS.Tables[0].Rows[0]["post"].ToString() + "   " +
                                LocDS.Tables[0].Rows[0]["pincode"].ToString().Trim();
            // The address parts are joined with three spaces and centred within the 87-column rule
            // width.
            nPad = (87 - strAddress.Length) / 2;
            sw.WriteLine(strAddress.PadLeft(strAddress.Length + nPad) + "\r");

            string strPhone = "TIN:" +
                    LocDS.Tables[0].Rows[0]["Tinno"].ToString().Trim() +
                    "   CST NO" +
                    LocDS.Tables[0].Rows[0]["CSTNO"].ToString().Trim() +
                    "  Phone: " +
                    LocDS.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() +
                    "     " +
                    LocDS.Tables[0].Rows[0]["Faxno"].ToString();
            nPad = (87 - strPhone.Length) / 2;
            sw.WriteLine(strPhone.PadLeft(strPhone.Length + nPad) + "\r");




            sw.WriteLine("".PadLeft(87, '-') + "\r");

            // {0:t} formats the bill's tm value as a short time in the current culture.
            string strTime = string.Format("{0:t}", tradeDS.Tables["billmast"].Rows[0]["tm"]);
            // Only the first ten characters of the date's string form are printed.
            sw.WriteLine("RECEIVED FROM ".PadRight(40) + "Pur No :" + tradeDS.Tables["billMast"].Rows[0]["billno"].ToString() + "\t Date : " + tradeDS.Tables["billMast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(10) + "  Time: " + strTime + "\r");
            // A missing party date prints as a single space padded to 10.
            string strPartyDt = (tradeDS.Tables["billadd"].Rows[0]["partydt"] == DBNull.Value ? " " : tradeDS.Tables["billadd"].Rows[0]["partydt"].ToString().Substring(0, 10).PadLeft(10));
            sw.WriteLine(string.Empty.PadLeft(40) + "BillNo  :    " + tradeDS.Tables["billadd"].Rows[0]["partybillno"].ToString() + "\t Date   : " + strPartyDt.PadLeft(10) + "\r");
            sw.WriteLine(tradeDS.Tables["billAdd"].Rows[0]["Name"].ToString().PadRight(40));
            sw.WriteLine(tradeDS.Tables["billAdd"].Rows[0]["Add1"].ToString().PadRight(40));
            sw.WriteLine(tradeDS.Tables["billAdd"].Rows[0]["Add2"].ToString().PadRight(40));
            sw.WriteLine(tradeDS.Tables["billAdd"].Rows[0]["Add3"].ToString().PadRight(40) + "\n\n");


            sw.WriteLine("".PadLeft(87, '-') + "\r");
            // The heading widths match the item rows written in print.
            sw.WriteLine("S N|Product/Particulars                          |Pkng |   Qty |     Rate|    Amount|\r");
            sw.WriteLine("".PadLeft(87, '-') + "\r");
        }

        /// <summary>
        /// Writes the footer: the carrier name, the branch signature name, LR and vehicle numbers,
        /// the first Narration row, and the receiver signature line, followed by three blank lines.
        /// </summary>
        private void printPageFooter(StreamWriter sw, DataSet tradeDS)
        {
            Allmast allmast = new Allmast();
            DataSet dsAllMast = allmast.getByID((tradeDS.Tables["billAdd"].Rows[0]["CarrierId"] == null ? string.Empty : tradeDS.Tables["billAdd"].Rows[0]["CarrierId"].ToString()));

            string strcarrier = string.Empty;
            // The carrier name stays empty when the lookup finds no row.
            if (dsAllMast.Tables[0].Rows.Count > 0)
            {
                strcarrier = dsAllMast.Tables[0].Rows[0]["name"].ToString();
            }
            Loc loc = new Loc();
            DataSet dsLoc = loc.getByID(tradeDS.Tables["billMast"].Rows[0]["SecId"].ToString());
            sw.WriteLine("".PadLeft(87, '-') + "\r");
            string strName = "FOR " + dsLoc.Tables[0].Rows[0]["mailName"].ToString();
            sw.WriteLine("NAME OF CARRIER :" + strcarrier.PadLeft(20) + strName.PadLeft(50) + " \r");
            sw.WriteLine("LR/GC NOTE NO   :" + tradeDS.Tables["billAdd"].Rows[0]["LRNo"].ToString().PadLeft(20) + " \r");
            sw.WriteLine("VECHICLE NO     :" + tradeDS.Tables["billAdd"].Rows[0]["vehicleNo"].ToString().PadLeft(20) + " \r");

            sw.WriteLine("Remarks :" + tradeDS.Tables["Narration"].Rows[0]["Narration"].ToString().PadLeft(25) + "\r");
            sw.WriteLine(string.Empty.PadLeft(45) + "RECEIVER SIGNATURE ".PadLeft(35) + "\r");

            sw.WriteLine("".PadLeft(87, '-') + "\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
        }

        /// <summary>
        /// Writes six blank lines, as many as printTerm writes.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
        {

            sw.WriteLine(" \r");
            sw.WriteLine(" \r");
            sw.WriteLine(" \r");
            sw.WriteLine(" \r");
            sw.WriteLine(" \r");
            sw.WriteLine(" \r");

        }

        /// <summary>
        /// Writes the totals block. VAT terms are summed apart from other terms. The first three
        /// other terms print with their account name, and the rest are summed with
        /// TotEdCessOtherAmt into OTHERS. Gross, net and discount totals follow, with the net
        /// amount in words.
        /// </summary>
        private void printTerm(StreamWriter sw, DataSet tradeDS)
        {
            object[] pser = { string.Empty, string.Empty, string.Empty, string.Empty };
            object vatTax5, vatTax13_5;

            int j = 0;
            decimal others = 0;
            string strName;
            decimal vatTaxAmt=0;
            Account acc = new Account();
            foreach (DataRow myTerm in tradeDS.Tables["billTerm"].Rows)
            {
                // Terms of type #ALLMAONITEMVATRATE add to vatTaxAmt. Every other term is counted
                // by j.
                if (myTerm["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    // With five non-VAT terms of 50, 10, 5, 3 and 2, the first three fill
                    // pser[0..2] and others becomes 5 before the item totals are added.
                    if (j < 3)
                    {
                        strName = acc.getAcNameByID(myTerm["acmastid"].ToString().Trim());
                        // The account name is cut to 13 characters and followed by ":" and the
                        // amount.
                        pser[j] = strName.Substring(0, strName.Length > 13 ? 13 : strName.Length) + ":" + myTerm["Amount"].ToString();
                    }
                    else
                    {

                        others = others + decimal.Parse(myTerm["Amount"].ToString());
                    }
                    j = j + 1;
                }
                else
                {
                    vatTaxAmt = vatTaxAmt + decimal.Parse(myTerm["Amount"].ToString());
                 }
            }
            others = others + TotEdCessOtherAmt;
            pser[3] = "OTHERS        :" + others.ToString();
            Common.Utility.roundToNearest((decimal.Parse(tradeDS.Tables["billadd"].Rows[0]["TotTerm"].ToString()) - vatTaxAmt), 2);
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");


            // Compute returns DBNull when no VAT row has that percentage, and that prints as an
            // empty string.
            vatTax5 = tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 5 and termtypeid= '#ALLMAONITEMVATRATE'");
            vatTax13_5 = tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 13.5 and termtypeid= '#ALLMAONITEMVATRATE'");

            sw.WriteLine("13.5 % VAT :  " + vatTax13_5.ToString() + "    5 % VAT : " + vatTax5.ToString() + "    GROSS AMT :" + tradeDS.Tables["billadd"].Rows[0]["GrossTot"].ToString() + "\r");

            sw.WriteLine(pser[0].ToString() + "     " + pser[1].ToString() + pser[2].ToString() + "    " + pser[3].ToString() + "   Net Amt :" + tradeDS.Tables["billadd"].Rows[0]["totNetAmt"].ToString() + "\r");

            sw.WriteLine("DISCOUNTS :".PadLeft(70) + tradeDS.Tables["BillAdd"].Rows[0]["TotDiscount"].ToString().PadLeft(15)+"\r");

            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            Common.utils.NumberToEnglish mynum = new Common.utils.NumberToEnglish();
            // The net total is converted to words through a double and prefixed with "Rupees". The
            // numeric net total is right-aligned after the text.
            string myamtinword = "Rupees " + mynum.changeCurrencyToWords(double.Parse(tradeDS.Tables["billadd"].Rows[0]["totnetAmt"].ToString()));
            sw.WriteLine(myamtinword.PadRight(70) + tradeDS.Tables["billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");


        }

    }
}
