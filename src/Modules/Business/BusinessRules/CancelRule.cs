/*
 * Stateless pass-through from the business layer to CancelRuleDB. Each method creates a fresh
 * CancelRuleDB and returns its result unchanged, with no checks or exception handling, so database
 * errors reach the caller.
 */
using System.Data;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for CancelRule.
	/// </summary>
	public class CancelRule
	{
		public CancelRule(){}

		public bool cancelEntry(DataSet baseTempDS, string baseTempFactTblName,string baseTempFactTblFieldName,string updtString)
		{
			CancelRuleDB cancelRuleDB      = new CancelRuleDB();
			// Fact table name, key field name and update string go to post in the same order they
			// arrive.
			return cancelRuleDB.post(baseTempDS, baseTempFactTblName,baseTempFactTblFieldName,updtString);
		}

		public DataSet getCancelTranMastlst(string strCondi)
		{
			CancelRuleDB cancelRuleDB      = new CancelRuleDB();
			return cancelRuleDB.getCancelTranMastlst(strCondi);
		}
		

		public DataSet getByFactID(string factID)
		{
			CancelRuleDB cancelRuleDB      = new CancelRuleDB();
			return cancelRuleDB.getByFactID(factID);
		}
		

		public DataSet getDeletedTranMastlst(string strCondi)
		{
			CancelRuleDB cancelRuleDB      = new CancelRuleDB();
			return cancelRuleDB.getDeletedTranMastlst(strCondi);
		}
		
	}
}
