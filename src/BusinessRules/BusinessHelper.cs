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
        /// Marks the rows of the table for deletion, and the rows of the other tables
        /// that hold the same key (its details), so that posting deletes them.
        /// </summary>
        public static void FillDeleteFlag(DataSet ds, string tableName, string keyColumn)
        {
            ds.AcceptChanges();
            foreach (DataRow masterRow in ds.Tables[tableName].Rows)
            {
                foreach (DataTable table in ds.Tables)
                {
                    if (table.TableName != tableName && table.Columns.Contains(keyColumn))
                    {
                        foreach (DataRow row in table.Select(keyColumn + " = '" + masterRow[keyColumn].ToString().Replace("'", "''") + "'"))
                        {
                            row.Delete();
                        }
                    }
                }
                masterRow.Delete();
            }
        }
    }
}
