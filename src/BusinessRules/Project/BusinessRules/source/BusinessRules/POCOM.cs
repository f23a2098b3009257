/*
 * Posts a purchase-order DataSet in one ReadCommitted transaction. For new entries the transaction
 * number is replaced first. The rows are then prepared for update, a validation hook runs inside
 * the transaction, and PODB posts the data, after which the transaction commits or rolls back.
 * Every exception is rethrown as DALException tagged " [Updatefailure]".
 */
using System;
using System.Data;

using Common;
using DataAccess;
using Common.Model;

namespace BusinessRules
{
    public class POCOM    
    {
        /// <summary>
        /// Internal, so only code in this assembly can create instances.
        /// </summary>
        internal POCOM() { }

        public bool post(PODS ds, ErrorData errorData, EntryEnum entry, string vcType, string locID)
        {
            bool isOk = false;
            DataBase dataBase = new DataBase();
            IDbTransaction tran = null;
            PODB poDB = new PODB();

            // Only new entries get their transaction number replaced, and this happens before the
            // PoMast rows are prepared.
            if (entry == EntryEnum.New)
                poDB.replanceTranNo(ds);

            //Updation.
            try
            {
                dataBase.prepareDsForUpdation(ds, "PoMast", entry);
            }
            catch (Exception ex)
            {
                throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
            }
            try
            {
                using (IDbConnection connection = dataBase.GetConnection())
                {

                    tran = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // A false result closes the connection and returns false without committing.
                    // The finally block still disposes the transaction.
                    if (tranValidate(ds, errorData, tran, dataBase, entry, locID, vcType) == false)
                    {
                        connection.Close();
                        return false;
                    }

                    // The same transaction and DataBase are passed in, so the post takes part in
                    // this transaction's commit or rollback.
                    isOk = poDB.post(ds, entry, tran, dataBase);

                    if (isOk == true) { tran.Commit(); }
                    else { tran.Rollback(); }
                }
            }
            catch (Exception ex)
            {
                throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
            }
            finally
            {
                if (tran != null) tran.Dispose();
            }
            return isOk;
        }

        private bool tranValidate(DataSet ds, ErrorData errorData, IDbTransaction tran, DataBase dataBase, EntryEnum entry, string locID, string vcType)
        {
            return true;
        }
    }
}
