namespace Common
{
    /// <summary>
    /// A tax act (tax class of goods or services) and its GST rates by date.
    /// </summary>
    public class TaxActDS : TypedDataSet
    {
        public TaxActDS()
        {
            addTable("TaxAct", "TaxActId", "Name", "TaxCode", "GS", "HSNCode", "T", "MId");
            addTable("GstTaxSetting", "GstTaxSettingId", "TaxActId", "FromDt", "CGST", "SGST", "IGST", "Cess");
        }
    }
}
