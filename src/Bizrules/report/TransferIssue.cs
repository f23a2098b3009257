/*
 * Prints one bill's detail lines as a fixed-width, pipe-separated text document paged by line
 * count, writes it to a temporary text file and hands that file to Utility.printTxtFile. print
 * drives the flow. It writes a page header, then lays out item rows while the running line count
 * leaves room for the footer. On overflow it closes the page with a continuation term and footer
 * and starts a new header. The last page is padded with blank rows so the net-amount term and
 * footer start at a fixed line. The header prints the page number held in the pgno field, and
 * print increments that field at each page break.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace BusinessRules.Rep 
{
	public class TransferIssue : BasePrint 
	{
		/// <summary>
		/// Set to 1 only when the object is created, so a second print call on the same instance
		/// continues from where the previous call left it.
		/// </summary>
		int pgno = 1;


		public TransferIssue()
		{
			
		}

		#region print from dataset
		/// <summary>
		/// Expects tradeDS to hold Billmast, BillAdd and narration tables, whose first rows the
		/// header, footer and term read. The item rows are fetched separately through
		/// Trade.getBillDetailByID using the first Billmast row's BillmastId.
		/// </summary>
		public override void print(DataSet tradeDS) 
		{
			base.print();
			string tempFileName=Common.Utility.getTempTxtFileName();


			System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFileName);;

			// Layout budget in lines: an item row may start only while count + 19 is below 72, so
			// count must be at most 52. After a 20-line header a page therefore takes up to 33
			// item lines before a break.
			int pageSize =72;
			int footerSize = 15;
			int lineSpacing = 4;
			int headderSize = 20;

			
			int count = 0;
			printPageHeadder(sw, tradeDS);
			count += headderSize;
     

			DataSet def = new DataSet();
			Trade t = new Trade();
			def = t.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString());
			int cnt = 0;
			string disp = String.Empty;

			for(int i=0; i<def.Tables[0].Rows.Count; i++) 
			{
				DataRow dr = def.Tables[0].Rows[i];
				// Checked only before a row is written. The continuation lines of a long
				// description are counted but not tested, so a row started at 52 can leave count
				// at 54 or 55.
				if(count +(footerSize + lineSpacing) < pageSize ) 
				{
					cnt++;
					// The description is item code, name and remark. Example: 75 characters print
					// as characters 0–29 on this row, 30–59 on a second line and 60–74 on a third;
					// anything past 90 characters is not printed.
					disp = dr["citcode"].ToString().Trim() + "-" + dr["itname"].ToString().Trim() + " " + dr["remark"].ToString().Trim();
					// StdRate and qty drop their last character, so "125.500" prints as "125.50".
					// A TaxRate other than "0.000" loses its fifth character, so "12.500" prints
					// as "12.50". An empty StdRate or qty, or a TaxRate shorter than five
					// characters, makes Substring or Remove throw.
					sw.WriteLine(cnt.ToString().PadLeft(3)
						+"|"
						+disp.Substring(0,disp.Length>30?30:disp.Length).PadRight(30) 
						+"|"
						+dr["unitname"].ToString().PadRight(5)
						+"|"
						+dr["StdRate"].ToString().Substring(0,dr["StdRate"].ToString().Length-1).PadLeft(9)
						+"|"						
						+dr["qty"].ToString().Substring(0,dr["qty"].ToString().Length-1).PadLeft(8)
						+"|"
						+dr["Rate"].ToString().Substring(0,dr["Rate"].ToString().Length).PadLeft(10)
						+"|"
						+ (dr["TaxRate"].ToString()=="0.000"?string.Empty.PadLeft(5):dr["TaxRate"].ToString().Remove(4,1).PadLeft(5))
						+"|"
						+dr["Amount"].ToString().PadLeft(9)						
						+"|\r");
					if(disp.Length > 30) 
					{	
						count++;
						sw.WriteLine(string.Empty.ToString().PadLeft(3)
							+"|"
							+disp.Substring(30,disp.Length >60?30:disp.Length-30).PadRight(30)
							+"|"
							+string.Empty.PadRight(5)
							+"|"
							+string.Empty.PadLeft(9)
							+"|"						
							+string.Empty.PadLeft(8)
							+"|"
							+string.Empty.PadLeft(10)
							+"|"
							+string.Empty.PadLeft(5)
							+"|"
							+string.Empty.PadLeft(9)						
							+"|\r");

					}

					if(disp.Length > 60) 
					{
						count++;
						sw.WriteLine(string.Empty.ToString().PadLeft(3)
							+"|"
							+disp.Substring(60,disp.Length >90?30:disp.Length-60).PadRight(30)
							+"|"
							+string.Empty.PadRight(5)
							+"|"
							+string.Empty.PadLeft(9)
							+"|"						
							+string.Empty.PadLeft(8)
							+"|"
							+string.Empty.PadLeft(10)
							+"|"
							+string.Empty.PadLeft(5)
							+"|"
							+string.Empty.PadLeft(9)						
							+"|\r");

					}

					count++;
				} 
				else 
				{
					// Page break: the current row is not printed, so i is stepped back and the
					// loop retries the same row on the fresh page, after the new header resets
					// count to 20.
					pgno++;
					printDummyTerm(sw);
					printPageFooter(sw, tradeDS);					
					i--;
					
					printPageHeadder(sw, tradeDS);
					count = headderSize;
				}
			}
			
			// for blank lines	
			for(int blnk=count ; blnk < (pageSize - lineSpacing - footerSize); blnk++) 
			{
				count++;
				sw.WriteLine(string.Empty.ToString().PadLeft(3)
					+"|"
					+string.Empty.ToString().PadRight(30) 
					+"|"
					+string.Empty.PadRight(5)
					+"|"
					+string.Empty.PadLeft(9)
					+"|"						
					+string.Empty.PadLeft(8)
					+"|"
					+string.Empty.PadLeft(10)
					+"|"
					+string.Empty.PadLeft(5)
					+"|"
					+string.Empty.ToString().PadLeft(9)						
					+"|\r");
			}

		
			// The blank fill above leaves count at 53 or more. It exceeds 53 only when the last
			// row's continuation lines ran past the limit, and then one more page is opened
			// without the continuation term.
			if(count + footerSize + lineSpacing > pageSize) 
			{
				pgno++;
				printPageFooter(sw, tradeDS);
				printPageHeadder(sw, tradeDS);
				count = headderSize;
			} 
			// Incremented after the last header is printed, so it changes no number on this
			// document.
			pgno++;
			// for blank lines
			for(int blnk=count ; blnk < (pageSize - lineSpacing - footerSize); blnk++) 
			{
				count++;
				sw.WriteLine(string.Empty.ToString().PadLeft(3)
					+"|"
					+string.Empty.ToString().PadRight(35) 
					+"|"
					+string.Empty.PadRight(5)
					+"|"
					+string.Empty.PadLeft(9)
					+"|"						
					+string.Empty.PadLeft(8)
					+"|"
					+string.Empty.PadLeft(10)
					+"|"
					+string.Empty.PadLeft(5)
					+"|"
					+string.Empty.ToString().PadLeft(9)						
					+"|\r");
			}
			
			// After the second fill count is exactly 53 in every case, so the term and footer
			// always start on the same line of the last page.
			printTerm(sw, tradeDS);		
			count += lineSpacing;		
			
			printPageFooter(sw, tradeDS);		
			count += headderSize;
			
		
					

			// The file must be flushed and closed before printTxtFile opens it.
			sw.Flush();
			sw.Close();

			
			Utility.printTxtFile(tempFileName);
	
		}
		#endregion
	
		#region printPageHeadder
		/// <summary>
		/// Each call re-queries BillSet by VcTypeSubId and Loc by SecId, so every page repeats
		/// these lookups. They supply the report title and the location's name, address and
		/// registration numbers.
		/// </summary>
		private void printPageHeadder(System.IO.StreamWriter sw, DataSet tradeDS) 
		{
			BillSet catst = new BillSet();
			Loc lcst = new Loc();

			// Writes the 0x0E control character on a line of its own; the title and mail-name
			// lines below are prefixed with it as well.
			sw.WriteLine('\x000E');
		
			DataSet ds = catst.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
			DataSet lds = lcst.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
		
			sw.WriteLine(string.Empty.PadLeft(85) + "\r");
			sw.WriteLine(pgno.ToString().PadLeft(85) + "\r");
			

			// Centres the title within 47 columns by padding left with half the spare width, so a
			// 21-character title gets 13 spaces. A title longer than 47 gives a negative l, but
			// the pad width stays below the length, so PadLeft returns the title unchanged.
			int l = (47-ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length) / 2;
			sw.WriteLine((Char)'\x000E' + ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().PadLeft(ds.Tables[0].Rows[0]["RepTitle"].ToString().Trim().Length+l) + "\r");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			// Same centring within 40 columns. The address and registration lines below centre
			// within the full 87-column rule.
			l = (40-lds.Tables[0].Rows[0]["mailName"].ToString().Trim().Length) / 2;
			
			sw.WriteLine((Char)'\x000E' +lds.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(lds.Tables[0].Rows[0]["mailName"].ToString().Trim().Length+l) + "\r");
			string s;
			s = lds.Tables[0].Rows[0]["add1"].ToString().Trim() + "   "	+ lds.Tables[0].Rows[0]["add2"].ToString().Trim() + "   " + lds.Tables[0].Rows[0]["add3"].ToString().Trim()
															+ "   " + lds.Tables[0].Rows[0]["post"].ToString() + "   " + lds.Tables[0].Rows[0]["pincode"].ToString().Trim();
			l = (87 - s.Length) / 2;
			sw.WriteLine(s.PadLeft(s.Length+l) + "\r");
			s = "TIN:" + lds.Tables[0].Rows[0]["Tinno"].ToString().Trim()  
						+ "   CST NO" + lds.Tables[0].Rows[0]["CSTNO"].ToString().Trim() + "  Phone: " + lds.Tables[0].Rows[0]["PhoneNo"].ToString().Trim() + "     " + lds.Tables[0].Rows[0]["Faxno"].ToString();
			l = (87 - s.Length) / 2;
			sw.WriteLine(s.PadLeft(s.Length+l) + "\r");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");

			

			// "{0:t}" is the current culture's short-time pattern. The date is the first 10
			// characters of dt's ToString, so its layout also depends on culture.
			String dispTm = string.Format("{0:t}",tradeDS.Tables["Billmast"].Rows[0]["tm"]);

			sw.WriteLine("To".PadRight(40) + "TR  No : " + tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString()
				+ "\t Date : " + tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0,10).PadLeft(10) + "  Time :" + dispTm + "\r");
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString().PadRight(40) + "-".PadLeft(47,'-') + "\r");
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString().PadRight(40) + "\r");
			Allmast act = new Allmast();
			// The carrier name is used only when Allmast returns a row; otherwise the despatch
			// field stays blank.
			DataSet acds = act.getByID(tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"]==null?String.Empty:tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString()); 
			string cname = String.Empty;

			if(acds.Tables[0].Rows.Count > 0) 
			{
				cname = acds.Tables[0].Rows[0]["name"].ToString();
			}
			act.getByID(tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString());
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString().PadRight(40) + "Desp Thru   :" + cname.PadLeft(20) + "\r");
			// DataTableCollection falls back to a case-insensitive match, so "billadd" and
			// "BILLadd" resolve to BillAdd. A DBNull LRDT prints a single space instead of a date.
			string lrdt = tradeDS.Tables["billadd"].Rows[0]["LRDT"] == DBNull.Value ? " ": tradeDS.Tables["BILLadd"].Rows[0]["LRDT"].ToString().Substring(0,10).PadLeft(10);
			sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString().PadRight(40) + "Transp Ref. :" + tradeDS.Tables["BillAdd"].Rows[0]["lrno"].ToString().PadLeft(10)
				+ "   Dt: " + lrdt	+ " \r");
			sw.WriteLine(" ".PadLeft(40) + "Packing Ref :" + string.Empty.ToString().PadLeft(20) + "\r");
			sw.WriteLine(" ".PadLeft(40) + "Pkngs.      :" + tradeDS.Tables["BillAdd"].Rows[0]["Pkgs"].ToString().PadLeft(20) + "\r");


			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			sw.WriteLine("Particulars: " + tradeDS.Tables["narration"].Rows[0]["Narration"].ToString() + "\r");

			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			sw.WriteLine("Sl |Product/Particulars           |Pkng |     Sell|     Qty|      Unit| Tax |    Amount|\r");
			sw.WriteLine("No |                              |     |     Rate|        |     Price|Rate |  Rs.  Ps.|\r");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");



		}
		#endregion
    
		#region printPageFooter
		/// <summary>
		/// Re-queries Loc on every page. The trailing "\r\n\n" leaves blank lines before the next
		/// page's header.
		/// </summary>
		private void printPageFooter(System.IO.StreamWriter sw, DataSet tradeDS) 
		{
			Loc lcst = new Loc();
			DataSet lds = lcst.getByID(tradeDS.Tables["Billmast"].Rows[0]["secId"].ToString());
			string pcom = "For "+lds.Tables[0].Rows[0]["mailName"].ToString();
			sw.WriteLine("-".PadLeft(87,'-') + "\r\n");
			sw.WriteLine("    PREPARED BY".PadRight(45) + "     CHECKED BY ");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			sw.WriteLine("Verified and Issued the Goods noted above".PadRight(43) + " | " 
				+ "Verified and Recd. the Goods noted above \r");
			sw.WriteLine("Signature of Issuing official".PadRight(43) + " | "
				+ "Signature of Receiving Official \r");
			sw.WriteLine(" ".PadRight(43) + " | " + "\r");
			sw.WriteLine(" ".PadRight(43) + " | " + "\r");
			sw.WriteLine(lds.Tables[0].Rows[0]["mailName"].ToString().PadRight(43) + " | " 
				+ "Branch: " + tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString() + " \r");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");

			sw.WriteLine("\r\n\n");		


    
		}
		#endregion


		#region Print Term
    
		/// <summary>
		/// Called only once, for the last page; every earlier page gets printDummyTerm instead.
		/// </summary>
		private void printTerm(System.IO.StreamWriter sw, DataSet tradeDS) 
		{
			
			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			sw.WriteLine("Net Amount :" + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8).PadLeft(72) + "\r");
			sw.WriteLine("-".PadLeft(87,'-') + "\r");

			
			Common.utils.NumberToEnglish ne = new Common.utils.NumberToEnglish();
			// double.Parse uses the current culture and throws when totnetAmt is empty or not
			// numeric, for example when the column is DBNull.
			sw.WriteLine("Rupees " + ne.changeCurrencyToWords(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString())) + "\r");
		}
		#endregion
		#region Print dummy term
    
		/// <summary>
		/// Dummy term is for displaying continuation page term
		/// </summary>
		/// <param name="sw"></param>
		private void printDummyTerm(System.IO.StreamWriter sw) 
		{
			
			// Writes the rule, the Net Amount label with no figure, and a continuation notice
			// right-aligned at width 80.
			sw.WriteLine("-".PadLeft(87,'-') + "\r");
			sw.WriteLine("Net Amount : \r");
			new Common.utils.NumberToEnglish();
			sw.WriteLine("Continue to Next Page.......".PadLeft(80) + "\r");
		}
		#endregion
	}
}
