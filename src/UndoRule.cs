/*
 * Applies changes to a fact table and reads single values from the UndoRule table. In update, a
 * text command runs first, then the DataSet goes to UpdateDataset under a ReadCommitted
 * transaction, which is rolled back and rethrown if the commit fails. For PHOTOMAST, when
 * IsPDataInSameDB is 0, that update runs against the database named by the current name plus "_P".
 * The two lookups build SQL from the quoted fact id and return the first row's value, or an empty
 * string.
 */
using System;
using System.Data;
using DataAccess;
using Common;
namespace BusinessRules
{
    /// <summary>
    /// Summary description for UndoRule.
    /// </summary>
    public class UndoRule
    {
        public void update(DataSet baseDs, string factTableName, string factFieldName, string cmdString)
        {
            DataBase db = new DataAccess.DataBase();
            using (System.Data.IDbConnection dbConnection = db.GetConnection())
            {
                // The DataSet is prepared for a Modify update before any command runs.
                db.prepareDsForUpdation(baseDs, factTableName, Common.EntryEnum.Modify);
                System.Data.IDbTransaction dbTrans = dbConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                db.ExecuteNonQuery(dbConnection, CommandType.Text, cmdString);
                // Upper-casing makes the match ignore case, so "photomast" also qualifies.
                if (factTableName.ToUpper() == "PHOTOMAST")
                {
                    if (Common.Settings.softwareInfo.IsPDataInSameDB == 0)
                    {
                        // The open transaction is committed before ChangeDatabase, and a new one
                        // is begun afterwards, so UpdateDataset and the final commit act on the
                        // switched database; for example "Main" becomes "Main_P".
                        dbTrans.Commit();
                        dbConnection.ChangeDatabase(dbConnection.Database + "_P");
                        dbTrans = dbConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                    }
                }
                db.UpdateDataset(baseDs, EntryEnum.Modify, dbTrans, factTableName, factFieldName);
                try
                {
                    dbTrans.Commit(); ;
                }
                catch
                {
                    dbTrans.Rollback();
                    // The original exception is rethrown after rollback so callers see the
                    // failure.
                    throw;
                }
                finally
                {
                    dbTrans.Dispose();
                }

            }
        }

        public void updateUndoRule(string cmdString)
        {
            DataBase db = new DataAccess.DataBase();
            using (System.Data.IDbConnection dbConnection = db.GetConnection())
            {

                // The command runs before the transaction is begun.
                db.ExecuteNonQuery(dbConnection, CommandType.Text, cmdString);

                System.Data.IDbTransaction dbTrans = dbConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                try
                {
                    dbTrans.Commit(); ;
                }
                catch
                {
                    dbTrans.Rollback();
                }
                finally
                {
                    dbTrans.Dispose();
                }

            }
        }

        /// <summary>
        /// This function will provide the reason of later changes of Factid from LateChanges Table.
        /// you have to pass the Factid.
        /// </summary>
        /// <param name="factId"></param>
        /// <returns>Reason,if this function does not find the reason it will return blank string.USE IN(LateChanges.cs)</returns>
        public string getReasonById(string factId)
        {
            string reason = string.Empty;
            // Single quotes are doubled, so O'Brien becomes O''Brien inside the literal, and a
            // null id becomes an empty one; only rows with a null UCID match.
            string sqlCmdString = "Select Reason from UndoRule where FactId='" + (factId ?? string.Empty).Replace("'", "''") + "' and UCID is null";

            DataTable dt = BusinessHelper.getAnySqlCmdStringDataTable(sqlCmdString);

            // With several matching rows only the first is read.
            if (dt != null && dt.Rows.Count > 0)
                reason = dt.Rows[0]["Reason"].ToString();

            return reason;
        }
		public string getRequestIdByFactId(string factId)
		{
			string requestId=string.Empty;
			// Same quoting and UCID filter as getReasonById, returning the UID column instead.
			string sqlCmdString="Select UID from UndoRule where FactId='"+(factId ?? string.Empty).Replace("'", "''")+"' and UCID is null";

			DataTable dt=BusinessHelper.getAnySqlCmdStringDataTable(sqlCmdString);

			if(dt!=null && dt.Rows.Count>0)
				requestId=dt.Rows[0]["UID"].ToString();

			return requestId;
		}
    }
}
