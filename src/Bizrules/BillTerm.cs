using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
	#region public class BillTerm
	/// <summary>
	/// Business-rule wrapper over BillTermDB. Each call creates a fresh BillTermDB and returns its
	/// DataSet unchanged; the id is passed on as text without parsing.
	/// </summary>
	public class BillTerm
	{

		#region constructor
		/// <summary>
		/// This is BillTerm constructor to define the constructors for BillTerm 
		/// </summary>
		public BillTerm()
		{
			
		}
		#endregion constructor
		#region Task specific methods

		#region getSubNoValuelistByBillmastId
		/// <summary>
		/// Method to return the sub number value list of a bill.
		/// </summary>
		/// <param name="billmastID">INT</param>
		/// <returns>Dataset</returns>
		public DataSet getSubNoValuelistByBillmastId(string billmastID)
		{
			BillTermDB db = new BillTermDB();
			return db.getSubNoValuelistByBillmastId(billmastID);
		}
		#endregion getSubNoValuelistByBillmastId


		#endregion Task specific methods

	}
	#endregion BillTerm
}
