/*
 * Renders a goods receipt as fixed-width text pages into a temporary file, then passes that file
 * to Common.Utility.printTxtFile. print lays out pages by keeping a running line count against a
 * 72-line page. printPageHeadder writes exactly 20 lines, printPageFooter 11 and printTerm 6, and
 * these counts must match the constants in print or pages will drift. The pgno field is shared
 * with the header, which prints it, so it is raised before each new header. Header and footer
 * re-query bill-type and location data on every page. Item rows come from Goods by GoodsMastId.
 */
using System;
using System.Data;
using System.IO;

namespace BusinessRules.Rep
{
    public class GrnPrint : BasePrint
    {
        /// <summary>
        /// Page number written by each header; print resets it to 1 at the start of every run.
        /// </summary>
        private int pgno = 0;
        public GrnPrint() : base() { }

        public override void print(DataSet goodsDS)
        {            
            base.print();
            pgno = 1;
            string tempTextFile = Common.Utility.getTempTxtFileName();
            StreamWriter sw = new StreamWriter(tempTextFile);
            int pageLines = 72;
            int footerLines = 11;
            int termLines = 6;
            int headerLines = 20;
            int lineCount = 0;  // will count lines written so far
            printPageHeadder(sw, goodsDS);
            lineCount += headerLines;
            DataSet Itx = null;
            Goods myItx = new Goods();
            // Item rows are fetched through Goods using the GoodsMastId of the first GoodsMast
            // row, not read from goodsDS.
            Itx = myItx.getGoodsDetailByID(goodsDS.Tables["GoodsMast"].Rows[0]["GoodsMastId"].ToString());
            int snCount = 0;
            DataRow ItRow;

            for (int i = 0; i < Itx.Tables[0].Rows.Count; i++)
            {
                ItRow = Itx.Tables[0].Rows[i];
                // A row fits while lineCount + 11 < 72. With a 20-line header, each page holds
                // rows at counts 20 to 60, i.e. 41 items, leaving room for the footer.
                if ((lineCount + footerLines) < pageLines)
                {
                    snCount += 1;
                    decimal tamt = new decimal(0);
                    decimal tdis = new decimal(0);                                        
                    // A missing Amount or Discount counts as 0, and the printed amount column
                    // shows their sum.
                    if (ItRow["AMOUNT"] == DBNull.Value || ItRow["AMOUNT"] == null || ItRow["AMOUNT"].ToString() == string.Empty)
                        tamt = new decimal(0);
                    else
                        tamt = decimal.Parse(ItRow["AMOUNT"].ToString());
                    
                    if (ItRow["Discount"] == DBNull.Value || ItRow["Discount"] == null || ItRow["Discount"].ToString() == string.Empty)
                        tdis = new decimal(0);
                    else
                        tdis = decimal.Parse(ItRow["Discount"].ToString());

                    decimal tot = tamt + tdis;

                    // Columns are serial (3), name cut to 45, unit (5), quantity (7), rate (9) and
                    // amount (10). Quantity and rate drop their final character, so "12.500"
                    // prints as "12.50".
                    sw.WriteLine(snCount.ToString().PadLeft(3) + "|"
                        + ItRow["itname"].ToString().Substring(0, ItRow["itname"].ToString().Length > 45 ? 45 : ItRow["itname"].ToString().Length).PadRight(45) + "|"
                        + ItRow["unitname"].ToString().PadRight(5) + "|"
                        + ItRow["qty"].ToString().Substring(0,(ItRow["qty"].ToString().Length - 1) ).PadLeft(7) + "|"
                        + ItRow["Rate"].ToString().Substring(0, (ItRow["Rate"].ToString().Length - 1)).PadLeft(9) + "|"
                        + (tot).ToString().PadLeft(10) + "|" + "\r");
                    lineCount += 1;
                }
                else
                {
                    pgno++;
                    // Decrementing i makes the loop retry the same row after the page break, so no
                    // item is skipped.
                    i--;
                    printPageFooter(sw, goodsDS);
                    printPageHeadder(sw, goodsDS);
                    // Reset to the header size because the new page already holds its header.
                    lineCount = headerLines;
                }
            }
            // Pads the last page with blank rows up to count 55 (72 - 6 - 11), so the terms and
            // footer land at the bottom. If items already passed 55, nothing is added.
            for (int i = lineCount; i < (pageLines - termLines - footerLines); i++)
            {
                sw.WriteLine((string.Empty).ToString().PadLeft(3) + "|" +
                    (string.Empty).ToString().PadRight(45) + "|" +
                    (string.Empty).ToString().PadRight(5) + "|" +
                    (string.Empty).ToString().PadLeft(7) + "|" +
                    (string.Empty).ToString().PadLeft(9) + "|" +
                    (string.Empty).ToString().PadLeft(10) + "|" + "\r");
                lineCount += 1;
            }

            // Breaks to a new page only when items ran past 55. For example, lineCount 58 gives 58
            // + 11 + 6 = 75 > 72.
            if ((lineCount + footerLines + termLines) > pageLines)
            {
                pgno++;
                printPageFooter(sw, goodsDS);
                printPageHeadder(sw, goodsDS);
                lineCount = headerLines;
            }
            pgno++;
            printTerm(sw, goodsDS);
            lineCount += termLines;            
            printPageFooter(sw, goodsDS);
            lineCount += headerLines;

            // The writer is flushed and closed first so the file is complete before it is handed
            // on for printing.
            sw.Flush();
            sw.Close();

            Common.Utility.printTxtFile(tempTextFile);
        }//End of Print

        private void printPageHeadder(StreamWriter sw, DataSet goodsDS)
        {
            BillSet bill = new BillSet();            
            Loc myLoc = new Loc();
            sw.WriteLine("\r");
            DataSet MyDataSet = bill.getById(goodsDS.Tables["GoodsMast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet LocDs = myLoc.getByID(goodsDS.Tables["GoodsMast"].Rows[0]["SecId"].ToString());
            sw.WriteLine(pgno.ToString().PadLeft(75));
            // Centres the title in 47 columns rather than the 87-column rule width. An
            // 11-character title gives x = 18 and is padded to 29 characters.
            int x = (47 - MyDataSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)14 + MyDataSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(MyDataSet.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length + x) + "\r");
            sw.WriteLine(("-").PadLeft(87, '-') + "\r");
            x = (47 - LocDs.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
            sw.WriteLine((char)14 + LocDs.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(LocDs.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + x) + "\r");
            string strLocation = LocDs.Tables[0].Rows[0]["add1"].ToString().Trim()
                                + "   " + LocDs.Tables[0].Rows[0]["add2"].ToString().Trim()
                                + "   " + LocDs.Tables[0].Rows[0]["add3"].ToString().Trim()
                                + "   " + LocDs.Tables[0].Rows[0]["post"].ToString()
                                + "   " + LocDs.Tables[0].Rows[0]["pincode"].ToString().Trim();
            // Address parts are joined with three spaces and centred on 87 columns. A line longer
            // than 87 gives a negative x, and PadLeft then returns the line unpadded.
            x = (87 - strLocation.Length)/2;
            sw.WriteLine(strLocation.PadLeft(strLocation.Length + x) + "\r");
            string strLocationTin = "TIN:"
                        + LocDs.Tables[0].Rows[0]["Tinno"].ToString().Trim() 
                        + "   CST NO" +LocDs.Tables[0].Rows[0]["CSTNO"].ToString().Trim()
                        + "  Phone: " + LocDs.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() 
                        +"     " + LocDs.Tables[0].Rows[0]["Faxno"].ToString();

            x = (87 - strLocationTin.Length) / 2;
            sw.WriteLine(strLocationTin.PadLeft(strLocationTin.Length + x) + "\r");
            sw.WriteLine(("-").PadLeft(87, '-') + "\r");
            string strparty; ;
            // The "{0:t}" format gives tm as a short time. The Date field prints only the first 10
            // characters of dt's string form.
            string strtm = string.Format("{0:t}", goodsDS.Tables["goodsmast"].Rows[0]["tm"]);
            sw.WriteLine("RECEIVED FROM ".PadRight(40)  +
                        "GRN No       : " + goodsDS.Tables["GoodsMast"].Rows[0]["billno"].ToString() +
                        "\t Date : " + goodsDS.Tables["GoodsMast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(10) +
                        "  Time: " + strtm + "\r");
            // A DBNull party date prints as a single space; otherwise the first 10 characters of
            // its string form are used.
            strparty = ((goodsDS.Tables["goodsadd"].Rows[0]["partydt"]==DBNull.Value)? " " :goodsDS.Tables["goodsadd"].Rows[0]["partydt"].ToString().Substring(0, 10).PadLeft(10));
            sw.WriteLine("\r");
            sw.WriteLine(string.Empty.PadLeft(40) + "Party BillNo :" + goodsDS.Tables["Goodsadd"].Rows[0]["partybillno"].ToString() +
                        "\t  Date :   " + strparty.ToString().PadLeft(10) + "\r");
            sw.WriteLine(goodsDS.Tables["goodsAdd"].Rows[0]["Name"].ToString().PadRight(40));
            sw.WriteLine(goodsDS.Tables["goodsAdd"].Rows[0]["Add1"].ToString().PadRight(40));
            sw.WriteLine(goodsDS.Tables["goodsAdd"].Rows[0]["Add2"].ToString().PadRight(40));
            sw.WriteLine(goodsDS.Tables["goodsAdd"].Rows[0]["Add3"].ToString().PadRight(40));          
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine(("-").PadLeft(87, '-') + "\r");


            // Column headings line up with the widths used for each item row in print.
            sw.WriteLine("S N|Product/Particulars                          |Pkng |   Qty |     Rate|    Amount|" +"\r");
            sw.WriteLine(("-").PadLeft(87, '-') + "\r");
        }

        private void printPageFooter(StreamWriter sw, DataSet goodsDS)
        {
            Allmast myAllmast=new Allmast() ;
            // The carrier name is looked up by CarrierId and left empty when the lookup returns no
            // rows.
            DataSet dsSup = myAllmast.getByID(goodsDS.Tables["goodsAdd"].Rows[0]["CarrierId"] == null? string.Empty:goodsDS.Tables["goodsAdd"].Rows[0]["CarrierId"].ToString());
            string strSup = string.Empty;
            if (dsSup.Tables[0].Rows.Count > 0)
            {
                strSup = dsSup.Tables[0].Rows[0]["name"].ToString();
            }           
            
            Loc myLoc = new Loc();            
            DataSet LocDs = myLoc.getByID(goodsDS.Tables["GoodsMast"].Rows[0]["SecId"].ToString());

            sw.WriteLine(("-").PadLeft(87, '-') + "\r");
            // "FOR" plus the location's mail name is right-aligned in 50 columns after the carrier
            // name.
            string strFor = "FOR " + LocDs.Tables[0].Rows[0]["mailName"].ToString();

            sw.WriteLine("NAME OF CARRIER :" + strSup.PadLeft(20)  + strFor.PadLeft(50) +  " \r");
            sw.WriteLine("LR/GC NOTE NO   :" + goodsDS.Tables["goodsAdd"].Rows[0]["LRNo"].ToString().PadLeft(20) + " \r");
            sw.WriteLine("VECHICLE NO     :" + goodsDS.Tables["goodsAdd"].Rows[0]["vehicleNo"].ToString().PadLeft(20) +" \r");
            sw.WriteLine("Remarks :" + goodsDS.Tables["goodsMast"].Rows[0]["Remark"].ToString().PadLeft(25) + "\r");
            sw.WriteLine(string.Empty.PadLeft(45) + "RECEIVER SIGNATURE ".PadLeft(35) +"\r");
            sw.WriteLine(("-").PadLeft(87, '-') + "\r");
            // These four trailing blank lines bring the footer to the 11 lines counted as
            // footerLines.
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
            sw.WriteLine("\r");
        }
                 

        private void printTerm(StreamWriter sw, DataSet goodsDS)
        {
            //for enough space, just display three otherterms and added their total as OTHERS
            object[] otherTerms = new object[]{string.Empty, string.Empty, string.Empty, string.Empty};                 
            // Counts only non-VAT terms, which decides whether a term gets a named slot or goes
            // into OTHERS.
            int termCount = 0;
            decimal otherTotal = new decimal(0.00);
            string strAcName;
            decimal vatTotal = new decimal(0);

            #region Finding Terms

            Account myAccount = new Account();
            foreach (DataRow dr in goodsDS.Tables["goodsTerm"].Rows)
            {
                // Rows with termtypeid "#ALLMAONITEMVATRATE" only add to vatTotal. Other terms
                // fill the first three slots as an account name cut to 13 characters, a colon and
                // the amount. From the fourth one on, they are summed into otherTotal.
                if (dr["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
                {
                    if (termCount < 3)
                    {
                        strAcName = myAccount.getAcNameByID(dr["acmastid"].ToString().Trim());
                        otherTerms[termCount] = strAcName.Substring(0, (strAcName.Length>13)?13:strAcName.Length) + ":" + dr["Amount"].ToString();
                    }
                    else
                    {
                        otherTotal += decimal.Parse(dr["Amount"].ToString());
                    }
                    termCount += 1;
                }
                else
                {
                    vatTotal += decimal.Parse(dr["Amount"].ToString());
                }
                // Rewritten on every row so it ends with the final total. With no term rows it
                // stays an empty string.
                otherTerms[3] = "OTHERS        :" + otherTotal.ToString();
            }

            #endregion

            decimal rOff = Common.Utility.roundToNearest(decimal.Parse(goodsDS.Tables["goodsadd"].Rows[0]["TotTerm"].ToString()) - vatTotal , 2);
            sw.WriteLine((" ").PadLeft(87, '-') + "\r");

            object obj51; object obj135;
            // Compute sums the VAT-type amounts for each rate. When no row matches it returns
            // DBNull, which prints as an empty string.
            obj51 = goodsDS.Tables["goodsterm"].Compute("sum(amount)", "percentage = 5 and termtypeid= '#ALLMAONITEMVATRATE'");
            obj135 = goodsDS.Tables["goodsterm"].Compute("sum(amount)", "percentage = 13.5 and termtypeid= '#ALLMAONITEMVATRATE'");
            sw.WriteLine("13.5 % VAT :  " + obj135.ToString() + "    5 % VAT : " + obj51.ToString() + 
                                     "    GROSS AMT :" + goodsDS.Tables["goodsadd"].Rows[0]["GrossTot"].ToString() + "\r");
            // Prints the three named terms, the OTHERS total, and the stored round-off and net
            // amount from goodsadd.
            sw.WriteLine(otherTerms[0].ToString() + "     " + otherTerms[1].ToString() + 
                        otherTerms[2].ToString()  + "    " + otherTerms[3].ToString() 
                                             + "       RoundOff :" + goodsDS.Tables["GOODsAdd"].Rows[0]["roundoff"].ToString()
                                             + "   Net Amt :" + goodsDS.Tables["goodsadd"].Rows[0]["totNetAmt"].ToString() + "\r");              
            sw.WriteLine("DISCOUNTS :".PadLeft(70) + goodsDS.Tables["GOODSAdd"].Rows[0]["TotDiscount"].ToString().PadLeft(15) +  "\r");                        
            sw.WriteLine((" ").PadLeft(87, '-')+"\r");

            Common.utils.NumberToEnglish getEngNo = new Common.utils.NumberToEnglish();
            // totnetAmt must parse as a double. It is spelled out in words after "Rupees" and also
            // printed as figures ending at column 85 (70 + 15).
            string myStr = "Rupees " + getEngNo.changeCurrencyToWords(double.Parse(goodsDS.Tables["goodsadd"].Rows[0]["totnetAmt"].ToString()));
            sw.WriteLine(myStr.PadRight(70) + goodsDS.Tables["goodsadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
        }
    }
}
