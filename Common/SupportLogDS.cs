namespace Common
{
    /// <summary>
    /// The support log: the calls for support and what was done about them.
    /// </summary>
    public class SupportLogDS : TypedDataSet
    {
        public SupportLogDS()
        {
            addTable("SupportLog", "SupportLodId", "Dt", "UserId", "LocId", "Subject", "Description", "Status", "T", "MId");
        }
    }
}
