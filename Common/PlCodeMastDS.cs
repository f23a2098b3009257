namespace Common
{
    /// <summary>
    /// A code of a code list (PlCodeMast): its value PlCode is kept by ValueType as IntCode, DecValue or StrCode.
    /// </summary>
    public class PlCodeMastDS : TypedDataSet
    {
        public PlCodeMastDS()
        {
            addTable("PlCodeMast", "PlCodeMastId", "PlEntityId", "PlParentId", "PlCodeName", "PlCodeNameK", "PlGrpCode",
                "ValueType", "PlCode", "IntCode", "StrCode", "DecValue", "OrdNo", "T");
        }
    }
}
