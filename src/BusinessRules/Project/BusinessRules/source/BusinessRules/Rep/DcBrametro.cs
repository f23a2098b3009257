/*
 * Prints a quotation as a fixed-width text document. The text is written to a temporary file that
 * is then sent to the printer. Each page has a header built from the bill set and location
 * records, item rows numbered serially across pages, a terms-and-totals block and a footer. Page
 * breaks are counted in text lines: item rows are printed until header, rows, terms and footer
 * would reach 72 lines. At a break a placeholder terms block stands in for the real totals, which
 * are printed only on the last page.
 */
using System;
using System.Data;
using System.IO;

using DataAccess;
using Common.utils;
using Common;
using Common.Model;

namespace BusinessRules.Rep
{
	public class DcBrametro: BasePrint
	{


		
		public DcBrametro()
		{
		
		}

		public override void print(DataSet quotationDS)
		{
			base.print();

            // PageNumber is the running serial number shown beside each item row and keeps
            // counting across pages. PrintPageNumber counts the printed pages.
            int PrintPageNumber = 0;
            int PageNumber = 0;
			string Filename = Common.Utility.getTempTxtFileName();
            StreamWriter sw = new StreamWriter(Filename);
           
			int pageHeight=72;	//including footer height,noof lines in Detail table are pag Height
			int footerHeight=9; 
			int termHeight=11; //lines of terms
			int PageHeaderHeight=20;//lines of Page Header
			// rowNumber starts at 2 and goes to 22 after the first header. A row prints only while
			// rowNumber + 9 + 11 < 72, that is while rowNumber < 52, so the first page holds 30
			// item rows (rowNumber 22 to 51).
			int rowNumber=2; //NoBlankRow;
			
			printPageHeadder(sw,quotationDS);
			
			rowNumber+=PageHeaderHeight;

			Quotation q=new Quotation();
			DataSet quotDet=q.getQuotDetailByID(quotationDS.Tables["QuotMast"].Rows[0]["QuotMastId"].ToString());
			int i=0;
			for(i=0;i<quotDet.Tables[0].Rows.Count;i++)
			{
				DataRow dr=quotDet.Tables[0].Rows[i];
				// When the row does not fit, the else branch breaks the page and steps i back, so
				// the same row is retried on the new page.
				if(rowNumber+footerHeight+termHeight<pageHeight)

				{
					rowNumber++;
					PageNumber++;
 
					decimal Amount=new decimal(0);
					decimal Disc=new decimal(0);
					// A null, DBNull or empty Amount or Discount counts as 0.
					if(dr["AMOUNT"]== System.DBNull.Value || dr["AMOUNT"]==null || dr["AMOUNT"].ToString()==string.Empty)
					{
						Amount=0;
					}
					else
					{
						Amount=Decimal.Parse(dr["AMOUNT"].ToString());
					}

					if(dr["Discount"]== System.DBNull.Value || dr["Discount"]==null || dr["Discount"].ToString()==string.Empty)
					{
						Disc=0;
					}
					else
					{
						Disc=Decimal.Parse(dr["Discount"].ToString());
					}

					// The gross figure adds the discount back to the amount. For example, Amount
					// 900 and Discount 100 print as 1000.
					decimal grossAMt=Amount+Disc;
					// Item names are cut to 45 characters. The last character of the Rate and qty
					// text is dropped, so "125.000" prints as "125.00".
					sw.WriteLine((PageNumber.ToString()).PadLeft(3)+"|"+
						dr["itname"].ToString().Substring(0,dr["itname"].ToString().Length>45?45:dr["itname"].ToString().Length).PadRight(45)+"|"+
						dr["unitname"].ToString().PadRight(5)+"|"+
						dr["Rate"].ToString().Substring(0,dr["Rate"].ToString().Length-1).PadLeft(9)+"|"+
						dr["qty"].ToString().Substring(0,dr["qty"].ToString().Length-1).PadLeft(8) +"|"+
                        grossAMt.ToString().PadLeft(10)+"|\r");
                 }
				else
				{
					PrintPageNumber++;//Update Print pageno
					i--;
					printDummyTerm(sw);
                    printPageFooter(sw,quotationDS);
					sw.WriteLine((PrintPageNumber.ToString()).PadLeft(85)+"\r\n");
					sw.WriteLine((char)27);
					printPageHeadder(sw,quotationDS);
					// Later pages restart at 20 rather than 22, so they hold 32 item rows
					// (rowNumber 20 to 51).
					rowNumber=PageHeaderHeight;

					
				}

			}
            //pad remaing rows of the detail section with blanks
			for (int j=rowNumber;j<pageHeight-termHeight- footerHeight;j++)
			{				
				rowNumber++;
                sw.WriteLine((string.Empty).ToString().PadLeft(3)+"|"+
                            (string.Empty).ToString().PadRight(45)+"|"+
                            (string.Empty).ToString().PadRight(5)+"|"+
                            (string.Empty).ToString().PadLeft(9)+"|"+
                            (string.Empty).ToString().PadLeft(8) +"|"+
                            (string.Empty).ToString().PadLeft(10)+"|\r");
            }
			//Page Overturn
			if(rowNumber+footerHeight+termHeight>pageHeight)
			{
				PrintPageNumber++;
				printPageFooter(sw,quotationDS);
				sw.WriteLine((PrintPageNumber.ToString()).PadLeft(85)+"\r\n");
				sw.WriteLine((char)27);
				printPageHeadder(sw,quotationDS);
				rowNumber=PageHeaderHeight;
			}
			PrintPageNumber++;
			{
				for (int j=rowNumber;j<pageHeight-termHeight- footerHeight;j++)
				{
					rowNumber++;
					sw.WriteLine((string.Empty).ToString().PadLeft(3)+"|"+
						(string.Empty).ToString().PadRight(45)+"|"+
						(string.Empty).ToString().PadRight(5)+"|"+
						(string.Empty).ToString().PadLeft(9)+"|"+
						(string.Empty).ToString().PadLeft(8) +"|"+
						(string.Empty).ToString().PadLeft(10)+"|\r");
				}
			}
			 // The real terms, totals and amount in words are printed only after all item rows, so
			 // they appear on the final page alone.
			 printTerm(sw,quotationDS);
			 rowNumber+=termHeight ;
             printPageFooter(sw,quotationDS);
			 sw.WriteLine((PrintPageNumber.ToString()).PadLeft(85)+"\r\n");
             rowNumber+=PageHeaderHeight ;
			 sw.Flush();
			 sw.Close();

			 // The writer is flushed and closed before printing, so the text file is complete when
			 // it is sent.
			 Common.Utility.printTxtFile(Filename);
		}

		private void printPageHeadder(StreamWriter sw,DataSet quotationDS)
		{
            BillSet bs = new BillSet();
            Loc l = new Loc();
            sw.WriteLine((char)14);
			
            DataSet ds=bs.getById(quotationDS.Tables["QuotMast"].Rows[0]["VcTypeSubId"].ToString());
			DataSet location=l.getByID(quotationDS.Tables["QuotMast"].Rows[0]["SecId"].ToString());
			sw.WriteLine((char)14 + ds.Tables[0].Rows[0]["RepTitle"].ToString().PadLeft(25)+"\r");
			
			sw.WriteLine("-".PadLeft(87,'-')+"\r");
			
			// Centres the location's mail name in 40 columns. For example, a 20-character name
			// gets (40 − 20) / 2 = 10 leading spaces.
			int space=(40-location.Tables[0].Rows[0]["mailName"].ToString().Trim().Length)/2;
			sw.WriteLine((char)14+location.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(location.Tables[0].Rows[0]["mailName"].ToString().Trim().Length+space)+"\r");

           

			string str=location.Tables[0].Rows[0]["add1"].ToString().Trim()+"   "+location.Tables[0].Rows[0]["add2"].ToString().Trim()+"   "+location.Tables[0].Rows[0]["add3"].ToString().Trim()+"   "+location.Tables[0].Rows[0]["post"].ToString()+"   "+location.Tables[0].Rows[0]["pincode"].ToString().Trim();
			// The address and the tax/phone lines are centred the same way but within the
			// 87-column page width.
			space=(87-str.Length)/2;
			sw.WriteLine(str.PadLeft(str.Length+space)+"\r");
			
			string str1="TIN:"+location.Tables[0].Rows[0]["Tinno"].ToString().Trim()+"   CST NO"+location.Tables[0].Rows[0]["CSTNO"].ToString().Trim()+"  Phone: "+location.Tables[0].Rows[0]["PhoneNo"].ToString().Trim()+"     "+location.Tables[0].Rows[0]["Faxno"].ToString();
			space=(87-str1.Length)/2;
			sw.WriteLine(str1.PadLeft(str1.Length+space)+"\r");
			sw.WriteLine("-".PadLeft(87,'-')+"\r");


			
			// Only the first 8 characters of the dt text are printed.
			sw.WriteLine("To".PadRight(40)+"Ref No : "+quotationDS.Tables["QuotMast"].Rows[0]["billno"].ToString()+"\t Date : "+ quotationDS.Tables["QuotMast"].Rows[0]["dt"].ToString().Substring(0,8).PadLeft(8)+"\r");
			sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Name"].ToString()).PadRight(40)+"-".PadLeft(47,'-')+"\r");

			// A DBNull order or LR date prints as a single space. Otherwise the first 10
			// characters of its text are used.
			string dt1=quotationDS.Tables["QuotAdd"].Rows[0]["OrderDt"]== System.DBNull.Value?" ":quotationDS.Tables["QuotAdd"].Rows[0]["OrderDt"].ToString().Substring(0,10).PadLeft(10);
			string dt2=quotationDS.Tables["QuotAdd"].Rows[0]["lrdt"]== System.DBNull.Value?" ":quotationDS.Tables["QuotAdd"].Rows[0]["lrdt"].ToString().Substring(0,10).PadLeft(10);

			sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add1"].ToString()).PadRight(40)+"FM      :"+quotationDS.Tables["QuotAdd"].Rows[0]["fm"].ToString().Trim()+"\r");
			sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add2"].ToString()).PadRight(40)+"PSR     :"+quotationDS.Tables["QuotAdd"].Rows[0]["psr"].ToString()+"\r");
			sw.WriteLine((quotationDS.Tables["QuotAdd"].Rows[0]["Add3"].ToString()).PadRight(40)+"LR/RR NO:"+quotationDS.Tables["QuotAdd"].Rows[0]["lrNo"].ToString().PadLeft(20)+ "  Dt : "+dt2 + "\r");
			sw.WriteLine("Order No:".PadLeft(49)+quotationDS.Tables["QuotAdd"].Rows[0]["OrderNo"].ToString().PadLeft(20)+ "   Dt : "+dt1 + "\r");
			sw.WriteLine("Carrier :".PadLeft(49)+quotationDS.Tables["QuotAdd"].Rows[0]["carriers"].ToString()+"\r");
			sw.WriteLine("Packings:".PadLeft(49)+quotationDS.Tables["QuotAdd"].Rows[0]["Packings"].ToString()+"\r");
			sw.WriteLine("-".PadLeft(87,'-')+"\r");
			sw.WriteLine("Sl |Product/Particulars                          |Pkng |     Unit|     Qty|     Amount|\r");
			sw.WriteLine("No |                                             |     |    Price|        |    Rs. Ps.|\r");
			sw.WriteLine("-".PadLeft(87,'-')+"\r");

        }

		private void printPageFooter(StreamWriter sw, DataSet quotationDS)
		{
            Loc l = new Loc();
		
			DataSet location=l.getByID(quotationDS.Tables["QuotMast"].Rows[0]["SecId"].ToString());

			// The "For" line is right-aligned to column 85.
			string str="For "+location.Tables[0].Rows[0]["mailName"].ToString();
			sw.WriteLine(str.PadLeft(85)+"\r\n\n");
			sw.WriteLine("    E.& O. E. ".PadRight(55)+"FOR SECRETARY & C.E. (BRAMETRO LTD.)");
			sw.WriteLine("-".PadLeft(87,'-')+"\r");
			sw.WriteLine("\r\n\n");
		}

		private void printTerm(StreamWriter sw,DataSet quotationDS)
		{
			// Slots 0 to 2 hold up to three named terms. Slot 3 holds the consolidated "OTHERS"
			// total, which is rewritten on every loop pass, so it keeps the latest running sum.
			object []term=new object[4];
			term[0]=string.Empty;
			term[1]=string.Empty;
			term[2]=string.Empty;
			term[3]=string.Empty;

			int j=0;
			decimal othertems=0;

			decimal itemwisevat=0;

			Account a=new Account();
			foreach(DataRow drt in quotationDS.Tables["quotTerm"].Rows)
			{
				// Terms of type #ALLMAONITEMVATRATE are summed as item-wise VAT. All other terms
				// are shown by name, each as an account name cut to 13 characters, a colon and the
				// amount, until three are used; the fourth and later terms are added into OTHERS.
				if(drt["termtypeid"].ToString()!="#ALLMAONITEMVATRATE")
				{

    				if (j<3)
					{
					
   						string s = a.getAcNameByID(drt["acmastid"].ToString().Trim());
		    			term[j]=s.Substring(0,s.Length>13?13:s.Length) +":"+ drt["Amount"].ToString();
					}
					else
					{
						othertems+=decimal.Parse(drt["Amount"].ToString());
					}
					j++;
				}
				else
				{
					itemwisevat+=decimal.Parse(drt["Amount"].ToString());
				}	
				term[3]="OTHERS        :"+othertems.ToString();//print rest of terms consolidated
			}
			// Other charges are the total term less the item-wise VAT, rounded to 2 places. For
			// example, TotTerm 150 with 50 of VAT gives a Total OC of 100.
			decimal totOC=Common.Utility.roundToNearest(decimal.Parse(quotationDS.Tables["quotadd"].Rows[0]["TotTerm"].ToString())-itemwisevat,2);

			sw.WriteLine("-".PadLeft(87,'-')+"\r");
			sw.WriteLine("Total Term :".PadLeft(13)+quotationDS.Tables["QuotAdd"].Rows[0]["totterm"].ToString()+"\r");
			// Like the item rates, the gross total loses the last character of its text.
			sw.WriteLine("GROSS AMT :".PadLeft(70)+quotationDS.Tables["QuotAdd"].Rows[0]["GrossTot"].ToString().Substring(0,quotationDS.Tables["QuotAdd"].Rows[0]["GrossTot"].ToString().Length-1).PadLeft(15)+"\r");
			sw.WriteLine("DISCOUNTS :".PadLeft(70)+quotationDS.Tables["QuotAdd"].Rows[0]["TotDiscount"].ToString().PadLeft(15)+ "\r");
			sw.WriteLine("Tot. Taxes :".PadLeft(70)+itemwisevat.ToString().PadLeft(15)+ "\r");
			sw.WriteLine("Total OC :".PadLeft(70)+totOC.ToString().PadLeft(15)+ "\r");
			sw.WriteLine("RoundOff :".PadLeft(70)+quotationDS.Tables["QuotAdd"].Rows[0]["roundoff"].ToString().PadLeft(15)+ "\r");
			sw.WriteLine("Total Amount:".PadLeft(70)+quotationDS.Tables["QuotAdd"].Rows[0]["totnetAmt"].ToString().PadLeft(15)+ "\r");
			sw.WriteLine(" ".PadLeft(87,'-')+"\r");

			NumberToEnglish e=new NumberToEnglish();
			// The net amount is parsed as a double and spelled out by NumberToEnglish, with
			// "Rupees" in front.
			string totnetAmtInRs="Rupees "+e.changeCurrencyToWords(double.Parse(quotationDS.Tables["QuotAdd"].Rows[0]["totnetAmt"].ToString()));
			sw.WriteLine(totnetAmtInRs.PadRight(70)+quotationDS.Tables["QuotAdd"].Rows[0]["totnetAmt"].ToString().PadLeft(15)+"\r");
			sw.WriteLine(" ".PadLeft(87,'-')+"\r\n");
		}

        /// <summary>
        /// Writes the labels of the totals block with no values, plus a continuation notice, for
        /// pages that are not the last. Both this method and printTerm make eleven WriteLine calls,
        /// matching termHeight, so page lengths stay aligned.
        /// </summary>
        private void printDummyTerm(StreamWriter sw)
		{
			sw.WriteLine("-".PadLeft(87,'-')+"\r");
			sw.WriteLine("Total Term :".PadLeft(13) +"\r");
			sw.WriteLine("GROSS AMT :".PadLeft(70)+"\r");
			sw.WriteLine("DISCOUNTS :".PadLeft(70)+"\r");
			sw.WriteLine("Tot. Taxes :".PadLeft(70)+ "\r");
			sw.WriteLine("Total OC :".PadLeft(70)+"\r");
			sw.WriteLine("RoundOff :".PadLeft(70)+ "\r");
			sw.WriteLine("Total Amount:".PadLeft(70)+ "\r");
			sw.WriteLine(" ".PadLeft(87,'-')+"\r");
			sw.WriteLine("Continued to Next Page...........".PadLeft(80) +"\r");
			sw.WriteLine(" ".PadLeft(87,'-')+"\r\n");
		}

        
    }
}
