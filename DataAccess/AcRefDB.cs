using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the bill references of the parties (AcRefMast) and of the voucher lines that raise and
    /// adjust them (AcRefDet). What a reference still has due is the Cr - Dr of its live lines.
    /// </summary>
    public class AcRefDB : DataBase
    {
        /// <summary>
        /// The live lines of the references with the location and section of their voucher; conditions name it AcRefDet.
        /// </summary>
        private const string DET = "(SELECT AcRefDet.*, Billmast.LocId, Billmast.SecId FROM AcRefDet LEFT JOIN Billmast ON Billmast.BillmastId = AcRefDet.BillMastId"
            + " WHERE isnull(AcRefDet.R, 0) = 0) AcRefDet";

        private const string PENDING = "sum(AcRefDet.Cr - AcRefDet.Dr) <> 0";
        private const string BALANCED = "sum(AcRefDet.Cr - AcRefDet.Dr) = 0";

        private static string condi(string condition)
        {
            return string.IsNullOrEmpty(condition) ? "1=1" : "(" + condition + ")";
        }

        private static string party(string acMastId, string acSubId)
        {
            return "AcRefMast.AcmastId = " + quote(acMastId) + " AND AcRefMast.AcSubId = " + quote(acSubId);
        }

        private decimal getDecimal(string sql)
        {
            string value = getString(sql);
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        /// <summary>
        /// The references with the sub-account's number and name and the Dr, Cr and balance (Bal) of their lines
        /// that the condition (on AcRefMast, AcRefDet) keeps, those whose balance the having condition takes.
        /// </summary>
        private static string references(string condition, string having)
        {
            return "SELECT AcRefMast.*, AcSub.Account, AcSub.Name, sum(AcRefDet.Dr) AS Dr, sum(AcRefDet.Cr) AS Cr, sum(AcRefDet.Cr - AcRefDet.Dr) AS Bal"
                + " FROM AcRefMast JOIN " + DET + " ON AcRefDet.AcRefMastId = AcRefMast.AcRefMastId LEFT JOIN Acmast AcSub ON AcSub.AcmastId = AcRefMast.AcSubId"
                + " WHERE " + condi(condition) + " GROUP BY AcRefMast.AcRefMastId, AcSub.AcmastId HAVING " + having;
        }

        private DataSet getReferences(string condition, string having)
        {
            return getDataSet(references(condition, having) + " ORDER BY AcRefMast.BillDt, AcRefMast.RefNo");
        }

        /// <summary>
        /// The live lines of the party on account: those adjusted against no reference.
        /// </summary>
        private static string onAccount(string acMastId, string acSubId)
        {
            return " FROM " + DET + " WHERE isnull(AcRefDet.AcRefMastId, '') = '' AND AcRefDet.AcmastId = " + quote(acMastId) + " AND AcRefDet.AcSubId = " + quote(acSubId);
        }

        public DataSet getAcRefPendingListByParty(string acMastId, string acSubId)
        {
            return getReferences(party(acMastId, acSubId), PENDING);
        }

        public DataSet getAcRefBalancedListByParty(string acMastId, string acSubId)
        {
            return getReferences(party(acMastId, acSubId), BALANCED);
        }

        public DataSet getAcRefPendingOnAcListByParty(string acMastId, string acSubId)
        {
            return getDataSet("SELECT AcRefDet.*, AcRefDet.Cr - AcRefDet.Dr AS Bal" + onAccount(acMastId, acSubId) + " ORDER BY AcRefDet.Dt, AcRefDet.AcRefDetId");
        }

        public decimal getBalOnAcByParty(string acMastId, string acSubId)
        {
            return getDecimal("SELECT isnull(sum(AcRefDet.Cr - AcRefDet.Dr), 0)" + onAccount(acMastId, acSubId));
        }

        /// <summary>
        /// The lines of the pending references that the condition (on AcRefMast, AcRefDet, AcSub) takes, by party and bill.
        /// </summary>
        public DataSet getOutStandingLedgerByPartyId(string strCondi)
        {
            return getDataSet("SELECT AcRefMast.AcRefMastId, AcRefMast.RefNo, AcRefMast.BillDt, AcRefMast.AcmastId, AcRefMast.AcSubId, AcSub.Account, AcSub.Name,"
                + " AcSub.PartyMastId, AcRefDet.Dt, AcRefDet.BillMastId, AcRefDet.Dr, AcRefDet.Cr FROM AcRefMast JOIN " + DET
                + " ON AcRefDet.AcRefMastId = AcRefMast.AcRefMastId LEFT JOIN Acmast AcSub ON AcSub.AcmastId = AcRefMast.AcSubId WHERE " + condi(strCondi)
                + " AND AcRefMast.AcRefMastId IN (SELECT AcRefMastId FROM " + DET + " GROUP BY AcRefMastId HAVING " + PENDING + ")"
                + " ORDER BY AcSub.Account, AcRefMast.BillDt, AcRefMast.RefNo, AcRefDet.Dt");
        }

        /// <summary>
        /// The heads with pending references: the number of bills and what is due on them.
        /// </summary>
        public DataSet getOutStandingGroup()
        {
            return getDataSet("SELECT Pending.AcmastId, Acmast.Account, count(*) AS Bills, sum(Pending.Bal) AS Bal FROM (" + references(null, PENDING)
                + ") Pending JOIN Acmast ON Acmast.AcmastId = Pending.AcmastId GROUP BY Pending.AcmastId, Acmast.Account ORDER BY Acmast.Account");
        }

        public DataSet getPendingList(string strCondi)
        {
            return getPendingAcRefList(strCondi);
        }

        /// <summary>
        /// The references pending as on the date.
        /// </summary>
        public DataSet getPendingList(string dt, string strCondi)
        {
            return getPendingAcRefList("AcRefDet.Dt <= " + quote(dt) + " AND " + condi(strCondi));
        }

        public DataSet getPendingAcRefList(string filterConditions)
        {
            return getReferences(filterConditions, PENDING);
        }

        public decimal getPendingAcRefBalance(string filterConditions)
        {
            return getDecimal("SELECT isnull(sum(AcRefDet.Cr - AcRefDet.Dr), 0) FROM AcRefMast JOIN " + DET
                + " ON AcRefDet.AcRefMastId = AcRefMast.AcRefMastId WHERE " + condi(filterConditions));
        }

        public int getReccountByAcRefMastId(string acRefMastId)
        {
            return int.Parse(getString("SELECT count(*) FROM " + DET + " WHERE AcRefDet.AcRefMastId = " + quote(acRefMastId)));
        }

        public DataSet getAcRefDetList(string filterConditions)
        {
            return getDataSet("SELECT AcRefDet.* FROM " + DET + " WHERE " + condi(filterConditions) + " ORDER BY AcRefDet.Dt, AcRefDet.AcRefDetId");
        }

        public DataSet getAcRefMastList(string filterConditions)
        {
            return getDataSet("SELECT AcRefMast.* FROM AcRefMast WHERE " + condi(filterConditions) + " ORDER BY AcRefMast.BillDt, AcRefMast.RefNo");
        }

        /// <summary>
        /// The lines of a voucher (of its voucher voMastID, when given) on references, with their number and date.
        /// </summary>
        public DataSet getAcReferenceListByBillMastID(string billMastID, string voMastID)
        {
            return getDataSet("SELECT AcRefDet.*, AcRefMast.RefNo, AcRefMast.BillDt FROM " + DET + " LEFT JOIN AcRefMast ON AcRefMast.AcRefMastId = AcRefDet.AcRefMastId"
                + " WHERE AcRefDet.BillMastId = " + quote(billMastID) + (string.IsNullOrEmpty(voMastID) ? string.Empty
                : " AND AcRefDet.VoucherId IN (SELECT VoucherId FROM Voucher WHERE VomastId = " + quote(voMastID) + ")") + " ORDER BY AcRefDet.AcRefDetId");
        }

        /// <summary>
        /// The reference with the code of its control head (AcPfix) and the number of its sub-account (Account).
        /// </summary>
        public DataSet getAcRefFeatureByAcRefmastID(string acRefMastID)
        {
            return getDataSet("SELECT AcRefMast.*, ConAc.Pfix AS AcPfix, AcSub.Account FROM AcRefMast LEFT JOIN Acmast ConAc ON ConAc.AcmastId = AcRefMast.ConAcmastId"
                + " LEFT JOIN Acmast AcSub ON AcSub.AcmastId = AcRefMast.AcSubId WHERE AcRefMast.AcRefMastId = " + quote(acRefMastID));
        }

        /// <summary>
        /// The reference ledger: the lines on the references that the condition (on AcRefMast, AcRefDet, Billmast) takes, by date.
        /// </summary>
        public DataSet getAcRefSubLedger(string filterExpr, string orderString)
        {
            return getDataSet("SELECT AcRefDet.AcRefMastId, AcRefMast.RefNo, AcRefMast.BillDt, AcRefDet.Dt, AcRefDet.BillMastId, Billmast.BillNo, AcRefDet.RefType,"
                + " AcRefDet.Dr, AcRefDet.Cr FROM " + DET + " JOIN AcRefMast ON AcRefMast.AcRefMastId = AcRefDet.AcRefMastId LEFT JOIN Billmast ON Billmast.BillmastId = AcRefDet.BillMastId"
                + " WHERE " + condi(filterExpr) + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "AcRefDet.Dt, AcRefDet.AcRefDetId" : orderString));
        }

        /// <summary>
        /// The balance (Cr - Dr) of the reference lines that the condition (on their columns) takes.
        /// </summary>
        public decimal getAcRefSubBal(string filterExpr)
        {
            return getDecimal("SELECT isnull(sum(AcRefDet.Cr - AcRefDet.Dr), 0) FROM " + DET + " WHERE " + condi(filterExpr));
        }

        public DataSet getAcRefSubWiseClBalList(string filterExpr)
        {
            return getPendingAcRefList(filterExpr);
        }

        /// <summary>
        /// The references pending by the lines the condition takes, with their age in days on clDate (Days).
        /// </summary>
        public DataSet getAcRefWiseBalList(string filterExpr, string clDate)
        {
            return getDataSet("SELECT Pending.*, " + quote(clDate) + "::date - Pending.BillDt AS Days FROM (" + references(filterExpr, PENDING)
                + ") Pending ORDER BY Pending.BillDt, Pending.RefNo");
        }
    }
}
