/*
 * Writes a voucher DataSet to the database in one read-committed transaction. The operation goes
 * to Voucher's insert, update or delete depending on the entry mode, and the transaction commits
 * only when that call succeeds.
 */
using System;
using System.Data;

using Common;

using DataAccess;

namespace BusinessRules
{
    public class VoucherCOM
    {
        /// <summary>
        /// Internal, so only code in this assembly can create it.
        /// </summary>
        internal VoucherCOM() {}

        #region post
        /// <summary>
        /// prepareDsForUpdation runs before the connection opens. A false result, or an entry value
        /// other than the three handled, rolls back and returns false. Any exception becomes a
        /// DALException with " [Updatefailure]" appended and the DataSet attached. The transaction
        /// is disposed in every case.
        /// </summary>
        public bool post(VoucherDS ds, ErrorData errorData, EntryEnum entry)
        {
            bool status = false;

            DataBase dataBase = new DataBase();

            IDbTransaction dbTransaction = null;

            try
            {
                dataBase.prepareDsForUpdation(ds, "BillMast", entry);

                using (IDbConnection cn = dataBase.GetConnection())
                {
                    dbTransaction = cn.BeginTransaction(IsolationLevel.ReadCommitted);

                    Voucher voucher = new Voucher();

                    switch (entry)
                    {
                        case EntryEnum.Insert:
                            status = voucher.insert(ds, errorData, true, dbTransaction, dataBase);
                            break;

                        case EntryEnum.Modify:
                            status = voucher.update(ds, errorData, true, dbTransaction, dataBase);
                            break;

                        case EntryEnum.Delete:
                            status = voucher.delete(ds, errorData, true, dbTransaction, dataBase);
                            break;
                    }

                    if (status)
                    {
                        dbTransaction.Commit();

                    }
                    else
                        dbTransaction.Rollback();
                }
            }
            catch (Exception ex)
            {
                throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
            }
            finally
            {
                if (dbTransaction != null)
                    dbTransaction.Dispose();
            }

            return status;
        }
        #endregion
    }
}
