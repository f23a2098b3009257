/*
 * Renders a quotation as a fixed-width text file and sends it to the printer. print writes a
 * header and then one row per detail line loaded by Quotation.getQuotDetailByID. It tracks
 * currentLineNo against a 72-line page made of a 20-line header, an 11-line totals block and a
 * 15-line footer. When a page fills, it writes a placeholder totals block, the footer, the page
 * number and a new header, then retries the same row. After the last item it pads with empty ruled
 * rows, writes the real totals via printTerm and the footer, closes the file and passes its path
 * to Common.Utility.printTxtFile. Header and footer values come from row 0 of QuotMast and QuotAdd
 * plus location and bill-setting lookups repeated on every page.
 */
using System;
using DataAccess;
using Common;
using System.Data;
using System.IO;
using Common.utils;

namespace BusinessRules.Rep
{
    public class QuotationPrint : BasePrint
    {
        public QuotationPrint()
        {
        }

        public override void print(DataSet quotationDS)
        {
            base.print();
            int pageNo = 0;
            string m_strPath;

            m_strPath = Common.Utility.getTempTxtFileName();
            StreamWriter sw = new StreamWriter(m_strPath);
            // Page layout in lines: 72 per page, with 11 reserved for the totals block and 15 for
            // the footer. printPageHeadder writes exactly 20 lines and printTerm and
            // printDummyTerm exactly 11 each, matching these constants.
            int pageLength = 72;
            int pageFooterLength = 15;
            int pageItermLength = 11;
            int pageHedderLength = 20;
            // The first page starts at 2 + 20 = 22, while later pages restart at 20.
            int currentLineNo = 2;

            printPageHeadder(sw, quotationDS);
            currentLineNo = currentLineNo + pageHedderLength;


            DataSet quotationDetDS;
            Quotation quotation = new Quotation();
            quotationDetDS = quotation.getQuotDetailByID(
                quotationDS.Tables["QuotMast"].
                                Rows[0]["QuotMastId"].ToString());
            int SlNo = 0;
            DataRow dr;
            // A row fits while currentLineNo + 15 + 11 < 72, that is up to 45. The first page
            // starting at 22 takes 24 items and later pages starting at 20 take 26.
            for (int i = 0; i < quotationDetDS.Tables[0].Rows.Count; i++)
            {
                dr = quotationDetDS.Tables[0].Rows[i];
                //---------> Assert Line count if it is greater than pageLength
                if ((currentLineNo + pageFooterLength + pageItermLength < pageLength))
                {
                    currentLineNo++;
                    SlNo++;

                    decimal amount;
                    decimal dis;
                    decimal net;
                    // Null, DBNull or empty text counts as 0; Discount below is handled the same
                    // way.
                    if (dr["AMOUNT"] == DBNull.Value
                        || dr["AMOUNT"] == null
                        || dr["AMOUNT"].ToString() == string.Empty)
                    {
                        amount = 0;
                    }
                    else
                    {
                        amount = decimal.Parse(dr["AMOUNT"].ToString());
                    }

                    if (dr["Discount"] == DBNull.Value
                        || dr["Discount"] == null
                        || dr["Discount"].ToString() == string.Empty)
                    {
                        dis = 0;
                    }
                    else
                    {
                        dis = decimal.Parse(dr["Discount"].ToString());
                    }
                    // The printed amount is AMOUNT plus Discount, e.g. 100 and 5 print as 105.
                    net = amount + dis;
                    // Columns: serial padded to 3, item name cut or padded to 45, unit padded to
                    // 5, rate and qty with their last character removed padded to 9 and 8, and net
                    // padded to 10.
                    sw.WriteLine(SlNo.ToString().PadLeft(3) + "|"
                        + dr["itname"].ToString().Substring(0, dr["itname"].ToString().Length > 45 ? 45 : dr["itname"].ToString().Length).PadRight(45) + "|"
                        + dr["unitname"].ToString().PadRight(5) + "|"
                        + dr["Rate"].ToString().Substring(0, dr["Rate"].ToString().Length - 1).PadLeft(9) + "|"
                        + dr["qty"].ToString().Substring(0, dr["qty"].ToString().Length - 1).PadLeft(8) + "|"
                        + net.ToString().PadLeft(10) + "|\r");
                }
                else
                {
                    // Decrementing i makes the loop retry the same detail row after the page
                    // break, so no row is skipped.
                    i--;
                    pageNo++;

                    //---------------> Print Line for Dummy Totals
                    //Print footer also
                    printDummyTerm(sw);
                    // The footer is followed by the page number right-aligned at column 85 and a
                    // line holding character code 27.
                    printPageFooter(sw, quotationDS);
                    sw.WriteLine(pageNo.ToString().PadLeft(85) + "\r\n");
                    sw.WriteLine((char)(27));
                    printPageHeadder(sw, quotationDS);
                    // Restarts at the header length; unlike the first page, no initial offset of 2
                    // is added.
                    currentLineNo = pageHedderLength;
                }

            }


            //Print Blank Lines Until the PageFooter Reaches
            for (int i = currentLineNo; i < pageLength - pageItermLength - pageFooterLength; i++)
            {
                // Pads with empty ruled rows until currentLineNo reaches 72 - 11 - 15 = 46, the
                // same point where the item loop stops. This places the totals block at a fixed
                // position on the last page.
                currentLineNo++;
                sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|"
                    + string.Empty.ToString().PadRight(45) + "|"
                    + string.Empty.ToString().PadRight(5) + "|"
                    + string.Empty.ToString().PadLeft(9) + "|"
                    + string.Empty.ToString().PadLeft(8) + "|"
                    + string.Empty.ToString().PadLeft(10) + "|\r");
            }
            if (currentLineNo + pageFooterLength + pageItermLength > pageLength)
            {
                pageNo++;
                printPageFooter(sw, quotationDS);
                sw.WriteLine(pageNo.ToString().PadLeft(85) + "\r\n");
                sw.WriteLine((char)(27));
                printPageHeadder(sw, quotationDS);
                currentLineNo = pageHedderLength;
            }
            // Counts the last page, so two page breaks print page 3 here.
            pageNo++;
            for (int i = currentLineNo; i < pageLength - pageItermLength - pageFooterLength; i++)
            {
                currentLineNo++;
                sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|"
                    + string.Empty.ToString().PadRight(35) + "|"
                    + string.Empty.ToString().PadRight(5) + "|"
                    + string.Empty.ToString().PadLeft(9) + "|"
                    + string.Empty.ToString().PadLeft(8) + "|"
                    + string.Empty.ToString().PadLeft(9) + "|"
                    + string.Empty.ToString().PadLeft(10) + "|\r");
            }
            // Writes the real totals block, which takes the 11 lines reserved for it.
            printTerm(sw, quotationDS);
            currentLineNo = currentLineNo + pageItermLength;
            printPageFooter(sw, quotationDS);
            sw.WriteLine(pageNo.ToString().PadLeft(85) + "\r\n");

            currentLineNo = currentLineNo + pageHedderLength;

            // The file is flushed and closed before printTxtFile reads it from the path.
            sw.Flush();
            sw.Close();

            Common.Utility.printTxtFile(m_strPath);
        }
        /// <summary>
        /// Looks up the bill setting by VcTypeSubId for the report title and the location by SEcId
        /// for its name, address, tax numbers and phone. It then writes the customer block from
        /// QuotAdd, the reference and date lines, and the column headings.
        /// </summary>
        private void printPageHeadder(StreamWriter sw, DataSet quotationDS)
        {
            BillSet billSet = new BillSet();
            Loc loc = new Loc();
            sw.WriteLine((char)(14));
            DataSet billSetDS = billSet.getById(quotationDS.Tables["QuotMast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet locDs = loc.getByID(quotationDS.Tables["QuotMast"].Rows[0]["SEcId"].ToString());

            sw.WriteLine((char)(14) + billSetDS.Tables[0].Rows[0]["RepTitle"].ToString().PadLeft(25) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            // Centres the name in 40 columns, e.g. a 10-character name gives pos 15 and is padded
            // to width 25. A name longer than 40 gives a width below its length, so it prints
            // unpadded.
            int pos = (40 - locDs.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)(14) + locDs.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(
                locDs.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + pos) + "\r");
            string Add = locDs.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " + locDs.Tables[0].Rows[0]["add2"].ToString().Trim() + "   "
                                      + locDs.Tables[0].Rows[0]["add3"].ToString().Trim() + "   " + locDs.Tables[0].Rows[0]["post"].ToString()
                                      + "   " + locDs.Tables[0].Rows[0]["pincode"].ToString().Trim();
            // Same centring across the 87-column rule width, also used for the tax and phone line
            // below.
            pos = (87 - Add.Length) / 2;
            sw.WriteLine(Add.PadLeft(Add.Length + pos) + "\r");
            string TinNumber = "TIN:" + locDs.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO" + locDs.Tables[0].Rows[0]["CSTNO"].ToString().Trim()
                                      + "  Phone: " + locDs.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " + locDs.Tables[0].Rows[0]["Faxno"].ToString();
            pos = (87 - TinNumber.Length) / 2;
            sw.WriteLine(TinNumber.PadLeft(TinNumber.Length + pos) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            // The first 10 characters of the stored date text, or a single space when OrderDt is
            // DBNull. Both the reference line and the enquiry sentence use this value.
            string orderDt = quotationDS.Tables["QuotAdd"].Rows[0]["OrderDt"] == System.DBNull.Value ? " " :
                quotationDS.Tables["QuotAdd"].Rows[0]["OrderDt"].ToString().Substring(0, 10).PadLeft(10);
            // The quotation date uses the first 10 characters of dt's text.
            sw.WriteLine("To".PadRight(40) + "Ref No : " + quotationDS.Tables["QuotMast"].Rows[0]["billno"].ToString() +
                 "\t Date  : " + quotationDS.Tables["QuotMast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(10) + "\r");
            sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Name"].ToString()).PadRight(40) + "-".PadLeft(47, '-') + "\r");
            sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add1"].ToString()).PadRight(40) + "\r");
            sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add2"].ToString()).PadRight(40) + "Your Ref   :" +
                        quotationDS.Tables["QuotAdd"].Rows[0]["OrderNo"].ToString().PadLeft(20) + "  Dt : " +
                        orderDt + "\r");
            sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add3"].ToString()).PadRight(40));
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Dear Sir,");
            sw.WriteLine("While thanking you for your enquiry No. " +
                        quotationDS.Tables["QuotAdd"].Rows[0]["OrderNo"].ToString().PadLeft(10) + "  Dated " +
                        orderDt + "\r");
            sw.WriteLine("We have pleasure in submitting the following  Quotation. \r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Sl |Product/Particulars                          |Pkng |     Unit|     Qty|     Amount|\r");
            sw.WriteLine("No |                                             |Pkng |    Price|        |    Rs. Ps.|\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");


        }
        /// <summary>
        /// Reloads the location on every call to print its mail name right-aligned at column 85,
        /// followed by fixed delivery and payment wording.
        /// </summary>
        private void printPageFooter(StreamWriter sw, DataSet quotationDS)
        {
            Loc loc = new Loc();
            DataSet locDs = loc.getByID(quotationDS.Tables["QuotMast"].
                                            Rows[0]["SecId"].ToString());

            string footer = "For " + locDs.Tables[0].Rows[0]["mailName"].ToString();
            sw.WriteLine(footer.PadLeft(85) + "\r\n\n");
            sw.WriteLine("    E.& O. E. ".PadRight(55) + "FOR SECRETARY & C.E. (BRAMETRO LTD.)");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Please note that the above price is for delivery Ex. our " + locDs.Tables[0].Rows[0]["mailName"].ToString());
            sw.WriteLine("On payment of CASH/D.D Payable at Mangalore subject to variation & prices ruling \r");
            sw.WriteLine("at the time  of supply shall be charged. \r");
            sw.WriteLine("Thanking and assuring you best co-operation at al times \r");
            sw.WriteLine("P.S : All Cheques /D.D should be drawn in favour of 'BRAMETRO LTD.' Payable at MANGALORE only.\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("\r\n\n");

        }
        /// <summary>
        /// Sums the Amount of quotTerm rows whose termtypeid is "#ALLMAONITEMVATRATE" as taxes.
        /// Other rows are looked up by account, and from the fourth one on their amounts are added
        /// to otherTerms.
        /// </summary>
        private void printTerm(StreamWriter sw, DataSet quotationDS)
        {

            object[] terms = { string.Empty, string.Empty, string.Empty, string.Empty };
            int i = 0;
            decimal otherTerms = 0;
            string otherTermString;
            decimal taxableTerm = 0;
            decimal term = 0;
            Account acnt = new Account();
            foreach (DataRow dr in quotationDS.Tables["quotTerm"].Rows)
            {
                if (dr["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    if (i < 3)
                    {
                        otherTermString = acnt.getAcNameByID(dr["acmastid"].ToString().Trim());
                        terms[i] = otherTermString.Substring(0,
                                            otherTermString.Length > 13 ? 13 : otherTermString.Length)
                                            + ":" + (dr["Amount"].ToString());
                    }
                    else
                    {
                        //Addup all the other values
                        otherTerms = otherTerms + decimal.Parse(dr["Amount"].ToString());
                    }
                    i++;
                }
                else
                {
                    // Amount is parsed with decimal.Parse, so a DBNull or non-numeric amount
                    // throws here.
                    taxableTerm = taxableTerm + decimal.Parse(dr["Amount"].ToString());
                }

                terms[3] = "OTHERS        :" + otherTerms.ToString();
            }
            // Other charges are TotTerm minus taxes, e.g. TotTerm 250 with taxes 180 prints Total
            // OC as 70.
            term = decimal.Parse(quotationDS.Tables["quotadd"].Rows[0]["TotTerm"].ToString()) - taxableTerm;
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Total Term :".PadLeft(13) + quotationDS.Tables["QuotAdd"].Rows[0]["totterm"].ToString()
                + "\r");
            // Labels end at column 70 and values are right-aligned to column 85; GrossTot has its
            // last character removed first.
            sw.WriteLine("GROSS AMT :".PadLeft(70) + quotationDS.Tables["QuotAdd"].Rows[0]["GrossTot"].ToString().
                Substring(0, (quotationDS.Tables["QuotAdd"].Rows[0]["GrossTot"].ToString().Length - 1)).
                PadLeft(15) + "\r");
            sw.WriteLine("DISCOUNTS :".PadLeft(70) + quotationDS.Tables["QuotAdd"].Rows[0]["TotDiscount"].ToString().
                PadLeft(15) + "\r");
            sw.WriteLine("Tot. Taxes :".PadLeft(70) + taxableTerm.ToString().PadLeft(15) + "\r");
            sw.WriteLine("Total OC :".PadLeft(70) + term.ToString().PadLeft(15) + "\r");
            sw.WriteLine("RoundOff :".PadLeft(70) + quotationDS.Tables["QuotAdd"].Rows[0]["roundoff"].ToString().
                PadLeft(15) + "\r");
            sw.WriteLine("Total Amount:".PadLeft(70) + quotationDS.Tables["QuotAdd"].Rows[0]["totnetAmt"].ToString().
                PadLeft(15) + "\r");

            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            NumberToEnglish ToWord = new NumberToEnglish();
            string strAmtInWords;
            // totnetAmt is parsed as a double for the words line and printed again as text beside
            // it.
            strAmtInWords = "Rupees " + ToWord.changeCurrencyToWords(double.Parse(
                                        quotationDS.Tables["QuotAdd"].
                                        Rows[0]["totnetAmt"].ToString()));


            sw.WriteLine(strAmtInWords.PadRight(70) + quotationDS.Tables["QuotAdd"].
                                Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");

        }
        /// <summary>
        /// Writes the same labels as printTerm without values, plus a continuation notice, in 11
        /// lines. Item rows therefore never shift position on a page that is not the last one.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
        {
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Total Term :".PadLeft(13) + "\r");
            sw.WriteLine("GROSS AMT :".PadLeft(70) + "\r");
            sw.WriteLine("DISCOUNTS :".PadLeft(70) + "\r");
            sw.WriteLine("Tot. Taxes :".PadLeft(70) + "\r");
            sw.WriteLine("Total OC :".PadLeft(70) + "\r");
            sw.WriteLine("RoundOff :".PadLeft(70) + "\r");
            sw.WriteLine("Total Amount:".PadLeft(70) + "\r");

            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            sw.WriteLine("Continued to Next Page.........".PadLeft(80) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");

        }

    }
}
