/*
 * Prints a purchase return bill as an 87-column text report. print writes to a temporary file a
 * page header, one line per bill detail row, blank filler rows, a terms block and a footer, then
 * hands the file to the print utility. rowCount tracks the lines used on the current page out of
 * 72. When an item would run into the space kept free, the page is closed with a footer, its page
 * number and a character 27 line, and a new header starts the next page. The header and the footer
 * each reload the location row, so every page repeats the company details.
 */
using System;
using System.Data;
using Common;
using Common.utils;
using DataAccess;
using System.IO ;



namespace BusinessRules.Rep

{
public class PurchaseReturnPrint:BasePrint
    
{
         
        public PurchaseReturnPrint()
        {
         
        }
        public override void print(DataSet tradeDS)
        {       
              // Page counter, incremented just before each page number is written.
              int gPageNo=0;
		base.print();

            string strFileName=Common.Utility.getTempTxtFileName();
            StreamWriter sw1=new StreamWriter(strFileName);
            // Layout in lines: 72 per page, 10 kept free below items, 7 for the terms block and 17
            // for the header, which printPageHeadder writes exactly.
            int numlineperPage = 72;
            int numItemRows = 10;
            int numtermRows = 7;
            int headRowCount = 17;
            
            // The first page starts at 2 + 17 = 19, while later pages reset to 17.
            int rowCount = 2; 
            rowCount += headRowCount;
            printPageHeadder(sw1,tradeDS);
            DataSet gBillDetailDS;
            Trade tr = new Trade();
            
            // Detail rows come from Trade by the first Billmast row's BillmastId, not from the
            // billDet table in tradeDS.
            gBillDetailDS= tr.getBillDetailByID(tradeDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString()) ;
            sw1.WriteLine("S N|Product/Particulars                          |Pkng |     Rate|    Qty|    Amount|\r" );
            sw1.WriteLine("-".PadLeft(87,'-') + "\r");
            int i = 0;
            foreach(DataRow gBillDetailDR in gBillDetailDS.Tables[0].Rows)
                {
                  // The page breaks once rowCount reaches 62 (72 - 10). The first page prints
                  // items while the count runs from 19 to 61, which is 43 items, and each later
                  // page runs from 17 to 61, which is 45 items.
                  if(rowCount+numItemRows>=numlineperPage)
				  {  
					  gPageNo++;
					  printPageFooter(sw1,tradeDS)  ;
                      sw1.WriteLine(gPageNo.ToString().PadLeft(85)+"\r") ;
					  sw1.WriteLine((char)27);
					  printPageHeadder(sw1,tradeDS);
					  rowCount=headRowCount; 
				  }
                      rowCount++;
                  i++;
                     decimal amount,discount,sd,totAmount;
                      // A null, DBNull or empty field counts as 0. Any other text goes to
                      // decimal.Parse, which throws if it cannot read it.
                      if(gBillDetailDR["AMOUNT"]==DBNull.Value || gBillDetailDR["AMOUNT"]== null || gBillDetailDR["AMOUNT"].ToString()==string.Empty)
                          amount=0;
                        else
                            amount=decimal.Parse(gBillDetailDR["AMOUNT"].ToString());

                      if(gBillDetailDR["Discount"]==DBNull.Value || gBillDetailDR["Discount"]== null || gBillDetailDR["Discount"].ToString()==string.Empty)
                          discount=0;
                      else
                          discount=decimal.Parse(gBillDetailDR["Discount"].ToString());

                      if(gBillDetailDR["SD"]==DBNull.Value || gBillDetailDR["SD"]== null || gBillDetailDR["SD"].ToString()==string.Empty)
                          sd=0;
                      else
                          sd=decimal.Parse(gBillDetailDR["SD"].ToString());

                      // The printed amount is AMOUNT + Discount + SD; for example, 100 + 5 + 2
                      // prints 107.
                      totAmount=amount+discount+sd;
                      // The item name is cut to 45 characters. Rate and qty each drop their final
                      // character before being right-aligned to 9 and 7 columns, so "12.50" prints
                      // as "12.5". The column widths match the heading at the top of the table.
                      sw1.WriteLine(i.ToString().PadLeft(3)+"|"+gBillDetailDR["itname"].ToString().Substring(0,gBillDetailDR["itname"].ToString().Length >45 ?45:gBillDetailDR["itname"].ToString().Length ).PadRight(45)+"|"+gBillDetailDR["unitname"].ToString().PadRight(5)+"|"+gBillDetailDR["Rate"].ToString().Substring(0,gBillDetailDR["Rate"].ToString().Length-1).PadLeft(9)+ "|"+gBillDetailDR["qty"].ToString().Substring(0,gBillDetailDR["qty"].ToString().Length-1).PadLeft(7)+ "|"+totAmount.ToString().PadLeft(10)+"|\r");
				  } 
               
              	// Writes blank rows until rowCount reaches 55 (72 - 7 - 10), so the terms sit at a
              	// fixed height. If the items already passed 55, no filler is written.
              	for(int j=rowCount;j< numlineperPage-numtermRows-numItemRows;j++)
                {
                    rowCount++;
                      
                      sw1.WriteLine(string.Empty.ToString().PadLeft(3)+"|"+string.Empty.ToString().PadRight(45)+"|"+string.Empty.ToString().PadRight(5)+"|"+string.Empty.ToString().PadLeft(9)+ "|"+string.Empty.ToString().PadLeft(7)+ "|"+string.Empty.ToString().PadLeft(10)+"|\r");
                }
                // When rowCount is above 55, the terms plus the reserved lines would overflow 72.
                // The page is then closed and the terms go under a fresh header.
                if(rowCount + numtermRows+numItemRows> numlineperPage)
                 { 
					  gPageNo++;
					  printPageFooter(sw1,tradeDS);
			          sw1.WriteLine(gPageNo.ToString().PadLeft(85)+"\r");
					  sw1.WriteLine((char)27);  
					  printPageHeadder(sw1,tradeDS);
					  rowCount=headRowCount;
                }
				// The final page number is counted before the terms and footer are written.
				gPageNo++;
				printTerm(sw1,tradeDS);
				rowCount+=numtermRows;
				printPageFooter(sw1,tradeDS);
                sw1.WriteLine(gPageNo.ToString().PadLeft(85)+"\r");
				rowCount+=headRowCount;
                

                // The file is flushed and closed before printing, so the print utility reads a
                // complete file.
                sw1.Flush();
                sw1.Close();
                Common.Utility.printTxtFile(strFileName);
                
                              
                
        }


		
          
        /// <summary>
        /// Writes exactly 17 lines, matching headRowCount: title, company block, bill reference,
        /// party address, dispatch details and the party invoice line.
        /// </summary>
        private void printPageHeadder(StreamWriter sw,DataSet tradeDS)
        {
 
            BillSet billSetObj =new BillSet();
            Loc locObj = new Loc();
            sw.WriteLine((char)14);
            // The bill set found by VcTypeSubId supplies the title, and the location found by
            // SecId supplies the name, address, tax numbers and phone.
            DataSet billSetDS = billSetObj.getById(tradeDS.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            DataSet locCompleteNameDS =locObj.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());
            sw.WriteLine((char)14+billSetDS.Tables[0].Rows[0]["RepTitle"].ToString().PadLeft(25)+"\r");
            sw.WriteLine("-".PadLeft(87,'-') + "\r");
              
           
            // Centres the mail name in 40 columns by adding half the spare width as left padding;
            // a 20-character name gets (40 - 20) / 2 = 10 spaces. Longer names give a total width
            // below their length, so PadLeft leaves them unchanged.
            int tempCountVar = (40- locCompleteNameDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length)/2;
            sw.WriteLine((char)14+locCompleteNameDS.Tables[0].Rows[0]["mailName"].ToString().Trim().PadLeft(locCompleteNameDS.Tables[0].Rows[0]["mailName"].ToString().Trim().Length+tempCountVar )+"\r");
		string haddstr,faddstr;
		haddstr = locCompleteNameDS.Tables[0].Rows[0]["add1"].ToString().Trim() + "   " +locCompleteNameDS.Tables[0].Rows[0]["add2"].ToString().Trim()+"   "+ locCompleteNameDS.Tables[0].Rows[0]["add3"].ToString().Trim()+ "   " +locCompleteNameDS.Tables[0].Rows[0]["post"].ToString()+ "   " +locCompleteNameDS.Tables[0].Rows[0]["pincode"].ToString().Trim() ;
		// Centres the address in the full 87 columns in the same way.
		tempCountVar = (87 - haddstr.Length)/2;
                sw.WriteLine(haddstr.PadLeft(haddstr.Length+tempCountVar)+"\r");
		faddstr="TIN:" +  locCompleteNameDS.Tables[0].Rows[0]["Tinno"].ToString().Trim() + "   CST NO" +locCompleteNameDS.Tables[0].Rows[0]["CSTNO"].ToString().Trim()+"  Phone: " +locCompleteNameDS.Tables[0].Rows[0]["PhoneNo"].ToString().Trim()+"     "+ locCompleteNameDS.Tables[0].Rows[0]["Faxno"].ToString()  ;

		tempCountVar = (87 - faddstr.Length)/2;
                sw.WriteLine(faddstr.PadLeft(faddstr.Length+tempCountVar)+"\r");
   
                sw.WriteLine("-".PadLeft(87,'-')+"\r");
                // Uses the first 10 characters of dt and characters 11 to 18 of tm, so both must
                // render as strings at least that long.
                sw.WriteLine("To".PadRight(40)+"Ref No : "+tradeDS.Tables["Billmast"].Rows[0]["billno"].ToString()+"\t Date : "+ tradeDS.Tables["Billmast"].Rows[0]["dt"].ToString().Substring(0,10).PadLeft(10)+" "+tradeDS.Tables["Billmast"].Rows[0]["tm"].ToString().Substring(11,8).PadLeft(10)   +"\r");
                Allmast allmastObj;
                DataSet allmastDS;
                allmastObj = new Allmast();
                // A DBNull CarrierId is not equal to null, but its ToString is empty, so both
                // cases look up an empty id. The carrier name stays blank when no row comes back.
                allmastDS=allmastObj.getByID((( tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"] == null)? string.Empty :tradeDS.Tables["BillAdd"].Rows[0]["CarrierId"].ToString()));
                string carrierName;
                carrierName= string.Empty;
                    if (allmastDS.Tables[0].Rows.Count > 0)
                    carrierName=allmastDS.Tables[0].Rows[0]["name"].ToString(); 

                sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Name"].ToString().PadRight(40)+"-".PadLeft(47,'-')+"\r");
                sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add1"].ToString().PadRight(40)+"\r");    
                sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add2"].ToString().PadRight(40)+"Desp Thru   :"+carrierName.PadLeft(20)+"\r");
                sw.WriteLine(tradeDS.Tables["BillAdd"].Rows[0]["Add3"].ToString().PadRight(40)+"Transp Ref. :"+string.Empty.PadLeft(15)+"     Dt: "+"\r"); 
                sw.WriteLine(" ".PadLeft(40)+"Packing Ref :"+string.Empty.ToString().PadLeft(20)+"\r");    
                sw.WriteLine(" ".PadLeft(40)+"Pkngs.      :"+tradeDS.Tables["BillAdd"].Rows[0]["Pkgs"].ToString().PadLeft(20)+"\r");
                sw.WriteLine("-".PadLeft(87,'-')+"\r");
                sw.WriteLine("Particulars: Inv "+tradeDS.Tables["BillAdd"].Rows[0]["PartyBillNo"].ToString()+" Dated "+tradeDS.Tables["BillAdd"].Rows[0]["PartyDt"].ToString()+"\r");
                sw.WriteLine("-".PadLeft(87,'-')+"\r");
           

        }

        /// <summary>
        /// Reloads the location to sign for the company. The signature is right-aligned to 90
        /// columns and followed by extra line feeds.
        /// </summary>
        private void printPageFooter(StreamWriter sw,DataSet tradeDS)
        {
                Loc locObj = new Loc();
                DataSet locCompleteNameDS =locObj.getByID(tradeDS.Tables["Billmast"].Rows[0]["SecId"].ToString());

                sw.WriteLine("-".PadLeft(87,'-') +"\r");
                string sign="FOR "+locCompleteNameDS.Tables[0].Rows[0]["mailName"].ToString();
                sw.WriteLine(sign.PadLeft(90) +" \r"+"\n\n");
                sw.WriteLine("RECEIVER SIGNATURE ".PadRight(75)+"     E.& O.E ");
                sw.WriteLine("-".PadLeft(87,'-')+"\r" +"\n\n");
          
        }

        private void printTerm(StreamWriter sw,DataSet tradeDS)
        {
            object[]    tarr=new object[4];
            tarr[0]=string.Empty;
            tarr[1]=string.Empty;
            tarr[2]=string.Empty;
            tarr[3]=string.Empty;
			int i=0;
			decimal hlstAmount=0;
			decimal otherTax=0;
			decimal totalVAT = 0 ;
			string accountName;
			Account ac = new Account();
			// Terms other than #ALLMAONITEMVATRATE fill tarr with the account name (cut to 13
			// characters) and amount for the first three; any further ones are summed into
			// hlstAmount. #ALLMAONITEMVATRATE rows are summed into totalVAT instead.
			foreach(DataRow dr in tradeDS.Tables["BillTerm"].Rows)
			{
				if(dr["termtypeid"].ToString() != "#ALLMAONITEMVATRATE")
				{
					if(i< 3)
					{
						accountName = ac.getAcNameByID(dr["acmastid"].ToString().Trim());
							tarr[i]=accountName.Substring(0,accountName.Length>13?13:accountName.Length) + ":" + dr["Amount"].ToString();
					}
					else
					{
						hlstAmount+=decimal.Parse(dr["Amount"].ToString()); 
					}
					i++;
				}
				//Here #ALLMAONITEMVATRATE are taken as total for the item and this will be taken as the VAT seperatly.
				else
				{
					totalVAT+= decimal.Parse(dr["Amount"].ToString());
					
				}
                tarr[3]= "OTHERS        :" + hlstAmount.ToString();

			}
			// Other charges are TotTerm less the summed item VAT, passed to roundToNearest with 2;
			// for example, 150 - 100 gives 50 before rounding.
			otherTax =  Common.Utility.roundToNearest( decimal.Parse(tradeDS.Tables["Billadd"].Rows[0]["TotTerm"].ToString()) - totalVAT  ,2);
			//For bill add showing vat percentages
			tradeDS.Tables["billDet"].Compute("sum(amount)","TaxRate = 0");
			tradeDS.Tables["billDet"].Compute("sum(amount)","TaxRate = 5");
			tradeDS.Tables["billDet"].Compute("sum(amount)","TaxRate = 13.5"); 
			tradeDS.Tables["billDet"].Compute("sum(amount)","1=1"); 
			tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 5 and termtypeid= '#ALLMAONITEMVATRATE'");
			tradeDS.Tables["Billterm"].Compute("sum(amount)", "percentage = 13.5 and termtypeid= '#ALLMAONITEMVATRATE'");
       
            sw.WriteLine("-".PadLeft(87,'-')+"\r");
			// GrossTot drops its final character before being padded to 8 columns, as Rate does in
			// print. Other charges get 5 columns, and total quantity and net amount get 8 each.
			sw.WriteLine("GROSS AMT :".PadLeft(13) +tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Substring(0,tradeDS.Tables["Billadd"].Rows[0]["GrossTot"].ToString().Length -1 ).PadLeft(8)+"|"+ "Total OC :".PadLeft(13) + otherTax.ToString().PadLeft(5) +"Tot Qty :".PadLeft(13)+ tradeDS.Tables["Billadd"].Rows[0]["totqty"].ToString().PadLeft(8)+ "Net Amount:".PadLeft(13)+ tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(8) +"\r");
           
            sw.WriteLine("DISCOUNTS :".PadLeft(13) +tradeDS.Tables["Billadd"].Rows[0]["TotDiscount"].ToString().PadLeft(8) +"\r\n");

            
           sw.WriteLine(" ".PadLeft(87,'-')+"\r");
                NumberToEnglish ne;
                string tempStr;
                ne = new NumberToEnglish();

                // The net amount is parsed as a double for the words line and also printed as
                // stored, right-aligned in 15 columns after the 70-column words field.
                tempStr="Rupees "+ne.changeCurrencyToWords(double.Parse(tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString()) );
                sw.WriteLine(tempStr.PadRight(70) + tradeDS.Tables["Billadd"].Rows[0]["totnetAmt"].ToString().PadLeft(15)+"\r");
                sw.WriteLine(" ".PadLeft(87)+"\r");
            
        }

    


        
    }

}
