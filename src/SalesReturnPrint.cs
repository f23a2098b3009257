/*
 * Prints a sales return as a fixed-width text file: print writes it to a temporary file page by
 * page and hands it to Utility.printTxtFile. Each page opens with printPageHeadder and closes with
 * printPageFooter and a page number, and print counts lines itself against a 72-line page to
 * decide when to break. Item rows come from a fresh bill-detail lookup, while the closing summary
 * from printTerm reads the passed dataset's BillTerm, billDet and Billadd tables.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using Common;
using DataAccess;
using Common.utils;

namespace BusinessRules.Rep
{
    /// <summary>
    /// Class to print details about any SALES RETURN. It prints the return
    /// page by page, building a text file with string operations.
    /// </summary>
    public class SalesReturnPrint : BasePrint
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SalesReturnPrint()
        {
        }

        public override void print(DataSet tradeDS)
        {
        	base.print();

            int pageNoCount = 0;
            string fileName = Utility.getTempTxtFileName();
			StreamWriter sw = new StreamWriter(fileName);

			// Page layout in lines: 72 per page, 15 kept for the footer, 4 for the terms block and
			// 17 for the header; the counter starts at 19 because the first page also carries the
			// two column-heading lines.
			int pageRowLine = 72; // rows per page
			int pageFooterLine = 15;
			int termLine = 4; //Amount Terms alloted line
			int headderLine = 17;
            int startBillHeadderLine = 2;

			startBillHeadderLine += headderLine;

			printPageHeadder(sw, tradeDS);
			
			// Retrieve the bill details.
			DataSet billDetailDS;
			Trade trade = new Trade();
			// Printed rows come from this lookup by BillmastId, not from the billDet table that
			// printTerm sums.
			billDetailDS = trade.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString());

			//Writting in file
			sw.WriteLine("S N|Product/Particulars                |Pkng |     Rate|    Qty| Vat%|Disc%|    Amount|\r");
			sw.WriteLine(("-").PadLeft(87, '-') + "\r");

			int count = 0;

			for(int i = 0; i < billDetailDS.Tables[0].Rows.Count; i++)
			{
				DataRow dr = billDetailDS.Tables[0].Rows[i];

				if( startBillHeadderLine + pageFooterLine < pageRowLine)
				{
					startBillHeadderLine++;
					count++;

					decimal amt ;
					decimal disc;
					decimal sd;

					// A missing or empty amount, discount or SD counts as zero and the printed
					// amount is their sum; e.g. 100, 5 and 2 print as 107.
					if(dr["AMOUNT"] == System.DBNull.Value || dr["AMOUNT"] == null || dr["AMOUNT"].ToString() == string.Empty)
						amt = 0;
					else
						amt = decimal.Parse(dr["AMOUNT"].ToString());

					if(dr["Discount"] == System.DBNull.Value || dr["Discount"] == null || dr["Discount"].ToString() == string.Empty)
						disc = 0;
					else
						disc = decimal.Parse(dr["Discount"].ToString());

					if(dr["SD"] == System.DBNull.Value || dr["SD"] == null || dr["SD"].ToString() == string.Empty)
						sd = 0;
					else
						sd = decimal.Parse(dr["SD"].ToString());
				    
					decimal cAmt = amt + disc + sd;

					// Names are cut to 35 characters; rate and qty drop their last character, so
					// "12.500" prints "12.50"; a tax or discount rate of "0.000" prints blank, any
					// other loses its fifth character, so "13.500" becomes "13.50".
					sw.WriteLine(count.ToString().PadLeft(3) + "|" + 
								dr["itname"].ToString().Substring(0, (dr["itname"].ToString().Length > 35? 35:dr["itname"].ToString().Length)).PadRight(35) + "|" + 
					dr["unitname"].ToString().PadRight(5) + "|" +
					dr["Rate"].ToString().Substring(0, dr["Rate"].ToString().Length - 1).PadLeft(9) + "|" + 
					dr["qty"].ToString().Substring(0, dr["qty"].ToString().Length - 1).PadLeft(7) + "|" + 
					(dr["TaxRate"].ToString() == "0.000"? string.Empty.PadLeft(5) : dr["TaxRate"].ToString().Remove(4,1).PadLeft(5))  + "|" + 
					(dr["DisRate"].ToString() == "0.000"? string.Empty.PadLeft(5) : dr["DisRate"].ToString().Remove(4,1).PadLeft(5))  + "|" + 
					cAmt.ToString().PadLeft(10) + "|\r");
				}
				else
				{
					// i-- makes the loop revisit the row that did not fit, so no item is skipped;
					// footer, page number and the ASCII 27 character close the page before the
					// next header.
					pageNoCount++;
					i--;
					printPageFooter(sw, tradeDS);
					sw.WriteLine(pageNoCount.ToString().PadLeft(85) + "\r");
					sw.WriteLine((char)27);

					printPageHeadder(sw, tradeDS);
					// Resets to 17, not 19, because later pages do not repeat the column-heading
					// lines.
					startBillHeadderLine = headderLine;
				}
			}

			for(int i = startBillHeadderLine; i < pageRowLine - termLine - pageFooterLine; i++)
			{
				startBillHeadderLine++;

				sw.WriteLine(string.Empty.ToString().PadLeft(3) + "|" + 
					string.Empty.ToString().PadRight(35) + "|" + 
					string.Empty.ToString().PadRight(5) + "|" +
					string.Empty.ToString().PadLeft(9) + "|" + 
					string.Empty.ToString().PadLeft(7) + "|" + 
					string.Empty.ToString().PadLeft(5) + "|" + 
					string.Empty.PadLeft(5) + "|" + 
					string.Empty.ToString().PadLeft(10) + "|\r");
			}

			//Print a foot for everrypage
			if(startBillHeadderLine + pageFooterLine + termLine > pageRowLine)
			{
				pageNoCount++;
				
				printPageFooter(sw, tradeDS);	
				
				sw.WriteLine(pageNoCount.ToString().PadLeft(85) + "\r");
				sw.WriteLine((char)27);

				printPageHeadder(sw, tradeDS);
				startBillHeadderLine = headderLine;
			}
			//Ends here


			pageNoCount++;

			printTerm(sw, tradeDS);	
		    
			startBillHeadderLine += termLine;

			printPageFooter(sw, tradeDS);
						
			sw.WriteLine(pageNoCount.ToString().PadLeft(85) + "\r");
			
			startBillHeadderLine += headderLine;

			sw.Flush();
			sw.Close();
			
			Utility.printTxtFile(fileName);
		}

		private void printPageHeadder(StreamWriter sw, DataSet tradeDS)
		{
			BillSet billSet = new BillSet();
			Loc loc = new Loc();

			// ASCII character 14 is written alone here and again before the title and the location
			// name.
			sw.WriteLine((char)14);

			// Both lookups repeat for every page header and must each return at least one row.
			DataSet billSetDS = billSet.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            
			DataSet locDS = loc.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
			
			sw.WriteLine((char)14 + billSetDS.Tables[0].Rows[0]["RepTitle"].ToString().PadLeft(25) + "\r");

			sw.WriteLine(("-").PadLeft(87, '-') + "\r");

			// Centres the name in 40 characters: a 20-character name gives PI = 10 and is padded
			// to 30; a name over 40 makes PI negative and prints unpadded.
			int PI = (40 - locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length)/2;
			sw.WriteLine( (char)14 + locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(locDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length + PI) + "\r" );

			string locInfo ;
			locInfo = locDS.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " + 
						locDS.Tables[0].Rows[0]["add2"].ToString().Trim() + "   " + 
						locDS.Tables[0].Rows[0]["add3"].ToString().Trim() + "   " + 
						locDS.Tables[0].Rows[0]["post"].ToString() + "   " + 
						locDS.Tables[0].Rows[0]["pincode"].ToString().Trim() ;
			
			// Same centring over the 87-column rule width; e.g. a 47-character line gives PI = 20.
			PI = (87 - locInfo.Length)/2;

			sw.WriteLine(locInfo.PadLeft(locInfo.Length + PI) + "\r");

			string locInfo1;

			locInfo1 = "TIN:" + locDS.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO"  + 
						locDS.Tables[0].Rows[0]["CSTNO"].ToString().Trim() + "  Phone: " +
						locDS.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " +
						locDS.Tables[0].Rows[0]["Faxno"].ToString();

			PI = (87 - locInfo1.Length)/2;

			sw.WriteLine(locInfo1.PadLeft(locInfo1.Length + PI) + "\r");

			// The reference line after this rule takes the first 10 characters of dt and
			// characters 11 to 18 of tm, so both string forms must be that long.
			sw.WriteLine(("-").PadLeft(87, '-') + "\r");

			//party name here
            sw.WriteLine("To".PadRight(40) + 
                "Ref No : " + tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString() + 
                "\t Date : " + tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0, 10).PadLeft(10) +
                " " + tradeDS.Tables["Billmast"].Rows[0]["tm"].ToString().Substring(11, 8).PadLeft(10) + 
                "\r");
            sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString().PadRight(40) + ("-").PadLeft(47, '-') + "\r"); 
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString().PadRight(40) + "\r");
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString().PadRight(40) + "\r");
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString().PadRight(40) + "\r\n\n");
			sw.WriteLine(("-").PadLeft(87, '-') + "\r");

			sw.WriteLine("Particulars: Inv " + 
				tradeDS.Tables["BillAdd"].Rows[0]["PartyBillNo"].ToString() + " Dated " + 
					tradeDS.Tables["BillAdd"].Rows[0]["PartyDt"].ToString() + "\r");

			sw.WriteLine(("-").PadLeft(87, '-') + "\r");
		}

		/// <summary>
		/// write footer for the perticuler page.
		/// </summary>
		/// <param name="sw"></param>
		/// <param name="tradeDS"></param>
		private void printPageFooter(StreamWriter sw, DataSet tradeDS)
		{
			// Looks up the location again for each footer and right-aligns "FOR " plus its mail
			// name to 90 characters.
			Loc loc = new Loc();
			DataSet locDS = loc.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());

			sw.WriteLine(" ".PadLeft(87) + "\r");
			
			string memo = "FOR " + locDS.Tables[0].Rows[0]["mailName"].ToString();
			sw.WriteLine(memo.PadLeft(90) + " \r\n\n");
			
			sw.WriteLine("RECEIVER SIGNATURE ".PadRight(75) + "     E.& O.E ");

			sw.WriteLine(("-").PadLeft(87, '-') + "\r\n");
		}

		/// <summary>
		/// Print amount terms.
		/// </summary>
		/// <param name="sw"></param>
		private void printTerm(StreamWriter sw, DataSet tradeDS)
		{
			object oSale0;
			object oSale5;
			object oSale13P5;
			object oSaleAll;

			object oVat5;
			object oVat13p5;

			// Slots 0 to 2 hold the first three non-VAT terms as "name:amount", with names cut to
			// 13 characters; slot 3 holds the total of all later ones.
			string[] termText = new string[4];
			termText[0] = string.Empty;
			termText[1] = string.Empty;
			termText[2] = string.Empty;
			termText[3] = string.Empty;

			int termCount = 0;
			decimal othersAmt = 0;
			string acName;
			decimal vatAmt = 0;
			decimal ocAmt = 0;
			Account account = new Account();

			// Rows with termtypeid "#ALLMAONITEMVATRATE" add to vatAmt; others fill the next slot
			// while fewer than three are used, then add to othersAmt, so five terms of 10 leave
			// OTHERS at 20.
			foreach(DataRow termRow in tradeDS.Tables["BillTerm"].Rows)
			{
				if(termRow["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
				{
					if(termCount < 3)
					{
						acName = account.getAcNameByID(termRow["acmastid"].ToString().Trim());
						termText[termCount] = acName.Substring(0, (acName.Length > 13? 13:acName.Length)) + ":" + termRow["Amount"].ToString();
					}
					else
						othersAmt += decimal.Parse(termRow["Amount"].ToString());

					termCount++;
				}
				else
					vatAmt += decimal.Parse(termRow["Amount"].ToString());

				// Rewritten on each row, so it ends with the final total; with no BillTerm rows it
				// stays empty.
				termText[3] = "OTHERS        :" + othersAmt.ToString();
			}

			// Other charges are total terms less VAT, rounded to 2 places: TotTerm 150.00 with VAT
			// 130.50 gives 19.50.
			ocAmt = Utility.roundToNearest(decimal.Parse(tradeDS.Tables["Billadd"].Rows[0]["TotTerm"].ToString()) - vatAmt, 2);

							 // Compute returns DBNull when no row matches a rate, which prints as
							 // an empty column.
							 oSale0 = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 0");
							 oSale5 = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 5");
							 oSale13P5 = tradeDS.Tables["billDet"].Compute("sum(amount)", "TaxRate = 13.5");
							 oSaleAll = tradeDS.Tables["billDet"].Compute("sum(amount)", "1=1");

							 oVat5      = tradeDS.Tables["Billterm"].Compute("sum(amount)","percentage = 5 and termtypeid= '#ALLMAONITEMVATRATE'");
							 oVat13p5   = tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 13.5 and termtypeid= '#ALLMAONITEMVATRATE'");
							 
						sw.WriteLine(("-").PadLeft(87, '-') + "\r");

									sw.WriteLine("5 % Sale :".PadLeft(13) + oSale5.ToString().PadLeft(8) + "|"
											 + "5 % VAT :".PadLeft(13) + oVat5.ToString().PadLeft(8) + "|" 
											 + termText[0].PadLeft(21) + "|" 
											 + "GROSS AMT :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Substring(0, tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Length-1).PadLeft(8) + "\r");

									sw.WriteLine("13.5 % Sale :".PadLeft(13) + oSale13P5.ToString().PadLeft(8) + "|"
											+ "13.5 % VAT :".PadLeft(13) + oVat13p5.ToString().PadLeft(8) + "|" 
											+ termText[1].PadLeft(21) + "|" 
											+ "DISCOUNTS :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["TotDiscount"].ToString().PadLeft(8) + "\r");

									sw.WriteLine("Exam Sale :".PadLeft(13) + oSale0.ToString().PadLeft(8) + "|" 
												 + " ".PadLeft(21)  + "|" 
												 + termText[2].PadLeft(21) + "|" 
												 + "Tot. Taxes :".PadLeft(13) + vatAmt.ToString().PadLeft(8) +  "\r");

									sw.WriteLine("Total Sale :".PadLeft(13)  + tradeDS.Tables["Billadd"].Rows[0]["totamt"].ToString().PadLeft(8) + "|" 
												 + " ".PadLeft(21) + "|" 
												 + termText[3].PadLeft(21) + "|" 
												 + "Total OC :".PadLeft(13) + ocAmt.ToString().PadLeft(8) + "\r"); 

									sw.WriteLine(" ".PadLeft(21) + "|" 
									             + "Total Tax :".PadLeft(13) + vatAmt.ToString().PadLeft(8) + "|" 
												 + "Tot Qty :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totqty"].ToString().PadLeft(8) + "|" 
												 + "RoundOff :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["roundoff"].ToString().PadLeft(8) + "\r");
									
									sw.WriteLine(" ".PadLeft(21) + "|" 
									            + "Total Items :".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totItem"].ToString().PadLeft(8) + "|" 
												 + " ".PadLeft(21) + "|" 
												 + "Total Amount:".PadLeft(13) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8) + "\r");
                                    sw.WriteLine(" ".PadLeft(87, '-') + "\r");


									// The net amount is parsed as a double and spelled out after
									// "Rupees ", then repeated in figures on the right.
									NumberToEnglish myConverter = new NumberToEnglish();
									string myRupees;

									myRupees = "Rupees " + myConverter.changeCurrencyToWords(
									(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString()))); 

									sw.WriteLine(myRupees.PadRight(70) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15) + "\r");
									sw.WriteLine(" ".PadLeft(87, '-') + "\r");
		}        
	}
}
