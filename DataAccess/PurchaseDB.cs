using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the purchase entries: trade bills, written and read as TradeDB does.
    /// </summary>
    public class PurchaseDB : TradeDB
    {
        /// <summary>
        /// The bills of the condition in the tally state T (0 for those of this program).
        /// </summary>
        public DataSet getByCondi(string dCondi, int tState)
        {
            return getByCondi(dCondi + " AND isnull(Billmast.T, 0) = " + tState);
        }
    }
}
