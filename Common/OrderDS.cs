/*
 * Declares the four tables of an order, each keyed by its first column through addTable. No column
 * is typed, so quantities, rates and amounts are held as strings.
 */
namespace Common
{
    /// <summary>
    /// An order, its lines, and the tracking rows (one per line) that later bills clear.
    /// </summary>
    public class OrderDS : TypedDataSet
    {
        public OrderDS()
        {
            addTable("OrderMast", "OrderMastId", "Dt", "VcTypeId", "VcTypeSubId", "NoMastId", "noEntryType", "Pfix", "Vcno",
                "Sfix", "BillNo", "AcHeadId", "AcmastId", "AcSubId", "PartyBillNo", "LocId", "SecId", "TotAmount", "Uid", "T");
            addTable("OrderDet", "OrderDetId", "OrderMastId", "ItMastId", "ItSubId", "UnitId", "EntryQty", "Qty", "PurchQty",
                "SalesQty", "Rate", "Amount", "SecId");
            addTable("OrdtrackMast", "OrdtrackMastId", "OrderMastId", "AcmastId", "AcSubId", "ItmastId", "Dt", "PartyBillNo",
                "VcTypeId", "VcTypeSubId", "UnitId", "ItSubId", "Uid", "LocId");
            // Each tracking line carries its tracking master, order and order line ids, so it can
            // be matched to the order line it clears.
            addTable("OrdtrackDet", "OrdTrackDetId", "OrdTrackMastId", "OrderMastId", "OrderDetId", "Dt", "ItMastId", "Rate",
                "EntryQty", "Qty", "Amount", "OrderQty", "LocId", "SecId");
        }
    }
}
