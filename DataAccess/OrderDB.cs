using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the orders, their lines and their tracking rows.
    /// </summary>
    public class OrderDB : DataBase
    {
        public void fillByID(OrderDS ds, string orderMastId)
        {
            string where = " WHERE OrderMastId = " + quote(orderMastId);
            fill(ds, "OrderMast", "SELECT * FROM OrderMast" + where, string.Empty);
            fill(ds, "OrderDet", "SELECT * FROM OrderDet" + where, string.Empty);
            fill(ds, "OrdtrackMast", "SELECT * FROM OrdTrackMast" + where, string.Empty);
            fill(ds, "OrdtrackDet", "SELECT * FROM OrdTrackDet" + where, string.Empty);
        }

        /// <summary>
        /// The orders of the condition in the tally state T (0 for those of this program).
        /// </summary>
        public DataSet getByCondi(string dCondi, int T)
        {
            return getDataSet("SELECT OrderMast.* FROM OrderMast WHERE " + dCondi + " AND isnull(OrderMast.T, 0) = " + T
                + " ORDER BY OrderMast.Dt, OrderMast.BillNo");
        }

        /// <summary>
        /// How many tracking lines the tracking rows listed (quoted, with commas) hold, the order's own and what cleared it.
        /// </summary>
        public int getReccountByOrderTrackMastId(string strOrdTrackMastIdList)
        {
            return int.Parse(getString("SELECT COUNT(*) FROM OrdTrackDet WHERE OrdTrackMastId IN (" + strOrdTrackMastIdList + ")"));
        }

        public DataSet getItemnNoValueListByOrderMastId(string orderMastId)
        {
            return getDataSet("SELECT DISTINCT Itmast.ItmastId, Itmast.ItName, Itmast.CitCode FROM OrderDet JOIN Itmast ON Itmast.ItmastId = OrderDet.ItMastId"
                + " WHERE OrderDet.OrderMastId = " + quote(orderMastId) + " ORDER BY Itmast.ItName");
        }

        public DataSet getUnitListByOrderMastId(string orderMastID)
        {
            return getDataSet("SELECT DISTINCT Unit.UnitId, Unit.UnitName FROM OrderDet JOIN Unit ON Unit.UnitId = OrderDet.UnitId"
                + " WHERE OrderDet.OrderMastId = " + quote(orderMastID) + " ORDER BY Unit.UnitName");
        }

        public DataSet getBatchNoListByOrderMastId(string orderMastID)
        {
            return getDataSet("SELECT DISTINCT ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId FROM OrderDet JOIN ItSub ON ItSub.ItSubId = OrderDet.ItSubId"
                + " WHERE OrderDet.OrderMastId = " + quote(orderMastID) + " ORDER BY ItSub.BatchNo");
        }

        public DataSet getentityproperty(string orderMastID)
        {
            return getDataSet("SELECT Entity.* FROM OrderMast JOIN Entity ON Entity.EntityId = '#ORDER' WHERE OrderMast.OrderMastId = " + quote(orderMastID));
        }

        /// <summary>
        /// The id of the order of this bill number, or an empty string.
        /// </summary>
        public string getByBillNo(string billNo)
        {
            return getString("SELECT OrderMastId FROM OrderMast WHERE BillNo = " + quote(billNo));
        }
    }
}
