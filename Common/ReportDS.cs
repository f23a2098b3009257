namespace Common
{
    /// <summary>
    /// A report of the query builder (GQRptMast) and the tables it is drawn from (GQRptTbl).
    /// </summary>
    public class ReportDS : TypedDataSet
    {
        public ReportDS()
        {
            addTable("GQRptMast", "GQRptMastID", "ReportName", "RptType", "T", "MId");
            addTable("GQRptTbl", "GQRptTblID", "GQRptMastID", "GQTblMastID", "OrdNo");
        }
    }
}
