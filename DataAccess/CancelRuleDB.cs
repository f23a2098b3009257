using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the cancel rules: cancelling an entry sets its fact table row as the rule says
    /// and notes it in CancelTranMast; DeletedTranMast notes the entries deleted.
    /// </summary>
    public class CancelRuleDB : DataBase
    {
        /// <summary>
        /// For each row of the table factTblName of ds: updates the row of the same key (field factTblFieldName)
        /// in the database with the SET list updtString, and notes the cancellation, in one transaction.
        /// </summary>
        public bool post(DataSet ds, string factTblName, string factTblFieldName, string updtString)
        {
            using (IDbConnection connection = GetConnection())
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                foreach (DataRow row in ds.Tables[factTblName].Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    string key = row[factTblFieldName].ToString().Replace("'", "''");
                    execute(transaction, "UPDATE " + factTblName + " SET " + updtString + " WHERE " + factTblFieldName + " = '" + key + "'");
                    execute(transaction, "INSERT INTO CancelTranMast (CancelTranMastId, FactTblName, TranId, UID, UN, EDt) VALUES ('"
                        + NewPrimaryID("CancelTranMast").Replace("'", "''") + "', '" + factTblName.Replace("'", "''") + "', '" + key + "', '"
                        + Settings.userInfo.userId.Replace("'", "''") + "', '" + Settings.userInfo.userName.Replace("'", "''") + "', localtimestamp(0))");
                }
                transaction.Commit();
            }
            return true;
        }

        private static void execute(IDbTransaction transaction, string sql)
        {
            using (IDbCommand command = transaction.Connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        public DataSet getCancelTranMastlst(string condition)
        {
            return getDataSet("SELECT CancelTranMast.* FROM CancelTranMast WHERE " + condition + " ORDER BY CancelTranMast.EDt, CancelTranMast.CancelTranMastId");
        }

        public DataSet getDeletedTranMastlst(string condition)
        {
            return getDataSet("SELECT DeletedTranMast.* FROM DeletedTranMast WHERE " + condition + " ORDER BY DeletedTranMast.EDt, DeletedTranMast.DeletedTranMastId");
        }

        /// <summary>
        /// The cancel rules of a fact (the kind of entry).
        /// </summary>
        public DataSet getByFactID(string factID)
        {
            return getDataSet("SELECT CancelRule.* FROM CancelRule WHERE CancelRule.FactId = '" + (factID ?? string.Empty).Replace("'", "''") + "' ORDER BY CancelRule.Name");
        }
    }
}
