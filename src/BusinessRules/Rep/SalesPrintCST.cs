/*
 * Renders a sales invoice as fixed-width text, mostly 87 columns wide, in a temporary file and
 * sends that file to the printer. print drives the layout: it writes a page header, lists bill
 * detail rows while counting lines, and when the body budget runs out it closes the page with an
 * empty summary grid and a footer, then starts a new header. After the last item it pads the body
 * with blank rows and writes the filled totals block from printTerm and the footer. The page
 * number is kept in the pgno field, which print increments and printPageHeadder prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;


namespace BusinessRules.Rep
{
    /// <summary>
    /// Each written line ends with an explicit "\r" added before the newline that WriteLine itself
    /// appends.
    /// </summary>
    public class SalesPrintCST : BasePrint
    {
        /// <summary>
        /// Page counter starts at 1, is only ever incremented and is printed at the top of every
        /// header.
        /// </summary>
        private int pgno = 1;
        public SalesPrintCST()
            : base()
        { }

        /// <summary>
        /// Page budget: 72 lines = body + 12-line summary block + 16-line footer, so item rows may
        /// be written while lineCnt is below 44. The header is counted as 19 lines, which leaves
        /// about 25 body lines on each page.
        /// </summary>
        public override void print(DataSet tradeDS)
        {
            base.print();
            string tempfileName = Common.Utility.getTempTxtFileName();
            StreamWriter sw = new StreamWriter(tempfileName);
            int totallinespprt = 72;
           
            // footlines matches the 16 lines that printPageFooter writes, and headerlines matches
            // the 12 lines written by printTerm or printDummyTerm.
            int footlines=16;
            int headerlines=12;
            int headerHeight = 19;
            int lineCnt=0;
            printPageHeadder(sw,tradeDS);
            lineCnt+=headerHeight;
            DataSet ds;
            Trade t = new Trade();
            // Item rows come from a fresh query by BillmastId, not from the billDet table passed
            // in. Only the first Billmast row is used.
            ds = t.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString());
            int slno=0;
            String itName = string.Empty;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow drow = ds.Tables[0].Rows[i];
                // The check is made before an item is written, so an item that wraps can push
                // lineCnt past 44. For example, a 3-line item starting at 43 ends at 46.
                if ((lineCnt < ((totallinespprt - footlines - headerlines))))
                {
                    slno++;
                    decimal amt, discount, sd;
                    if (drow["AMOUNT"] == DBNull.Value || drow["AMOUNT"] == null || drow["AMOUNT"].ToString() == string.Empty)
                        amt = 0;
                    else
                        amt = decimal.Parse(drow["AMOUNT"].ToString());

                    if (drow["Discount"] == DBNull.Value || drow["Discount"] == null || drow["Discount"].ToString() == string.Empty)
                        discount = 0;
                    else
                        discount = decimal.Parse(drow["Discount"].ToString());

                    if (drow["SD"] == DBNull.Value || drow["SD"] == null || drow["SD"].ToString() == string.Empty)
                        sd = 0;
                    else
                        sd = decimal.Parse(drow["SD"].ToString());

                    // The printed amount adds Discount and SD back onto AMOUNT, with a missing or
                    // empty value counted as 0. For example, AMOUNT 90, Discount 10 and SD 0 print
                    // as 100.
                    decimal actualAmt=amt+discount+sd;
                    itName = drow["itname"].ToString().Trim() + " " + drow["remark"].ToString().Trim();
                    // Rate and qty are printed without their last character, and the Vat% column
                    // is left blank. A DisRate of "0.000" prints blank. Otherwise the character at
                    // index 4 is removed, so "5.250" becomes "5.25".
                    sw.WriteLine(slno.ToString().PadLeft(3) + "|" + itName.Substring(0, itName.Length > 35 ? 35 : itName.Length).PadRight(35) + "|" + drow["unitname"].ToString().PadRight(5) + "|" + drow["Rate"].ToString().Substring(0, drow["Rate"].ToString().Length - 1).PadLeft(9) + "|" + drow["qty"].ToString().Substring(0, drow["qty"].ToString().Length - 1).PadLeft(7) + "|" + string.Empty.PadLeft(5) + "|" + ((drow["DisRate"].ToString() == "0.000") ? string.Empty.PadLeft(5) : drow["DisRate"].ToString().Remove(4, 1).PadLeft(5)) + "|" + actualAmt.ToString().PadLeft(10) + "|" + "\r");
                    lineCnt++;
                    // Names wrap in 35-character slices over at most three lines, and anything
                    // past 105 characters is not printed. An 80-character name prints as 35 + 35 +
                    // 10.
                    if (itName.Length > 35)
                    {
                        sw.WriteLine(string.Empty.PadLeft(3) + "|" + itName.Substring(35, itName.Length > 70 ? 35 : itName.Length - 35).PadRight(35) + "|" + (string.Empty).PadRight(5) + "|" + (string.Empty).PadLeft(9) + "|" + (string.Empty).PadLeft(7) + "|" + (string.Empty).PadLeft(5) + "|" + (string.Empty).PadLeft(5) + "|" + (string.Empty).PadLeft(10) + "|" + "\r");
                        lineCnt++;
                    }
                    if (itName.Length > 70)
                    {
                        sw.WriteLine(string.Empty.PadLeft(3) + "|" + itName.Substring(70, itName.Length > 105 ? 35 : itName.Length - 70).PadRight(35) + "|" + (string.Empty).PadRight(5) + "|" + (string.Empty).PadLeft(9) + "|" + (string.Empty).PadLeft(7) + "|" + (string.Empty).PadLeft(5) + "|" + (string.Empty).PadLeft(5) + "|" + (string.Empty).PadLeft(10) + "|" + "\r");
                        lineCnt++;
                    }
                }

                else
                {
                    // Page break: i-- makes the loop retry the same row on the new page. The empty
                    // summary grid and footer close the current page, and pgno is raised before
                    // the header so the new page shows its own number.
                    pgno++;
                    i--;
                    printDummyTerm(sw);
                    printPageFooter(sw, tradeDS);
                    printPageHeadder(sw, tradeDS);
                    lineCnt = headerHeight;

                }
            }
            for (int i = lineCnt; i < totallinespprt - footlines-headerlines; i++)
            {
                sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|" + string.Empty.ToString().PadRight(35) + "|" + string.Empty.ToString().PadRight(5) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(7) + "|" + string.Empty.ToString().PadLeft(5) + "|" + string.Empty.PadLeft(5) + "|" + string.Empty.ToString().PadLeft(10) + "|" + "\r");
                lineCnt++;
            }
            // Only true when a wrapped item left lineCnt above 44. In that case a footer and a
            // fresh header are written without the dummy summary grid, and lineCnt goes back to
            // 19.
            if (lineCnt + footlines + headerlines > totallinespprt)
            {
                pgno++;
                printPageFooter(sw, tradeDS);
                printPageHeadder(sw, tradeDS);
                lineCnt = headerHeight;
            }
            pgno++;
            // Runs only after the extra page break above has reset lineCnt to 19, and then writes
            // 25 blank rows. These rows use different column widths than the earlier padding.
            for (int i = lineCnt; i < (totallinespprt - footlines-headerlines); i++)

            {
                lineCnt++;
                sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|" + string.Empty.ToString().PadRight(35) + "|" + string.Empty.ToString().PadRight(5) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(8) + "|" + string.Empty.ToString().PadLeft(9) + "|" + string.Empty.ToString().PadLeft(10) + "|" + "\r");
            }
            // Summary block followed by footer completes the 72-line final page.
            printTerm(sw, tradeDS);
            lineCnt+=headerlines;
            printPageFooter(sw, tradeDS);
            lineCnt+=footlines;
            sw.Flush();
            sw.Close();

            // The file is flushed and closed first so the print utility reads the complete text.
            Common.Utility.printTxtFile(tempfileName);
        }
      

        /// <summary>
        /// Writes the page header: page number, report title and section details, the customer
        /// address beside the order, delivery-note, LR and carrier details, then the item column
        /// headings.
        /// </summary>
        private void printPageHeadder(StreamWriter sw,DataSet tradeDS)
        {
            BillSet bs = new BillSet();
            Loc l = new Loc();
            DataSet ds;
            ds = bs.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet dsLoc = l.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            sw.WriteLine("\r");
            sw.WriteLine(pgno.ToString().PadLeft(85)+"\r");
            
            // Centering: startPos is half the spare width, so a 21-character title gets (47-21)/2
            // = 13 leading spaces. A title longer than 47 gives a negative startPos, and PadLeft
            // then leaves it flush left.
            int startPos = (47 - ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length)/2;
            // Character 14 is the ASCII Shift Out control code, written in front of the title
            // text. The title and mail name are centered on 47 and 40 columns rather than 87.
            sw.WriteLine((char)14 + ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length+startPos) + "\r");
            sw.WriteLine("".PadLeft(87,'-')+"\r");
            startPos = (40 - dsLoc.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)14 + dsLoc.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(dsLoc.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + startPos) + "\r");
            string add = dsLoc.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " + dsLoc.Tables[0].Rows[0]["add2"].ToString().Trim() + "   " + dsLoc.Tables[0].Rows[0]["add3"].ToString().Trim() + "   " + dsLoc.Tables[0].Rows[0]["post"].ToString() + "   " + dsLoc.Tables[0].Rows[0]["pincode"].ToString().Trim();
            startPos = (87 - add.Length) / 2;
            sw.WriteLine(add.PadLeft(add.Length + startPos) + "\r");
            string tchsno = "TIN:" + dsLoc.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO" + dsLoc.Tables[0].Rows[0]["CSTNO"].ToString().Trim() + "  Phone: " + dsLoc.Tables[0].Rows[0]["Phonecode"].ToString().Trim() + "-" + dsLoc.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " + dsLoc.Tables[0].Rows[0]["Faxno"].ToString();
            startPos = (40 - tchsno.Length) / 2;
            sw.WriteLine(tchsno.PadLeft(tchsno.Length + startPos) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            string orddt = "";
            string refdt = "";
            string lrdt = "";
            Allmast AC;
            DataSet dsAc;
            string tm = String.Format("{0:t}", tradeDS.Tables["Billmast"].Rows[0]["tm"]);
            // The time uses the short-time format, and the date is the first 10 characters of the
            // row's date string.
            sw.WriteLine("To".PadRight(40)+ "Inv No : " + tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString()+"\t Date : "+tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(8)+"  Time: "+tm+"\r");
            // A DBNull date prints as a single space. Otherwise the first 10 characters of its
            // string are used. DataTableCollection lookups ignore case, so "billadd" and "BILLadd"
            // find the same table.
            orddt=(tradeDS.Tables["billadd"].Rows[0]["OrderDt"] == System.DBNull.Value)?" ":tradeDS.Tables["BILLadd"].Rows[0]["OrderDt"].ToString().Substring(0, 10).PadLeft(10);
            refdt=(tradeDS.Tables["billadd"].Rows[0]["DlnoteDt"] == System.DBNull.Value)?" ":tradeDS.Tables["BILLadd"].Rows[0]["DlnoteDt"].ToString().Substring(0, 10).PadLeft(10);
            lrdt=(tradeDS.Tables["billadd"].Rows[0]["LRDT"] == System.DBNull.Value)?" ":tradeDS.Tables["BILLadd"].Rows[0]["LRDT"].ToString().Substring(0, 10).PadLeft(10);
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString().PadRight(40)+"-".PadLeft(50,'-')+"\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString().PadRight(40)+"Ord No. :" + tradeDS.Tables["BillAdd"].Rows[0]["OrderNo"].ToString().PadLeft(15)+"        Dt: "+orddt+"\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString().PadRight(40)+"D.N No. :" + tradeDS.Tables["BillAdd"].Rows[0]["DlnoteNO"].ToString().PadLeft(15)+"        Dt: "+refdt+"\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString().PadRight(40)+"L.R.No. :" + tradeDS.Tables["BillAdd"].Rows[0]["LRNo"].ToString().PadLeft(15)+"        Dt: "+lrdt+"\r");
            AC = new Allmast();
            // A DBNull carrier id becomes an empty string through ToString. If the lookup returns
            // no rows, the carrier name stays blank.
            dsAc = AC.getByID((tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"] == null)?string.Empty:tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString());
            string carrierName=string.Empty;
            if (dsAc.Tables[0].Rows.Count>0)
                carrierName=dsAc.Tables[0].Rows[0]["name"].ToString();

            sw.WriteLine(" ".PadLeft(40) + "Carrier.:" + carrierName.PadLeft(20)+"  Pkgs: "+tradeDS.Tables["Billadd"].Rows[0]["pkgs"].ToString()+" \r");
            sw.WriteLine(" ".PadLeft(40)+"Terms.  :"+tradeDS.Tables["BillAdd"].Rows[0]["Term"].ToString().PadLeft(20)+"\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            sw.WriteLine("S N|Product/Particulars                |Pkng |     Rate|    Qty| Vat%|Disc%|    Amount|\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
        }

        /// <summary>
        /// Writes 16 lines: the "For" line right-aligned at column 85, the three report footer
        /// fields of the section, the fixed sale conditions, the receiver line and trailing blank
        /// lines.
        /// </summary>
        private void printPageFooter(StreamWriter sw, DataSet tradeDS)
        {
            Loc l = new Loc();
            sw.WriteLine("-".PadLeft(87, '-') + "\r");
            DataSet dsLoc = l.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            string str = "For " + dsLoc.Tables[0].Rows[0]["mailName"].ToString();
            sw.WriteLine(str.PadLeft(85) + "\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            string foot = dsLoc.Tables[0].Rows[0]["rptFoot2"].ToString().Trim() + "                      " + dsLoc.Tables[0].Rows[0]["rptFoot3"].ToString().Trim();
            sw.WriteLine(dsLoc.Tables[0].Rows[0]["rptFoot1"].ToString().Trim() + "       " + foot.PadLeft(60) + "\r");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            sw.WriteLine("Goods Once Sold will not be taken back or exchanged.  Our responsibility ceases \r");
            sw.WriteLine("after goods leave our warehouse.  Interest shall be charged on all overdues.");
            sw.WriteLine("The Price is subject to change without notice.  Legal jurisdiction - MANGALORE.");
            sw.WriteLine("Interst @ 24% P.A. will be charged on all bills from the bill date if  payment is not ");
            sw.WriteLine("made on the bill date \n");
            sw.WriteLine("Goods Received By".PadLeft(70)+"\r");
            sw.WriteLine("".PadLeft(87,'-')+"\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
        }
        /// <summary>
        /// Builds the 12-line totals block. It gives up to three labelled bill terms, an OTHERS
        /// total, sales and VAT split by tax rate, the bill totals, the narration and the amount in
        /// words.
        /// </summary>
        private void printTerm(StreamWriter sw, DataSet tradeDS)
        {
            object sale4percent, sale12percent, sale0percent,saleitemvat,vat5,vat12;
            object[] terms = { string.Empty, string.Empty, string.Empty,string.Empty };
            int cnt = 0;
            decimal othertotal = 0;
            decimal vatitem = 0;
            decimal othercharge=0;
            string acname = string.Empty;
            Account ac = new Account();
            foreach (System.Data.DataRow drow in tradeDS.Tables["BillTerm"].Rows)
            {
                // Rows of type #ALLMAONITEMVATRATE are item VAT and only add to vatitem. The first
                // three other terms get their own cells, labelled with the account name cut to 13
                // characters, and any further terms are summed into OTHERS.
                if (drow["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    if (cnt < 3)
                   {
                       acname = ac.getAcNameByID(drow["acmastid"].ToString().Trim());
                       terms[cnt] = acname.Substring(0, acname.Length > 13 ? 13 : acname.Length) + ":" + drow["Amount"].ToString();
                   }
                   else
                   {
                       othertotal += decimal.Parse(drow["Amount"].ToString());
                   }
                   cnt++;
                }
                else
                {
                    vatitem+=decimal.Parse(drow["Amount"].ToString());
                }
                // Set inside the loop, so with no BillTerm rows terms[3] stays empty and the
                // OTHERS cell prints blank.
                terms[3] = "OTHERS        :" + othertotal.ToString();
            }
            // Other charges are the bill's total terms minus item VAT, rounded to 2 places. For
            // example, TotTerm 150.00 with vatitem 120.50 gives 29.50.
            othercharge = Common.Utility.roundToNearest(decimal.Parse(tradeDS.Tables["Billadd"].Rows[0]["TotTerm"].ToString()) - vatitem, 2);
            // Compute returns DBNull when no row matches the filter, and that prints as an empty
            // cell.
            sale0percent = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 0");
            sale4percent = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 5");
            sale12percent = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 13.5");
            saleitemvat = tradeDS.Tables["billDet"].Compute("sum(amount)", "1=1");
            vat5= tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 5 and termtypeid= '#ALLMAONITEMVATRATE'");
            vat12 = tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 13.5 and termtypeid= '#ALLMAONITEMVATRATE'");
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            // GROSS AMT is printed without the last character of its string, in the same way as
            // rate and quantity.
            sw.WriteLine(("5 % Sale :").PadLeft(13) + sale4percent.ToString().PadLeft(8) +
                "|" + ("5 % VAT :").PadLeft(13) +
                vat5.ToString().PadLeft(8) + "|" + terms[0].ToString().PadLeft(21) + "|" +
                ("GROSS AMT :").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Substring(0, tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Length - 1).PadLeft(8) + "\r");
            sw.WriteLine("13.5 % Sale :".PadLeft(13) + sale12percent.ToString().PadLeft(8) +
                "|" + ("13.5 % VAT :").PadLeft(13) +
                vat12.ToString().PadLeft(8) + "|" + terms[1].ToString().PadLeft(21) + "|" +
                ("DISCOUNTS :").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["TotDiscount"].ToString().PadLeft(8) + "\r");

            sw.WriteLine("Exam Sale :".PadLeft(13) + sale0percent.ToString().PadLeft(8) +
                "|" + " ".PadLeft(21) + "|" + terms[2].ToString().PadLeft(21) + "|" +
                ("Tot. Taxes :").PadLeft(13) + vatitem.ToString().PadLeft(8)+"\r");

            sw.WriteLine("Total Sale :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totamt"].ToString().PadLeft(8) + "|" +
                  " ".PadLeft(21) + "|" + terms[3].ToString().PadLeft(21) + "|" +
                 ("Total OC :").PadLeft(13) + "   "+decimal.Parse(othercharge.ToString())+ "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                ("Total Tax :").PadLeft(13) + vatitem.ToString().PadLeft(8) + "|" +
                ("Tot Qty :").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totqty"].ToString().PadLeft(8) + "|" +
                ("RoundOff :").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["roundoff"].ToString().PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" +
                ("Total Items :").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totItem"].ToString().PadLeft(8) + "|" +
                 " ".PadLeft(21) + "|" +
                ("Total Amount:").PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(87,'-') + "\r");

            sw.WriteLine(tradeDS.Tables["narration"].Rows[0]["Narration"].ToString() + "\r");
            sw.WriteLine(" ".PadLeft(87,'-')+ "\r");

            
            // The net amount is parsed as a double for the words conversion, prefixed with
            // "Rupees", and printed again in figures at the right edge.
            Common.utils.NumberToEnglish ne = new Common.utils.NumberToEnglish();
            string numberInWords = "Rupees " + ne.changeCurrencyToWords(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString()));
            sw.WriteLine(numberInWords.PadRight(70) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
        }
        /// <summary>
        /// Writes 12 lines, the same number as printTerm, with the labels only and a continuation
        /// note. This keeps a page that breaks mid-bill the same height as the final page.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
        {
            sw.WriteLine("-".PadLeft(87, '-') + "\r");

            sw.WriteLine(("4 % Sale :").PadLeft(13) + string.Empty.PadLeft(8) +
                "|" + ("4 % VAT :").PadLeft(13) +
                string.Empty.PadLeft(8) + "|" + string.Empty.PadLeft(21) + "|" +
                ("GROSS AMT :").PadLeft(13) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" +
                 " ".PadLeft(21) + "\r");
            sw.WriteLine(("12.5 % Sale :").PadLeft(13) + string.Empty.PadLeft(8) +
                "|" + ("12.5 % VAT :").PadLeft(13) +
                string.Empty.PadLeft(8) + "|" + string.Empty.PadLeft(21) + "|" +
                ("DISCOUNTS :").PadLeft(13) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" +
                " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" +
                " ".PadLeft(21) + "\r");

            sw.WriteLine(("Exam Sale :").PadLeft(13) + string.Empty.PadLeft(8) +
                "|" + " ".PadLeft(21) + "|" + string.Empty.PadLeft(21) + "|" +
                ("Tot. Taxes :").PadLeft(13) + string.Empty.PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                " ".PadLeft(21) + "|" + " ".PadLeft(21) + "|" +
                " ".PadLeft(21) + "\r");

            sw.WriteLine(("Total Sale :").PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                  " ".PadLeft(21) + "|" + string.Empty.PadLeft(21) + "|" +
                 ("Total OC :").PadLeft(13) + string.Empty.PadLeft(8) + "\r");

            sw.WriteLine(" ".PadLeft(21) + "|" +
                ("Total Tax :").PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                ("Tot Qty :").PadLeft(13) + string.Empty.PadLeft(8) + "|" +
                ("RoundOff :").PadLeft(13) + string.Empty.PadLeft(8) + "\r");
            sw.WriteLine(" ".PadLeft(21) + "|" +
                ("Total Items :").PadLeft(13) + string.Empty.ToString().PadLeft(8) + "|" +
                 " ".PadLeft(21) + "|" +
                ("Total Amount:").PadLeft(13) + "\r");
            sw.WriteLine("Continue to Next Page.......".PadLeft(80) + "\r");
            sw.WriteLine(" ".PadLeft(87, '-') + "\r");
        }
    }
}
