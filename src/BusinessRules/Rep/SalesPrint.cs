/*
 * Prints a sales invoice for one bill. print writes an 87-column fixed-width text file from the
 * bill's DataSet (Billmast, BillAdd, BillTerm, billDet and narration tables) and then passes the
 * file to Utility.printTxtFile. Each page opens with printPageHeadder, and item rows are counted
 * against a per-page line budget. When an item no longer fits, printDummyTerm and printPageFooter
 * close the page and a new header starts the next one. After the last item the body is padded with
 * blank rows, printTerm writes the real totals and printPageFooter ends the document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Common;
using BusinessRules;
namespace BusinessRules.Rep
{
    public class SalesPrint : BasePrint
    {
        /// <summary>
        /// Page number that printPageHeadder prints. It starts at 1 and is only ever incremented,
        /// so printing twice with one instance carries the numbering on.
        /// </summary>
        int pgno = 1;
        public SalesPrint()
        {

        }

        public override void print(DataSet tradeDS)
        {
            base.print();
            string lcFilename = Utility.getTempTxtFileName();
            StreamWriter lsWriter = new StreamWriter(lcFilename);
            // The 72-line page is shared by the header (16), the footer (12) and the 19 lines
            // counted at each header. An item is printed only while the running count is below 44.
            int lnMaxLines = 72;
            int lnTotLines = 0;
            int lnHeadderLines = 16;
            int lnFooterLines = 12;
            int lnSalesTaxLines = 19;

            printPageHeadder(lsWriter, tradeDS);
            // The count starts at the 19 reserved lines, not at 0, and every reset after a page
            // break uses the same value.
            lnTotLines += lnSalesTaxLines;
            //List Items
            DataSet lcListItemDS;
            Trade lcTrade = new Trade();
            // Item rows come from a separate query on the bill ID. printTerm computes its sums
            // from tradeDS's billDet table instead.
            lcListItemDS = lcTrade.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString());
            int lnsno = 0;
            string lcItemDescript = string.Empty;
            for (int lnCount = 0; lnCount < lcListItemDS.Tables[0].Rows.Count; lnCount++)
            {
                DataRow lcListItem = lcListItemDS.Tables[0].Rows[lnCount];
                // The check comes before an item is printed, and an item can take up to three
                // lines. At a count of 43, a three-line item lifts the count to 46 before the
                // break.
                if (lnTotLines + lnHeadderLines + lnFooterLines < lnMaxLines)
                {
                    lnsno++;
                    decimal lcAmt = 0;
                    decimal lcDisAmt = 0;
                    decimal lcVatAmt = 0;
                    if (lcListItem["AMOUNT"] == DBNull.Value || lcListItem["AMOUNT"] == null || lcListItem["AMOUNT"].ToString() == string.Empty)
                    {
                        lcAmt = 0;
                    }
                    else
                    {
                        lcAmt = decimal.Parse(lcListItem["AMOUNT"].ToString());
                    }

                    if (lcListItem["Discount"] == DBNull.Value || lcListItem["Discount"] == null || lcListItem["Discount"].ToString() == string.Empty)
                    {
                        lcDisAmt = 0;
                    }
                    else
                    {
                        lcDisAmt = decimal.Parse(lcListItem["Discount"].ToString());
                    }

                    if (lcListItem["SD"] == DBNull.Value || lcListItem["SD"] == null || lcListItem["SD"].ToString() == string.Empty)
                    {
                        lcVatAmt = 0;
                    }
                    else
                    {
                        lcVatAmt = decimal.Parse(lcListItem["SD"].ToString());
                    }
                    // The printed amount is AMOUNT + Discount + SD, with missing values taken as
                    // 0. For example, 100 + 0 + 5 prints 105.
                    decimal ldNetAmt = lcAmt + lcDisAmt + lcVatAmt;

                    // Name and remark are wrapped at 35 characters over at most three lines, and
                    // text past 105 characters is not printed. An 80-character description prints
                    // characters 0-34, then 35-69, then the last 10.
                    lcItemDescript = lcListItem["itname"].ToString().Trim() + " " + lcListItem["remark"].ToString().Trim();
                    // Rate and qty lose their last character, so "12.500" prints as "12.50", and
                    // an empty value would make Substring throw. A rate of exactly "0.000" prints
                    // blank. Any other rate has its fifth character removed, so "5.000" prints as
                    // "5.00".
                    lsWriter.WriteLine(lnsno.ToString().PadLeft(3) + "|" + lcItemDescript.Substring(0, lcItemDescript.Length > 35 ? 35 : lcItemDescript.Length).PadRight(35) + "|" + lcListItem["unitname"].ToString().PadRight(5) + "|" + lcListItem["Rate"].ToString().Substring(0, lcListItem["Rate"].ToString().Length - 1).PadLeft(9) + "|" + lcListItem["qty"].ToString().Substring(0, lcListItem["qty"].ToString().Length - 1).PadLeft(7) + "|" + (lcListItem["TaxRate"].ToString() == "0.000" ? string.Empty.PadLeft(5) : lcListItem["TaxRate"].ToString().Remove(4, 1).PadLeft(5)) + "|" + (lcListItem["DisRate"].ToString() == "0.000" ? string.Empty.PadLeft(5) : lcListItem["DisRate"].ToString().Remove(4, 1).PadLeft(5)) + "|" + ldNetAmt.ToString().PadLeft(10) + "|\r");
                    lnTotLines += 1;

                    if (lcItemDescript.Length > 35)
                    {
                        lsWriter.WriteLine(string.Empty.PadLeft(3) + "|" + lcItemDescript.Substring(35, lcItemDescript.Length > 70 ? 35 : lcItemDescript.Length - 35).PadRight(35) + "|" + string.Empty.PadRight(5) + "|" + string.Empty.PadLeft(9) + "|" + string.Empty.PadLeft(7) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.PadLeft(10) + "|\r");
                        lnTotLines += 1;
                    }
                    if (lcItemDescript.Length > 70)
                    {
                        lsWriter.WriteLine(string.Empty.PadLeft(3) + "|" + lcItemDescript.Substring(70, lcItemDescript.Length > 105 ? 35 : lcItemDescript.Length - 70).PadRight(35) + "|" + string.Empty.PadRight(5) + "|" + string.Empty.PadLeft(9) + "|" + string.Empty.PadLeft(7) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.PadLeft(10) + "|\r");
                        lnTotLines += 1;
                    }

                    continue;

                }
                else //Page Overflow and print page footer
                {
                    // lnCount-- makes the loop retry the same item on the new page, so no item is
                    // lost at a break. The page is closed with the empty totals block and the
                    // footer before the next header.
                    pgno++;
                    lnCount--;
                    printDummyTerm(lsWriter);
                    printPageFooter(lsWriter, tradeDS);
                    printPageHeadder(lsWriter, tradeDS);
                    lnTotLines = lnSalesTaxLines;
                    continue;
                }
            }
            //Blank LIne
            for (int Count = lnTotLines; Count < lnMaxLines - lnFooterLines - lnHeadderLines; Count++)
            {
                lsWriter.WriteLine(string.Empty.ToString().PadLeft(3) + "|" + string.Empty.ToString().PadRight(35) + "|" + string.Empty.ToString().PadRight(5) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(7) + "|" +
                   string.Empty.ToString().PadLeft(5) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.ToString().PadLeft(10) + "|\r");
                lnTotLines += 1;
            }

            //Add Term List
            if (lnTotLines + lnHeadderLines + lnFooterLines > lnMaxLines)
            {
                pgno++;
                printPageFooter(lsWriter, tradeDS);
                printPageHeadder(lsWriter, tradeDS);
                lnTotLines = lnSalesTaxLines;
            }
            pgno++;
            for (int Count = lnTotLines; Count < lnMaxLines - lnFooterLines - lnHeadderLines; Count++)
            {
                lnTotLines += 1;
                lsWriter.WriteLine(string.Empty.ToString().PadLeft(3) + "|" + string.Empty.ToString().PadRight(35) + "|" + string.Empty.ToString().PadRight(5) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(8) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(10) + "|\r");
            }

            printTerm(lsWriter, tradeDS);
            lnTotLines += lnFooterLines;

            printPageFooter(lsWriter, tradeDS);
            lnTotLines += lnHeadderLines;
            lsWriter.Flush();
            lsWriter.Close();

            Utility.printTxtFile(lcFilename);
        }
        /// <summary>
        /// Looks up the BillSet (by VcTypeSubId) and the branch Loc (by SecId) again on every page.
        /// It writes the title, branch details, invoice and customer details, order, delivery-note
        /// and LR references, the carrier, and the item column headings.
        /// </summary>
        private void printPageHeadder(StreamWriter sw, DataSet tradeDS)
        {
            BillSet lcbillset = new BillSet();
            Loc lcloc = new Loc();
            DataSet lcbillsetDs = lcbillset.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet lcbranch = lcloc.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            sw.WriteLine("\r");
            sw.WriteLine(pgno.ToString().PadLeft(85) + "\r");
            // Integer division runs before the cast, so a 20-character title gets (47-20)/2 = 13
            // leading spaces. A title longer than 47 characters gives a width below its length and
            // is printed unpadded.
            decimal diff = (47 - lcbillsetDs.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)(14) + lcbillsetDs.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(lcbillsetDs.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length + (int)diff) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            diff = (40 - lcbranch.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)(14) + lcbranch.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(lcbranch.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + (int)diff) + "\r");
            string address = lcbranch.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " + lcbranch.Tables[0].Rows[0]["add2"].ToString().Trim() + "   " + lcbranch.Tables[0].Rows[0]["add3"].ToString().Trim() + "   " + lcbranch.Tables[0].Rows[0]["post"].ToString() + "   " + lcbranch.Tables[0].Rows[0]["pincode"].ToString().Trim();


            diff = (87 - address.Length) / 2;
            sw.WriteLine(address.PadLeft(address.Length + (int)diff) + "\r");


            string address1 = "TIN:" + lcbranch.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO" + lcbranch.Tables[0].Rows[0]["CSTNO"].ToString().Trim() + "  Phone: " + lcbranch.Tables[0].Rows[0]["Phonecode"].ToString().Trim() + "-" + lcbranch.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " + lcbranch.Tables[0].Rows[0]["Faxno"].ToString();
            diff = (40 - address1.Length) / 2;
            sw.WriteLine(address1.PadLeft(address1.Length + (int)diff) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            string lctm = string.Format("{0:t}", tradeDS.Tables["Billmast"].Rows[0]["tm"]);

            // The date keeps only the first 10 characters of its text, so a shorter date text
            // would make Substring throw.
            sw.WriteLine("To".PadRight(40) + "Inv No : " + tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString() + "\t Date : " + tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(8) + "  Time: " + lctm + "\r");

            // Missing dates print as a single space. Table lookups by name ignore case when only
            // one table matches, so "billadd", "BILLadd" and "BillAdd" reach the same table.
            string lcOrderDt = tradeDS.Tables["billadd"].Rows[0]["OrderDt"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["OrderDt"].ToString().Substring(0, 10).PadLeft(10);
            string lcdlnoteDt = tradeDS.Tables["billadd"].Rows[0]["DlnoteDt"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["DlnoteDt"].ToString().Substring(0, 10).PadLeft(10);
            string lclrDt = tradeDS.Tables["billadd"].Rows[0]["LRDT"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["LRDT"].ToString().Substring(0, 10).PadLeft(10);

            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString().PadRight(40) + "-".PadLeft(50, '-') + "\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString().PadRight(40) + "Ord No. :" + tradeDS.Tables["BillAdd"].Rows[0]["OrderNo"].ToString().PadLeft(15) + "        Dt: " + lcOrderDt + "\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString().PadRight(40) + "D.N No. :" + tradeDS.Tables["BillAdd"].Rows[0]["DlnoteNO"].ToString().PadLeft(15) + "        Dt: " + lcdlnoteDt + "\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString().PadRight(40) + "L.R.No. :" + tradeDS.Tables["BillAdd"].Rows[0]["LRNo"].ToString().PadLeft(15) + "        Dt: " + lclrDt + "\r");
            Allmast lcAllmast = new Allmast();
            // If no carrier record comes back, the Carrier field is left blank.
            DataSet lcAllMastDs = lcAllmast.getByID(tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"] == null ? string.Empty : tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString());
            string lcName = string.Empty;
            if (lcAllMastDs.Tables[0].Rows.Count > 0)
            {
                lcName = lcAllMastDs.Tables[0].Rows[0]["name"].ToString();
            }
            sw.WriteLine("TIN NO : " + tradeDS.Tables["BillAdd"].Rows[0]["Tinno"].ToString().PadRight(31) + "Carrier.:" + lcName.PadLeft(20) + "  Pkgs: " + tradeDS.Tables["Billadd"].Rows[0]["pkgs"].ToString() + " \r");
            sw.WriteLine(" ".PadLeft(40) + "Terms.  :" + tradeDS.Tables["BillAdd"].Rows[0]["Term"].ToString().PadLeft(20) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            // These headings fix the widths used by every item row: 3, 35, 5, 9, 7, 5, 5 and 10
            // characters between bars.
            sw.WriteLine("S N|Product/Particulars                |Pkng |     Rate|    Qty| Vat%|Disc%|    Amount|\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

        }
        /// <summary>
        /// Fetches the branch from Loc again on each call. It writes the signature line, the three
        /// branch footer texts, the fixed sale conditions and a received-by line.
        /// </summary>
        private void printPageFooter(StreamWriter sw, DataSet tradeDS)
        {
            Loc lcloc = new Loc();
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            DataSet lcbranch = lcloc.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            string lcCompname = "For " + lcbranch.Tables[0].Rows[0]["mailName"].ToString();
            sw.WriteLine(lcCompname.PadLeft(85) + "\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            string lcFooter1 = lcbranch.Tables[0].Rows[0]["rptFoot2"].ToString().Trim() + "                      " + lcbranch.Tables[0].Rows[0]["rptFoot3"].ToString().Trim();
            sw.WriteLine(lcbranch.Tables[0].Rows[0]["rptFoot1"].ToString().Trim() + "       " + lcFooter1.PadLeft(60) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Goods Once Sold will not be taken back or exchanged.  Our responsibility ceases \r");
            sw.WriteLine("after goods leave our warehouse.  Interest shall be charged on all overdues.");
            sw.WriteLine("The Price is subject to change without notice.  Legal jurisdiction - MANGALORE.");
            sw.WriteLine("Interst @ 24% P.A. will be charged on all bills from the bill date if  payment is not ");
            sw.WriteLine("made on the bill date \n");
            
            sw.WriteLine("Goods Received By".PadLeft(70) + "\r");
            sw.WriteLine("".PadLeft(87, '-') + "\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");

        }
        /// <summary>
        /// Three passes over BillTerm fill three four-slot columns: sales per VAT rate, VAT amounts
        /// and other charges. A fourth column holds bill totals from BillAdd. Rows whose termtypeid
        /// is "#ALLMAONITEMVATRATE" count as VAT terms, and all other rows count as charges.
        /// </summary>
        private void printTerm(StreamWriter sw, DataSet tradeDS)
        {
            object[] tpaccount ={ string.Empty, string.Empty, string.Empty, string.Empty };
            int lntpacCount = 0;
            decimal lcOtherTerms = 0;
            string lpaccountname;
            decimal vatOtherTot = 0;
            decimal lcOtherTermTaxTot = 0;
            Account account = new Account();
            // The first three charges take slots 0-2 as an account name of up to 13 characters
            // plus the amount. Later charges sum into OTHERS, and VAT amounts add to the tax
            // total. For example, charges of 100, 50, 20 and 10 with a 25 VAT term fill slots with
            // 100, 50 and 20, OTHERS 10 and a tax total of 25.
            foreach (DataRow termDetail in tradeDS.Tables["BillTerm"].Rows)
            {
                if (termDetail["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    if (lntpacCount < 3)
                    {
                        lpaccountname = account.getAcNameByID(termDetail["acmastid"].ToString().Trim());
                        tpaccount[lntpacCount] = lpaccountname.Substring(0, lpaccountname.Length > 13 ? 13 : lpaccountname.Length) + ":" + termDetail["Amount"].ToString();
                    }
                    else
                    {
                        lcOtherTerms = lcOtherTerms + decimal.Parse(termDetail["Amount"].ToString());
                    }
                    lntpacCount++;
                }
                else
                {
                    lcOtherTermTaxTot = lcOtherTermTaxTot + decimal.Parse(termDetail["Amount"].ToString());
                }
                // Set on every row, so it ends with the final OTHERS total. With no BillTerm rows,
                // slot 3 stays empty.
                tpaccount[3] = "OTHERS        :" + lcOtherTerms.ToString();
            }
            

            lntpacCount = 0;
            object[] calcVatRate = { string.Empty, string.Empty, string.Empty, string.Empty };
            string lpVatRate = string.Empty;
            // Each of up to three VAT terms sums the billDet amounts whose TaxRate equals its
            // Percentage. For example, a Percentage of 5 gives the filter "TaxRate = 5". Compute
            // returns DBNull when no row matches, which prints as nothing after the colon.
            foreach (DataRow termDetail in tradeDS.Tables["BillTerm"].Rows)
            {
                if (termDetail["termtypeid"].ToString() == "#ALLMAONITEMVATRATE")
                {
                    if (lntpacCount < 3)
                    {
                        lpVatRate = termDetail["Percentage"].ToString() + "% SALE ";
                        calcVatRate[lntpacCount] = lpVatRate.Substring(0, lpVatRate.Length > 13 ? 13 : lpVatRate.Length) + ":" + tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = " + termDetail["Percentage"].ToString());
                    }
                    lntpacCount++;
                }
                    // These lines are inside the loop, so the TaxRate-0 sales slot is refilled on
                    // each row and stays empty when BillTerm has no rows.
                    lpVatRate = "EXAMPTED SALE";
                    calcVatRate[3] = lpVatRate.Substring(0, lpVatRate.Length > 13 ? 13 : lpVatRate.Length) + ":" + tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 0");
            }
            lntpacCount = 0;
            object[] vatRate = { string.Empty, string.Empty, string.Empty, string.Empty };
            // A fourth VAT term fills the VAT slot next to the exempt-sales slot.
            foreach (DataRow termDetail in tradeDS.Tables["BillTerm"].Rows)
            {
                string lpVatAmt = string.Empty;
                if (termDetail["termtypeid"].ToString() == "#ALLMAONITEMVATRATE")
                {
                    if (lntpacCount < 4)
                    {
                        lpVatAmt = termDetail["Percentage"].ToString() + "% VAT";
                        vatRate[lntpacCount] = lpVatAmt.Substring(0, lpVatAmt.Length > 13 ? 13 : lpVatAmt.Length) + ":" + termDetail["Amount"].ToString();                            
                    }
                    lntpacCount++;
                }
            }

            // Other charges are TotTerm minus the VAT total, rounded to two places. TotTerm 205
            // with 25 of VAT gives 180.
            vatOtherTot = Utility.roundToNearest(decimal.Parse(tradeDS.Tables["Billadd"].Rows[0]["TotTerm"].ToString()) - lcOtherTermTaxTot, 2);
            object lgross = tradeDS.Tables["billDet"].Compute("sum(amount)", "1=1");
            
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            // Each row pairs slot i of the three columns with one bill total. GrossTot loses its
            // last character, like rate and qty.
            sw.WriteLine(calcVatRate[0].ToString().PadRight(21) + "|" + vatRate[0].ToString().PadRight(21) + "|" + tpaccount[0].ToString().PadLeft(21) + "|" + "GROSS AMT :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Substring(0, tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Length - 1).PadLeft(8) + "\r");
            sw.WriteLine(calcVatRate[1].ToString().PadRight(21) + "|" + vatRate[1].ToString().PadRight(21) + "|" + tpaccount[1].ToString().PadLeft(21) + "|" + "DISCOUNTS :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["TotDiscount"].ToString().PadLeft(8) + "\r");
            sw.WriteLine( calcVatRate[2].ToString().PadRight(21) + "|" + vatRate[2].ToString().PadRight(21) + "|" + tpaccount[2].ToString().PadLeft(21) + "|"  + "Tot. Taxes :".PadLeft(13) + lcOtherTermTaxTot.ToString().PadLeft(8) + "\r");
            sw.WriteLine(calcVatRate[3].ToString().PadRight(21) + "|" + vatRate[3].ToString().PadRight(21) + "|" + tpaccount[3].ToString().PadLeft(21) + "|" + "Total OC :".PadLeft(13) + "   " + decimal.Parse(vatOtherTot.ToString()).ToString() + "\r");
            sw.WriteLine("Total Sale :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totamt"].ToString().PadLeft(8) + "|" + "Total Tax :".PadLeft(13) + lcOtherTermTaxTot.ToString().PadLeft(8) + "|" + "Tot Qty :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totqty"].ToString().PadLeft(8) + "|" + "RoundOff :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["roundoff"].ToString().PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + "Total Items :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totItem"].ToString().PadLeft(8) + "|" + " ".PadLeft(21) + "|" + "Total Amount:".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8) + "\r");
           
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            sw.WriteLine(tradeDS.Tables["narration"].Rows[0]["Narration"].ToString() + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            Common.utils.NumberToEnglish utils = new Common.utils.NumberToEnglish();
            string totamounttowords = "Rupees " + utils.changeCurrencyToWords(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString()));
            sw.WriteLine(totamounttowords.PadRight(70) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
        }
        /// <summary>
        /// Keeps the totals layout but leaves out the values and adds a continuation note. print
        /// writes this block in place of printTerm at each item page break.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
        {
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("5 % Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + "5 % VAT :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + string.Empty.PadLeft(21) + "|" + "GROSS AMT :".PadLeft(13) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");
            sw.WriteLine("13.5 % Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + "13.5 % VAT :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + string.Empty.PadLeft(21) + "|" + "DISCOUNTS :".PadLeft(13) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");
            sw.WriteLine("Exam Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + " ".PadLeft(21) + "|" + string.Empty.PadLeft(21) + "|" + "Tot. Taxes :".PadLeft(13) + string.Empty.PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");
            sw.WriteLine("Total Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + " ".PadLeft(21) + "|" + string.Empty.PadLeft(21) + "|" + "Total OC :".PadLeft(13) + string.Empty.PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + "Total Tax :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + "Tot Qty :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + "RoundOff :".PadLeft(13) + string.Empty.PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + "Total Items :".PadLeft(13) + string.Empty.ToString().PadLeft(8) + "|" + " ".PadLeft(21) + "|" + "Total Amount:".PadLeft(13) + "\r");
            sw.WriteLine("Continue to Next Page.......".PadLeft(80) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
        }
    }
}
