using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the trade bills. A bill is a voucher (VoucherDB writes and reads it, table by table, by BillmastId)
    /// with its item lines (BillDet), terms, stock references, goods note and the goods notes and orders it clears.
    /// A live bill is neither cancelled (R) nor dropped (T).
    /// </summary>
    public class TradeDB : VoucherDB
    {
        private const string LIVE = " WHERE Billmast.R = 0 AND Billmast.T = 0 AND ";

        /// <summary>
        /// The bill lines with their bill, item, unit and batch.
        /// </summary>
        private const string LINES = "SELECT Billmast.BillmastId, Billmast.BillNo, Billmast.Dt, Billmast.VcTypeId, Billmast.VcTypeSubId, Billmast.AcmastId,"
            + " Billmast.AcSubId, Billmast.LocId, Billmast.SecId, BillDet.*, Itmast.ItName, Itmast.CitCode, Unit.UnitName, ItSub.BatchNo"
            + " FROM Billmast JOIN BillDet ON BillDet.BillMastId = Billmast.BillmastId LEFT JOIN Itmast ON Itmast.ItmastId = BillDet.ItmastId"
            + " LEFT JOIN Unit ON Unit.UnitId = BillDet.UnitId LEFT JOIN ItSub ON ItSub.ItSubId = BillDet.ItSubId";

        private const string BILLS = "SELECT Billmast.*, BillAdd.Name, BillAdd.PartyBillNo, BillAdd.Totamt, Party.Name AS PartyName"
            + " FROM Billmast LEFT JOIN BillAdd ON BillAdd.BillmastId = Billmast.BillmastId"
            + " LEFT JOIN Acmast Party ON Party.AcmastId = isnull(Billmast.AcSubId, Billmast.AcmastId) WHERE ";

        /// <summary>
        /// Reads the bill table by table (as VoucherDB does), its stock lines with the base reference (ItRefBaseId)
        /// and the stock count of their items (selected first, so that it fills StockCount, not the line's own), as the stock checks of an edit read them.
        /// </summary>
        public void fillByID(TradeDS ds, string billmastID)
        {
            base.fillByID(ds, billmastID);
            ds.Tables["ItRefDet"].Clear();
            fill(ds, "ItRefDet", "SELECT Itmast.StockCount, ItRefDet.*, ItRefMast.ItRefBaseId FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " LEFT JOIN Itmast ON Itmast.ItmastId = ItRefDet.ItmastId WHERE ItRefMast.BillMastId = " + quote(billmastID) + " ORDER BY ItRefDet.ItRefDetId", string.Empty);
        }

        /// <summary>
        /// The live stock movements against the references listed (quoted, with commas): the lines of the references
        /// themselves and of those based on them.
        /// </summary>
        public DataSet getEntryRefIdListByItRefmastIdList(string itRefMastIdList)
        {
            return getDataSet("SELECT ItRefDet.ItRefDetId, ItRefDet.ItRefMastId AS EntryRefId, ItRefMast.ItRefBaseId, ItRefDet.BillMastId FROM ItRefDet"
                + " JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId WHERE ItRefDet.R = 0 AND (ItRefDet.ItRefMastId IN (" + itRefMastIdList + ")"
                + " OR ItRefMast.ItRefBaseId IN (" + itRefMastIdList + ")) ORDER BY ItRefDet.ItRefDetId");
        }

        /// <summary>
        /// How many stock lines the references listed (quoted, with commas) hold.
        /// </summary>
        public int getReccountByItRefMastId(string strItRefMastIdList)
        {
            return int.Parse(getString("SELECT COUNT(*) FROM ItRefDet WHERE ItRefMastId IN (" + strItRefMastIdList + ")"));
        }

        public DataSet getTradeListByCondi(string dCondi)
        {
            return getDataSet(BILLS + dCondi + " ORDER BY Billmast.Dt, Billmast.BillNo");
        }

        public DataSet getItemnNoValueListByBillmastId(string billmastID)
        {
            return getDataSet("SELECT DISTINCT Itmast.ItmastId, Itmast.ItName, Itmast.CitCode FROM BillDet JOIN Itmast ON Itmast.ItmastId = BillDet.ItmastId"
                + " WHERE BillDet.BillMastId = " + quote(billmastID) + " ORDER BY Itmast.ItName");
        }

        public DataSet getUnitListByBillmastId(string billmastID)
        {
            return getDataSet("SELECT DISTINCT Unit.UnitId, Unit.UnitName FROM BillDet JOIN Unit ON Unit.UnitId = BillDet.UnitId"
                + " WHERE BillDet.BillMastId = " + quote(billmastID) + " ORDER BY Unit.UnitName");
        }

        public DataSet getBatchNoListByBillmastId(string billmastID)
        {
            return getDataSet("SELECT DISTINCT ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId FROM BillDet JOIN ItSub ON ItSub.ItSubId = BillDet.ItSubId"
                + " WHERE BillDet.BillMastId = " + quote(billmastID) + " ORDER BY ItSub.BatchNo");
        }

        /// <summary>
        /// The live lines of the bill (AcRefMast) raised or adjusted by the vouchers: the raise and each adjustment.
        /// </summary>
        public DataSet getAcRefDetListByAcRefMastId(string acRefMastID)
        {
            return getDataSet("SELECT AcRefDet.* FROM AcRefDet WHERE AcRefDet.R = 0 AND AcRefDet.AcRefMastId = " + quote(acRefMastID) + " ORDER BY AcRefDet.Dt, AcRefDet.AcRefDetId");
        }

        /// <summary>
        /// The orders whose lines the bill cleared.
        /// </summary>
        public DataSet getBillOrderNoByBillmastID(string billmastID)
        {
            return getDataSet("SELECT DISTINCT OrderMast.OrderMastId, OrderMast.BillNo, OrderMast.Dt FROM OrdTrackDet"
                + " JOIN OrdTrackMast ON OrdTrackMast.OrdTrackMastId = OrdTrackDet.OrdTrackMastId JOIN OrderMast ON OrderMast.OrderMastId = OrdTrackMast.OrderMastId"
                + " WHERE OrdTrackDet.BillMastId = " + quote(billmastID) + " ORDER BY OrderMast.Dt, OrderMast.BillNo");
        }

        /// <summary>
        /// The goods notes (GRN, DN) whose goods the bill realised.
        /// </summary>
        public DataSet getBillGRNDNNoByBillmastID(string billmastID)
        {
            return getDataSet("SELECT DISTINCT Goodsmast.GoodsmastId, Goodsmast.BillNo, Goodsmast.Dt FROM GoodsTrack"
                + " JOIN ItRefMast Base ON Base.ItRefMastId = GoodsTrack.ItRefBaseId JOIN Goodsmast ON Goodsmast.GoodsmastId = Base.GoodsMastId"
                + " WHERE GoodsTrack.BillMastId = " + quote(billmastID) + " ORDER BY Goodsmast.Dt, Goodsmast.BillNo");
        }

        /// <summary>
        /// The lines of the bill with their items, units and batches.
        /// </summary>
        public DataSet getBillDetailByID(string billmastID)
        {
            return getDataSet(LINES + " WHERE Billmast.BillmastId = " + quote(billmastID) + " ORDER BY BillDet.BillDetId");
        }

        public DataSet getBillDetListByBillmastID(string billmastID)
        {
            return getDataSet("SELECT BillDet.* FROM BillDet WHERE BillDet.BillMastId = " + quote(billmastID) + " ORDER BY BillDet.BillDetId");
        }

        /// <summary>
        /// The live bill lines of the condition (on Billmast and Billdet), the latest first.
        /// </summary>
        public DataSet showHistory(string strCondi)
        {
            return getDataSet(LINES + LIVE + strCondi + " ORDER BY Billmast.Dt DESC, Billmast.TNo DESC");
        }

        /// <summary>
        /// Adds to ds a table with the latest live bill line of the condition (on Billmast and Billdet).
        /// </summary>
        public void fillLastTran(DataSet ds, string condi)
        {
            fill(ds, "Table" + (ds.Tables.Count == 0 ? string.Empty : ds.Tables.Count.ToString()),
                LINES + LIVE + condi + " ORDER BY Billmast.Dt DESC, Billmast.TNo DESC LIMIT 1", string.Empty);
        }

        public string getMid(string billMastID)
        {
            return getString("SELECT MId FROM Billmast WHERE BillmastId = " + quote(billMastID));
        }

        /// <summary>
        /// The bills dated from and to, of the location and section (all when empty), that meet the condition, in the order given.
        /// </summary>
        public DataSet getTradeTranList(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            return getDataSet(BILLS + "Billmast.Dt BETWEEN " + quote(fromDate) + " AND " + quote(toDate) + OrderTrackDB.match("Billmast.LocId", strLocID)
                + OrderTrackDB.match("Billmast.SecId", strSecID) + (string.IsNullOrEmpty(condiString) ? string.Empty : " AND " + condiString)
                + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "Billmast.Dt, Billmast.BillNo" : orderString));
        }
    }
}
