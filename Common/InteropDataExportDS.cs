namespace Common
{
    /// <summary>
    /// The map of an export to NAV: a row a field of the exported data (IntExportDet).
    /// </summary>
    public class InteropDataExportDS : TypedDataSet
    {
        public InteropDataExportDS()
        {
            addTable("IntExportDet", "IntExportDetID", "IntExportMastID", "FieldName", "NavFieldName", "OrdNo", "MID");
        }
    }
}
