using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the reports of the query builder (GQRptMast) and their tables (GQRptTbl).
    /// </summary>
    public class ReportDB : DataBase
    {
        public void fillByID(ReportDS ds, string gQRptMastId)
        {
            using (IDbConnection connection = GetConnection())
            {
                fill(ds, "GQRptMast", "SELECT * FROM GQRptMast WHERE GQRptMastID = " + quote(gQRptMastId), connection);
                fill(ds, "GQRptTbl", "SELECT * FROM GQRptTbl WHERE GQRptMastID = " + quote(gQRptMastId) + " ORDER BY OrdNo", connection);
            }
        }

        public DataSet getRptMastList()
        {
            return getDataSet("SELECT GQRptMast.* FROM GQRptMast ORDER BY ReportName");
        }

        public DataSet getRptMastList(int T)
        {
            return getDataSet("SELECT GQRptMast.* FROM GQRptMast WHERE isnull(T, 0) = " + T + " ORDER BY ReportName");
        }

        public string getByName(string name)
        {
            return getString("SELECT GQRptMastID FROM GQRptMast WHERE ReportName = " + quote(name));
        }

        /// <summary>
        /// The properties of the report shown on its entity form: its name, type, machine and number of tables.
        /// </summary>
        public DataSet getentityproperty(string gQRptMastId)
        {
            return getDataSet("SELECT GQRptMast.*, (SELECT count(*) FROM GQRptTbl WHERE GQRptTbl.GQRptMastID = GQRptMast.GQRptMastID) AS Tables"
                + " FROM GQRptMast WHERE GQRptMastID = " + quote(gQRptMastId));
        }
    }
}
