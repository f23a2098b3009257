using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the order tracking: each order line's tracking row (OrdTrackMast, its track number) with what
    /// was ordered (OrderQty) and what bills fulfilled (FulfillQty) in its OrdTrackDet rows; what is left is pending.
    /// The rows per tracking row are named OrdTrackCurSum, as the callers' conditions name them.
    /// </summary>
    public class OrderTrackDB : DataBase
    {
        private const string CUR = "(SELECT OrdTrackMast.*, OrderMast.BillNo, OrderMast.SecId, SUM(OrdTrackDet.OrderQty) AS OrderQty,"
            + " SUM(OrdTrackDet.FulfillQty) AS FulfillQty, SUM(OrdTrackDet.OrderQty - OrdTrackDet.FulfillQty) AS BalQty"
            + " FROM OrdTrackMast JOIN OrderMast ON OrderMast.OrderMastId = OrdTrackMast.OrderMastId"
            + " JOIN OrdTrackDet ON OrdTrackDet.OrdTrackMastId = OrdTrackMast.OrdTrackMastId AND OrdTrackDet.R = 0"
            + " WHERE isnull(OrderMast.T, 0) = 0 GROUP BY OrdTrackMast.OrdTrackMastId, OrderMast.OrderMastId) OrdTrackCurSum";

        private const string DET = "SELECT OrdTrackDet.*, OrdTrackMast.OrderMastId AS TrackOrderMastId, OrderMast.BillNo AS OrderNo FROM OrdTrackDet"
            + " JOIN OrdTrackMast ON OrdTrackMast.OrdTrackMastId = OrdTrackDet.OrdTrackMastId"
            + " JOIN OrderMast ON OrderMast.OrderMastId = OrdTrackMast.OrderMastId WHERE ";

        /// <summary>
        /// " AND column = value", or nothing when the value is empty (all of them).
        /// </summary>
        internal static string match(string column, string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : " AND " + column + " = " + quote(value);
        }

        /// <summary>
        /// " AND column IN (list)" of a list of ids quoted and separated by commas, or nothing when it is empty.
        /// </summary>
        internal static string within(string column, string idList)
        {
            return string.IsNullOrEmpty(idList) ? string.Empty : " AND " + column + " IN (" + idList + ")";
        }

        private DataSet pending(string fields, string vcTypeId, string orderMastIDlist, string acmastID, string acSubID, string itMastID, string group)
        {
            return getDataSet("SELECT " + fields + " FROM " + CUR + " LEFT JOIN Itmast ON Itmast.ItmastId = OrdTrackCurSum.ItmastId"
                + " WHERE OrdTrackCurSum.BalQty > 0 AND OrdTrackCurSum.VcTypeId = " + quote(vcTypeId) + within("OrdTrackCurSum.OrderMastId", orderMastIDlist)
                + match("OrdTrackCurSum.AcmastId", acmastID) + match("OrdTrackCurSum.AcSubId", acSubID) + match("OrdTrackCurSum.ItmastId", itMastID)
                + group + " ORDER BY OrdTrackCurSum.Dt, OrdTrackCurSum.BillNo");
        }

        /// <summary>
        /// The orders of the type (#5 sales, #6 purchase) with something pending, of the party when one is given.
        /// </summary>
        public DataSet getOrdNoPendingList(string vcTypeId, string acmastId, string acsubId)
        {
            return pending("OrdTrackCurSum.OrderMastId, OrdTrackCurSum.BillNo, OrdTrackCurSum.Dt, OrdTrackCurSum.AcmastId, OrdTrackCurSum.AcSubId,"
                + " OrdTrackCurSum.PartyBillNo, SUM(OrdTrackCurSum.BalQty) AS BalQty", vcTypeId, null, acmastId, acsubId, null,
                " GROUP BY OrdTrackCurSum.OrderMastId, OrdTrackCurSum.BillNo, OrdTrackCurSum.Dt, OrdTrackCurSum.AcmastId, OrdTrackCurSum.AcSubId, OrdTrackCurSum.PartyBillNo");
        }

        /// <summary>
        /// The pending order lines with their items, of the listed orders, party and item when given.
        /// </summary>
        public DataSet getOrdPendingList(string vcTypeId, string orderMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            return pending("OrdTrackCurSum.*, Itmast.ItName, Itmast.CitCode", vcTypeId, orderMastIDlist, acmastID, acSubID, itMastID, string.Empty);
        }

        /// <summary>
        /// The track numbers (OrdTrackMastId) still pending for the party's item.
        /// </summary>
        public DataSet getOrdTrackNo(string vcTypeId, string acmastID, string acSubID, string itMastID, string orderMastIDList)
        {
            return pending("OrdTrackCurSum.OrdTrackMastId, OrdTrackCurSum.OrderMastId, OrdTrackCurSum.BillNo, OrdTrackCurSum.Dt, OrdTrackCurSum.BalQty",
                vcTypeId, orderMastIDList, acmastID, acSubID, itMastID, string.Empty);
        }

        public DataSet getOrdTrackNoByBillDetId(string billDetID)
        {
            return getDataSet(DET + "OrdTrackDet.BillDetId = " + quote(billDetID));
        }

        public DataSet getByBillMastID(string billmastID)
        {
            return getDataSet(DET + "OrdTrackDet.BillMastId = " + quote(billmastID) + " ORDER BY OrdTrackDet.BillDetId");
        }

        public DataSet getByOrderTrackMastID(string ordTrackMastID)
        {
            return getDataSet(DET + "OrdTrackDet.OrdTrackMastId = " + quote(ordTrackMastID) + " ORDER BY OrdTrackDet.Dt, OrdTrackDet.OrdTrackDetId");
        }

        /// <summary>
        /// The tracking rows with what is pending, of a condition on OrdTrackCurSum.
        /// </summary>
        public DataSet getByCondi(string dCondi)
        {
            return getDataSet("SELECT OrdTrackCurSum.* FROM " + CUR + " WHERE " + dCondi + " ORDER BY OrdTrackCurSum.Dt, OrdTrackCurSum.BillNo");
        }
    }
}
