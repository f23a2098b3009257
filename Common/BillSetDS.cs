using System.Data;

namespace Common
{
    /// <summary>
    /// A bill (voucher) type: its general-master row (Allmast, a group of type 1 or a sub type of type 2 under it),
    /// its settings (BillTypeSet), the locations and sections that may enter it (BillRight) and its print layout
    /// by location (BillRepXLayout), all keyed by AllMastId.
    /// </summary>
    public class BillSetDS : TypedDataSet
    {
        public BillSetDS()
        {
            addTable("Allmast", "AllMastId", "Name", "NameK", "Type", "AllParentId", "AllSuperId", "EntityId", "NoId", "SecId",
                "LocId", "Pfix", "T", "MId");
            addTable("BillTypeSet", "AllMastId", "IsOverride", "AllowanySec", "IsPrg", "AcmastId", "TradeHeadType", "RoundOffType",
                "IsLineNar", "PricelistId", "IsFixedRate", "ValidateVat", "LockAfterPrint", "LicenceValidation", "SaveType",
                "MTTypeId", "IsSkipInvoice", "LocalDevLayout");
            addTable("BillRight", "BillRightId", "AllMastId", "BillLocID", "BillSecID");
            addTable("BillRepXLayout", "BillRepXLayoutId", "AllMastId", "RepLocId", "RepXLayoutId");
        }
    }
}
