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
        /// Adds the error with its text from ErrorMast (the code itself where it has none)
        /// to errorData, and returns false for the caller's validation result.
        /// </summary>
        public static bool logerror(string errorCode, ErrorData errorData)
        {
            string message = new DataBase().getErrorMessage(errorCode);
            errorData.Tables["Error"].Rows.Add(errorCode, message == string.Empty ? errorCode : message);
            return false;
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
    }
}
