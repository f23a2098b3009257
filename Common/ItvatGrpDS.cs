namespace Common
{
    /// <summary>
    /// A VAT item group, of a VAT class, and the accounts it trades through in each voucher type.
    /// </summary>
    public class ItvatGrpDS : TypedDataSet
    {
        public ItvatGrpDS()
        {
            addTable("ItvatGrp", "ItVatGrpId", "Name", "VatItClassId");
            addTable("TradeItConfig", "TradeItConfigId", "ItVatGrpId", "VcTypeId", "VcTypeSubId", "AcmastId", "AcHeadId", "AcSubId");
        }
    }
}
