using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the goods notes' tracking: per note, base reference (track number) and item, what the note moved
    /// and what bills realised of it (GoodsTrack rows against the base ItRefBaseId, whose ItRefMast names the note).
    /// A GRN moved goods in, so its balance is what came in less what went out; a DN (#12) the other way round.
    /// The rows are named goodsTrackCurSum, as the callers' conditions name them.
    /// </summary>
    public class GoodsTrackDB : DataBase
    {
        private const string SIGN = "CASE WHEN Goodsmast.VcTypeId = '#12' THEN -1 ELSE 1 END * SUM(GoodsTrack.";

        private const string CUR = "(SELECT GoodsTrack.ItRefBaseId, Base.TrackNo, Goodsmast.GoodsmastId, Goodsmast.BillNo, Goodsmast.Dt,"
            + " Goodsmast.VcTypeId, Goodsmast.AcmastId, Goodsmast.AcSubId, Goodsmast.LocId, Goodsmast.SecId, GoodsTrack.ItMastId, GoodsTrack.ItSubId,"
            + " SUM(GoodsTrack.GoodsQty) AS GoodsQty, " + SIGN + "PurchQty - GoodsTrack.SalesQty) AS BalQty, "
            + SIGN + "MPurchQty - GoodsTrack.MSalesQty) AS BalMQty, " + SIGN + "TPurchQty - GoodsTrack.TSalesQty) AS BalTQty"
            + " FROM GoodsTrack JOIN ItRefMast Base ON Base.ItRefMastId = GoodsTrack.ItRefBaseId JOIN Goodsmast ON Goodsmast.GoodsmastId = Base.GoodsMastId"
            + " WHERE GoodsTrack.R = 0 AND Goodsmast.R = 0 AND Goodsmast.T = 0"
            + " GROUP BY GoodsTrack.ItRefBaseId, Base.ItRefMastId, Goodsmast.GoodsmastId, GoodsTrack.ItMastId, GoodsTrack.ItSubId) goodsTrackCurSum";

        private const string PENDING = " WHERE (goodsTrackCurSum.BalQty <> 0 OR goodsTrackCurSum.BalMQty <> 0 OR goodsTrackCurSum.BalTQty <> 0)";

        private const string ROWS = "SELECT GoodsTrack.*, Base.TrackNo FROM GoodsTrack LEFT JOIN ItRefMast Base ON Base.ItRefMastId = GoodsTrack.ItRefBaseId WHERE ";

        private DataSet pending(string fields, string vcTypeId, string goodsMastIDlist, string acmastID, string acSubID, string itMastID,
            string locID, string secID, string group)
        {
            return getDataSet("SELECT " + fields + " FROM " + CUR + " LEFT JOIN Itmast ON Itmast.ItmastId = goodsTrackCurSum.ItMastId"
                + PENDING + " AND goodsTrackCurSum.VcTypeId = " + quote(vcTypeId) + OrderTrackDB.within("goodsTrackCurSum.GoodsmastId", goodsMastIDlist)
                + OrderTrackDB.match("goodsTrackCurSum.AcmastId", acmastID) + OrderTrackDB.match("goodsTrackCurSum.AcSubId", acSubID)
                + OrderTrackDB.match("goodsTrackCurSum.ItMastId", itMastID) + OrderTrackDB.match("goodsTrackCurSum.LocId", locID)
                + OrderTrackDB.match("goodsTrackCurSum.SecId", secID) + group + " ORDER BY goodsTrackCurSum.Dt, goodsTrackCurSum.BillNo");
        }

        /// <summary>
        /// The notes of the type (#11 GRN, #12 DN ...) with something not yet billed, of the party, location and section when given.
        /// </summary>
        public DataSet getGrnDnNoPendingList(string vctypeID, string acmastID, string acsubID, string locID, string secID)
        {
            string note = "goodsTrackCurSum.GoodsmastId, goodsTrackCurSum.BillNo, goodsTrackCurSum.Dt, goodsTrackCurSum.AcmastId, goodsTrackCurSum.AcSubId";
            return pending(note + ", SUM(goodsTrackCurSum.BalQty) AS BalQty", vctypeID, null, acmastID, acsubID, null, locID, secID, " GROUP BY " + note);
        }

        /// <summary>
        /// The pending lines with their items, of the listed notes (ids quoted, with commas), party and item when given.
        /// </summary>
        public DataSet getGRNDNPendingList(string vcTypeId, string goodsMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            return pending("goodsTrackCurSum.*, Itmast.ItName, Itmast.CitCode", vcTypeId, goodsMastIDlist, acmastID, acSubID, itMastID, null, null, string.Empty);
        }

        /// <summary>
        /// The track numbers (base references) still pending for the party's item.
        /// </summary>
        public DataSet getGrnDnTrackNo(string vctypeID, string acmastID, string acSubID, string itMastID, string locID, string secID, string goodsMastIDList)
        {
            return pending("goodsTrackCurSum.ItRefBaseId, goodsTrackCurSum.TrackNo, goodsTrackCurSum.GoodsmastId, goodsTrackCurSum.BillNo, goodsTrackCurSum.Dt,"
                + " goodsTrackCurSum.ItSubId, goodsTrackCurSum.BalQty, goodsTrackCurSum.BalMQty, goodsTrackCurSum.BalTQty",
                vctypeID, goodsMastIDList, acmastID, acSubID, itMastID, locID, secID, string.Empty);
        }

        /// <summary>
        /// The pending rows of a condition on goodsTrackCurSum.
        /// </summary>
        public DataSet getPendingList(string condi)
        {
            return getDataSet("SELECT goodsTrackCurSum.* FROM " + CUR + PENDING + " AND " + condi + " ORDER BY goodsTrackCurSum.Dt, goodsTrackCurSum.BillNo");
        }

        /// <summary>
        /// The GoodsTrack rows of a condition on GoodsTrack whose base reference is still pending.
        /// </summary>
        public DataSet getGoodsTrackPendingList(string condi)
        {
            return getDataSet(ROWS + "GoodsTrack.R = 0 AND GoodsTrack.ItRefBaseId IN (SELECT goodsTrackCurSum.ItRefBaseId FROM " + CUR + PENDING + ") AND "
                + condi + " ORDER BY GoodsTrack.Dt, GoodsTrack.GoodsTrackId");
        }

        public DataSet getGrnDnTrackNoByBillDetId(string billDetID, string itMastID)
        {
            return getDataSet(ROWS + "GoodsTrack.BillDetId = " + quote(billDetID) + " AND GoodsTrack.ItMastId = " + quote(itMastID));
        }

        public DataSet getByBillMastID(string billmastID)
        {
            return getDataSet(ROWS + "GoodsTrack.BillMastId = " + quote(billmastID) + " ORDER BY GoodsTrack.GoodsTrackId");
        }

        public DataSet getByItRefMastID(string itRefMastID)
        {
            return getDataSet(ROWS + "GoodsTrack.ItRefMastId = " + quote(itRefMastID) + " ORDER BY GoodsTrack.Dt, GoodsTrack.GoodsTrackId");
        }

        /// <summary>
        /// The rows of goodsTrackCurSum of a condition, what the trade bills check their references against.
        /// </summary>
        public DataSet getByCondi(string dCondi)
        {
            return getDataSet("SELECT goodsTrackCurSum.* FROM " + CUR + " WHERE " + dCondi + " ORDER BY goodsTrackCurSum.Dt, goodsTrackCurSum.BillNo");
        }

        /// <summary>
        /// Per party's base reference, the item's unrealised stock (moved by goods notes, not billed yet) at a location
        /// ('' or #ALL: all of them) till a date ('': to date).
        /// </summary>
        public DataSet getPartyWiseUnRealisedStockList(string itmastID, string locID, string toDate)
        {
            return getUnRealisedStockListByRefMastID(itmastID, null, locID, toDate);
        }

        public DataSet getUnRealisedStockListByRefMastID(string itmastID, string itrefMastID, string locID, string toDate)
        {
            return new StockDB().getUnRealizedRefQty(string.IsNullOrEmpty(toDate) ? null : toDate, "ItRefDet.ItmastId = " + quote(itmastID)
                + " AND " + quote(locID) + " IN ('', '#ALL', ItRefDet.LocId)" + OrderTrackDB.match("ItRefMast.ItRefBaseId", itrefMastID));
        }
    }
}
