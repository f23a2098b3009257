using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of clearing the purchase orders: what is pending of each order line (PORefTrack: Qty ordered less
    /// FulfillQty cleared, of the live rows of the live orders), and the party and numbers of an order.
    /// </summary>
    public class POClearDB : PODB
    {
        internal const string PENDING = "(SELECT PORefTrack.POMastId, PORefTrack.PODetId, PORefTrack.ItmastId, POMast.VcTypeId, POMast.BillNo,"
            + " POMast.Dt, POMast.AcmastId, POMast.AcSubId, POMast.LocId, POMast.SecId, SUM(PORefTrack.Qty) AS Qty, SUM(PORefTrack.FulfillQty) AS FulfillQty,"
            + " SUM(PORefTrack.Qty - PORefTrack.FulfillQty) AS BalQty, SUM(PORefTrack.MQty - PORefTrack.MFulfillQty) AS BalMQty,"
            + " SUM(PORefTrack.TQty - PORefTrack.TFulfillQty) AS BalTQty FROM PORefTrack JOIN POMast ON POMast.POMastId = PORefTrack.POMastId"
            + " WHERE PORefTrack.R = 0 AND POMast.R = 0 AND POMast.T = 0 GROUP BY PORefTrack.POMastId, PORefTrack.PODetId, PORefTrack.ItmastId,"
            + " POMast.POMastId) POTrackSum";

        /// <summary>
        /// The order's number (OrderMastId, BillNo), as the list of pending orders holds it.
        /// </summary>
        public DataSet getPOOrderNoByPOMastId(string poMastID)
        {
            return getDataSet("SELECT POMastId AS OrderMastId, BillNo, Dt FROM POMast WHERE POMastId = " + quote(poMastID));
        }

        public DataSet getAcSubNoListByPOMastId(string poMastID)
        {
            return getDataSet("SELECT AcSub.AcmastId AS AcSubId, AcSub.Account, AcSub.Name FROM POMast JOIN AcSub ON AcSub.AcmastId = POMast.AcSubId"
                + " WHERE POMast.POMastId = " + quote(poMastID));
        }

        /// <summary>
        /// The purchase orders of the type with something pending, of the party when one is given, as getPOOrderNoByPOMastId gives them.
        /// </summary>
        public DataSet getOrdNoPendingList(string vcTypeId, string acmastId, string acsubId)
        {
            return getDataSet("SELECT DISTINCT POTrackSum.POMastId AS OrderMastId, POTrackSum.BillNo, POTrackSum.Dt FROM " + PENDING + " WHERE POTrackSum.BalQty > 0"
                + " AND POTrackSum.VcTypeId = " + quote(vcTypeId) + OrderTrackDB.match("POTrackSum.AcmastId", acmastId) + OrderTrackDB.match("POTrackSum.AcSubId", acsubId)
                + " ORDER BY POTrackSum.Dt, POTrackSum.BillNo");
        }

        /// <summary>
        /// The pending lines with their items of the purchase orders of the type, of the listed orders (quoted, with
        /// commas), party and item when given.
        /// </summary>
        public DataSet getPOPendingList(string vcTypeId, string poMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            return getDataSet("SELECT POTrackSum.*, Itmast.ItName, Itmast.CitCode FROM " + PENDING + " LEFT JOIN Itmast ON Itmast.ItmastId = POTrackSum.ItmastId"
                + " WHERE POTrackSum.BalQty > 0 AND POTrackSum.VcTypeId = " + quote(vcTypeId) + OrderTrackDB.within("POTrackSum.POMastId", poMastIDlist)
                + OrderTrackDB.match("POTrackSum.AcmastId", acmastID) + OrderTrackDB.match("POTrackSum.AcSubId", acSubID)
                + OrderTrackDB.match("POTrackSum.ItmastId", itMastID) + " ORDER BY POTrackSum.Dt, POTrackSum.BillNo, POTrackSum.PODetId");
        }
    }
}
