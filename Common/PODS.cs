using System.Data;

namespace Common
{
    /// <summary>
    /// A purchase order (POMast, its totals PoAdd, its lines PODet), the tracking rows of its lines (PORefTrack: what was
    /// ordered, Qty, and what was cleared of it, FulfillQty) and the goods references it moves (PORefMast, PORefDet, each
    /// against its base reference PoRefBaseId). Quantities and amounts are decimals, as the rules sum and compare them;
    /// flagError and flag are the front end's marks of a line (not kept).
    /// </summary>
    public class PODS : TypedDataSet
    {
        public PODS()
        {
            addTable("POMast", "POMastId", "Dt", "VcTypeId", "VcTypeSubId", "NoMastId", "noEntryType", "Pfix", "Vcno", "Sfix", "BillNo",
                "PartyBillNo", "AcHeadId", "AcmastId", "AcSubId", "LocId", "SecId", "Narration", "TNo", "Uid", "MId", "R", "T");
            amounts(addTable("PoAdd", "POMastId", "Name", "TotItem", "TotQty", "TotMQty", "TotTQty"), "TotItem", "TotQty", "TotMQty", "TotTQty");
            amounts(addTable("PODet", "PODetId", "POMastId", "VcTypeId", "VcTypeSubId", "Dt", "SecId", "ItmastId", "ItSubId", "UnitId",
                "StockBookId", "RatePer", "EntryQty", "Qty", "MQty", "TQty", "SalesQty", "MSalesQty", "TSalesQty", "BillQty", "BillMQty",
                "BillTQty", "Rate", "Amount", "DirectExp", "DirectCr", "DirectDr", "R", "flagError"),
                "EntryQty", "Qty", "MQty", "TQty", "SalesQty", "MSalesQty", "TSalesQty", "BillQty", "BillMQty", "BillTQty", "Rate", "Amount",
                "DirectExp", "DirectCr", "DirectDr");
            amounts(addTable("PORefTrack", "PORefTrackId", "POMastId", "PODetId", "PoRefMastId", "ItmastId", "AcmastId", "AcSubId", "Dt",
                "SecId", "VcTypeId", "VcTypeSubId", "Qty", "MQty", "TQty", "FulfillQty", "MFulfillQty", "TFulfillQty", "SalesQty", "MSalesQty",
                "TSalesQty", "R", "flag"), "Qty", "MQty", "TQty", "FulfillQty", "MFulfillQty", "TFulfillQty", "SalesQty", "MSalesQty", "TSalesQty");
            addTable("PORefMast", "PoRefMastId", "POMastId", "PoRefBaseId", "VcTypeId", "VcTypeSubId", "Dt", "TNo", "StockBookId", "R");
            amounts(addTable("PORefDet", "PORefDetId", "PoRefMastId", "POMastId", "PODetId", "EntryRefId", "PoRefBaseId", "ItmastId",
                "StockCount", "RackId", "WorkId", "RefType", "Dt", "SecId", "VcTypeId", "VcTypeSubId", "TNo", "Qty", "MQty", "TQty",
                "SalesQty", "MSalesQty", "TSalesQty", "PurchQty", "MPurchQty", "TPurchQty", "R", "flag"),
                "Qty", "MQty", "TQty", "SalesQty", "MSalesQty", "TSalesQty", "PurchQty", "MPurchQty", "TPurchQty");
        }
    }
}
