using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the quotations, their lines and their terms.
    /// </summary>
    public class QuotationDB : DataBase
    {
        /// <summary>
        /// Writes the quotation. A new one whose number is not typed in (noEntryType not 1) takes the next number of its series (NoMastId).
        /// </summary>
        public bool post(QuotationDS ds, EntryEnum entry)
        {
            foreach (DataRow quot in ds.Tables["QuotMast"].Select())
            {
                NomastDB.number(quot, entry);
            }
            return base.post(ds, entry);
        }

        public void fillByID(QuotationDS ds, string quotMastId)
        {
            string where = " WHERE QuotMastId = " + quote(quotMastId);
            foreach (DataTable table in ds.Tables)
            {
                fill(ds, table.TableName, "SELECT * FROM " + table.TableName + where, string.Empty);
            }
        }

        /// <summary>
        /// The quotations of the condition in the tally state T (0 for those of this program).
        /// </summary>
        public DataSet getByCondi(string dCondi, int tState)
        {
            return getDataSet("SELECT QuotMast.* FROM QuotMast WHERE " + dCondi + " AND isnull(QuotMast.T, 0) = " + tState
                + " ORDER BY QuotMast.Dt, QuotMast.BillNo");
        }

        /// <summary>
        /// The rows of what the quotation's lines name (joined on the column of the same name).
        /// </summary>
        private DataSet lines(string fields, string table, string column, string quotMastId, string order)
        {
            return getDataSet("SELECT DISTINCT " + fields + " FROM QuotDet JOIN " + table + " ON " + table + "." + column + " = QuotDet." + column
                + " WHERE QuotDet.QuotMastId = " + quote(quotMastId) + " ORDER BY " + order);
        }

        public DataSet getItemnNoValueListByQuotMastId(string quotMastId)
        {
            return lines("Itmast.ItmastId, Itmast.ItName, Itmast.CitCode", "Itmast", "ItMastId", quotMastId, "Itmast.ItName");
        }

        public DataSet getUnitListByQuotMastId(string quotMastID)
        {
            return lines("Unit.UnitId, Unit.UnitName", "Unit", "UnitId", quotMastID, "Unit.UnitName");
        }

        public DataSet getBatchNoListByQuotMastId(string quotMastID)
        {
            return lines("ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId", "ItSub", "ItSubId", quotMastID, "ItSub.BatchNo");
        }

        public DataSet getentityproperty(string quotMastID)
        {
            return getDataSet("SELECT Entity.* FROM QuotMast JOIN Entity ON Entity.EntityId = '#QUOTATION' WHERE QuotMast.QuotMastId = " + quote(quotMastID));
        }

        /// <summary>
        /// The sub account of the quotation's party, with its name.
        /// </summary>
        public DataSet getAcSubNoListByQuotmstId(string quotMastID)
        {
            return getDataSet("SELECT AcSub.AcmastId AS AcSubId, AcSub.Account FROM QuotMast JOIN AcSub ON AcSub.AcmastId = QuotMast.AcSubId"
                + " WHERE QuotMast.QuotMastId = " + quote(quotMastID));
        }

        /// <summary>
        /// The quotation's lines with the names of their items and units, as the quotation is printed.
        /// </summary>
        public DataSet getQuotDetailByID(string strQuotMastID)
        {
            return getDataSet("SELECT QuotDet.*, Itmast.ItName, Itmast.CitCode, Unit.UnitName FROM QuotDet LEFT JOIN Itmast ON Itmast.ItmastId = QuotDet.ItMastId"
                + " LEFT JOIN Unit ON Unit.UnitId = QuotDet.UnitId WHERE QuotDet.QuotMastId = " + quote(strQuotMastID) + " ORDER BY QuotDet.QuotDetId");
        }
    }
}
