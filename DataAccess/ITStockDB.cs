using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The stock of an item as one quantity, of the movements that meet a condition naming ItmastId, Dt, LocId,
    /// SecId, RackId, StockBookId and ItRefMastId (the reference, or batch, the goods came in under).
    /// Accounted: the live bill lines (by reference: the billed movements); physical: the goods movements;
    /// current: the accounted and the movements not billed yet.
    /// </summary>
    public class ITStockDB : StockDB
    {
        private const string AC = "SELECT BillSum.ItmastId, BillSum.Dt, BillSum.LocId, BillSum.SecId, BillDet.RackId, BillDet.StockBookId,"
            + " CAST(NULL AS varchar) AS ItRefMastId, BillSum.PurchQty, BillSum.SalesQty FROM BillSum JOIN BillDet ON BillDet.BillDetId = BillSum.BillDetId";
        private const string REF = "SELECT ItRefDet.ItmastId, ItRefDet.Dt, ItRefDet.LocId, ItRefDet.SecId, ItRefDet.RackId, ItRefMast.StockBookId,"
            + " ItRefMast.ItRefBaseId AS ItRefMastId, ItRefDet.PurchQty, ItRefDet.SalesQty FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
            + " WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#T'";

        private decimal balance(string src, string strCondi)
        {
            return getDecimal("SELECT SUM(ItStock.PurchQty - ItStock.SalesQty) FROM (" + src + ") ItStock WHERE " + strCondi);
        }

        public decimal getCurrentItStock(string strCondi)
        {
            return getItStock(strCondi);
        }

        public decimal getItStock(string strCondi)
        {
            return balance(AC + " UNION ALL " + REF + " AND ItRefMast.BillMastId IS NULL", strCondi);
        }

        public decimal getItAcStock(string strCondi)
        {
            return balance(AC, strCondi);
        }

        public decimal getItAcStockWithBatch(string strCondi)
        {
            return balance(REF + " AND ItRefMast.BillMastId IS NOT NULL", strCondi);
        }

        public decimal getItPhStock(string strCondi)
        {
            return balance(REF, strCondi);
        }

        public decimal getItPhStockWithBatch(string strCondi)
        {
            return getItPhStock(strCondi);
        }

        /// <summary>
        /// The current stock of the item per location and section.
        /// </summary>
        public DataSet getCurrentItStockLocWise(string strCondi)
        {
            return getDataSet("SELECT Trig_CurItem.*, LocSec.Name AS LocName FROM Trig_CurItem LEFT JOIN LocSec ON LocSec.LocSecId = Trig_CurItem.LocId"
                + " WHERE " + strCondi + " ORDER BY Trig_CurItem.LocId, Trig_CurItem.SecId");
        }

        public string getPgNoByItMastLocId(string itmastID, string locID)
        {
            return getString("SELECT PgNo FROM ItPgNo WHERE ItmastId = " + quote(itmastID) + " AND LocId = " + quote(locID));
        }

        public DataSet getDataByItMastLocId(string itmastID, string locID)
        {
            return getDataSet("SELECT ItPgNo.* FROM ItPgNo WHERE ItmastId = " + quote(itmastID) + " AND LocId = " + quote(locID));
        }
    }
}
