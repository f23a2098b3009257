/*
 * Stock queries for job stock that forward to StockJobDB. The physical stock overloads all end in
 * the six-argument form. The opening-stock variant computes the day before the given date and
 * queries up to that date, so opening stock is the closing stock of the previous day.
 */
using System;
using System.Data;
using Common;
using DataAccess;
using BusinessRules;

namespace BusinessRules
{
    public class StockJob
    {
        public StockJob()
        {
        }

        public DataSet getPhysicalOpStockJob(string acMastID, string acSubID, string itmastID, string locID, string dt, string strCondi)
        {
            // dt must be parseable in the current culture, or DateTime.Parse throws. A date on the
            // first of a month is queried up to the last day of the previous month.
            DateTime dtms = DateTime.Parse(dt);
            dtms = dtms.AddDays(-1);
            string strDt = Common.Utility.CleanDate(dtms.ToString());
            return (getPhysicalStockJob(acMastID, acSubID, itmastID, locID, strDt, strCondi));

        }

        public DataSet getPhysicalStockJob(string acMastID, string acSubID, string itmastID, string locID, string strCondi)
        {
            // Passes an empty toDate to StockJobDB.
            return getPhysicalStockJob(acMastID, acSubID, itmastID, locID, string.Empty, strCondi);

        }

        public DataSet getPhysicalStockJob(string acMastID, string acSubID, string itmastID, string locID, string toDate, string strCondi)
        {
            StockJobDB stockJobDB = new StockJobDB();
            return stockJobDB.getPhysicalStockJob(acMastID, acSubID, itmastID, locID, toDate, strCondi); ;
        }


        /// <summary>
        /// Forwards the job ledger query to StockJobDB.getItRefLedger with the same filters and
        /// date range.
        /// </summary>
        public DataSet getItRefJobLedger(string acMastID, string acSubID, string itmastID, string locID, string fromDt, string toDt, string strCondi)
        {
            StockJobDB stockDB = new StockJobDB();
            return stockDB.getItRefLedger(acMastID, acSubID, itmastID, locID, fromDt, toDt, strCondi);
        }

    }
}
