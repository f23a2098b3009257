/*
 * Fetches a DataSet by quotation master id from QuotTermDB.getSubNoValuelistByQuotmastId and
 * returns it unchanged, adding no business checks.
 */
#region using statements
using System.Data;
using System.Windows.Forms;
using DataAccess;
using Common;
#endregion using statements


namespace BusinessRules
{
	/// <summary>
	/// This class will have Business code for Quotterm
	/// </summary>
	public class QuotTerm
	{
		#region Constructor
        public QuotTerm()
		{
		}
		#endregion

		#region public methods
        public DataSet getSubNoValuelistByQuotmastId(string QuotmastID)
        {
            QuotTermDB db = new QuotTermDB();
            return db.getSubNoValuelistByQuotmastId(QuotmastID);
        }

		#endregion
	}
}
