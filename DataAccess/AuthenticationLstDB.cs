using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the lists of what waits for authentication: a row is authenticated once its UCID
    /// (the user who checked it) is set. Accounts are Acmast rows (type 2, sub-accounts type 3), parties
    /// PartyMast rows, masters Allmast entries, transactions Billmast rows (then approved, AID, posted, Post,
    /// and, for cash, verified by the cashier, CVID), goods notes Goodsmast rows and quotations QuotMast rows.
    /// Each condition given narrows the list further.
    /// </summary>
    public class AuthenticationLstDB : DataBase
    {
        private const string MASTERS = "SELECT Allmast.* FROM Allmast LEFT JOIN Entity ON Entity.EntityId = Allmast.EntityId"
            + " WHERE Allmast.UCID IS NULL AND Allmast.Type = 2";

        private static string and(string condition)
        {
            return string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")";
        }

        private DataSet list(string table, string pending, string condition, string order)
        {
            return getDataSet("SELECT * FROM " + table + " WHERE " + pending + and(condition) + " ORDER BY " + order);
        }

        private int count(string table, string pending, string condition)
        {
            return int.Parse(getString("SELECT count(*) FROM " + table + " WHERE " + pending + and(condition)));
        }

        public DataSet getAuthenMastlst(string strCondi)
        {
            return getDataSet(MASTERS + and(strCondi) + " ORDER BY Allmast.EDt");
        }

        public DataSet getAcAuthenMastlst(string strCondi)
        {
            return list("Billmast", "UCID IS NULL", strCondi, "Dt, BillNo");
        }

        public DataSet getAcUnAuthenApprovelst(string strCondi)
        {
            return list("Billmast", "AID IS NULL AND UCID IS NULL", strCondi, "Dt, BillNo");
        }

        public DataSet getAcAuthenApprovelst(string strCondi)
        {
            return list("Billmast", "AID IS NULL AND UCID IS NOT NULL", strCondi, "Dt, BillNo");
        }

        public DataSet getAcPostlist(string strCondi)
        {
            return list("Billmast", "UCID IS NOT NULL AND isnull(Post, 0) = 0", strCondi, "Dt, BillNo");
        }

        public DataSet getUndoRulelst(string strCondi)
        {
            return list("UndoRule", "UCID IS NULL", strCondi, "EDt");
        }

        /// <summary>
        /// Every transaction waiting for authentication: bills, goods notes and quotations.
        /// </summary>
        public DataSet getAuthenDetlst()
        {
            return getDataSet("SELECT BillMastId AS FactId, 'Billmast' AS FactTable, Dt, BillNo, UID, EDt FROM Billmast WHERE UCID IS NULL"
                + " UNION ALL SELECT GoodsmastId, 'Goodsmast', Dt, BillNo, UID, EDt FROM Goodsmast WHERE UCID IS NULL"
                + " UNION ALL SELECT QuotMastId, 'QuotMast', Dt, BillNo, UID, EDt FROM QuotMast WHERE UCID IS NULL ORDER BY EDt");
        }

        public int getTotAcAuthenMast(string paraCondition)
        {
            return count("Billmast", "UCID IS NULL", paraCondition);
        }

        public int getTotAcAuthenAcMast(string paraCondition)
        {
            return count("Acmast", "UCID IS NULL AND Type = 2", paraCondition);
        }

        public int getTotAcAuthenPartyMast(string paraCondition)
        {
            return count("PartyMast", "UCID IS NULL", paraCondition);
        }

        public DataSet getAuthenMastlstByAcSuperId(string strEDtCondi)
        {
            return list("Acmast", "UCID IS NULL AND Type = 2", strEDtCondi, "AcSuperId, Account");
        }

        public DataSet getAuthenMastlstForOtherSubMaster(string strCondi)
        {
            return list("Acmast", "UCID IS NULL AND Type = 3", strCondi, "Account");
        }

        /// <summary>
        /// Every master waiting for authentication: accounts, parties and the general masters.
        /// </summary>
        public DataSet getAllAuthenMastlstForMaster(string strCondi)
        {
            return getDataSet("SELECT * FROM (SELECT AcMastId AS MastId, Account AS Name, '#ACMAST' AS EntityId, UID, EDt FROM Acmast WHERE UCID IS NULL AND Type = 2"
                + " UNION ALL SELECT PartyMastId, Name, '#PARTYMAST', UID, EDt FROM PartyMast WHERE UCID IS NULL"
                + " UNION ALL SELECT AllMastId, Name, EntityId, UID, EDt FROM Allmast WHERE UCID IS NULL AND Type = 2) AS AuthenMast"
                + " WHERE 1 = 1" + and(strCondi) + " ORDER BY EDt");
        }

        /// <summary>
        /// The general masters of the entities kept on the general form.
        /// </summary>
        public DataSet getAuthenMastlstForAllMaster(string strCondi)
        {
            return getDataSet(MASTERS + " AND Entity.GenForm = 1" + and(strCondi) + " ORDER BY Allmast.EDt");
        }

        public DataSet getAuthenMastlstForPartyMaster(string strCondi)
        {
            return list("PartyMast", "UCID IS NULL", strCondi, "EDt");
        }

        /// <summary>
        /// The general masters of the entities with forms of their own.
        /// </summary>
        public DataSet getAuthenMastlstForOtherMaster(string strCondi)
        {
            return getDataSet(MASTERS + " AND isnull(Entity.GenForm, 0) = 0" + and(strCondi) + " ORDER BY Allmast.EDt");
        }

        public DataSet getAuthenMastlstForGrnDCEtc(string strCondi)
        {
            return list("Goodsmast", "UCID IS NULL AND isnull(IsConsignment, 0) = 0", strCondi, "Dt, BillNo");
        }

        public DataSet getAuthenMastlstForConsignment(string strCondi)
        {
            return list("Goodsmast", "UCID IS NULL AND IsConsignment = 1", strCondi, "Dt, BillNo");
        }

        public DataSet getAuthenMastlstForQuotation(string strCondi)
        {
            return list("QuotMast", "UCID IS NULL", strCondi, "Dt, BillNo");
        }

        public DataSet getCashierVeifyList(string strEDtCondi)
        {
            return list("Billmast", "CVID IS NULL", strEDtCondi, "Dt, BillNo");
        }

        public int getTotPendingCashierVerify(string filterString)
        {
            return count("Billmast", "CVID IS NULL", filterString);
        }

        /// <summary>
        /// The photos and signatures of accounts waiting for authentication.
        /// </summary>
        public DataSet getPhotoSignAuthList(string strCondi)
        {
            return list("PhotoMast", "UCID IS NULL", strCondi, "EDt");
        }
    }
}
