/*
 * Fetches a DataSet by goods master id from GoodsTermDB.getSubNoValuelistByGoodsmastId and returns
 * it to the business layer, with no checks or changes of its own.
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
	/// This class will have Business code for Goodsterm
	/// </summary>
	public class GoodsTerm
	{
		#region Constructor
        public GoodsTerm()
		{
		}
		#endregion

		#region public methods
        public DataSet getSubNoValuelistByGoodsmastId(string goodsmastID)
        {
            GoodsTermDB db = new GoodsTermDB();
            return db.getSubNoValuelistByGoodsmastId(goodsmastID);
        }

		#endregion
	}
}
