using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the saved queries of the report query builder (QueryMast) and the strings built from them.
    /// </summary>
    public class QueryDB : DataBase
    {
        /// <summary>
        /// The saved queries of the reports of the report type.
        /// </summary>
        public DataSet getQryMastList(string reportType)
        {
            return getDataSet("SELECT QueryMast.QueryMastId, QueryMast.QueryFilename, QueryMast.ReportId, GQRptMast.ReportName FROM QueryMast"
                + " JOIN GQRptMast ON GQRptMast.GQRptMastID = QueryMast.ReportId WHERE GQRptMast.RptType = " + quote(reportType)
                + " ORDER BY QueryMast.QueryFilename");
        }

        public string getQryStrByID(string mastID)
        {
            return getColumn("QueryBuilderString", mastID);
        }

        public string getCryQryStrByID(string mastID)
        {
            return getColumn("CryQueryBuilderString", mastID);
        }

        public string getOrderStrByID(string mastID)
        {
            return getColumn("OrderBuilderString", mastID);
        }

        public string getCryOrderStrByID(string mastID)
        {
            return getColumn("CryOrderBuilderString", mastID);
        }

        private string getColumn(string column, string mastID)
        {
            return getString("SELECT " + column + " FROM QueryMast WHERE QueryMastId = " + quote(mastID));
        }
    }
}
