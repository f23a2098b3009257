namespace Common
{
    /// <summary>
    /// A table that reports can be drawn from (GQTblMast) and its fields (GQField).
    /// </summary>
    public class TableReportDS : TypedDataSet
    {
        public TableReportDS()
        {
            addTable("GQTblMast", "GQTblMastID", "TableName", "Alias", "RptType", "T", "MId");
            addTable("GQField", "GQFieldID", "GQTblMastID", "FieldName", "Alias", "CtrlType", "DefaultData", "OrdNo", "FieldType", "QueryString", "IsId");
        }
    }
}
