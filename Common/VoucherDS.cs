using System.Data;

namespace Common
{
    /// <summary>
    /// A voucher: its header (Billmast), extra and additional details (BillExtra, BillAdd, keyed by BillmastId),
    /// its debit and credit lines (Voucher), and the bills (AcRefDet) and stock (ItRefDet) the lines adjust.
    /// Amounts are decimals, as the rules sum and compare them; Tm (of the header and of its lines) is the date and time of the entry.
    /// </summary>
    public class VoucherDS : TypedDataSet
    {
        public VoucherDS()
        {
            setType(addTable("Billmast", "BillmastId", "VcTypeId", "VcTypeSubId", "NoMastId", "NoEntryType", "Pfix", "VcNo", "Sfix",
                "BillNo", "RefNo", "Dt", "Tm", "LocId", "SecId", "AcmastId", "AcHeadId", "AcSubId", "TotDr", "TotCr", "Narration",
                "VoFormType", "FactTableId", "CID", "IsTranSkip", "UserId", "R", "T"), typeof(System.DateTime), "Tm");
            addTable("BillExtra", "BillmastId", "Dt", "SecId", "DataPostType", "DayBeginDt");
            addTable("BillAdd", "BillmastId", "Name", "PartyBillNo", "StockBookId");
            setType(amounts(addTable("Voucher", "VoucherId", "BillmastId", "VcTypeId", "VcTypeSubId", "Dt", "Tm", "PrefixId", "AcmastId",
                "AcHeadId", "AcSubId", "Dr", "Cr", "LocId", "SecId", "DescAcMastId", "DescAcSubId", "VatClassId", "VomastId",
                "MandiMastId", "CGST", "CGSTAMT", "SGST", "SGSTAMT", "Pt", "Narration", "R", "T"), "Dr", "Cr", "CGST", "CGSTAMT", "SGST", "SGSTAMT"), typeof(System.DateTime), "Tm");
            amounts(addTable("AcRefDet", "AcRefDetId", "AcRefMastId", "VoucherId", "BillMastId", "Dt", "AcmastId", "AcSubId",
                "RefType", "Dr", "Cr", "R"), "Dr", "Cr");
            amounts(addTable("ItRefDet", "ItRefDetId", "ItRefMastId", "VoucherId", "BillMastId", "BillDetId", "Dt", "WorkId",
                "ItAcmastId", "ItAcHeadId", "ItAcSubId", "Dr", "Cr", "Amt", "R"), "Dr", "Cr", "Amt");
        }

        public DataTable Billmast
        {
            get { return Tables["Billmast"]; }
        }

        public DataTable Voucher
        {
            get { return Tables["Voucher"]; }
        }
    }
}
