namespace Common
{
    /// <summary>
    /// A stock transaction and its lines (a stock account's value on the date).
    /// </summary>
    public class StockTrDS : TypedDataSet
    {
        public StockTrDS()
        {
            addTable("StockTrMast", "StockTrMastId", "Dt", "LocId", "SecId", "Narration", "MId", "T");
            addTable("StockTrDet", "StockTrDetId", "StockTrMastId", "Dt", "AcmastId", "AcHeadId", "AcSubId", "LocId", "SecId", "Amount",
                "Dr", "Cr", "StkValCode");
        }
    }
}
