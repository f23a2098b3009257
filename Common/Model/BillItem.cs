namespace Common.Model
{
    /// <summary>
    /// The accounts an item is traded through in a voucher type (its VAT group's trade configuration).
    /// </summary>
    public class BillItem
    {
        public string acmastId = string.Empty;
        public string acHeadId = string.Empty;
        public string acSubId = string.Empty;
    }
}
