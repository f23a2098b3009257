/*
 * Business rules for holiday masters. The class checks holiday date ranges and single dates
 * against the current location's financial year, and lists the dates of a chosen weekday inside a
 * range. It also detects holiday dates already present in a detail table or the database, and
 * posts HolidayMDS data through HolidayMDB. The post method opens one connection and a
 * read-committed transaction, then hands both to the private insert, update or delete helper. It
 * commits when the helper succeeds and rolls back otherwise. The isValidated field carries state
 * between calls: public Update and insertupdateEntryMode set it, and the private insert and update
 * helpers read it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class HolidayM
    {
        /// <summary>
        /// Holds the result of the last Update or insertupdateEntryMode validation or post; the
        /// private insert and update helpers read it inside post.
        /// </summary>
        bool isValidated;
        /// <summary>
        /// Set by GetDatesOftheDayOfTheWeek to the last range it was asked for.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Connection source for the two financial-year checks; each check opens and disposes its
        /// own connection.
        /// </summary>
        DataBase _dataBase = new DataBase();

        /// <summary>
        /// Validates and posts an insert using a transaction and DataBase owned by the caller, so
        /// committing or rolling back is left to the caller. The isValidated parameter is
        /// overwritten by the validation result before it is read.
        /// </summary>
        public bool Insert(HolidayMDS holidayMDS, ErrorData errorData,bool isValidated, IDbTransaction tran, DataBase dataBase)
        {
            setData(holidayMDS, EntryEnum.Insert);

            isValidated = validate(holidayMDS, errorData, EntryEnum.Insert);

            if (isValidated)
            {

                HolidayMDB holidayMDB = new HolidayMDB();

                isValidated = holidayMDB.post(holidayMDS, EntryEnum.Insert, tran, dataBase);
            }

            return isValidated;
        }

        /// <summary>
        /// Validates the NonworkingDuration for the Insert ,Update and Delete
        /// </summary>
        /// <param name="holidayMDS"></param>
        /// <param name="errorData"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        private bool validate(HolidayMDS holidayMDS, ErrorData errorData, EntryEnum entry)
        {
            // Drops the IsReadOnly and TypeName columns from the detail table when present, so
            // they are not part of the posted table.
            if (holidayMDS.Tables["HoliDayDet"].Columns.Contains("IsReadOnly"))
            {
                holidayMDS.Tables["HoliDayDet"].Columns.Remove("IsReadOnly");
            }
            if (holidayMDS.Tables["HoliDayDet"].Columns.Contains("TypeName"))
            {
                holidayMDS.Tables["HoliDayDet"].Columns.Remove("TypeName");

            }
            // On update only, detail rows whose r column reads "2" are deleted. Select() takes a
            // snapshot array, so deleting inside the loop does not disturb the enumeration. Table
            // lookup by name falls back to a case-insensitive match, so "holidaydet" finds
            // HoliDayDet.
            if (entry == EntryEnum.Update)
            {
                foreach (DataRow dr in holidayMDS.Tables["holidaydet"].Select())
                {
                    if (dr["r"].ToString() == "2")
                    {
                        dr.Delete();
                    }
                }
            }
            // Always reports success; errorData is not written here.
            return true;
        }

        /// <summary>
        /// Sets the data
        /// </summary>
        /// <param name="holidayDs"></param>
        /// <param name="entry"></param>
        private void setData(HolidayMDS holidayDs, EntryEnum entry)
        {
        }

        /// <summary>
        /// Gets the entity propery from dataBase for a particular HoliDayMastID
        /// </summary>
        /// <param name="HoliDayMastID"></param>
        /// <returns></returns>
        public DataSet getentityproperty(string HoliDayMastID)
        {
            HolidayMDB locMDB = new HolidayMDB();
            return locMDB.getentityproperty(HoliDayMastID);
        }

        /// <summary>
        /// The GetDatesOftheDayOfTheWeek for the selected DayofWeek
        /// </summary>
        /// <param name="dayOfWeek"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public List<DateTime> GetDatesOftheDayOfTheWeek(DayOfWeek dayOfWeek, DateTime FromDate, DateTime ToDate)
        {
            List<DateTime> listDates = new List<DateTime>();

            DateTime dDate = FromDate;
            DateTime dEndDate = ToDate;

            // The range is stored on the instance even when it yields no dates.
            this.FromDate = FromDate;
            this.ToDate = ToDate;

            // Dates are collected only when FromDate is strictly earlier than ToDate, so equal or
            // reversed bounds give an empty list. Both ends are inclusive: a range that starts on
            // a Monday and ends 14 days later, with dayOfWeek Monday, yields the start date,
            // start+7 and start+14.
            if (DateTime.Compare(FromDate, ToDate) < 0)
            {


                while (dDate <= dEndDate)
                {
                    if (dDate.DayOfWeek == dayOfWeek)
                    {
                        listDates.Add(dDate);
                    }
                    // Stepping by whole days keeps FromDate's time of day, so a ToDate with an
                    // earlier time of day excludes its own calendar date.
                    dDate = dDate.AddDays(1);
                }

            }

            return listDates;
        }

        /// <summary>
        /// Gets the Days of week
        /// </summary>
        /// <returns></returns>
        public DayOfWeek[] GetDaysOfWeek()
        {

            // Seven values in Sunday-first order, the same as the numeric order of the DayOfWeek
            // enum.
            return new DayOfWeek[]
            {
                DayOfWeek.Sunday,
                DayOfWeek.Monday,
                DayOfWeek.Tuesday,
                DayOfWeek.Wednesday,
                DayOfWeek.Thursday,
                DayOfWeek.Friday,
                DayOfWeek.Saturday
            };
        }

        /// <summary>
        /// Validates the date range option
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool IsValidDateRange(DateTime FromDate, DateTime ToDate, ref string ErrorMessage)
        {
            // Only the financial-year check is applied; on failure it appends its message to
            // ErrorMessage.
            if (!IsValidFinancialYearDateRange(FromDate, ToDate, ref ErrorMessage))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the given date in the present Current FinancialYear
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool IsValidCurrentFinancialYearDate(DateTime Date, ref string ErrorMessage)
        {

            DateTime yearFromDt;
            DateTime yearEndDt;
            bool isValid = false;
            try
            {
                // The connection is passed to both year lookups and disposed as soon as both
                // bounds are read.
                using (IDbConnection dataBase = _dataBase.GetConnection())
                {
                    Loc Location = new Loc();
                    string loc = Settings.locationInfo.locationID;
                    // The location comes from Settings.locationInfo. Each stored year bound goes
                    // through Utility.CleanDate before DateTime.Parse, and any lookup or parse
                    // failure lands in the catch below.
                    yearFromDt = DateTime.Parse(Utility.CleanDate(Location.getYearStartDate(loc, dataBase)));
                    yearEndDt = DateTime.Parse(Utility.CleanDate(Location.getYearEndDate(loc, dataBase)));
                  
                }
                // Both year bounds are inclusive, so a date equal to either bound is valid.
                isValid = (Date < yearFromDt || Date > yearEndDt) ? false : true;
                ErrorMessage = ErrorMessage + (isValid ? "" : "Invalid Financial year Date");
                return isValid;
            }
            catch (Exception Ex)
            {
                // Only the inner message is kept in the new exception; the original is not
                // attached as InnerException.
                throw new Exception("Date  validation Failed" + Environment.NewLine +
                                    Ex.Message);

            }

        }

        /// <summary>
        /// The Check if the date range is exists already
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool IsDateRangeExists(DateTime FromDate, DateTime ToDate,ref string ErrorMessage)
        {
            HolidayMDB holidayMDB = new HolidayMDB();
            return holidayMDB.IsDateRangeExists(FromDate, ToDate,ref ErrorMessage);
        }

        /// <summary>
        /// Validate the date range close to the financial year
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool IsValidFinancialYearDateRange(DateTime FromDate, DateTime ToDate, ref string ErrorMessage)
        {

            DateTime yearFromDt;
            DateTime yearEndDt;
            bool isValid = false;
            try
            {
                using (IDbConnection dataBase = _dataBase.GetConnection())
                {
                    Loc Location = new Loc();
                    string loc = Settings.locationInfo.locationID;
                    yearFromDt = DateTime.Parse(Utility.CleanDate(Location.getYearStartDate(loc, dataBase)));
                    yearEndDt = DateTime.Parse(Utility.CleanDate(Location.getYearEndDate(loc, dataBase)));
                }
                // Valid only when both ends lie within the inclusive year bounds and FromDate is
                // strictly before ToDate. For example, a range whose two ends are equal fails even
                // when that day is inside the year.
                isValid = (FromDate < yearFromDt || FromDate > yearEndDt)
                         || (ToDate < yearFromDt || ToDate > yearEndDt ||  FromDate >= ToDate) ? false : true;
                ErrorMessage = ErrorMessage + (isValid ? "" : "Date range Outside the current financial year");
                return isValid;
            }
            catch (Exception Ex)
            {
                // As above, only the inner message survives in the rethrown exception.
                throw new Exception("Date range validation Failed" + Environment.NewLine +
                                    Ex.Message);

            }

        }

        /// <summary>
        /// THe Check if the date is exists in the HolidayDetailes and in Database
        /// </summary>
        /// <param name="HolidayDate"></param>
        /// <param name="HolidayDetail"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool IsHolidayDateExist(DateTime HolidayDate, DataTable HolidayDetail, ref string ErrorMessage)
        {
            bool isValid = false;
            bool isDBValid=false;
            //Checks if it exists in Holiday Details
            string filter = "dt = #" + HolidayDate.Date.ToString("MM-dd-yyyy") + "#";

            // The filter is a DataTable expression date literal in month-first order, matched
            // against the dt column. The literal has no time part, so only dt values at midnight
            // of that day match.
            if (HolidayDetail.Select(filter).Length > 0)
            {
                ErrorMessage = ErrorMessage + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + HolidayDate.ToString("dd-MM-yyyy");
                ErrorMessage = ErrorMessage + " : Already Exists in the Current Holiday list";
                isValid = true;
            }
            else if(IsHolidayDateExistsInDB(HolidayDate))  //Checks if it exists in the Database
            {
                ErrorMessage = ErrorMessage + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + HolidayDate.ToString("dd-MM-yyyy");
                ErrorMessage = ErrorMessage + " : Already Exists in the Other Holiday list";
                isDBValid=true;
            }
            // True means the date already exists somewhere; the two flags only record which source
            // matched.
            return (isValid || isDBValid);
        }

        public void FillByID(HolidayMDS holidayMDS, string holidayMastId)
        {
            HolidayMDB locMDB = new HolidayMDB();
            locMDB.FillByID(holidayMDS, holidayMastId);
        }

        /// <summary>
        /// Marks all the rows to 'DELETE'
        /// </summary>
        /// <param name="holidayMDS">Common.HolidayMDS</param>
        public bool delete(HolidayMDS holidayMDS, ErrorData errorData)
        {
            try
            {
                // Marks the HoliDayMast rows for deletion by HoliDayMastID, then routes through
                // post so the delete runs in its own transaction. Any exception, including the
                // DALException that post throws, yields false.
                BusinessHelper.FillDeleteFlag(holidayMDS, "HoliDayMast", "HoliDayMastID");
                return post(holidayMDS, errorData, EntryEnum.Delete);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares and validates for update and stores the result in the isValidated field, which
        /// the private update helper later reads.
        /// </summary>
        public bool Update(HolidayMDS holidayMDS, ErrorData errorData)
        {
            setData(holidayMDS, EntryEnum.Update);
            isValidated = validate(holidayMDS, errorData, EntryEnum.Update);
            if (isValidated)
            {
                HolidayMDB holidayMDB = new HolidayMDB();
            }
            return isValidated;
        }

        public bool insertupdateEntryMode(HolidayMDS holidayMDS, ErrorData errorData, EntryEnum entry)
        {
            setData(holidayMDS, entry);
            isValidated = validate(holidayMDS, errorData, entry);
            if (isValidated)
            {
                HolidayMDB holidayMDB = new HolidayMDB();

                // Posts through postEntryMode instead of the transactional post, passing the entry
                // mode unchanged.
                isValidated = holidayMDB.postEntryMode(holidayMDS, entry, 1);
            }
            return isValidated;
        }

        /// <summary>
        /// Posts the NonworkingDuration dataset into the database depending upon the passed ENUM value.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="errorData"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool post(HolidayMDS ds, ErrorData errorData, EntryEnum entry)
        {
            bool result = false;
            DataBase dataBase = new DataBase();
            IDbTransaction tran = null;
            try
            {
                // The dataset is prepared before the connection opens, keyed on the HoliDayMast
                // table and the requested entry.
                dataBase.prepareDsForUpdation(ds, "HoliDayMast", entry);
                using (IDbConnection dataBaseconn = dataBase.GetConnection())
                {
                    // A single read-committed transaction covers the whole post; each helper
                    // receives it together with the same DataBase instance.
                    tran = dataBaseconn.BeginTransaction(IsolationLevel.ReadCommitted);
                    // An entry other than Insert, Update or Delete leaves result false, so the
                    // transaction is rolled back.
                    switch (entry)
                    {
                        //Inserts into the holiday master
                        case EntryEnum.Insert:
                            result = insert(ds, errorData, true, tran, dataBase);                         
                            break;
                        //Updates the holiday master
                        case EntryEnum.Update:
                            result = update(ds, errorData, true, tran, dataBase);
                            break;
                        case EntryEnum.Delete:
                            result = delete(ds, errorData, true, tran, dataBase);
                            break;
                    }
                    if (result)
                    {
                        tran.Commit();

                    }
                    else
                    {
                        tran.Rollback();
                    }
                }

            }
            catch (Exception ex){
                // Any failure, including one thrown by a helper, is rethrown as DALException
                // carrying the dataset, with " [Updatefailure]" appended to the message.
                throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
            }
            finally
            {
                // The transaction is disposed whether it committed, rolled back or failed; the
                // connection is closed by its using block.
                if (tran != null)
                    tran.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Marks rows for deletion and posts them inside the caller's transaction. An exception
        /// gives false, which makes post roll back.
        /// </summary>
        private bool delete(HolidayMDS ds, ErrorData errorData,bool v, IDbTransaction tran, DataBase dataBase)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "HoliDayMast", "HoliDayMastID");
                HolidayMDB holidaymb = new HolidayMDB();
                return holidaymb.post(ds, EntryEnum.Delete, tran, dataBase);
            }
            catch
            {
                return false;
            }
        }

        public bool IsHolidayDateExistsInDB(DateTime holidayDate)
        {
            HolidayMDB holidayMDB = new HolidayMDB();
            return holidayMDB.IsHolidayDateExistsInDB(holidayDate);
        }

        /// <summary>
        /// The isValidated field, not the IsValidated parameter, decides whether setData and
        /// validate run again before posting in the caller's transaction.
        /// </summary>
        private bool update(HolidayMDS ds, ErrorData errorData,bool IsValidated, IDbTransaction tran, DataBase dataBase)
        {
            bool result = true;
            if (!isValidated)
            {
                setData(ds, EntryEnum.Update);
                result = validate(ds, errorData, EntryEnum.Update);
            }
            if (result)
            {
                HolidayMDB holidaymb = new HolidayMDB();
                result = holidaymb.post(ds, EntryEnum.Update,tran,  dataBase);
            }
            return result;
        }

        /// <summary>
        /// Same flow as the update helper: setData and validate run only when the isValidated field
        /// is false, then the insert posts in the caller's transaction.
        /// </summary>
        private bool insert(HolidayMDS ds, ErrorData errorData, bool IsValidated, IDbTransaction tran, DataBase dataBase)
        {
            bool result = true;
            if (!isValidated)
            {
                setData(ds, EntryEnum.Insert);
                result = validate(ds, errorData, EntryEnum.Insert);
            }
            if (result)
            {
                HolidayMDB holidaymb = new HolidayMDB();
                result = holidaymb.post(ds, EntryEnum.Insert, tran, dataBase);
            }
            return result;
        }

        /// <summary>
        /// Hands the dataset to DataBase.postanyway with no setData or validation; any exception
        /// becomes false.
        /// </summary>
        public bool postAnyWay(HolidayMDS holidayMDS, EntryEnum entry)
        {
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(holidayMDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the Holiday Ranges for the given filter
        /// </summary>
        /// <param name="Filter"></param>
        /// <returns></returns>
        public DataSet GetHolidayRanges(string Filter)
        {
            DataSet data = new DataSet();
            HolidayMDB holidayMDB = new HolidayMDB();
            data = holidayMDB.GetHolidayRanges(Filter);
            return data;
        }
    }
}
