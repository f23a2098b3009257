using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the stock transactions (stock values entered by hand) and their lines.
    /// </summary>
    public class StockTrDB : DataBase
    {
        public void fillByID(StockTrDS ds, string stockTrMastId)
        {
            string where = " WHERE StockTrMastId = " + quote(stockTrMastId);
            fill(ds, "StockTrMast", "SELECT * FROM StockTrMast" + where, string.Empty);
            fill(ds, "StockTrDet", "SELECT * FROM StockTrDet" + where, string.Empty);
        }

        /// <summary>
        /// The stock transactions in the tally state T (0 for those of this program).
        /// </summary>
        public DataSet getStockTranList(int T)
        {
            return getDataSet("SELECT StockTrMast.*, LocSec.Name AS LocName FROM StockTrMast LEFT JOIN LocSec ON LocSec.LocSecId = StockTrMast.LocId"
                + " WHERE isnull(StockTrMast.T, 0) = " + T + " ORDER BY StockTrMast.Dt");
        }

        public DataSet getentityproperty(string stockTrMastId)
        {
            return getDataSet("SELECT Entity.* FROM StockTrMast JOIN Entity ON Entity.EntityId = '#STOCKTR' WHERE StockTrMast.StockTrMastId = " + quote(stockTrMastId));
        }

        public DataSet getSubNoValuelistByStockTrMastId(string stockTrMastID)
        {
            return getDataSet("SELECT DISTINCT AcSub.AcmastId, AcSub.Account, AcSub.Name FROM StockTrDet JOIN AcSub ON AcSub.AcmastId = StockTrDet.AcSubId"
                + " WHERE StockTrDet.StockTrMastId = " + quote(stockTrMastID) + " ORDER BY AcSub.Account");
        }
    }
}
