namespace Common
{
    /// <summary>
    /// The lines a linked head (AcMastId) shows in the final accounts (RepAcLink), and the heads
    /// each line sums (RepAcLinkDet, carrying the linked head too).
    /// </summary>
    public class RepAcLinkDS : TypedDataSet
    {
        public RepAcLinkDS()
        {
            addTable("RepAcLink", "RepAcLinkId", "AcMastId", "DispName", "DispNameK", "PrintOrder");
            addTable("RepAcLinkDet", "RepAcLinkDetId", "RepAcLinkId", "AcMastId", "AcHeadId");
        }
    }
}
