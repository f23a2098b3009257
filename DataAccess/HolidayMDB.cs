/*
 * Reads the holiday lists and their dates, and checks new ones against them. FillByID loads one
 * list and its dates by the same id condition. The two checks count the matching rows and compare
 * the count's text with "0". post passes the whole set to the DataBase given, inside the caller's
 * transaction.
 */
using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the holiday lists (HoliDayMast) and their dates (HoliDayDet).
    /// </summary>
    public class HolidayMDB : DataBase
    {
        private static string date(DateTime dt)
        {
            // Only the day goes into the SQL literal, as yyyy-MM-dd in quotes, so the time of day
            // is dropped.
            return "'" + dt.ToString("yyyy-MM-dd") + "'";
        }

        public void FillByID(HolidayMDS ds, string holiDayMastId)
        {
            string condition = " WHERE HoliDayMastID = " + quote(holiDayMastId);
            fill(ds, "HoliDayMast", "SELECT * FROM HoliDayMast" + condition, string.Empty);
            fill(ds, "HoliDayDet", "SELECT * FROM HoliDayDet" + condition + " ORDER BY Dt", string.Empty);
        }

        public DataSet getentityproperty(string holiDayMastId)
        {
            return getDataSet("SELECT HoliDayMast.* FROM HoliDayMast WHERE HoliDayMastID = " + quote(holiDayMastId));
        }

        public DataSet GetHolidayRanges(string condition)
        {
            return getDataSet("SELECT HoliDayMast.* FROM HoliDayMast WHERE " + condition + " ORDER BY HoliDayMast.FromDt");
        }

        /// <summary>
        /// Whether a holiday list covers part of the range; adds the reason to errorMessage.
        /// </summary>
        public bool IsDateRangeExists(DateTime fromDate, DateTime toDate, ref string errorMessage)
        {
            // Inclusive overlap: a list from day 10 to 20 meets a range of 18 to 25, since 10 <=
            // 25 and 20 >= 18; a range ending on day 10 meets it too.
            bool exists = getString("SELECT count(*) FROM HoliDayMast WHERE FromDt <= " + date(toDate) + " AND ToDt >= " + date(fromDate)) != "0";
            if (exists)
            {
                errorMessage = errorMessage + "Date range already exists in a holiday list";
            }
            return exists;
        }

        public bool IsHolidayDateExistsInDB(DateTime holidayDate)
        {
            return getString("SELECT count(*) FROM HoliDayDet WHERE Dt = " + date(holidayDate)) != "0";
        }

        public bool post(DataSet ds, EntryEnum entry, IDbTransaction transaction, DataBase dataBase)
        {
            return dataBase.post(ds, entry, transaction);
        }

    }
}
