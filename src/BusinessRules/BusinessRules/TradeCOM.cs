/*
 * Writes a TradeDS to the database in one ReadCommitted transaction: it fills a missing
 * transaction number, prepares the dataset for the entry type, lets Trade run the insert, update
 * or delete on that transaction, then commits on success and rolls back otherwise. Any exception
 * is rethrown as DALException with " [Updatefailure]" added to its message.
 */
using System;
using System.Data;

using DataAccess;
using Common;

namespace BusinessRules
{
	public class TradeCOM
	{
		internal TradeCOM()
		{
			
		}

		public bool post(TradeDS ds, ErrorData errorData, EntryEnum entry, string vcType)
        {
			
			bool success = false;
			
			DataBase db = new DataBase();

			// BillMast must hold at least one row; only the first is read.
			DataRow billMastRow = ds.Tables["BillMast"].Rows[0];

			if((billMastRow["TNo"] == DBNull.Value) || (billMastRow["TNo"] == null) ||
								(billMastRow["TNo"].ToString().Trim() == string.Empty))
			{
				billMastRow["TNo"] = TranDB.getTranNo();
			}

			IDbTransaction dbTransaction = null;
			
			try
			{
				db.prepareDsForUpdation(ds, "BillMast", entry);
			}
			catch(Exception ex)
			{
				throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
			}

			try
			{	
				using(IDbConnection dbConnection = db.GetConnection())				
				{
					dbTransaction = dbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
					Trade trade = new Trade(vcType);

					// An entry value other than these three leaves success false, so the
					// transaction is rolled back.
					switch(entry)
					{
						case EntryEnum.Insert:
							success = trade.insert(ds, errorData, true, dbTransaction, db);
							break;
						case EntryEnum.Update:
							success = trade.update(ds, errorData, true, dbTransaction, db);
							break;
						case EntryEnum.Delete:
							success = trade.delete(ds, errorData, true, dbTransaction, db);
							break;
					}
					if(success)
					{
						dbTransaction.Commit();
					}
					else
					{
						dbTransaction.Rollback();
					}
				}
			}
			catch(Exception ex)
			{
				throw new DALException(ex.Message + " [Updatefailure]", ex, ds);
			}
			finally
			{
				if(dbTransaction != null)
					dbTransaction.Dispose();
			}

			return success;
		}
	}
}
