/*
 * Builds the tables of a goods note in one data set and passes their quantity, amount, flag and
 * time columns through chained helper calls. Each helper works on the table that the call inside
 * it returned, so nested calls run from the inside out. GoodsDet gets the shared QTY list
 * directly. GoodsTrack and ItRefDet get it through moves, which also handles their RefType, Flag,
 * R and EDt columns.
 */
using System;

namespace Common
{
    /// <summary>
    /// A goods note (goods receipt or delivery note): its header and totals, its lines, terms and tracking rows,
    /// and the stock references (ItRefMast) and their lines (ItRefDet, with the base reference each moves against).
    /// Quantities are decimals and flags integers, as the rules sum and filter them; EDt is the time of the entry.
    /// </summary>
    public class GoodsDS : TypedDataSet
    {
        /// <summary>
        /// The quantity columns shared by GoodsDet, GoodsTrack and ItRefDet; any table given this
        /// list must have all nine of these names.
        /// </summary>
        private static readonly string[] QTY = { "Qty", "MQty", "TQty", "PurchQty", "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty" };

        public GoodsDS()
        {
            setType(addTable("GoodsMast", "GoodsMastId", "VcTypeId", "VcTypeSubId", "Dt", "NoMastId", "noEntryType", "Pfix", "Vcno", "Sfix",
                "BillNo", "AcHeadId", "AcmastId", "AcSubId", "LocId", "SecId", "BillMastId", "Mid", "TotAmt", "TNo", "IsConsignment", "Remark",
                "Tm", "UID", "EDt", "UCID", "T", "R"), typeof(DateTime), "EDt");
            // GoodsAdd gets no helper call, so its totals keep whatever types addTable gives its
            // columns.
            addTable("GoodsAdd", "GoodsMastId", "Name", "Add1", "Add2", "Add3", "PartyBillNo", "PartyDt", "BillMastId", "VehicleNo", "CarrierId",
                "LRNo", "TinNo", "DeliName", "DeliAdd1", "DeliAdd2", "DeliAdd3", "TotItem", "TotQty", "TotMQty", "TotTQty", "GrossTot",
                "TotDiscount", "TotTerm", "RoundOff", "TotNetAmt");
            // GoodsDet passes through amounts twice: first with QTY, then with its Rate, Discount,
            // Amount and TaxRate.
            amounts(amounts(addTable("GoodsDet", "GoodsDetId", "GoodsMastId", "ItMastId", "ItSubId", "UnitId", "VcTypeId", "VcTypeSubId", "Dt",
                "LocId", "SecId", "RackId", "StockBookId", "AcMastId", "AcHeadId", "AcSubId", "EntryQty", "Qty", "MQty", "TQty", "PurchQty",
                "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Rate", "Discount", "Amount", "TaxRate", "StockCount", "Remark", "R"),
                QTY), "Rate", "Discount", "Amount", "TaxRate");
            amounts(addTable("GoodsTerm", "GoodsTermId", "GoodsMastId", "TermTypeId", "AcmastId", "AcHeadId", "AcSubId", "Percentage", "Amount",
                "InvEffect", "R"), "Percentage", "Amount");
            // GoodsTrack's goods and fulfil quantities go through amounts first, then moves adds
            // the QTY columns, RefType, Flag, R and EDt.
            moves(amounts(addTable("GoodsTrack", "GoodsTrackId", "GoodsMastId", "GoodsDetId", "ItRefMastId", "ItRefBaseId", "ItMastId", "ItSubId",
                "UnitId", "AcmastId", "AcSubId", "Dt", "EDt", "VcTypeId", "VcTypeSubId", "LocId", "SecId", "RefType", "StockCount", "Qty", "MQty",
                "TQty", "GoodsQty", "MGoodsQty", "TGoodsQty", "FulfillQty", "MFulfillQty", "TFulfillQty", "PurchQty", "SalesQty", "MPurchQty",
                "MSalesQty", "TPurchQty", "TSalesQty", "Flag", "R"), "GoodsQty", "MGoodsQty", "TGoodsQty", "FulfillQty",
                "MFulfillQty", "TFulfillQty"));
            // ItRefMast has only EDt passed to setType with DateTime; its other columns stay as
            // addTable makes them.
            setType(addTable("ItRefMast", "ItRefMastId", "TrackNo", "TNo", "Dt", "EDt", "VcTypeId", "VcTypeSubId", "LocId", "SecId", "AcmastId",
                "AcSubId", "ItRefBaseId", "GoodsMastId", "PartyBillNo", "StockBookId", "R"), typeof(DateTime), "EDt");
            // ItRefDet goes through moves alone, because it has no amount columns beyond QTY.
            moves(addTable("ItRefDet", "ItRefDetId", "ItRefMastId", "ItRefBaseId", "EntryRefId", "GoodsDetId", "ItmastId", "ItSubId", "Dt", "EDt",
                "VcTypeId", "VcTypeSubId", "LocId", "SecId", "RackId", "AcSubId", "WorkId", "RefType", "StockCount", "Qty", "MQty", "TQty",
                "PurchQty", "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Flag", "R"));
        }

        /// <summary>
        /// Applies the handling shared by the two movement tables, GoodsTrack and ItRefDet; the
        /// table must carry every QTY column as well as RefType, Flag, R and EDt.
        /// </summary>
        private static void moves(System.Data.DataTable table)
        {
            setType(setType(amounts(table, QTY), typeof(int), "RefType", "Flag", "R"), typeof(DateTime), "EDt");
        }
    }
}
