/*
 * PrdSlabTrDB builds the SQL for slab schedules and their slabs and runs it through the inherited
 * DataBase helpers. A caller first finds the schedule in force with getTopPrdSlabTrID, which goes
 * through getTopPrdSlabTrList. It then picks that schedule's slab for a day count with
 * getPeriodSlab, or for an amount with getAmountSlab. Both slab lookups go through
 * getPrdSlabTrDetListBycondi. Condition strings from callers are pasted into the WHERE clause as
 * given.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the slab schedules (PrdSlabTr) and their slabs (PrdSlabTrDet): a period slab holds the
    /// periods of FromPrd to ToPrd days, an amount slab the amounts of FromAmt to ToAmt.
    /// </summary>
    public class PrdSlabTrDB : DataBase
    {
        /// <summary>
        /// DET ends in "WHERE ", so every caller must append a condition. The join adds the
        /// parent's type and date to each slab row.
        /// </summary>
        private const string DET = "SELECT PrdSlabTrDet.*, PrdSlabTr.PrdSlabTypeId, PrdSlabTr.Dt FROM PrdSlabTrDet"
            + " JOIN PrdSlabTr ON PrdSlabTr.PrdSlabTrId = PrdSlabTrDet.PrdSlabTrId WHERE ";

        public void fillByID(PrdSlabTrDS ds, string prdSlaTrId)
        {
            string where = " WHERE PrdSlabTrId = " + quote(prdSlaTrId);
            fill(ds, "PrdSlabTr", "SELECT * FROM PrdSlabTr" + where, string.Empty);
            // Both tables carry PrdSlabTrId, so one WHERE serves both. Ordering by SlNo keeps the
            // slabs in sequence.
            fill(ds, "PrdSlabTrDet", "SELECT * FROM PrdSlabTrDet" + where + " ORDER BY SlNo", string.Empty);
        }

        public DataSet getentityproperty(string prdSlaTrId)
        {
            return getDataSet("SELECT Entity.* FROM PrdSlabTr JOIN Entity ON Entity.EntityId = '#PRDSLABTR' WHERE PrdSlabTr.PrdSlabTrId = " + quote(prdSlaTrId));
        }

        public DataSet getPrdSlabTrList(string paraCondiString)
        {
            // An empty condition becomes 1=1, which lists every schedule. The LEFT JOIN keeps
            // schedules that have no type name.
            return getDataSet("SELECT PrdSlabTr.*, Allmast.Name AS PrdSlabType FROM PrdSlabTr LEFT JOIN Allmast ON Allmast.AllMastId = PrdSlabTr.PrdSlabTypeId"
                + " WHERE " + (string.IsNullOrEmpty(paraCondiString) ? "1=1" : paraCondiString) + " ORDER BY PrdSlabTr.PrdSlabTypeId, PrdSlabTr.Dt DESC");
        }

        /// <summary>
        /// The schedule of the condition last in force (the latest Dt).
        /// </summary>
        public DataSet getTopPrdSlabTrList(string paraCondiString)
        {
            // Unlike getPrdSlabTrList, an empty condition here is not defaulted, so callers must
            // pass one.
            return getDataSet("SELECT PrdSlabTr.* FROM PrdSlabTr WHERE " + paraCondiString + " ORDER BY PrdSlabTr.Dt DESC LIMIT 1");
        }

        public string getTopPrdSlabTrID(string prdSlabTypeId, string wefDt)
        {
            // Schedules dated on or before wefDt qualify, and DESC LIMIT 1 keeps the latest. For
            // example, of schedules dated before and after wefDt, only the earlier one is taken.
            DataTable table = getTopPrdSlabTrList("PrdSlabTr.PrdSlabTypeId = " + quote(prdSlabTypeId) + " AND PrdSlabTr.Dt <= " + quote(Utility.CleanDate(wefDt))).Tables[0];
            return table.Rows.Count == 0 ? string.Empty : table.Rows[0]["PrdSlabTrId"].ToString();
        }

        public DataSet getPrdSlabTrNameByPrdSlabTypeID(string paraPrdSlabTypeID)
        {
            return getDataSet("SELECT PrdSlabTrId, Name, Dt FROM PrdSlabTr WHERE PrdSlabTypeId = " + quote(paraPrdSlabTypeID) + " ORDER BY Dt DESC");
        }

        /// <summary>
        /// The slab of the schedule that holds the days from fromDate to toDate.
        /// </summary>
        public DataSet getPeriodSlab(string prdSlabTrID, string fromDate, string toDate)
        {
            // Subtracting PostgreSQL dates gives whole days, and BETWEEN is inclusive. So dates
            // ten days apart give 10, which matches a slab with FromPrd 1 and ToPrd 15.
            return getPrdSlabTrDetListBycondi("PrdSlabTrDet.PrdSlabTrId = " + quote(prdSlabTrID) + " AND " + quote(Utility.CleanDate(toDate)) + "::date - " + quote(Utility.CleanDate(fromDate))
                + "::date BETWEEN PrdSlabTrDet.FromPrd AND PrdSlabTrDet.ToPrd");
        }

        public DataSet getAmountSlab(string prdSlabTrID, decimal amount)
        {
            // The invariant culture writes 1234.5 with a point, never "1234,5", so the SQL number
            // parses.
            return getPrdSlabTrDetListBycondi("PrdSlabTrDet.PrdSlabTrId = " + quote(prdSlabTrID) + " AND " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + " BETWEEN PrdSlabTrDet.FromAmt AND PrdSlabTrDet.ToAmt");
        }

        public DataSet getPrdSlabTrDetListBycondi(string paraCondiString)
        {
            return getDataSet(DET + paraCondiString + " ORDER BY PrdSlabTrDet.PrdSlabTrId, PrdSlabTrDet.SlNo");
        }

        public DataSet getPrdSlabs(string prdSlabTrId)
        {
            return getPrdSlabTrDetListBycondi("PrdSlabTrDet.PrdSlabTrId = " + quote(prdSlabTrId));
        }
    }
}
