/*
 * Prints a credit sales invoice as a plain-text file of fixed 87-column, 72-line pages and then
 * passes the file to Common.Utility for printing. print drives the whole job: it writes a page
 * header, then one to three body lines per bill detail row, and starts a new page whenever the
 * body would run into the space kept for the totals box and footer. A page that is broken mid-bill
 * gets a placeholder totals box from printDummyTerm, so every page keeps the same layout. The last
 * page is padded with blank rows before printTerm writes the real totals and printPageFooter
 * closes it. The page-number field is shared state: the header reads it, and print advances it
 * before each new header.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using Common.utils;
namespace BusinessRules.Rep
{
    public class SalesPrintCredit : BasePrint
    {
        /// <summary>
        /// Page number shown by printPageHeadder. It starts at 1 and is only ever incremented, and
        /// print never resets it, so a second call on the same instance continues from the previous
        /// count.
        /// </summary>
        int pgno = 1;


        public SalesPrintCredit()
        {

        }

        /// <summary>
        /// Expects tradeDS to hold the tables Billmast, BillAdd, billDet, BillTerm and narration,
        /// and reads the first row of each of these except billDet and BillTerm. The output goes to
        /// a temp file, which is closed before it is handed to the print utility.
        /// </summary>
        public override void print(DataSet tradeDS)
        {           
            base.print();
            String fileName = Common.Utility.getTempTxtFileName();
            StreamWriter p = new StreamWriter(fileName);

            int iHt = 72;
            int iFooterHt = 16;
            int iCompressCodes = 12;
            int iHeaderTop = 21;
            int iBodyTop = 0;
            
            printPageHeadder(p,tradeDS);
            iBodyTop += iHeaderTop;
            DataSet trdBillDt;
                Trade gTradeSer = new Trade();

                // Item rows come from a fresh lookup by the bill's ID, not from tradeDS; printTerm
                // separately sums tradeDS's billDet table.
                trdBillDt = gTradeSer.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString() );
                String itemname="";
               int cnt=0 ;
                int j;
                DataRow trdRow;

                for (j = 0; j < trdBillDt.Tables[0].Rows.Count; j++)
                {
                    trdRow = trdBillDt.Tables[0].Rows[j];

                    // Room is checked before each row, and the test passes only while iBodyTop is
                    // below 44. One row can add up to three lines, so the last row on a page can
                    // push iBodyTop to 45 or 46. That case is handled after the loop.
                    if (iBodyTop + iFooterHt + iCompressCodes < iHt)
                    {
                        cnt++;
                        decimal? nAmt = 0;
                        decimal? gAmt = 0;
                        decimal? dAmt = 0;
                        decimal? sAmt = 0;

                        // A missing, null or empty value counts as 0. Any other text is parsed, so
                        // non-numeric text throws FormatException.
                        if (trdRow["AMOUNT"] == DBNull.Value || trdRow["AMOUNT"] == null || trdRow["AMOUNT"].ToString() == String.Empty)
                            nAmt = 0;
                        else nAmt = decimal.Parse(trdRow["AMOUNT"].ToString());

                        if (trdRow["Discount"] == DBNull.Value || trdRow["Discount"] == null || trdRow["Discount"].ToString() == String.Empty)
                            gAmt = 0;
                        else gAmt = decimal.Parse(trdRow["Discount"].ToString());

                        if (trdRow["SD"] == DBNull.Value || trdRow["SD"] == null || trdRow["SD"].ToString() == String.Empty)
                            dAmt = 0;
                        else dAmt = decimal.Parse(trdRow["SD"].ToString());



                        // The printed amount adds the row's AMOUNT, Discount and SD values. For
                        // example, 100 + 5 + 2 prints 107.
                        sAmt = nAmt + gAmt + dAmt;
                        itemname = trdRow["itname"].ToString().Trim() + " " + trdRow["remark"].ToString().Trim();
                        // Column widths 3|35|5|9|7|5|5|10 match the heading written by
                        // printPageHeadder. Rate and qty drop the last character of their text. A
                        // TaxRate or DisRate of "0.000" prints blank; any other value has its
                        // fifth character removed, so "13.500" becomes "13.50". Those two values
                        // must therefore be at least five characters long.
                        p.WriteLine(cnt.ToString().PadLeft(3) + "|" +
                                      itemname.Substring(0, (itemname.Length > 35 ? 35 : itemname.Length)).PadRight(35) + "|" +
                                      trdRow["unitname"].ToString().PadRight(5) + "|" +
                                      trdRow["Rate"].ToString().Substring(0, trdRow["Rate"].ToString().Length - 1).PadLeft(9) + "|" +
                                      trdRow["qty"].ToString().Substring(0, trdRow["qty"].ToString().Length - 1).PadLeft(7) + "|" +
                                      (trdRow["TaxRate"].ToString() == "0.000" ? String.Empty.PadLeft(5) : trdRow["TaxRate"].ToString().Remove(4, 1).PadLeft(5)) + "|" +
                                      (trdRow["DisRate"].ToString() == "0.000" ? String.Empty.PadLeft(5) : trdRow["DisRate"].ToString().Remove(4, 1).PadLeft(5)) + "|" +
                                      sAmt.ToString().PadLeft(10) + "|\r");

                        iBodyTop += 1;
                        // Names longer than 36 characters continue on an extra line. For example,
                        // a 50-character name puts characters 35 to 49 (15 characters) on the
                        // second line.
                        if (itemname.Length > 36)
                        {
                            p.WriteLine(String.Empty.PadLeft(3) + "|" +
                                      itemname.Substring(35, (itemname.Length > 70 ? 35 : itemname.Length - 35)).PadRight(35) + "|" +
                                      String.Empty.PadRight(5) + "|" +
                                      String.Empty.PadLeft(9) + "|" +
                                      String.Empty.PadLeft(7) + "|" +
                                      String.Empty.PadLeft(5) + "|" +
                                      String.Empty.PadLeft(5) + "|" +
                                      String.Empty.PadLeft(10) + "|\r");

                            iBodyTop += 1;
                        }

                        // A third line carries characters 70 to 104. Anything past 105 characters
                        // is not printed.
                        if (itemname.Length > 71)
                        {
                            p.WriteLine(String.Empty.PadLeft(3) + "|" +
                                      itemname.Substring(70, (itemname.Length > 105 ? 35 : itemname.Length - 70)).PadRight(35) + "|" +
                                      String.Empty.PadRight(5) + "|" +
                                      String.Empty.PadLeft(9) + "|" +
                                      String.Empty.PadLeft(7) + "|" +
                                      String.Empty.PadLeft(5) + "|" +
                                      String.Empty.PadLeft(5) + "|" +
                                      String.Empty.PadLeft(10) + "|\r");
                            iBodyTop += 1;
                        }
                    }
                    else
                    {
                        // Page full. The page number rises before the next header prints it.
                        // Decrementing j makes the loop retry the same row on the new page instead
                        // of skipping it.
                        pgno++;
                        j--;
                        // The placeholder box fills the same 12 lines as the real totals, so the
                        // footer lands in the same place on every page.
                        printDummyTerm(p);
                        printPageFooter(p, tradeDS);

                        printPageHeadder(p, tradeDS);
                        iBodyTop = iHeaderTop;
                    }
                }
                for (int i = iBodyTop; i < iHt - iCompressCodes - iFooterHt; i++)
                {
                    p.WriteLine(String.Empty.ToString().PadLeft(3) + "|" +
                                  String.Empty.ToString().PadRight(35) + "|" +
                                  String.Empty.ToString().PadRight(5) + "|" +
                                  String.Empty.ToString().PadLeft(9) + "|" +
                                  String.Empty.ToString().PadLeft(7) + "|" +
                                  String.Empty.ToString().PadLeft(5) + "|" +
                                  String.Empty.PadLeft(5) + "|" +
                                  String.Empty.ToString().PadLeft(10) + "|\r");

                    iBodyTop += 1;
                }
                if(iBodyTop + iFooterHt + iCompressCodes >iHt)
                {
                    pgno++;
                    printPageFooter(p, tradeDS);
                    printPageHeadder(p, tradeDS);
                    iBodyTop = iHeaderTop;
                }
            pgno++;


            for (int i = iBodyTop; i < iHt - iCompressCodes - iFooterHt; i++)
            {
                iBodyTop += 1;
                p.WriteLine(String.Empty.ToString().PadLeft(3) + "|" +
                              String.Empty.ToString().PadRight(35) + "|" +
                              String.Empty.ToString().PadRight(5) + "|" +
                              String.Empty.ToString().PadLeft(9) + "|" +
                              String.Empty.ToString().PadLeft(8) + "|" +
                              String.Empty.ToString().PadLeft(9) + "|" +
                              String.Empty.ToString().PadLeft(10) + "|\r");
            }

            // Totals and footer finish the last page. The iBodyTop updates after them only keep
            // the line count.
            printTerm(p,tradeDS);
            iBodyTop += iCompressCodes;
            printPageFooter(p, tradeDS);
            iBodyTop+=iFooterHt;
            
            // Flushing and closing before printTxtFile ensures the file on disk holds every line
            // written.
            p.Flush();
            p.Close();
            Common.Utility.printTxtFile(fileName);
        }


        /// <summary>
        /// Writes the page header: page number, title, company block, bill and customer details,
        /// and the item column heading. It queries the bill-set and location records again on every
        /// call, so it is called once per page.
        /// </summary>
        private void printPageHeadder(StreamWriter sw,DataSet tradeDS)
         {
             BillSet gBillSer = new BillSet();
             Loc gLocSer = new Loc();
             // The bill set found by VcTypeSubId supplies the title. The location found by SecId
             // supplies the name, address, tax numbers and phone.
             DataSet bSet =gBillSer.getById (tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString ());
             DataSet locDS = gLocSer.getByID (tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString ());
             int pad;

             sw.WriteLine ("\r");
             sw.WriteLine (pgno.ToString (). PadLeft (85) + "\r");

             // Centring pads by half the unused width. For example, a 21-character title gives pad
             // (47-21)/2 = 13, so PadLeft(34). The title line starts with control character 14 and
             // is centred against 47 columns rather than 87. A title longer than 47 gives a
             // negative pad, but the total width stays at or above the title's length, so PadLeft
             // returns it unchanged and it prints flush left.
             pad = (47 - bSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length) / 2;
             sw.WriteLine ((char)14+bSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(bSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length + pad) + "\r");
             sw.WriteLine ("-".PadLeft(87, '-') + "\r");

             // The name is centred the same way, against 40 columns, after its own control
             // character 14.
             pad = (40 - locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
             sw.WriteLine ((char)14+locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + pad) + "\r");

             String strAdd1 = (locDS.Tables[0].Rows[0]["add1"].ToString().Trim() + "   "
             + locDS.Tables[0].Rows[0]["add2"].ToString().Trim() + "   "
             + locDS.Tables[0].Rows[0]["add3"].ToString().Trim() + "   "
             + locDS.Tables[0].Rows[0]["post"].ToString() + "   "
             + locDS.Tables[0].Rows[0]["pincode"].ToString().Trim());
             // The address parts are joined with three spaces and centred across the full 87
             // columns.
             pad = (87 - strAdd1.Length) / 2;
             sw.WriteLine (strAdd1.PadLeft (strAdd1.Length + pad) + "\r");

             String strAdd2 = "TIN:" + locDS.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO" + locDS.Tables[0].Rows[0]["CSTNO"].ToString().Trim() + "  Phone: " + locDS.Tables[0].Rows[0]["Phonecode"].ToString().Trim()
                              + "-" + locDS.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " + locDS.Tables[0].Rows[0]["Faxno"].ToString();
             // The tax and phone line is centred against 40 columns, so a line longer than 40
             // prints flush left.
             pad = (40 - strAdd2.Length) / 2;
             sw.WriteLine (strAdd2.PadLeft (strAdd2.Length + pad) + "\r");
             sw.WriteLine ("-".PadLeft (87, '-') + "\r");


             // The "t" format gives the current culture's short time when tm holds a DateTime.
             String tm = string.Format("{0:t}", tradeDS.Tables["Billmast"].Rows[0]["tm"]);
             // The date is the first 10 characters of dt's string form, so it follows the
             // culture's date format and fails on shorter text.
             sw.WriteLine ("To".PadRight (40) + "Inv No : " + tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString () + "\t Date : " + tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(8)
             + "  Time: " + tm + "\r");
             
           
             // A DBNull date prints as a single space; otherwise the first 10 characters are used.
             // "billadd", "BILLadd" and "BillAdd" all reach one table, because DataTableCollection
             // falls back to case-insensitive matching when only one table matches that way.
             string OrderDt = (tradeDS.Tables["billadd"].Rows[0]["OrderDt"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["OrderDt"].ToString().Substring(0, 10).PadLeft(10));
             string DlnoteDt = (tradeDS.Tables["billadd"].Rows[0]["DlnoteDt"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["DlnoteDt"].ToString().Substring(0, 10).PadLeft(10));
             string  LRDT = (tradeDS.Tables["billadd"].Rows[0]["LRDT"] == DBNull.Value ? " " : tradeDS.Tables["BILLadd"].Rows[0]["LRDT"].ToString().Substring(0, 10).PadLeft(10));
             sw.WriteLine (tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString ().PadRight (40) + "-".PadLeft (50, '-') + "\r");
             sw.WriteLine (tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString ().PadRight (40) + "Ord No. :" +  
                 tradeDS.Tables["BillAdd"].Rows[0]["OrderNo"].ToString ().PadLeft (15) + "        Dt: " + OrderDt + "\r");
             sw.WriteLine (tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString ().PadRight (40) + "D.N No. :" +  
                 tradeDS.Tables["BillAdd"].Rows[0]["DlnoteNO"].ToString ().PadLeft (15) + "        Dt: " + DlnoteDt + "\r");
             sw.WriteLine (tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString ().PadRight (40) + "L.R.No. :" + 
                 tradeDS.Tables["BillAdd"].Rows[0]["LRNo"].ToString ().PadLeft (15) + "        Dt: " + LRDT+ "\r");

             Allmast gLdg = new Allmast();
             // If the carrier lookup returns no rows, the carrier field stays blank.
             DataSet ds3 = gLdg.getByID(tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"] == null ? string.Empty : tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString());
            
             string cerardetails = string.Empty;
             if (ds3.Tables[0].Rows.Count > 0)
             {
                 cerardetails = ds3.Tables[0].Rows[0]["name"].ToString();
             }
             sw.WriteLine("TIN NO : " + tradeDS.Tables["BillAdd"].Rows[0]["Tinno"].ToString().PadRight(31) + "Carrier.:" +
                 cerardetails.PadLeft (20) + "  Pkgs: " + tradeDS.Tables["Billadd"].Rows[0]["pkgs"].ToString() + " \r");

             sw.WriteLine(" ".PadLeft(40) + "Terms.  :     CREDIT   \r");

             sw.WriteLine("Delivery Address :- " + tradeDS.Tables["BillAdd"].Rows[0]["deliName"].ToString() + "\r");
             sw.WriteLine("" + tradeDS.Tables["BillAdd"].Rows[0]["deliadd1"].ToString()
                              + "   " + tradeDS.Tables["BillAdd"].Rows[0]["deliadd2"].ToString()
                              + "    " + tradeDS.Tables["BillAdd"].Rows[0]["deliadd3"].ToString() + "\r");


             sw.WriteLine("-".PadLeft (87, '-') + "\r");
             // These widths must stay in step with the row format in print.
             sw.WriteLine ("S N|Product/Particulars                |Pkng |     Rate|    Qty| Vat%|Disc%|    Amount|\r");
             sw.WriteLine ("-".PadLeft (87, '-') + "\r");


         }

        /// <summary>
        /// Writes exactly 16 lines, the count print reserves as iFooterHt. Adding or removing a
        /// line here shifts every page. "For" plus the company name is right-aligned to 85, with
        /// two blank lines left above the signature footers.
        /// </summary>
        private void printPageFooter(StreamWriter sw, DataSet tradeDS) 
        {
            Loc gLocSer = new Loc();
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            DataSet locDS = gLocSer.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            string strForCo = "For " + locDS.Tables[0].Rows[0]["mailName"].ToString();
            sw.WriteLine(strForCo.PadLeft(85) + "\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            string strAuthSigFoot = locDS.Tables[0].Rows[0]["rptFoot2"].ToString().Trim() + "                      " +
          locDS.Tables[0].Rows[0]["rptFoot3"].ToString().Trim();
            sw.WriteLine(locDS.Tables[0].Rows[0]["rptFoot1"].ToString().Trim() + "       " + strAuthSigFoot.PadLeft(60) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("Goods Once Sold will not be taken back or exchanged.  Our responsibility ceases \r");
            sw.WriteLine("after goods leave our warehouse.  Interest shall be charged on all overdues.");
            sw.WriteLine("The Price is subject to change without notice.  Legal jurisdiction - MANGALORE.");
            sw.WriteLine("Interst @ 24% P.A. will be charged on all bills from the bill date if  payment is not ");
            sw.WriteLine("made on the bill date \n");
            sw.WriteLine("Goods Received By".PadLeft (70) + "\r");


            sw.WriteLine("".PadLeft(87, '-') + "\r");

            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");

        }


        /// <summary>
        /// Builds the 12-line totals box from BillTerm in three passes. These fill the sales column
        /// (ocArr1), the VAT column (ocArr) and the other-charges column (ocArr0), four slots each,
        /// beside a summary column read from Billadd.
        /// </summary>
        private void printTerm(StreamWriter sw, DataSet tradeDS )
        {
            object[] ocArr0 = new object[4];
            ocArr0[0] = string.Empty;
            ocArr0[1] = string.Empty;
            ocArr0[2] = string.Empty;
            ocArr0[3] = string.Empty;
            int cnt1 = 0;
            decimal otTotAmt = 0;
            string accDesp;
            decimal otTotTaxRt = 0;
            decimal? otherTaxRt = 0;
            Account gAcSer = new Account();
            foreach (DataRow trdRow in tradeDS.Tables["BillTerm"].Rows)
            {
                // Rows without the VAT marker are other charges. The first three show the account
                // name, cut to 13 characters, followed by the amount; later ones are summed into
                // otTotAmt. Amounts on VAT-marked rows are summed into otTotTaxRt, which prints as
                // both Tot. Taxes and Total Tax.
                if (trdRow["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    if (cnt1 < 3)
                    {
                        accDesp = gAcSer.getAcNameByID(trdRow["acmastid"].ToString().Trim());
                        ocArr0[cnt1] = accDesp.Substring(0, accDesp.Length > 13 ? 13 : accDesp.Length) + ":" +
                                         trdRow["Amount"].ToString();
                    }
                    else
                    {
                        otTotAmt = otTotAmt + decimal.Parse(trdRow["Amount"].ToString());
                    }

                    cnt1++;
                }

                else
                {
                    otTotTaxRt = otTotTaxRt + decimal.Parse(trdRow["Amount"].ToString());
                }
                // This is rewritten on each row, so after the loop it holds the full OTHERS sum.
                // With three or fewer other charges it reads 0.
                ocArr0[3] = "OTHERS        :" + otTotAmt.ToString();
            }

            int cnt2 = 0;

            object[] ocArr1 = new object[4];
            ocArr1[0] = string.Empty;
            ocArr1[1] = string.Empty;
            ocArr1[2] = string.Empty;
            ocArr1[3] = string.Empty;
            foreach (DataRow trdRow in tradeDS.Tables["BillTerm"].Rows)
            {
                // For the first three VAT rates, the sales value is the sum of billDet amounts
                // whose TaxRate equals that percentage. For example, "5.00% SALE :" is followed by
                // that sum. The filter is built from the percentage text, so that text must be a
                // valid number in DataTable expression syntax. Compute returns DBNull when no rows
                // match, which prints as nothing after the colon.
                if (trdRow["termtypeid"].ToString() == "#ALLMAONITEMVATRATE")
                {
                    if (cnt2 < 3)
                    {
                        accDesp = trdRow["Percentage"].ToString() + "% SALE ";
                        ocArr1[cnt2] = accDesp.Substring(0, accDesp.Length > 13 ? 13 : accDesp.Length) + ":" + 
                                            tradeDS.Tables["billDet"].Compute("sum(amount)", ("TaxRate = " + trdRow["Percentage"].ToString()));
                    }
                    cnt2++;
                }
                // The exempt slot sums rows with TaxRate 0. It is set inside the loop, so it stays
                // empty when BillTerm has no rows.
                accDesp = "EXAMPTED SALE";
                ocArr1[3] = accDesp.Substring(0, accDesp.Length > 13 ? 13 : accDesp.Length) + ":" +
                                        tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 0");

            }

            object[] ocArr = new object[4];
            ocArr[0] = string.Empty;
            ocArr[1] = string.Empty;
            ocArr[2] = string.Empty;
            ocArr[3] = string.Empty;
            int cnt3 = 0;
            foreach (DataRow trdRow in tradeDS.Tables["BillTerm"].Rows)
            {
                if (trdRow["termtypeid"].ToString() == "#ALLMAONITEMVATRATE")
                {
                    // The VAT column takes up to four VAT rates, each with its tax amount.
                    if (cnt3 < 4)
                    {
                        accDesp = trdRow["Percentage"].ToString() + "% VAT";
                        ocArr[cnt3] = accDesp.Substring(0, accDesp.Length > 13 ? 13 : accDesp.Length) + ":" +
                                    trdRow["Amount"].ToString();
                    }
                    cnt3++;
                }

            }




            // Total OC is TotTerm minus the VAT total, rounded to 2 places. For example, 150.25 -
            // 100.00 = 50.25.
            otherTaxRt = Common.Utility.roundToNearest((decimal.Parse(tradeDS.Tables["Billadd"].Rows[0]["TotTerm"].ToString()) - otTotTaxRt), 2);
            tradeDS.Tables["billDet"].Compute("sum(amount)", "1=1");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            // Each of these four lines shows sales | VAT | other charges | summary. GrossTot drops
            // its last character, as rate and qty do in the item rows.
            sw.WriteLine(ocArr1[0].ToString().PadRight(21) + "|" +  ocArr[0].ToString().PadRight(21) + "|" +
                ocArr0[0].ToString().PadLeft(21) + "|" + "GROSS AMT :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Substring(0, tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Length - 1).PadLeft(8) + "\r");
                
            sw.WriteLine(ocArr1[1].ToString().PadRight(21) + "|" + ocArr[1].ToString().PadRight(21) + "|" +
            ocArr0[1].ToString().PadLeft(21) + "|" + "DISCOUNTS :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["TotDiscount"].ToString().PadLeft(8) + "\r");


            sw.WriteLine(ocArr1[2].ToString().PadRight(21) + "|" + ocArr[2].ToString().PadRight(21) + "|" +
          ocArr0[2].ToString().PadLeft(21) + "|" + "Tot. Taxes :".PadLeft(13) + otTotTaxRt.ToString().PadLeft(8) + "\r");

            sw.WriteLine(ocArr1[3].ToString().PadRight (21) + "|" + ocArr[3].ToString().PadRight(21) + "|" +
                            ocArr0[3].ToString().PadLeft(21) + "|" + "Total OC :".PadLeft(13) + "   "+ decimal.Parse(otherTaxRt.ToString()) + "\r");

            sw.WriteLine("Total Sale :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totamt"].ToString().PadLeft(8) + "|" +
                            "Total Tax :".PadLeft(13) + otTotTaxRt.ToString().PadLeft(8) + "|" +
                            "Tot Qty :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totqty"].ToString().PadLeft(8) + "|" +
                            "RoundOff :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["roundoff"].ToString().PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                         "Total Items :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totItem"].ToString().PadLeft(8) + "|" +
                         " ".PadLeft(21) + "|" +
                         "Total Amount:".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            // The narration comes from the first row of the narration table.
            sw.WriteLine(tradeDS.Tables["narration"].Rows[0]["Narration"].ToString() + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            Common.utils.NumberToEnglish gNtoE = new Common.utils.NumberToEnglish();

            // The net total is parsed as a double and spelled out by NumberToEnglish; the figure
            // is repeated right-aligned.
            string inrWrdStr = "Rupees " + gNtoE.changeCurrencyToWords(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString()));
            sw.WriteLine(inrWrdStr.PadRight(70) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
            
        }

        /// <summary>
        /// Writes a totals box with labels but no values, in the same 12 lines as printTerm, so
        /// pages broken mid-bill keep the footer in place. The 5 % and 13.5 % labels are fixed
        /// text, whatever rates the bill uses.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
        {

            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            sw.WriteLine("5 % Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                       "5 % VAT :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + string.Empty.PadLeft(21) +
                       "|" + "GROSS AMT :".PadLeft(13) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");

            sw.WriteLine("13.5 % Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                       "13.5 % VAT :".PadLeft(13) + string.Empty.PadLeft(8) +
                       "|" + string.Empty.PadLeft(21) + "|" + "DISCOUNTS :".PadLeft(13) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");

            sw.WriteLine("Exam Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + " ".PadLeft(21) +
                         "|" + string.Empty.PadLeft(21) + "|" + "Tot. Taxes :".PadLeft(13) +
                         string.Empty.PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" + " ".PadLeft(21) + "\r");

            sw.WriteLine("Total Sale :".PadLeft(13) + string.Empty.PadLeft(8) + "|" + " ".PadLeft(21) + "|" +
                string.Empty.PadLeft(21) + "|" + "Total OC :".PadLeft(13) + string.Empty.PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                      "Total Tax :".PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                      "Tot Qty :".PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                      "RoundOff :".PadLeft(13) + string.Empty.PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                         "Total Items :".PadLeft(13) + string.Empty.ToString().PadLeft(8) + "|" +
                         " ".PadLeft(21) + "|" +
                         "Total Amount:".PadLeft(13) + "\r");

            // Tells the reader that the bill continues on the following page.
            sw.WriteLine("Continue to Next Page.......".PadLeft(80) + "\r");

            sw.WriteLine(" ".PadLeft(87, '-') + "\r");

        }







    }
}
