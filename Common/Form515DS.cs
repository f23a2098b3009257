namespace Common
{
    /// <summary>
    /// A Form 515 entry: the form given for a goods note (GoodsMastId) and its delivery challan date.
    /// </summary>
    public class Form515DS : TypedDataSet
    {
        public Form515DS()
        {
            addTable("Form515", "Form515Id", "VcTypeId", "VcTypeSubId", "NoMastId", "Form515No", "Dt", "GoodsMastId", "DcDate",
                "Amount", "LocId", "SecId", "T");
        }
    }
}
