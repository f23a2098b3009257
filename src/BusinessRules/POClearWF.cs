/*
 * Adds, modifies and deletes a PO clear voucher held in a PODS dataset. POClearWF builds a POClear
 * for the voucher type and runs setData and validate (validateDel for delete), and only when
 * validation passes does it hand the dataset to POClearCOM.post. post stamps a transaction number
 * on the POMast row if it has none and prepares the dataset for the entry kind. It then opens a
 * connection and a ReadCommitted transaction and runs the matching POClear insert, update or
 * delete inside it. The transaction is committed when that call returns true and rolled back when
 * it returns false.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using DataAccess;
using System.Data.SqlClient;
using Common;
using BusinessRules;


namespace BusinessRules
{
    public class POClearWF
    {
       
        public POClearWF()
        {
                        
        }
        /// <summary>
        /// setData runs before validate, so validation sees the values it fills in. A failed
        /// validation returns false without reaching POClearCOM or the database.
        /// </summary>
        public bool insert(PODS ds, ErrorData errorData,string vcType)
        {
            bool isValidated = false;
            POClear voucher = new POClear(vcType);
            voucher.setData(ds,EntryEnum.Add);
            isValidated= voucher.validate(ds,errorData,EntryEnum.Add);
            if (isValidated)
            {
                POClearCOM voucherCOM = new POClearCOM();
                isValidated = voucherCOM.post(ds,errorData,EntryEnum.Add,vcType);	
            }
            return isValidated;
        }
        public bool update(PODS ds,ErrorData errorData,string vcType)
        {
			bool isValidated=false;
            POClear voucher = new POClear(vcType);
            voucher.setData(ds,EntryEnum.Modify);
            isValidated= voucher.validate(ds,errorData,EntryEnum.Modify);
            if (isValidated)
            {
                POClearCOM voucherCOM = new POClearCOM();
                isValidated = voucherCOM.post(ds,errorData,EntryEnum.Modify, vcType);	
            }
            return isValidated;
        }


        /// <summary>
        /// Delete skips setData and checks with validateDel instead of validate; when that passes,
        /// the result of post is returned directly.
        /// </summary>
        public bool delete(PODS ds, ErrorData errorData,string vcType)
        {
            bool isValidated = false;
            POClear voucher = new POClear(vcType);
            isValidated= voucher.validateDel(ds,errorData);
            if (isValidated)
            {
                POClearCOM voucherCOM = new POClearCOM();
                return voucherCOM.post(ds,errorData,EntryEnum.Delete,vcType);	
            }
            return isValidated;
        }
    }
    public class POClearCOM
    {
        /// <summary>
        /// The internal constructor limits creation of POClearCOM to code in this assembly, such as
        /// POClearWF.
        /// </summary>
        internal POClearCOM()
        {
        }
        public bool post(PODS ds, ErrorData errorData,EntryEnum entry, string vcType)
        {
            bool isValidated = false;
            DataAccess.DataBase database = new DataBase();
            DataRow drSupData = ds.Tables["POMast"].Rows[0];
            // A fresh number from TranDB is assigned only when TNo is DBNull, null or blank, so an
            // existing number is kept on modify and delete. This step runs before the transaction
            // and outside both try blocks, so an exception here is not wrapped in DALException.
            if((drSupData["TNo"]==System.DBNull.Value)|| (drSupData["TNo"]==null)||(drSupData["TNo"].ToString().Trim()==string.Empty))
                drSupData["TNo"] = TranDB.getTranNo();
            IDbTransaction localTransaction = null;
            try
            {
                // Preparation happens before any connection is opened; a failure here is rethrown
                // as DALException carrying the dataset.
                database.prepareDsForUpdation(ds,"PoMast",entry);	
            }
            catch(Exception e)
            {
                throw new DALException(e.Message +" [Updatefailure]",e,ds);
            }
            try
            {
                using (IDbConnection cnn = database.GetConnection())
                {
                    // The same transaction and DataBase instance are passed to POClear, so all
                    // writes for the entry commit or roll back together.
                    localTransaction = cnn.BeginTransaction(IsolationLevel.ReadCommitted);
                    
                    POClear voucher=new POClear(vcType);
                    
                    
                    // An entry value other than Add, Modify or Delete leaves isValidated false,
                    // which rolls back the transaction and makes post return false.
                    switch(entry)
                    {
                        case(EntryEnum.Add):
                            isValidated = voucher.insert(ds, errorData, true, localTransaction, database);
                            break;
                        case(EntryEnum.Modify):
                            isValidated = voucher.update(ds, errorData, true, localTransaction, database);
                            break;
                        case(EntryEnum.Delete):
                            isValidated = voucher.delete(ds, errorData, true, localTransaction, database);
                            break;
                    }
			        
                    // Commit depends only on the POClear call's boolean result; an exception skips
                    // both branches and surfaces as DALException.
                    if(isValidated)
                    {
                        localTransaction.Commit();
                    }
                    else
                    {
                        localTransaction.Rollback();
                    }
            
                   
                }
                
            }
            catch(Exception e)
            {
                throw new DALException(e.Message +" [Updatefailure]",e,ds);
            }
            finally
            {
                    // Disposes the transaction on commit, rollback or exception; the using block
                    // disposes the connection.
                    if(localTransaction != null)
                        localTransaction.Dispose();
            }	
            return isValidated;
        }

        
    }
}
