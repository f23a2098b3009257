/*
 * Builds SQL over the goods references and runs it through the inherited getDataSet, getString and
 * fill. A reference (ItRefMast) has movement lines (ItRefDet), and each reference points to a base
 * reference through ItRefBaseId, which may be itself. pending sums what is left of each base
 * reference, and unbilled lists the references that have no bill. The public queries build their
 * conditions from the item and party fragments and pass them to these two methods or to the DET
 * prefix. Lines and references with R or T set are left out of the balances.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The goods references (ItRefMast, ItRefDet): what each movement moved against its base reference
    /// (ItRefBaseId, with its track number), what is pending of each base, and the references of a bill,
    /// goods note or party.
    /// </summary>
    public class ItRefDB : DataBase
    {
        /// <summary>
        /// Ends in "WHERE " so callers append their predicate directly; each line comes with the
        /// base id and track number of its own reference.
        /// </summary>
        private const string DET = "SELECT ItRefDet.*, ItRefMast.ItRefBaseId, ItRefMast.TrackNo FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId WHERE ";
        /// <summary>
        /// Purchases less sales, so a reference that took in 10 and gave out 4 has 6 left; pending
        /// and getListByPartyAndTrack both use it, so they agree on what counts as left.
        /// </summary>
        private const string BAL = "SUM(ItRefDet.PurchQty - ItRefDet.SalesQty)";

        /// <summary>
        /// Per base reference, item, location and rack, the balance (BalQty, BalMQty, BalTQty) of the movements of the work
        /// (#T trade, #J job work) till the date (null: to date) that meet the condition, those with something left.
        /// </summary>
        protected DataSet pending(string workID, string condition, string asOnDate)
        {
            // The same list is used in SELECT and GROUP BY so the two stay matched; the Base
            // columns belong to the base reference, so every movement against one base falls into
            // one group per item, location and rack.
            string group = "ItRefMast.ItRefBaseId, Base.TrackNo, Base.Dt, Base.PartyBillNo, Base.AcmastId, Base.AcSubId, Base.StockBookId,"
                + " ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode, ItRefDet.LocId, ItRefDet.RackId";
            // HAVING keeps a group if any of the three balances is non-zero, so BalQty 0 with
            // BalMQty 2 still shows. Only a null asOnDate drops the date limit. The condition is
            // spliced raw after AND and may use the ItRefDet, ItRefMast, Base and ItAll aliases.
            return getDataSet("SELECT " + group + ", " + BAL + " AS BalQty, SUM(ItRefDet.MPurchQty - ItRefDet.MSalesQty) AS BalMQty,"
                + " SUM(ItRefDet.TPurchQty - ItRefDet.TSalesQty) AS BalTQty FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " LEFT JOIN ItRefMast Base ON Base.ItRefMastId = ItRefMast.ItRefBaseId JOIN ItAll ON ItAll.ItmastId = ItRefDet.ItmastId"
                + " WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = " + quote(workID)
                + (asOnDate == null ? string.Empty : " AND ItRefDet.Dt <= " + quote(asOnDate)) + " AND " + condition
                + " GROUP BY " + group + " HAVING " + BAL + " <> 0 OR SUM(ItRefDet.MPurchQty - ItRefDet.MSalesQty) <> 0"
                + " OR SUM(ItRefDet.TPurchQty - ItRefDet.TSalesQty) <> 0 ORDER BY Base.Dt, Base.TrackNo");
        }

        /// <summary>
        /// Per reference not billed yet (a goods note) and item, what it moved.
        /// </summary>
        protected DataSet unbilled(string condition)
        {
            // Groups by the reference itself, not its base, so each goods note is listed on its
            // own.
            string group = "ItRefMast.ItRefMastId, ItRefMast.TrackNo, ItRefMast.Dt, ItRefMast.VcTypeId, ItRefMast.AcmastId, ItRefMast.AcSubId,"
                + " ItRefMast.GoodsMastId, ItRefMast.MandiMastId, ItRefMast.PartyBillNo, ItRefMast.LocId, ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode";
            // Adds purchase and sales quantities, since a line moves one way or the other, which
            // gives the quantity moved. Only live references with live lines and a null BillMastId
            // are kept.
            return getDataSet("SELECT " + group + ", SUM(ItRefDet.PurchQty + ItRefDet.SalesQty) AS Qty, SUM(ItRefDet.MPurchQty + ItRefDet.MSalesQty) AS MQty,"
                + " SUM(ItRefDet.TPurchQty + ItRefDet.TSalesQty) AS TQty FROM ItRefMast JOIN ItRefDet ON ItRefDet.ItRefMastId = ItRefMast.ItRefMastId"
                + " JOIN ItAll ON ItAll.ItmastId = ItRefDet.ItmastId WHERE ItRefMast.R = 0 AND ItRefMast.T = 0 AND ItRefDet.R = 0"
                + " AND ItRefMast.BillMastId IS NULL AND " + condition + " GROUP BY " + group + " ORDER BY ItRefMast.Dt, ItRefMast.TrackNo");
        }

        /// <summary>
        /// Passing '' or '#ALL' as locID makes the IN test true for every row, so all locations
        /// match; any other value must equal the line's LocId.
        /// </summary>
        protected static string item(string itmastID, string locID)
        {
            return "ItRefDet.ItmastId = " + quote(itmastID) + " AND " + quote(locID) + " IN ('', '#ALL', ItRefDet.LocId)";
        }

        /// <summary>
        /// An empty acsubID matches any sub account. The table argument names the alias compared:
        /// "Base" filters on the base reference's party, "ItRefMast" on the reference's own.
        /// </summary>
        protected static string party(string acmastID, string acsubID, string table)
        {
            return table + ".AcmastId = " + quote(acmastID) + " AND " + quote(acsubID) + " IN ('', " + table + ".AcSubId)";
        }

        public DataSet getPendingItRefList(string itmastID, string stockBookID, string locID)
        {
            // Trade work only, with no date limit; an empty stockBookID matches every stock book
            // of the base.
            return pending("#T", item(itmastID, locID) + " AND " + quote(stockBookID) + " IN ('', Base.StockBookId)", null);
        }

        public DataSet getAllPendingItRefList(string asondate, string condistring, string workID, string locID)
        {
            // The caller's condition comes first and must be a valid predicate; asondate is passed
            // as is, so only null, not an empty string, removes the date limit.
            return pending(workID, condistring + " AND " + quote(locID) + " IN ('', '#ALL', ItRefDet.LocId)", asondate);
        }

        public DataSet getItRefListByRefMastID(string itmastID, string refMastID, string locID, string toDate)
        {
            // An empty toDate is turned into null here, so it means no date limit, and only
            // movements against the one base reference are summed.
            return pending("#T", item(itmastID, locID) + " AND ItRefMast.ItRefBaseId = " + quote(refMastID), toDate == string.Empty ? null : toDate);
        }

        public DataSet getPreturnListByPartyAndItem(string acmastID, string acsubID, string itmastID, string workID, string locID)
        {
            // Returns the same rows as getListByPartyAndItem with the same arguments.
            return getListByPartyAndItem(acmastID, acsubID, itmastID, workID, locID);
        }

        public DataSet getAgainstListByItem(string itmastID, string workID, string locID)
        {
            // Not limited by party: every base reference of the work holding the item at the
            // location.
            return pending(workID, item(itmastID, locID), null);
        }

        /// <summary>
        /// What is pending of the item of the references the party (of the base reference) brought.
        /// </summary>
        public DataSet getListByPartyAndItem(string acmastID, string acsubID, string itmastID, string workID, string locID)
        {
            // The party is matched on the base reference, so movements by others against that
            // party's bases still count.
            return pending(workID, party(acmastID, acsubID, "Base") + " AND " + item(itmastID, locID), null);
        }

        /// <summary>
        /// The reference with the party's account and name.
        /// </summary>
        public DataSet getByItRefmastId(string itRefMastID)
        {
            // When the reference has a sub account, Account and Name come from the sub account's
            // Acmast row; otherwise they come from the main account. The LEFT JOIN keeps a
            // reference with no account.
            return getDataSet("SELECT ItRefMast.*, Acmast.Account, Acmast.Name FROM ItRefMast LEFT JOIN Acmast ON Acmast.AcmastId = isnull(ItRefMast.AcSubId, ItRefMast.AcmastId)"
                + " WHERE ItRefMast.ItRefMastId = " + quote(itRefMastID));
        }

        public string getTrackNoByItRefmastId(string itRefMastID)
        {
            return getString("SELECT TrackNo FROM ItRefMast WHERE ItRefMastId = " + quote(itRefMastID));
        }

        public DataSet getItRefListByBillDetId(string billDetID, string itmastID)
        {
            // All lines of the bill line for this item, with no R or T filter.
            return getDataSet(DET + "ItRefDet.BillDetId = " + quote(billDetID) + " AND ItRefDet.ItmastId = " + quote(itmastID));
        }

        public DataSet getItRefListByBillDetId(string billDetID, string itmastID, int flag)
        {
            return getItRefListByBillDetId(billDetID, itmastID);
        }

        public DataSet getItRefListByGoodsDetId(string goodsDetID, string itmastID)
        {
            return getDataSet(DET + "ItRefDet.GoodsDetId = " + quote(goodsDetID) + " AND ItRefDet.ItmastId = " + quote(itmastID));
        }

        public DataSet getItRefListByMandiDetId(string mandiDetID, string itmastID)
        {
            return getDataSet(DET + "ItRefDet.MandiDetId = " + quote(mandiDetID) + " AND ItRefDet.ItmastId = " + quote(itmastID));
        }

        public DataSet getByBillMastID(string billmastID)
        {
            return getDataSet(DET + "ItRefMast.BillMastId = " + quote(billmastID));
        }

        public DataSet getByGoodsMastID(string goodsMastID)
        {
            return getDataSet(DET + "ItRefMast.GoodsMastId = " + quote(goodsMastID));
        }

        /// <summary>
        /// The reference (table ItRefMast) and its lines (ItRefDet).
        /// </summary>
        public DataSet getByID(string itRefMastID)
        {
            // A new DataSet holding one table per fill, named ItRefMast and ItRefDet as given.
            DataSet ds = new DataSet();
            fill(ds, "ItRefMast", "SELECT * FROM ItRefMast WHERE ItRefMastId = " + quote(itRefMastID), string.Empty);
            fill(ds, "ItRefDet", "SELECT * FROM ItRefDet WHERE ItRefMastId = " + quote(itRefMastID), string.Empty);
            return ds;
        }

        public DataSet getItRefMastByItRefmastId(string itRefMastID)
        {
            // Uses the key column as the parent field, so it yields the single header row.
            return getByParentIdFiled("ItRefMastId", itRefMastID);
        }

        public DataSet getListByParty(string acMastId, string acSubId)
        {
            // A limit of 0 means the list is not cut.
            return getListByParty(acMastId, acSubId, 0);
        }

        /// <summary>
        /// The party's references, the latest first (limitList of them; 0: all).
        /// </summary>
        public DataSet getListByParty(string acMastId, string acSubId, int limitList)
        {
            // LIMIT is added only for a positive limitList. TNo DESC orders references within the
            // same date, and references with R set are left out.
            return getDataSet("SELECT ItRefMast.* FROM ItRefMast WHERE ItRefMast.R = 0 AND " + party(acMastId, acSubId, "ItRefMast")
                + " ORDER BY ItRefMast.Dt DESC, ItRefMast.TNo DESC" + (limitList > 0 ? " LIMIT " + limitList : string.Empty));
        }

        public DataSet getByParentIdFiled(string parentIdFeild, string parentIdValue)
        {
            // parentIdFeild is spliced unquoted as a column name, so it must be a column of
            // ItRefMast.
            return getDataSet("SELECT ItRefMast.* FROM ItRefMast WHERE ItRefMast." + parentIdFeild + " = " + quote(parentIdValue));
        }

        /// <summary>
        /// The party's base references that have something left, and those of the bill, goods note or mandi entry given.
        /// </summary>
        public DataSet getListByPartyAndTrack(string acMastId, string acSubId, string billMastId, string goodsMastId, string mandiMastId)
        {
            // The subquery sums BAL over the live lines of every movement (alias Mv) whose base is
            // this reference. A reference with no such lines gets a null sum, and null <> 0 is not
            // true, so it appears only through a bill, goods note or mandi match.
            return getDataSet("SELECT ItRefMast.* FROM ItRefMast WHERE ItRefMast.R = 0 AND " + party(acMastId, acSubId, "ItRefMast")
                + " AND (ItRefMast.BillMastId = " + quote(billMastId) + " OR ItRefMast.GoodsMastId = " + quote(goodsMastId)
                + " OR ItRefMast.MandiMastId = " + quote(mandiMastId) + " OR (SELECT " + BAL + " FROM ItRefDet JOIN ItRefMast Mv ON Mv.ItRefMastId = ItRefDet.ItRefMastId"
                + " WHERE Mv.ItRefBaseId = ItRefMast.ItRefMastId AND ItRefDet.R = 0 AND ItRefDet.T = 0) <> 0) ORDER BY ItRefMast.Dt, ItRefMast.TrackNo");
        }

        public DataSet getDetRowsByItRefMastId(string itRefMastId)
        {
            // Only the lines with R = 0; getAllDetRowsByItRefMastId below keeps every line.
            return getDataSet(DET + "ItRefDet.ItRefMastId = " + quote(itRefMastId) + " AND ItRefDet.R = 0");
        }

        public DataSet getAllDetRowsByItRefMastId(string itRefMastId)
        {
            return getDataSet(DET + "ItRefDet.ItRefMastId = " + quote(itRefMastId));
        }

        public DataSet getItemnNoValueListByBillmastId(string billmastID)
        {
            // Each item appears once, however many references of the bill carry it.
            return getDataSet("SELECT DISTINCT Itmast.ItmastId, Itmast.ItName, Itmast.CitCode FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " JOIN Itmast ON Itmast.ItmastId = ItRefDet.ItmastId WHERE ItRefMast.BillMastId = " + quote(billmastID) + " ORDER BY Itmast.ItName");
        }

        public DataSet getAcSubNoListByBillmstId(string billmastID)
        {
            // The lines' AcSubId is joined to AcSub.AcmastId, giving each sub account used on the
            // bill once.
            return getDataSet("SELECT DISTINCT AcSub.AcmastId, AcSub.Account, AcSub.Name FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " JOIN AcSub ON AcSub.AcmastId = ItRefDet.AcSubId WHERE ItRefMast.BillMastId = " + quote(billmastID) + " ORDER BY AcSub.Account");
        }
    }
}
