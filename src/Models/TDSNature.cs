/*
 * Fetches the TDS nature list from TDSNatureDB using one fixed entity ID.
 */
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
		public class TDSNature
		{
			
			public DataSet getTDSNatureNames()
			{
			    TDSNatureDB taxNatDB = new TDSNatureDB();
				return taxNatDB.getByTDSNentityID("#TNGROUP");
			}
		}
}
