/*
 * Turns the application's maintenance (AMC) due date between a readable date and a registration
 * code. A code holds year, month, day and customer ID, each in hexadecimal, joined by dashes.
 * getRegistrationCode builds such a code from a date. updateRegistrationCode hands the code to
 * AmcRenewalDB to store. getAmcDueDate reads the stored code back as a year/month/day date string.
 */
using System;
using Common;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Validate AMC DueDate for Application
	/// </summary>
	public class AMCRenewal
	{
		public string getAmcDueDate()
		{
			string strAmcDate=string.Empty;
			AmcRenewalDB objAmcDB = new AmcRenewalDB();
			string strEncodedDate=objAmcDB.getAmcDueDate();
			// A stored value that is empty, or that does not split into exactly four parts, leaves
			// the result as an empty string.
			if(strEncodedDate!=string.Empty)
			{
				string[] dueDateParts = strEncodedDate.Split('-');
				if (dueDateParts.Length == 4)
				{
					object year = dueDateParts[0];
					object month =dueDateParts[1];
					object day =dueDateParts[2];
					// The first three parts are parsed as base-16 numbers; the fourth, the
					// customer part, is not read here. Example: "7E8-3-1F-FF" gives 2024, 3 and
					// 31, so "2024/3/31" is passed to CleanDate.
					int intYear = Convert.ToInt32(year.ToString(), 16);
					int intMonth = Convert.ToInt32(month.ToString(), 16);
					int intDay = Convert.ToInt32(day.ToString(), 16);
					strAmcDate=intYear+"/"+intMonth+"/"+intDay;
					strAmcDate = Utility.CleanDate(strAmcDate);
				}

			}

			return strAmcDate;		
		}

		public string getRegistrationCode(string strDate)
		{
            // Falls back to the customer ID held in Settings.companyInfo.
            return getRegistrationCode(strDate, Settings.companyInfo.aiscustomerID);
		}
        public string getRegistrationCode(string strDate, string strAisCustomerID)
		{
        
            string strDD=strDate;
            // DateTime.Parse follows the current culture's date format, and throws if the text is
            // not a date.
            object DD = DateTime.Parse(strDD).Day;
            object MM = DateTime.Parse(strDD).Month;
            object YY = DateTime.Parse(strDD).Year;
            object CC = strAisCustomerID;
            // {0:X} writes uppercase hex with no padding. Example: 31 March 2024 with customer 255
            // gives "7E8-3-1F-FF", which getAmcDueDate accepts.
            string d=string.Format("{0:X}", int.Parse(DD.ToString()));
            string m=string.Format("{0:X}",int.Parse(MM.ToString()));
            string y=string.Format("{0:X}",  int.Parse(YY.ToString()));
            // A null customer ID leaves the last part empty, as in "7E8-3-1F-". The code still has
            // four parts. A non-numeric ID makes int.Parse throw.
            string c=CC!=null?string.Format("{0:X}", int.Parse(CC.ToString())):string.Empty;
            return y+"-"+m+"-"+d+"-"+c;

		}
		public void updateRegistrationCode(string strCode)
		{
			AmcRenewalDB objAmcDB = new AmcRenewalDB();
			objAmcDB.updateRegistrationCode(strCode);		
		}
	}
}
