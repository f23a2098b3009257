/*
 * Forwards item lookups to ConsItemDALHelperDB, one new instance per call. Search text for the
 * code-or-name lookups goes through Utility.CleanString first; lookup by item id passes the id
 * unchanged.
 */
using DataAccess;
using System.Data;
using Common;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for ConsItemBLHelper.
	/// </summary>
	public class  ConsItemBLHelper
	{
		public ConsItemBLHelper()
		{		
		}
		public DataSet getCNIdItemNameByCodeORItname(string itCodeORName)
		{
			itCodeORName = Utility.CleanString(itCodeORName);
			ConsItemDALHelperDB  consItemDALHelperDB = new  ConsItemDALHelperDB();
			return consItemDALHelperDB.getCNIdItemNameByCodeORItname(itCodeORName);
		}
		/// <summary>
		/// The out value is filled by the data layer's call, not here.
		/// </summary>
		public DataSet  getCNListByCodeOrItName( string  itCodeOrName , out string  citCodeORitName)
		{
			itCodeOrName = Utility.CleanString(itCodeOrName);
			ConsItemDALHelperDB  consItemDALHelperDB = new  ConsItemDALHelperDB() ;
			return   consItemDALHelperDB.getCNItemListByCodeOrItName(itCodeOrName , out citCodeORitName);
		}
		public DataSet    getByConsItemID(string consItemID)
		{
			ConsItemDALHelperDB  consItemDALHelperDB = new ConsItemDALHelperDB() ;
			return consItemDALHelperDB.getByConsItemID(consItemID);
		}
	}
}
