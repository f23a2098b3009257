using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the purchase orders' references: the goods reference lines of an order line, and the track numbers
    /// (the order lines, PODetId) with what is pending of them.
    /// </summary>
    public class PORefDB : DataBase
    {
        public DataSet getPORefListByPODetId(string poDetID, string itmastID)
        {
            return getDataSet("SELECT PORefDet.*, PORefMast.StockBookId FROM PORefDet JOIN PORefMast ON PORefMast.PoRefMastId = PORefDet.PoRefMastId"
                + " WHERE PORefDet.PODetId = " + quote(poDetID) + " AND PORefDet.ItmastId = " + quote(itmastID) + " ORDER BY PORefDet.PORefDetId");
        }

        public DataSet getPORefListByPODetId(string poDetID, string itmastID, int flag)
        {
            return getPORefListByPODetId(poDetID, itmastID);
        }

        /// <summary>
        /// The track numbers still pending for the party's item, of the location and section and the listed orders when given.
        /// </summary>
        public DataSet getPOTrackNo(string vctypeID, string acmastID, string acSubID, string itMastID, string locID, string secID, string poMastIDList)
        {
            return getDataSet("SELECT POTrackSum.PODetId, POTrackSum.POMastId, POTrackSum.BillNo, POTrackSum.Dt, POTrackSum.BalQty FROM " + POClearDB.PENDING
                + " WHERE POTrackSum.BalQty > 0 AND POTrackSum.VcTypeId = " + quote(vctypeID) + OrderTrackDB.match("POTrackSum.AcmastId", acmastID)
                + OrderTrackDB.match("POTrackSum.AcSubId", acSubID) + OrderTrackDB.match("POTrackSum.ItmastId", itMastID)
                + OrderTrackDB.match("POTrackSum.LocId", locID) + OrderTrackDB.match("POTrackSum.SecId", secID)
                + OrderTrackDB.within("POTrackSum.POMastId", poMastIDList) + " ORDER BY POTrackSum.Dt, POTrackSum.BillNo");
        }

        /// <summary>
        /// The tracking rows of the order line, with the order's number.
        /// </summary>
        public DataSet getPOTrackNoByPODetId(string poDetID, string itMastID)
        {
            return getDataSet("SELECT PORefTrack.*, POMast.BillNo AS OrderNo FROM PORefTrack JOIN POMast ON POMast.POMastId = PORefTrack.POMastId"
                + " WHERE PORefTrack.PODetId = " + quote(poDetID) + " AND PORefTrack.ItmastId = " + quote(itMastID) + " ORDER BY PORefTrack.PORefTrackId");
        }
    }
}
