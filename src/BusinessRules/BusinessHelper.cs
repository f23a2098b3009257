using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Helpers that the business rules share.
    /// </summary>
    public class BusinessHelper
    {
        // The tables and columns of the configuration rules.
        public const string CONFIGRULE = "RuleSet";
        public const string CONFIGRULE_RULESETID = "RuleSetId";
        public const string CONFIGRULE_RULESETNAME = "RuleSetName";
        public const string USERCONFIG = "UserConfig";
        public const string USERCONFIG_CONFIGMASTID = "ConfigMastId";
        public const string USERCONFIGDET = "UserConfigDet";
        public const string USERCONFIGDET_USERCONFIGID = "UserConfigId";
        public const string USERCONFIGDET_ANYVALUE = "AnyValue";
        public const string CONFIGDET = "ConfigMast";
        public const string CONFIGDET_ANYVALUE = "AnyValue";
        public const string COMMON_MID = "MId";
        public const string COMMON_RESPONSETYPE = "ResponseType";
        public const string COMMON_CONFIGTYPE = "ConfigType";
        public const string DOCTRTYPE_DOCENTITYID = "DocEntityId";
        // The table of the favourite menu items and its columns.
        public const string FAVORITE = "Favorite";
        public const string FAVORITE_FAVORITEID = "FavoriteId";
        public const string FAVORITE_APPUSERID = "AppUserID";

        /// <summary>
        /// The account serials, read once a session.
        /// </summary>
        public static DataSet accountSerialDS;

        /// <summary>
        /// Adds the error with its text from ErrorMast (the code itself where it has none)
        /// to errorData, and returns false for the caller's validation result.
        /// </summary>
        public static bool logerror(string errorCode, ErrorData errorData)
        {
            string message = new DataBase().getErrorMessage(errorCode);
            errorData.Tables["Error"].Rows.Add(errorCode, message == string.Empty ? errorCode : message);
            return false;
        }

        public static bool logerror(string errorCode, ErrorData errorData, IDbConnection connection)
        {
            string message = new DataBase().getErrorMessage(errorCode, connection);
            errorData.Tables["Error"].Rows.Add(errorCode, message == string.Empty ? errorCode : message);
            return false;
        }

        /// <summary>
        /// Whether the date falls in the financial year of the location.
        /// </summary>
        public bool validateDateInFinYear(string locId, DateTime dt)
        {
            return validateDateInFinYear(locId, dt, null);
        }

        public bool validateDateInFinYear(string locId, DateTime dt, IDbConnection connection)
        {
            Loc loc = new Loc();
            string start = loc.getYearStartDate(locId, connection), end = loc.getYearEndDate(locId, connection);
            return start != string.Empty && end != string.Empty && dt >= DateTime.Parse(start) && dt <= DateTime.Parse(end);
        }

        public static string NewPrimaryID(string tableName)
        {
            return new DataBase().NewPrimaryID(tableName);
        }

        public static DateTime getEntryDt()
        {
            return new DataBase().GetEntrydt();
        }

        /// <summary>
        /// The entry date as SQL reads it (yyyy-MM-dd).
        /// </summary>
        public static string getCleanedEntryDt()
        {
            return Utility.CleanDate(getEntryDt().ToString());
        }

        /// <summary>
        /// Runs a command the caller built; returns the number of rows it touched.
        /// </summary>
        public static int excuteAnyNonQuerySqlCommandString(string sqlCommand)
        {
            return new DataBase().ExecuteNonQuery(null, CommandType.Text, sqlCommand);
        }

        /// <summary>
        /// The rows of a query the caller built.
        /// </summary>
        public static DataTable getAnySqlCmdStringDataTable(string sqlCommand)
        {
            return new DACommand().DSType(sqlCommand).Tables[0];
        }

        /// <summary>
        /// A new number that marks one transaction.
        /// </summary>
        public static string getTranNumber()
        {
            return new DataBase().NewPrimaryID("TranNo");
        }

        public static string getDataBaseName()
        {
            using (IDbConnection connection = new DataBase().GetConnection())
            {
                return connection.Database;
            }
        }

        /// <summary>
        /// Adds a column of the type (STRING, DECIMAL or INTEGER) to the first table of ds;
        /// a number column starts at 0 in every row.
        /// </summary>
        public static void createColumn(DataSet ds, string columnName, string typeName)
        {
            DataColumn column = new DataColumn(columnName, typeName == "DECIMAL" ? typeof(decimal) : typeName == "INTEGER" ? typeof(int) : typeof(string));
            if (typeName != "STRING")
            {
                column.DefaultValue = 0;
            }
            ds.Tables[0].Columns.Add(column);
        }

        /// <summary>
        /// The months from one date to another, a row each with its first and last date
        /// (startdt, enddt), the first and the last cut at the two dates.
        /// </summary>
        public static DataSet getThareeku(string fromDate, string toDate)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Thareeku");
            table.Columns.Add("startdt", typeof(DateTime));
            table.Columns.Add("enddt", typeof(DateTime));
            DateTime endDate = DateTime.Parse(toDate).Date;
            for (DateTime start = DateTime.Parse(fromDate).Date; start <= endDate; start = new DateTime(start.Year, start.Month, 1).AddMonths(1))
            {
                DateTime monthEnd = new DateTime(start.Year, start.Month, 1).AddMonths(1).AddDays(-1);
                table.Rows.Add(start, monthEnd < endDate ? monthEnd : endDate);
            }
            return ds;
        }

        /// <summary>
        /// The two-sided statement of the trading account, profit and loss and balance sheet:
        /// a row a line (SLNO), expenditure on the E side and income on the I side.
        /// </summary>
        public static DataSet createTPBds()
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("TPB");
            table.Columns.Add("SLNO", typeof(int));
            foreach (string side in new string[] { "E", "I" })
            {
                table.Columns.Add(side + "ACPARENTID");
                table.Columns.Add(side + "ACPARENTNAME");
                table.Columns.Add(side + "ACMASTID");
                table.Columns.Add(side + "ACCOUNT");
                table.Columns.Add(side + "BALANCE", typeof(decimal));
            }
            return ds;
        }

        /// <summary>
        /// Puts the accounts (AcParentId, AcParentName, AcmastId, Account, Balance) on the lines of one
        /// side (E or I) of the statement after those with a balance (as the callers count them; a line
        /// of no balance is written over), their balances made positive.
        /// </summary>
        public static void fillTPBtoDS(DataSet ds, DataRow[] rows, string side)
        {
            DataTable table = ds.Tables[0];
            int slno = table.Select(side + "BALANCE <> 0").Length;
            foreach (DataRow row in rows)
            {
                slno++;
                DataRow[] lines = table.Select("SLNO = " + slno);
                DataRow line = lines.Length > 0 ? lines[0] : table.Rows.Add(slno);
                line[side + "ACPARENTID"] = row["AcParentId"];
                line[side + "ACPARENTNAME"] = row["AcParentName"];
                line[side + "ACMASTID"] = row["AcmastId"];
                line[side + "ACCOUNT"] = row["Account"];
                line[side + "BALANCE"] = Math.Abs(decimal.Parse(row["Balance"].ToString()));
            }
        }

        /// <summary>
        /// Writes the key of the master row into the detail tables that hold the key column.
        /// </summary>
        public static void FillLink(DataSet ds, string tableName, string keyColumn)
        {
            object key = ds.Tables[tableName].Rows[0][keyColumn];
            foreach (DataTable table in ds.Tables)
            {
                if (table.TableName != tableName && table.Columns.Contains(keyColumn))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            row[keyColumn] = key;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the rows of the table cancelled (R = 1).
        /// </summary>
        public static void fillCancelFlag(DataSet ds, string tableName)
        {
            foreach (DataRow row in ds.Tables[tableName].Rows)
            {
                row["R"] = 1;
            }
        }

        /// <summary>
        /// Adds the error with its text from ErrorMast followed by message (message alone
        /// where the code has no text), and returns false for the caller's validation result.
        /// </summary>
        public static bool logerror(string errorCode, string message, ErrorData errorData)
        {
            errorData.Tables["Error"].Rows.Add(errorCode, new DataBase().getErrorMessage(errorCode) + message);
            return false;
        }

        /// <summary>
        /// Marks the rows of the table for deletion, and the rows of the other tables
        /// that hold the same key (its details), so that posting deletes them.
        /// </summary>
        public static void FillDeleteFlag(DataSet ds, string tableName, string keyColumn)
        {
            foreach (DataRow masterRow in ds.Tables[tableName].Select())
            {
                foreach (DataTable table in ds.Tables)
                {
                    if (!table.TableName.Equals(tableName, StringComparison.OrdinalIgnoreCase) && table.Columns.Contains(keyColumn))
                    {
                        foreach (DataRow row in table.Select(keyColumn + " = '" + masterRow[keyColumn].ToString().Replace("'", "''") + "'"))
                        {
                            markDeleted(row);
                        }
                    }
                }
                markDeleted(masterRow);
            }
        }

        /// <summary>
        /// Marks a row deleted; a row that was added (not read) is taken as read first,
        /// so that posting deletes it from the database.
        /// </summary>
        private static void markDeleted(DataRow row)
        {
            if (row.RowState == DataRowState.Added)
            {
                row.AcceptChanges();
            }
            row.Delete();
        }

        /// <summary>
        /// Whether an entry made at the time may still be changed: it is after the edit lock date
        /// (Settings.companyInfo.editLockDt), where one is set.
        /// </summary>
        public static bool lockOpened(DateTime entryDt)
        {
            string lockDt = Settings.companyInfo.editLockDt;
            return string.IsNullOrEmpty(lockDt) || entryDt.Date > DateTime.Parse(lockDt);
        }

        /// <summary>
        /// The date is not before the location's book begin date (none set: any date).
        /// </summary>
        public bool validateDateGreaterThanBookBDate(string locId, DateTime dt, IDbConnection connection)
        {
            string bookBegin = new LocDB().getBookBeginingDateByLocID(locId, connection);
            return bookBegin == string.Empty || dt >= DateTime.Parse(bookBegin);
        }

        /// <summary>
        /// The date is not after the entry date (Settings.userInfo.today, else the server's date).
        /// </summary>
        public bool validateFutureDateTransaction(string tranDt, IDbConnection connection)
        {
            DateTime today = string.IsNullOrEmpty(Settings.userInfo.today) ? getEntryDt().Date : DateTime.Parse(Settings.userInfo.today);
            return DateTime.Parse(tranDt) <= today;
        }

        /// <summary>
        /// Where back-dated entries are restricted (configuration #CMBACKDATE 1), a new entry
        /// is not dated before the last live voucher.
        /// </summary>
        public bool validateBackDateTransaction(string tranDt, string billmastId, EntryEnum entry, string vcTypeId, IDbConnection connection)
        {
            if (entry != EntryEnum.Insert || (int)new ConfigMast().getConfigNByID("#CMBACKDATE", connection) != 1)
            {
                return true;
            }
            string lastDt = new VoucherDB().getLastVoucherTranDt();
            return lastDt == string.Empty || DateTime.Parse(tranDt) >= DateTime.Parse(lastDt);
        }
    }
}
