using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the provisions (ProvTrMast, ProvTrDet) and of the provision vouchers (VcTypeId #403),
    /// which are also a bill (Billmast) with its voucher lines.
    /// </summary>
    public class ProvTranDB : DataBase
    {
        public void fillByID(ProvTrDS ds, string provTrMastID)
        {
            fillByID(ds, provTrMastID, "ProvTrMastId");
        }

        /// <summary>
        /// Fills the provision whose ProvTrMastId, or BillMastId for a provision voucher, is the id.
        /// </summary>
        public void fillByID(ProvTrDS ds, string id, string keyColumn)
        {
            string where = " WHERE ProvTrMast." + keyColumn + " = " + quote(id);
            fill(ds, "ProvTrMast", "SELECT ProvTrMast.* FROM ProvTrMast" + where, string.Empty);
            fill(ds, "ProvTrDet", "SELECT ProvTrDet.*, ProvTrMast.BillmastId AS BillMastId FROM ProvTrDet JOIN ProvTrMast ON ProvTrMast.ProvTrMastId = ProvTrDet.ProvTrMastId"
                + where + " ORDER BY ProvTrDet.ProvTrDetId", string.Empty);
            string bill = " WHERE BillmastId IN (SELECT BillmastId FROM ProvTrMast" + where + ")";
            fill(ds, "BillMast", "SELECT * FROM Billmast" + bill, string.Empty);
            fill(ds, "Voucher", "SELECT * FROM Voucher" + bill + " ORDER BY VoucherId", string.Empty);
        }

        public DataSet getentityproperty(string displayID)
        {
            return getDataSet("SELECT Entity.* FROM ProvTrMast JOIN Entity ON Entity.EntityId = '#PROVTR' WHERE ProvTrMast.ProvTrMastId = " + quote(displayID));
        }

        /// <summary>
        /// The provision vouchers (entity #403) of the condition, as bills; else the provisions.
        /// </summary>
        public DataSet getByCondi(string dCondi, string strEntityId)
        {
            if (strEntityId == "#403")
            {
                return getDataSet("SELECT Billmast.* FROM Billmast WHERE Billmast.VcTypeId = '#403' AND " + dCondi + " ORDER BY Billmast.Dt, Billmast.BillNo");
            }
            return getByCondi(dCondi);
        }

        public DataSet getByCondi(string dCondi)
        {
            return getDataSet("SELECT ProvTrMast.* FROM ProvTrMast WHERE " + dCondi + " ORDER BY ProvTrMast.Dt, ProvTrMast.BillNo");
        }

        /// <summary>
        /// The provisions of the condition with the total of their lines.
        /// </summary>
        public DataSet getProvisionMastList(string condi)
        {
            return getDataSet("SELECT ProvTrMast.*, sum(ProvTrDet.Dr) AS Dr, sum(ProvTrDet.Cr) AS Cr FROM ProvTrMast LEFT JOIN ProvTrDet ON ProvTrDet.ProvTrMastId = ProvTrMast.ProvTrMastId"
                + " WHERE " + (string.IsNullOrEmpty(condi) ? "1=1" : condi) + " GROUP BY ProvTrMast.ProvTrMastId ORDER BY ProvTrMast.Dt, ProvTrMast.BillNo");
        }

        /// <summary>
        /// The lines of a provision with the names of their sub-accounts.
        /// </summary>
        public DataSet getSubNoValuelistByProvTrMastId(string provTrMastID)
        {
            return getDataSet("SELECT ProvTrDet.*, b.Account AS BalSheetAcSub, i.Account AS IncomeExpAcSub FROM ProvTrDet"
                + " LEFT JOIN Acmast b ON b.AcmastId = ProvTrDet.BalSheetAcSubId LEFT JOIN Acmast i ON i.AcmastId = ProvTrDet.IncomeExpAcSubId"
                + " WHERE ProvTrDet.ProvTrMastId = " + quote(provTrMastID) + " ORDER BY ProvTrDet.ProvTrDetId");
        }

        /// <summary>
        /// A provision voucher to print: its bill and each voucher line with the account's name.
        /// </summary>
        public DataSet getProvisionPrintData(string strBillMastID, string orderString)
        {
            return getDataSet("SELECT Billmast.BillNo, Billmast.Narration AS BillNarration, Voucher.*, Acmast.Account, Sub.Account AS SubAccount"
                + " FROM Billmast JOIN Voucher ON Voucher.BillmastId = Billmast.BillmastId JOIN Acmast ON Acmast.AcmastId = Voucher.AcmastId"
                + " LEFT JOIN Acmast Sub ON Sub.AcmastId = Voucher.AcSubId WHERE Billmast.BillmastId = " + quote(strBillMastID)
                + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "Voucher.VoucherId" : orderString));
        }
    }
}
