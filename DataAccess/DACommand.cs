using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the report query builder: the fields of a report (the GQField rows of the tables of its
    /// GQRptTbl), the operators (GQOperator), the conditions and sort of a saved query (QueryDet, QueryOrder
    /// of QueryMast), and the queries it builds, run as they are.
    /// </summary>
    public class DACommand : DataBase
    {
        public DataSet DSField(string reportId)
        {
            return getDataSet("SELECT GQField.FieldName, GQField.Alias, GQField.FieldType, GQField.CtrlType, GQField.IsId, GQTblMast.TableName"
                + " FROM GQRptTbl JOIN GQTblMast ON GQTblMast.GQTblMastID = GQRptTbl.GQTblMastID"
                + " JOIN GQField ON GQField.GQTblMastID = GQRptTbl.GQTblMastID WHERE GQRptTbl.GQRptMastID = " + quote(reportId)
                + " ORDER BY GQRptTbl.OrdNo, GQField.OrdNo");
        }

        /// <summary>
        /// The rows of a query the caller built (the values of a field's combo box, a list of operators).
        /// </summary>
        public DataSet DSType(string queryString)
        {
            return getDataSet(queryString);
        }

        public DataSet DSOperator()
        {
            return getDataSet("SELECT GQOperatorId, OperatorName, OperatorSymbol FROM GQOperator WHERE R = 0 AND T = 0 ORDER BY GQOperatorId");
        }

        /// <summary>
        /// The operators that compare an id field (one picked from a list).
        /// </summary>
        public DataSet DSOperatorForId()
        {
            return getDataSet("SELECT GQOperatorId, OperatorName, OperatorSymbol FROM GQOperator WHERE R = 0 AND T = 0 AND ForId = 1 ORDER BY GQOperatorId");
        }

        public DataSet DSQuery(string queryFilename, string reportType)
        {
            return getDataSet("SELECT QueryDet.* FROM QueryDet JOIN QueryMast ON QueryMast.QueryMastId = QueryDet.QueryMastId"
                + ofFile(queryFilename, reportType) + " ORDER BY QueryDet.SlNo");
        }

        public DataSet DSOrder(string queryFilename, string reportType)
        {
            return getDataSet("SELECT QueryOrder.* FROM QueryOrder JOIN QueryMast ON QueryMast.QueryMastId = QueryOrder.QueryMastId"
                + ofFile(queryFilename, reportType) + " ORDER BY QueryOrder.SlNo");
        }

        /// <summary>
        /// The saved query of the file name whose report is of the report type.
        /// </summary>
        private static string ofFile(string queryFilename, string reportType)
        {
            return " JOIN GQRptMast ON GQRptMast.GQRptMastID = QueryMast.ReportId WHERE QueryMast.QueryFilename = " + quote(queryFilename)
                + " AND GQRptMast.RptType = " + quote(reportType);
        }

        public DataSet DSReport(string queryString)
        {
            return getDataSet(queryString);
        }
    }
}
