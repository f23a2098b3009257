using System.Collections.Generic;
using System.Data;
using Common;
using Npgsql;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the transactions.
    /// </summary>
    public class TranDB : DataBase
    {
        /// <summary>
        /// A new transaction number: the numbers grow with each entry written.
        /// </summary>
        public static string getTranNo()
        {
            return new TranDB().getString("SELECT nextval('TranNoSeq')");
        }

        /// <summary>
        /// Locks the transactions till the transaction ends, so that entries that check and move stock are written one after the other.
        /// </summary>
        public static void LockTran(DataBase dataBase, IDbTransaction tran)
        {
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT pg_advisory_xact_lock(hashtext('Tran'))", (NpgsqlConnection)tran.Connection, (NpgsqlTransaction)tran))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The sub accounts (AcSubId) of the voucher lines, and in an edit those they had before,
        /// as a quoted list for an SQL IN (...); empty when there are none.
        /// </summary>
        public string getSubAcLockIdList(DataTable voucher, EntryEnum entry)
        {
            List<string> ids = new List<string>();
            foreach (DataRow row in voucher.Rows)
            {
                List<object> values = new List<object>();
                if (row.RowState != DataRowState.Deleted)
                {
                    values.Add(row["AcSubId"]);
                }
                if (entry == EntryEnum.Update && row.HasVersion(DataRowVersion.Original))
                {
                    values.Add(row["AcSubId", DataRowVersion.Original]);
                }
                foreach (object value in values)
                {
                    string id = quote(value.ToString());
                    if (value.ToString() != string.Empty && !ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                }
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Locks the accounts of the list (Acmast rows) until the transaction ends, so that two entries
        /// on one sub account are written one after the other.
        /// </summary>
        public static void lockAcmast(DataBase dataBase, IDbTransaction tran, string acmastIdList)
        {
            if (string.IsNullOrEmpty(acmastIdList))
            {
                return;
            }
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT AcmastId FROM Acmast WHERE AcmastId IN (" + acmastIdList + ") FOR UPDATE",
                (NpgsqlConnection)tran.Connection, (NpgsqlTransaction)tran))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
