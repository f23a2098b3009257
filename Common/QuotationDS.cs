namespace Common
{
    /// <summary>
    /// A quotation, its totals and address, its lines and its terms.
    /// </summary>
    public class QuotationDS : TypedDataSet
    {
        public QuotationDS()
        {
            addTable("QuotMast", "QuotMastId", "Dt", "VcTypeId", "VcTypeSubId", "NoMastId", "noEntryType", "Pfix", "VcNo", "Sfix",
                "BillNo", "AcmastId", "AcSubId", "LocId", "SecId", "UID", "T");
            addTable("QuotAdd", "QuotMastId", "Name", "Add1", "Add2", "Add3", "OrderNo", "OrderDt", "TotItem", "GrossTot",
                "TotDiscount", "TotTerm", "RoundOff", "TotNetAmt");
            addTable("QuotDet", "QuotDetId", "QuotMastId", "ItMastId", "ItSubId", "UnitId", "LocId", "SecId", "EntryQty", "Qty",
                "Rate", "Discount", "Amount");
            addTable("QuotTerm", "QuotTermId", "QuotMastId", "TermTypeId", "AcmastId", "AcSubId", "Percentage", "Amount", "InvEffect");
        }
    }
}
