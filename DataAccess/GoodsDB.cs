using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the goods notes (Goodsmast, a goods receipt #11 or delivery note #12 ...), their lines, terms,
    /// tracking rows and the stock references (ItRefMast, ItRefDet) they move.
    /// </summary>
    public class GoodsDB : DataBase
    {
        private const string LINES = " FROM GoodsDet JOIN Goodsmast ON Goodsmast.GoodsmastId = GoodsDet.GoodsMastId";

        /// <summary>
        /// A new note takes a new transaction number (TNo), on its references too.
        /// </summary>
        public void replanceTranNo(DataSet ds)
        {
            DataRow note = ds.Tables["GoodsMast"].Rows[0];
            note["TNo"] = TranDB.getTranNo();
            foreach (DataRow reference in ds.Tables["ItRefMast"].Select())
            {
                reference["TNo"] = note["TNo"];
            }
        }

        /// <summary>
        /// Writes the note in the transaction. A new note whose number is not typed in (noEntryType not 1) takes the next number
        /// of its series, and its new references without a track number take the note's number. A cancelled note (R 1) cancels
        /// its lines, tracking rows and references with it, a deleted one deletes its references' lines (which hold no key of the note) with it.
        /// </summary>
        public bool post(DataSet ds, EntryEnum entry, IDbTransaction tran, DataBase dataBase)
        {
            foreach (DataRow note in ds.Tables["GoodsMast"].Select())
            {
                if (entry == EntryEnum.Insert)
                {
                    NomastDB.number(note, entry);
                    foreach (DataRow reference in ds.Tables["ItRefMast"].Select("TrackNo IS NULL OR TrackNo = ''"))
                    {
                        reference["TrackNo"] = note["BillNo"];
                    }
                }
                if (note["R"].ToString() == "1")
                {
                    cancelAll(ds);
                }
            }
            foreach (DataRow move in entry == EntryEnum.Delete ? ds.Tables["ItRefDet"].Select() : new DataRow[0])
            {
                move.AcceptChanges();
                move.Delete();
            }
            return dataBase.post(ds, entry, tran);
        }

        /// <summary>
        /// The note in the tables of ds: the note, its lines, terms and tracking rows, its references and their lines
        /// (each with the base reference it moves against).
        /// </summary>
        public void fillByID(GoodsDS ds, string goodsMastId)
        {
            string where = " WHERE GoodsMastId = " + quote(goodsMastId);
            foreach (string table in new[] { "GoodsMast", "GoodsAdd", "GoodsDet", "GoodsTerm", "GoodsTrack", "ItRefMast" })
            {
                fill(ds, table, "SELECT * FROM " + table + where + " ORDER BY 1", string.Empty);
            }
            fill(ds, "ItRefDet", "SELECT ItRefDet.*, ItRefMast.ItRefBaseId FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " WHERE ItRefMast.GoodsMastId = " + quote(goodsMastId) + " ORDER BY 1", string.Empty);
        }

        /// <summary>
        /// The live reference lines of the listed references (ids quoted, with commas) and of every entry that moved against them.
        /// </summary>
        public DataSet getEntryRefIdListByItRefmastIdList(string itRefmastIdList)
        {
            return new TradeDB().getEntryRefIdListByItRefmastIdList(itRefmastIdList == string.Empty ? "NULL" : itRefmastIdList);
        }

        public int getReccountByItRefMastId(string strItRefMastIdList)
        {
            return new TradeDB().getReccountByItRefMastId(strItRefMastIdList);
        }

        public DataSet getGoodsListByCondi(string dCondi)
        {
            return getDataSet("SELECT Goodsmast.*, GoodsAdd.Name, GoodsAdd.PartyBillNo FROM Goodsmast LEFT JOIN GoodsAdd ON GoodsAdd.GoodsMastId = Goodsmast.GoodsmastId"
                + " WHERE " + dCondi + " ORDER BY Goodsmast.Dt, Goodsmast.BillNo");
        }

        public DataSet getItemnNoValueListByGoodsMastId(string goodsMastId)
        {
            return getDataSet("SELECT DISTINCT Itmast.ItmastId, Itmast.ItName, Itmast.CitCode FROM GoodsDet JOIN Itmast ON Itmast.ItmastId = GoodsDet.ItMastId"
                + " WHERE GoodsDet.GoodsMastId = " + quote(goodsMastId) + " ORDER BY Itmast.ItName");
        }

        public DataSet getUnitListByGoodsMastId(string goodsMastID)
        {
            return getDataSet("SELECT DISTINCT Unit.UnitId, Unit.UnitName FROM GoodsDet JOIN Unit ON Unit.UnitId = GoodsDet.UnitId"
                + " WHERE GoodsDet.GoodsMastId = " + quote(goodsMastID) + " ORDER BY Unit.UnitName");
        }

        public DataSet getBatchNoListByGoodsMastId(string goodsMastID)
        {
            return getDataSet("SELECT DISTINCT ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId FROM GoodsDet JOIN ItSub ON ItSub.ItSubId = GoodsDet.ItSubId"
                + " WHERE GoodsDet.GoodsMastId = " + quote(goodsMastID) + " ORDER BY ItSub.BatchNo");
        }

        public DataSet getentityproperty(string goodsMastID)
        {
            return getDataSet("SELECT Entity.* FROM Goodsmast JOIN Entity ON Entity.EntityId = '#GOODS' WHERE Goodsmast.GoodsmastId = " + quote(goodsMastID));
        }

        /// <summary>
        /// The id of the note of this number, or an empty string.
        /// </summary>
        public string getByBillNo(string billNo)
        {
            return getString("SELECT GoodsmastId FROM Goodsmast WHERE BillNo = " + quote(billNo));
        }

        public string getMid(string goodsMastID)
        {
            return getString("SELECT Mid FROM Goodsmast WHERE GoodsmastId = " + quote(goodsMastID));
        }

        /// <summary>
        /// The date of the note as saved.
        /// </summary>
        public DateTime getGrnDnDt(string goodsmastID)
        {
            return DateTime.Parse(getString("SELECT Dt FROM Goodsmast WHERE GoodsmastId = " + quote(goodsmastID)));
        }

        private static string period(string fromDate, string toDate, string locID, string secID, string condiString)
        {
            return " WHERE Goodsmast.R = 0 AND Goodsmast.Dt BETWEEN " + quote(fromDate) + " AND " + quote(toDate) + " AND " + quote(locID)
                + " IN ('', '#ALL', Goodsmast.LocId) AND " + quote(secID) + " IN ('', '#ALL', Goodsmast.SecId) AND " + (condiString == string.Empty ? "1 = 1" : condiString);
        }

        /// <summary>
        /// The notes of each day of the period with their quantities and amount, at the location and section ('' or #ALL: all).
        /// </summary>
        public DataSet getVchWiseDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet("SELECT Goodsmast.Dt, Goodsmast.VcTypeId, Goodsmast.GoodsmastId, Goodsmast.BillNo, SUM(GoodsDet.PurchQty) AS PurchQty,"
                + " SUM(GoodsDet.SalesQty) AS SalesQty, SUM(GoodsDet.Amount) AS Amount" + LINES + period(fromDate, toDate, strLocation, strSubLocation, condiString)
                + " GROUP BY Goodsmast.Dt, Goodsmast.VcTypeId, Goodsmast.GoodsmastId, Goodsmast.BillNo ORDER BY " + (orderString == string.Empty ? "1, 4" : orderString));
        }

        /// <summary>
        /// The lines of the notes of the period with their party and item.
        /// </summary>
        public DataSet getGoodsTranList(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            return getDataSet("SELECT Goodsmast.BillNo, Goodsmast.AcmastId, Acmast.Account, GoodsDet.*, Itmast.ItName, Itmast.CitCode" + LINES
                + " JOIN Itmast ON Itmast.ItmastId = GoodsDet.ItMastId LEFT JOIN Acmast ON Acmast.AcmastId = isnull(Goodsmast.AcSubId, Goodsmast.AcmastId)"
                + period(fromDate, toDate, strLocID, strSecID, condiString) + " ORDER BY " + (orderString == string.Empty ? "GoodsDet.Dt, Goodsmast.BillNo" : orderString));
        }

        /// <summary>
        /// The note's lines with the item's and unit's names.
        /// </summary>
        public DataSet getGoodsDetailByID(string strGoodsMastID)
        {
            return getDataSet("SELECT GoodsDet.*, Itmast.ItName, Itmast.CitCode, Unit.UnitName FROM GoodsDet JOIN Itmast ON Itmast.ItmastId = GoodsDet.ItMastId"
                + " LEFT JOIN Unit ON Unit.UnitId = GoodsDet.UnitId WHERE GoodsDet.GoodsMastId = " + quote(strGoodsMastID) + " ORDER BY GoodsDet.GoodsDetId");
        }

        /// <summary>
        /// The discount of the lines of the live notes that meet the condition.
        /// </summary>
        public decimal getDiscountByCondi(string strCondi)
        {
            return decimal.Parse(getString("SELECT COALESCE(SUM(GoodsDet.Discount), 0)" + LINES + " WHERE Goodsmast.R = 0 AND " + strCondi));
        }
    }
}
