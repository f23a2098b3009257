namespace Common
{
    /// <summary>
    /// A provision (ProvTrMast) and its lines (ProvTrDet); a provision voucher (VcTypeId #403) also has its
    /// bill (BillMast) and voucher lines (Voucher). ProvTrDet.BillMastId is read from its master.
    /// </summary>
    public class ProvTrDS : TypedDataSet
    {
        public ProvTrDS()
        {
            addTable("ProvTrMast", "ProvTrMastId", "BillmastId", "VcTypeId", "VcTypeSubId", "NoMastId", "noEntryType", "Pfix", "Vcno",
                "Sfix", "BillNo", "Dt", "LocId", "SecId", "T");
            addTable("ProvTrDet", "ProvTrDetId", "ProvTrMastId", "IncomeExpAcMastId", "IncomeExpAcSubId", "BalSheetAcMastId",
                "BalSheetAcSubId", "Dr", "Cr", "EffectCode", "BillMastId");
            addTable("BillMast", "BillmastId", "VcTypeId", "VcTypeSubId", "NoMastId", "noEntryType", "Pfix", "Vcno", "Sfix", "BillNo",
                "Dt", "Tm", "LocId", "SecId", "AcmastId", "AcHeadId", "AcSubId", "TotDr", "TotCr", "Narration", "T");
            addTable("Voucher", "VoucherId", "BillmastId", "VcTypeId", "VcTypeSubId", "Dt", "Tm", "AcmastId", "AcHeadId", "AcSubId",
                "Dr", "Cr", "LocId", "SecId", "Narration", "R", "T");
        }
    }
}
