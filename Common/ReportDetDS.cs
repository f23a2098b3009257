namespace Common
{
    /// <summary>
    /// The reports (Report): each with the form it is opened from, stamped as an entry.
    /// </summary>
    public class ReportDetDS : TypedDataSet
    {
        public ReportDetDS()
        {
            addTable("Report", "ReportId", "ReportName", "FormId", "UID", "UCID", "UN", "AP", "UC", "AID", "EDt", "CDt",
                "LocId", "SecId", "SlNo", "MID", "Tno");
        }
    }
}
