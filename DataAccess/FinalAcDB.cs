using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the final accounts: turnover and balances of the heads, the empty statements the rules
    /// fill, year-end provisions and the profit carried to the next year (Ywise). A balance is Cr - Dr.
    /// </summary>
    public class FinalAcDB : DataBase
    {
        /// <summary>
        /// Every group and head, with the columns the statements fill.
        /// </summary>
        private const string STATEMENT = "SELECT AcmastId, Account, AccountK, Type, isnull(PrintOrder, 0) AS PrintOrder, Pname, AcParentId, RefAcmastId, AcSuperId,"
            + " isnull(BalSheet, 0) AS BalSheet, isnull(DrCr, 0) AS DrCr, isnull(IsClosed, 0) AS IsClosed, isnull(LinkSub, 0) AS LinkSub,"
            + " isnull(IsExpandSubAc, 0) AS IsExpandSubAc, 0::numeric AS Amount, 0::numeric AS OpBal, 0::numeric AS Dr, 0::numeric AS Cr, 0 AS TotAchead,"
            + " ''::varchar AS Tag, NULL::varchar AS RepAcLinkID, NULL::varchar AS LinkAcMastID, NULL::varchar AS LinkLOCID, NULL::varchar AS LinkAcSubId"
            + " FROM Account WHERE Type <> 3 ORDER BY Pname, Account";

        private static string locSec(string alias, string locId, string secId)
        {
            return (string.IsNullOrEmpty(locId) || locId == "#ALL" ? string.Empty : " AND " + alias + ".LocId = " + quote(locId))
                + (string.IsNullOrEmpty(secId) || secId == "#ALL" ? string.Empty : " AND " + alias + ".SecId = " + quote(secId));
        }

        private void execute(string sql, IDbTransaction transaction)
        {
            using (IDbCommand command = transaction.Connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each head that meets the condition (on Account) with its top group, its closing type and the
        /// Dr, Cr and balance of its lines of the dates (AcTran: the live voucher lines and the sub accounts'
        /// opening balances), zero where it has none.
        /// </summary>
        private DataSet getBalances(string condition, string dateCondition, string locId, string secId)
        {
            return getDataSet("SELECT Account.AcmastId, Account.RefAcmastId, isnull(Account.IsClosed, 0) AS IsClosed, isnull(v.Cr - v.Dr, 0) AS Balance,"
                + " isnull(v.Dr, 0) AS RandD_Dr, isnull(v.Cr, 0) AS RandD_Cr FROM Account LEFT JOIN (SELECT Voucher.AcmastId, sum(Voucher.Dr) AS Dr,"
                + " sum(Voucher.Cr) AS Cr FROM AcTran Voucher WHERE " + dateCondition + locSec("Voucher", locId, secId) + " GROUP BY Voucher.AcmastId) v"
                + " ON v.AcmastId = Account.AcmastId WHERE Account.Type NOT IN (1, 3) AND " + condition + " ORDER BY Account.Pname");
        }

        /// <summary>
        /// The balances at toDate of the heads that meet the condition.
        /// </summary>
        public DataSet acBalance(string condition, string toDate, string locId, string secId)
        {
            return getBalances(condition, "Voucher.Dt <= " + quote(toDate), locId, secId);
        }

        /// <summary>
        /// The turnover of the period of the heads of a part of the statements (BalSheet 2 trading, 3 profit and loss).
        /// </summary>
        public DataSet turnOver(int balSheet, string fromDate, string toDate, string locId, string secId)
        {
            return turnOver("Account.BalSheet = " + balSheet, fromDate, toDate, locId, secId);
        }

        public DataSet turnOver(string condition, string fromDate, string toDate, string locId, string secId)
        {
            return getBalances(condition, "Voucher.Dt BETWEEN " + quote(fromDate) + " AND " + quote(toDate), locId, secId);
        }

        /// <summary>
        /// The statements to fill: tables income and expense, each with every group and head (key AcmastId).
        /// </summary>
        public DataSet getFinalAcDS()
        {
            DataSet ds = new DataSet();
            fill(ds, "income", STATEMENT, string.Empty);
            fill(ds, "expense", STATEMENT, string.Empty);
            prepareStatement(ds.Tables["income"]);
            prepareStatement(ds.Tables["expense"]);
            return ds;
        }

        /// <summary>
        /// The receipts and disbursements statement to fill: one table with every group and head.
        /// </summary>
        public DataSet getFinalAcRanddDS()
        {
            DataSet ds = getDataSet(STATEMENT);
            prepareStatement(ds.Tables[0]);
            return ds;
        }

        /// <summary>
        /// The key, and the defaults of the rows the rules add.
        /// </summary>
        private static void prepareStatement(DataTable table)
        {
            table.PrimaryKey = new DataColumn[] { table.Columns["AcmastId"] };
            foreach (string column in new string[] { "Amount", "OpBal", "Dr", "Cr" })
            {
                table.Columns[column].DefaultValue = 0m;
            }
            table.Columns["TotAchead"].DefaultValue = 0;
            table.Columns["Tag"].DefaultValue = string.Empty;
        }

        /// <summary>
        /// The closing stock heads (under #CLSTOCKGRP).
        /// </summary>
        public DataSet getClStockAcList()
        {
            return getDataSet("SELECT AcmastId, Account, AccountK, Type, PrintOrder, Pname, AcParentId FROM Account WHERE AcParentId = '#CLSTOCKGRP' ORDER BY Pname");
        }

        /// <summary>
        /// The balance (Amount) of each head at toDate (of AcTran's lines), those outside the balance sheet from the start of
        /// the financial year; the profit and loss head is left to the rule.
        /// </summary>
        public DataSet getTrialBalance(string toDate, string locId, string secId, string condition, string orderString)
        {
            return getDataSet("SELECT Account.AcParentId, Account.AcParentName, Account.AcParentNameK, Account.AcParentType, Account.AcParentPrintOrder,"
                + " Account.AcmastId, Account.Account, Account.AccountK, Account.Type, Account.PrintOrder, Account.Pname, b.Balance AS Amount FROM Account JOIN"
                + " (SELECT Voucher.AcmastId, sum(Voucher.Cr - Voucher.Dr) AS Balance FROM AcTran Voucher JOIN Acmast ON Acmast.AcmastId = Voucher.AcmastId"
                + " WHERE Voucher.Dt <= " + quote(toDate) + " AND (Acmast.BalSheet = 1 OR Voucher.Dt >= FinYrStart(" + quote(toDate) + "))"
                + locSec("Voucher", locId, secId) + " GROUP BY Voucher.AcmastId) b ON b.AcmastId = Account.AcmastId"
                + " WHERE Account.AcmastId <> '#ACMASPANDLAC' AND " + (string.IsNullOrEmpty(condition) ? "1=1" : condition)
                + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "Account.Pname, Account.Account" : orderString));
        }

        /// <summary>
        /// The provisions of the period of the asked type: 0 those posted in the books as provision vouchers
        /// (VcTypeId #403), else those entered for the statements only; with isPandL those to profit and loss heads only.
        /// </summary>
        public DataSet GetProvisionEntry(string fromDate, string toDate, string locId, string secId, int provType, bool isPandL)
        {
            return getDataSet("SELECT ProvTrDet.*, ProvTrMast.Dt, ProvTrMast.LocId, ProvTrMast.SecId FROM ProvTrDet JOIN ProvTrMast ON ProvTrMast.ProvTrMastId = ProvTrDet.ProvTrMastId"
                + " WHERE ProvTrMast.Dt BETWEEN " + quote(fromDate) + " AND " + quote(toDate) + locSec("ProvTrMast", locId, secId)
                + " AND isnull(ProvTrMast.VcTypeId, '') " + (provType == 0 ? "=" : "<>") + " '#403'"
                + (isPandL ? " AND ProvTrDet.IncomeExpAcMastId IN (SELECT AcmastId FROM Acmast WHERE BalSheet = 3)" : string.Empty)
                + " ORDER BY ProvTrMast.Dt, ProvTrDet.ProvTrDetId");
        }

        /// <summary>
        /// The lines (table repAclink) a linked head shows in the statements, and the heads of each (repaclinkdet).
        /// </summary>
        public DataSet GetRepaclinkDS(string acmastid)
        {
            DataSet ds = new DataSet();
            fill(ds, "repAclink", "SELECT * FROM RepAcLink WHERE AcmastId = " + quote(acmastid) + " ORDER BY PrintOrder", string.Empty);
            fill(ds, "repaclinkdet", "SELECT RepAcLinkDet.* FROM RepAcLinkDet JOIN RepAcLink ON RepAcLink.RepAcLinkId = RepAcLinkDet.RepAcLinkId WHERE RepAcLink.AcmastId = "
                + quote(acmastid), string.Empty);
            return ds;
        }

        /// <summary>
        /// The start (yyyy-MM-dd) of the financial year of a date.
        /// </summary>
        public string getYearstartDt(string asonDate)
        {
            return getString("SELECT to_char(FinYrStart(" + quote(asonDate) + "), 'YYYY-MM-DD')");
        }

        /// <summary>
        /// The year the latest financial year with entries ends in, or an empty string.
        /// </summary>
        public string getTopFinYr()
        {
            return getString("SELECT extract(year FROM FinYrStart(max(Dt)))::int + 1 FROM Voucher");
        }

        /// <summary>
        /// The date (yyyy-MM-dd) the books of the location begin, or an empty string.
        /// </summary>
        public string getHoBookBeginDt(string locId)
        {
            return getString("SELECT to_char(BookBeginDT, 'YYYY-MM-DD') FROM LocSec WHERE LocSecId = " + quote(locId));
        }

        /// <summary>
        /// The profit carried from the years before yStartDt (from the book beginning, when given).
        /// </summary>
        public decimal opNetProfitAtYearStart(string yStartDt, string locId, string secId, string strBookBeginDt)
        {
            string value = getString("SELECT isnull(sum(Cr - Dr), 0) FROM Ywise WHERE AcMastId = '#ACMASPANDLAC' AND Dt < " + quote(yStartDt)
                + (string.IsNullOrEmpty(strBookBeginDt) ? string.Empty : " AND Dt >= " + quote(strBookBeginDt)) + locSec("Ywise", locId, secId));
            return decimal.Parse(value);
        }

        /// <summary>
        /// An empty table ywise to add the carried profits to.
        /// </summary>
        public DataSet getYwiseEmptyDS()
        {
            DataSet ds = new DataSet();
            fill(ds, "ywise", "SELECT * FROM Ywise WHERE 1 = 0", string.Empty);
            return ds;
        }

        public void DeleteYwisebyLocid(string toDate, string locId, IDbTransaction transaction)
        {
            execute("DELETE FROM Ywise WHERE Dt = " + quote(toDate) + " AND LocId = " + quote(locId), transaction);
        }
    }
}
