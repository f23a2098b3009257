namespace Common
{
    /// <summary>
    /// A slab schedule of a slab type (PrdSlabTypeId) in force from Dt, and its slabs by period in days
    /// (FromPrd to ToPrd) or by amount (FromAmt to ToAmt).
    /// </summary>
    public class PrdSlabTrDS : TypedDataSet
    {
        public PrdSlabTrDS()
        {
            addTable("PrdSlabTr", "PrdSlabTrId", "PrdSlabTypeId", "Name", "Dt", "T");
            addTable("PrdSlabTrDet", "PrdSlabTrDetId", "PrdSlabTrId", "SlNo", "Name", "FromPrd", "ToPrd", "FromAmt", "ToAmt");
        }
    }
}
