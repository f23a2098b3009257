/*
 * Builds the tables of a trade bill on top of VoucherDS. The constructor first widens three tables
 * the base already holds (Billmast, BillAdd, ItRefDet) with the private add, then adds its own
 * tables through addTable. After each one, amounts makes the summed quantity and amount columns
 * decimal. The base constructor runs first, so its tables exist when add reaches them.
 */
using System.Data;

namespace Common
{
    /// <summary>
    /// A trade bill (sales, purchase and the like): a voucher (its header, voucher lines and references, as VoucherDS)
    /// with its item lines (BillDet), terms (BillTerm), printed narration (Narration), the bill it raises for the party
    /// (AcRefMast), its stock references (ItRefMast, ItRefDet), the goods note written with it (GoodsMast, GoodsAdd, GoodsDet) and the
    /// goods notes (GoodsTrack) and orders (OrdTrackDet) it clears. FlagError, Flag and the reference columns of
    /// ItRefDet (EntryRefId, ItRefBaseId, StockCount, RefType) are the entry's own, not kept.
    /// </summary>
    public class TradeDS : VoucherDS
    {
        public TradeDS()
        {
            // Only names the table lacks may be listed here, because Columns.Add throws on a name
            // the table already has.
            add(Billmast, "MId", "TNo");
            // add keeps the key the base set on BillAdd. amounts runs after add because it looks
            // the columns up by name, and they must already exist.
            amounts(add(Tables["BillAdd"], "PricelistId", "Totamt", "Roundoff", "VehicleNo", "TinNo", "DeliName", "DeliAdd1", "DeliAdd2",
                "DeliAdd3", "TotItem", "TotQty", "TotMQty", "TotTQty", "TotBillQty", "TotBillMQty", "TotBillTQty", "R", "Add1", "Add2", "Add3",
                "OrderNo", "OrderDt", "DlnoteNo", "DlnoteDt", "LrNo", "LrDt", "CarrierId", "Pkgs", "Term", "PartyDt", "GrossTot", "TotDiscount",
                "TotTerm", "TotNetAmt"), "Totamt", "Roundoff", "TotItem", "TotQty", "TotMQty", "TotTQty", "TotBillQty", "TotBillMQty", "TotBillTQty",
                "GrossTot", "TotDiscount", "TotTerm", "TotNetAmt");
            // GoodsDetId lets a stock reference line name a goods note line.
            amounts(add(Tables["ItRefDet"], "ItmastId", "ItSubId", "VcTypeId", "VcTypeSubId", "LocId", "SecId", "TNo", "RackId", "AcSubId",
                "EntryRefId", "ItRefBaseId", "StockCount", "RefType", "Qty", "MQty", "TQty", "PurchQty", "SalesQty", "MPurchQty",
                "MSalesQty", "TPurchQty", "TSalesQty", "Amount", "Flag", "GoodsDetId"),
                "Qty", "MQty", "TQty", "PurchQty", "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Amount");
            // The quantity, rate, tax and amount columns in the second list become decimal.
            // RatePer, TradeCode, Remark and the ids stay strings.
            amounts(addTable("BillDet", "BillDetId", "BillMastId", "ItmastId", "ItSubId", "UnitId", "VcTypeId", "VcTypeSubId", "Dt",
                "LocId", "SecId", "TradeCode", "EntryQty", "Qty", "MQty", "TQty", "BillQty", "BillMQty", "BillTQty", "PurchQty",
                "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Rate", "RatePer", "Amount", "Cost", "Discount",
                "TaxRate", "SD", "SDRate", "SmanAmt", "SmanRate", "Scr", "Sdr", "DirectExp", "DirectDr", "DirectCr", "Dr", "Cr",
                "RackId", "StockBookId", "Remark", "FlagError", "R", "DisRate", "EDAmount", "CessAmt", "OtherAmt", "StdRate"),
                "EntryQty", "Qty", "MQty", "TQty", "BillQty", "BillMQty", "BillTQty", "PurchQty", "SalesQty", "MPurchQty",
                "MSalesQty", "TPurchQty", "TSalesQty", "Rate", "Amount", "Cost", "Discount", "TaxRate", "SD", "SDRate", "SmanAmt",
                "SmanRate", "Scr", "Sdr", "DirectExp", "DirectDr", "DirectCr", "Dr", "Cr", "DisRate", "EDAmount", "CessAmt", "OtherAmt", "StdRate");
            amounts(addTable("BillTerm", "BillTermId", "BillMastId", "TermTypeId", "AcmastId", "AcHeadId", "AcSubId", "MandiMastId",
                "Percentage", "Amount", "InvEffect", "R"), "Percentage", "Amount", "InvEffect");
            // This table is keyed by BillmastId, so a bill holds at most one narration row.
            addTable("Narration", "BillmastId", "Narration");
            amounts(addTable("AcRefMast", "AcRefMastId", "BillMastId", "VoMastId", "BillDt", "ConAcmastId", "AcmastId", "AcHeadId", "AcSubId",
                "RefNo", "Amount", "LocId", "SecId", "R"), "Amount");
            addTable("ItRefMast", "ItRefMastId", "TrackNo", "TNo", "Dt", "VcTypeId", "VcTypeSubId", "LocId", "SecId", "AcmastId",
                "AcSubId", "ItRefBaseId", "GoodsMastId", "BillMastId", "PartyBillNo", "StockBookId", "R", "T");
            // GoodsMast carries its own number (NoMastId, Pfix, Vcno, Sfix) and the bill it is
            // written with (BillMastId). Only Totamt is made decimal.
            amounts(addTable("GoodsMast", "GoodsMastId", "BillMastId", "Dt", "VcTypeId", "VcTypeSubId", "NoMastId", "NoEntryType",
                "AcHeadId", "AcmastId", "AcSubId", "BillNo", "Pfix", "Vcno", "Sfix", "LocId", "SecId", "Mid", "Totamt", "TNo", "R", "T"),
                "Totamt");
            // This table is keyed by GoodsMastId, so a goods note holds at most one delivery row.
            addTable("GoodsAdd", "GoodsMastId", "BillMastId", "VehicleNo", "TinNo", "DeliName", "DeliAdd1", "DeliAdd2", "DeliAdd3");
            amounts(addTable("GoodsDet", "GoodsDetId", "GoodsMastId", "BillMastId", "ItMastId", "ItSubId", "UnitId", "SecId",
                "Dt", "LocId", "VcTypeId", "VcTypeSubId", "RackId", "StockBookId", "AcMastId", "AcHeadId", "AcSubId", "EntryQty", "Qty", "MQty", "TQty", "PurchQty", "SalesQty",
                "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Rate", "Amount", "DirectExp", "DirectDr", "DirectCr", "Remark", "R"),
                "EntryQty", "Qty", "MQty", "TQty", "PurchQty", "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty",
                "Rate", "Amount", "DirectExp");
            // Per goods line, GoodsTrack holds the goods quantity (GoodsQty) and the cleared
            // quantity (FulfillQty), each in its plain, M and T forms, all decimal.
            amounts(addTable("GoodsTrack", "GoodsTrackId", "GoodsMastId", "GoodsDetId", "BillMastId", "BillDetId", "ItRefMastId",
                "ItRefBaseId", "ItMastId", "ItSubId", "UnitId", "AcmastId", "AcSubId", "Dt", "VcTypeId", "VcTypeSubId", "LocId",
                "SecId", "RefType", "StockCount", "Qty", "MQty", "TQty", "GoodsQty", "MGoodsQty", "TGoodsQty", "FulfillQty",
                "MFulfillQty", "TFulfillQty", "PurchQty", "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty", "Flag", "R", "T"),
                "Qty", "MQty", "TQty", "GoodsQty", "MGoodsQty", "TGoodsQty", "FulfillQty", "MFulfillQty", "TFulfillQty", "PurchQty",
                "SalesQty", "MPurchQty", "MSalesQty", "TPurchQty", "TSalesQty");
            // OrdTrackDet also carries BillMastId and BillDetId, which tie a cleared order line to
            // the bill line that clears it.
            amounts(addTable("OrdTrackDet", "OrdTrackDetId", "OrdTrackMastId", "OrderMastId", "OrderDetId", "Dt", "ItMastId",
                "EntryQty", "Qty", "MQty", "TQty", "FulfillQty", "LocId", "SecId", "BillMastId", "BillDetId", "Flag", "R"),
                "EntryQty", "Qty", "MQty", "TQty", "FulfillQty");
        }

        /// <summary>
        /// Unlike addTable, add neither creates the table nor sets a primary key. It appends string
        /// columns to a table that already exists and returns that table, so amounts can be chained
        /// onto it.
        /// </summary>
        private static DataTable add(DataTable table, params string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                table.Columns.Add(columnName);
            }
            return table;
        }

        /// <summary>
        /// Only BillDet has its own property; the other tables are reached by name through Tables.
        /// </summary>
        public DataTable BillDet
        {
            get { return Tables["BillDet"]; }
        }
    }
}
