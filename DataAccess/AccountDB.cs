using System.Collections.Generic;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the accounts (Acmast, the view Account) and of their ledgers and reports over the
    /// voucher lines (Voucher, Billmast). A balance is Cr - Dr.
    /// </summary>
    public class AccountDB : DataBase
    {
        private const string SELECT = "SELECT Account.* FROM Account WHERE ";
        private const string ORDER = " ORDER BY Account.Pname, Account.Account";
        private const string HEADS = "Account.Type NOT IN (1, 3)";
        private const string NOTCASH = "isnull(Account.AcActId, '') <> '#ACACTCASH'";
        private const string NAMES = "Account.Account, Account.AccountK, Account.AcParentId, Account.AcParentName, Account.AcParentNameK, Account.AcActId, Account.Pname";

        private const string LIVE = VoucherDB.LIVE;

        /// <summary>
        /// The lines of a voucher that has a line to a cash head.
        /// </summary>
        private const string CASHBILL = "EXISTS (SELECT 1 FROM Voucher Cash JOIN Acmast CashAc ON CashAc.AcmastId = Cash.AcmastId"
            + " WHERE Cash.BillmastId = Voucher.BillmastId AND CashAc.AcActId = '#ACACTCASH')";

        /// <summary>
        /// The voucher lines with their voucher and head.
        /// </summary>
        private const string LINES = "SELECT Voucher.*, Billmast.BillNo, Billmast.RefNo, Billmast.Narration AS BillNarration, " + NAMES
            + " FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId LEFT JOIN Billmast ON Billmast.BillmastId = Voucher.BillmastId"
            + " WHERE " + LIVE + " AND ";

        /// <summary>
        /// The live voucher lines of the heads that link sub-accounts; AcSubSum names their date in the callers' conditions.
        /// </summary>
        private const string LINKED = " FROM Voucher CROSS JOIN LATERAL (SELECT Voucher.Dt) AcSubSum(Dt) WHERE Voucher.AcSubId IS NOT NULL"
            + " AND " + LIVE + " AND ";

        private static bool isAll(string id)
        {
            return string.IsNullOrEmpty(id) || id == "#ALL";
        }

        private static string condi(string condition)
        {
            return string.IsNullOrEmpty(condition) ? "1=1" : condition;
        }

        private static string order(string orderString, string byDefault)
        {
            return " ORDER BY " + (string.IsNullOrEmpty(orderString) ? byDefault : orderString);
        }

        /// <summary>
        /// The condition on the location and section of the alias, none for #ALL.
        /// </summary>
        private static string locSec(string alias, string locId, string secId)
        {
            return (isAll(locId) ? string.Empty : " AND " + alias + ".LocId = " + quote(locId))
                + (isAll(secId) ? string.Empty : " AND " + alias + ".SecId = " + quote(secId));
        }

        private static string period(string alias, string fromDt, string toDt)
        {
            return alias + ".Dt BETWEEN " + quote(fromDt) + " AND " + quote(toDt);
        }

        /// <summary>
        /// The sums of the lines that balances count (AcTran: the live voucher lines and the sub accounts' opening
        /// balances) that meet the condition (on Voucher and Account), by the key columns:
        /// OpBal before fromDt, Dr and Cr from fromDt to toDt, ClBal to toDt. A head outside the balance sheet
        /// counts from the start of the financial year (yrStartDt, else the year of fromDt).
        /// </summary>
        protected static string balances(string keys, string fromDt, string toDt, string yrStartDt, string locId, string secId, string condition)
        {
            string from = quote(fromDt);
            return "SELECT " + keys + ", sum(CASE WHEN Voucher.Dt < " + from + " THEN Voucher.Cr - Voucher.Dr ELSE 0 END) AS OpBal,"
                + " sum(CASE WHEN Voucher.Dt >= " + from + " THEN Voucher.Dr ELSE 0 END) AS Dr,"
                + " sum(CASE WHEN Voucher.Dt >= " + from + " THEN Voucher.Cr ELSE 0 END) AS Cr, sum(Voucher.Cr - Voucher.Dr) AS ClBal"
                + " FROM AcTran Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE Voucher.Dt <= " + quote(toDt)
                + " AND (Account.BalSheet = 1 OR Voucher.Dt >= " + (string.IsNullOrEmpty(yrStartDt) ? "FinYrStart(" + from + ")" : quote(yrStartDt)) + ")"
                + locSec("Voucher", locId, secId) + " AND " + condi(condition) + " GROUP BY " + keys;
        }

        /// <summary>
        /// The balances of each head, with its names.
        /// </summary>
        private DataSet getHeadBalances(string columns, string fromDt, string toDt, string yrStartDt, string locId, string secId, string condition, string orderString)
        {
            return getDataSet("SELECT Account.AcmastId, " + NAMES + ", " + columns + " FROM (" + balances("Voucher.AcmastId", fromDt, toDt, yrStartDt, locId, secId, condition)
                + ") b JOIN Account ON Account.AcmastId = b.AcmastId" + order(orderString, "Account.Pname, Account.Account"));
        }

        /// <summary>
        /// The balances of a head by location (key Voucher.LocId) or section (Voucher.SecId), with their names.
        /// </summary>
        private DataSet getLocSecBalances(string key, string columns, string acmastID, string fromDt, string toDt, string yrStartDt, string locId, string secId)
        {
            return getDataSet("SELECT b." + key.Substring(8) + " AS LocSecID, LocSec.Name AS LocName, LocSec.Name AS LocNameK, " + columns
                + " FROM (" + balances(key, fromDt, toDt, yrStartDt, locId, secId, "Voucher.AcmastId = " + quote(acmastID))
                + ") b LEFT JOIN LocSec ON LocSec.LocSecId = b." + key.Substring(8) + " ORDER BY LocSec.Name");
        }

        private decimal getDecimal(string sql, IDbConnection connection)
        {
            string value = getString(sql, connection);
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        private string getValue(string column, string acmastID)
        {
            return getValue(column, acmastID, null);
        }

        private string getValue(string column, string acmastID, IDbConnection connection)
        {
            return getString("SELECT " + column + " FROM Acmast WHERE AcmastId = " + quote(acmastID), connection);
        }

        private int getInt(string column, string acmastID)
        {
            string value = getValue(column, acmastID);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        private bool isSet(string column, string acmastID, IDbConnection connection)
        {
            return getValue("isnull(" + column + ", 0)", acmastID, connection) == "1";
        }

        private DataSet getList(string condition)
        {
            return getDataSet(SELECT + condition + ORDER);
        }

        #region Accounts

        public void postOrder(DataSet ds, EntryEnum entry)
        {
            post(ds, entry);
        }

        public void fillByID(AccountDS ds, string acMastId)
        {
            foreach (string table in new string[] { "Acmast", "AcHdExtra", "AcLinkHasSub", "AcNoSec" })
            {
                fill(ds, table, "SELECT * FROM " + table + " WHERE AcmastId = " + quote(acMastId), string.Empty);
            }
        }

        /// <summary>
        /// Fills ds with the groups, or with the one account acmastID when it is given.
        /// </summary>
        public void getAcMastType(DataSet ds, string acmastID)
        {
            fill(ds, "Acmast", "SELECT * FROM Acmast WHERE " + (acmastID == null ? "Type = 1" : "AcmastId = " + quote(acmastID)) + " ORDER BY PrintOrder, Account", string.Empty);
        }

        public string getAcNameByID(string acmastID)
        {
            return getValue("Account", acmastID);
        }

        public string getAcNameKByID(string acmastID)
        {
            return getValue("AccountK", acmastID);
        }

        public string getAcPfix(string acmastID)
        {
            return getValue("Pfix", acmastID);
        }

        public string getVatClassId(string acmastID, IDbConnection connection)
        {
            return getValue("VatClassId", acmastID, connection);
        }

        public string getVatHeadId(string acmastID)
        {
            return getValue("VatHeadId", acmastID);
        }

        public string getAcActIdByID(string acmastID, IDbConnection connection)
        {
            return getValue("AcActId", acmastID, connection);
        }

        public string getPartyRefTypeByID(string acmastID)
        {
            return getValue("PartyRefType", acmastID);
        }

        public string getAcSuperIDByID(string acmastID)
        {
            return getValue("AcSuperId", acmastID);
        }

        public string getParentById(string acmastID)
        {
            return getValue("AcParentId", acmastID);
        }

        public string getPaySalDmdMastID(string acmastId)
        {
            return getValue("PaySalDmdMastId", acmastId);
        }

        public string getLnsCalcTmpId(string acmastID)
        {
            return getValue("LnSCalcTmpId", acmastID);
        }

        public string getTaxActID(string acmastID)
        {
            return getValue("TaxActId", acmastID);
        }

        public string getHomeLocIdByAcMastId(string strAcMastID)
        {
            return getValue("HomeLocId", strAcMastID);
        }

        public int getBalSheetByAcmastID(string acmastID)
        {
            return getInt("BalSheet", acmastID);
        }

        public int balSheet(string acmastId)
        {
            return getInt("BalSheet", acmastId);
        }

        public int getDpIntCalcType(string acmastID)
        {
            return getInt("DpIntCalcType", acmastID);
        }

        public int getTypeByAcmastID(string acmastID)
        {
            return getInt("Type", acmastID);
        }

        /// <summary>
        /// Whether the head has lines to sub-accounts (so it must keep HasSubAc).
        /// </summary>
        public bool isHasSubAc(string acmastId)
        {
            return getString("SELECT 1 FROM Voucher WHERE AcSubId IS NOT NULL AND AcmastId = " + quote(acmastId) + " LIMIT 1") == "1";
        }

        public bool isLinkSub(string acmastId)
        {
            return isSet("LinkSub", acmastId, null);
        }

        public bool isBillToBill(string acmastId, IDbConnection connection)
        {
            return isSet("BillToBill", acmastId, connection);
        }

        public bool isLnUsedMast(string acmastID)
        {
            return isSet("IsLnUsedMast", acmastID, null);
        }

        public bool isAcmastId(string acmastId)
        {
            return getValue("AcmastId", acmastId) != string.Empty;
        }

        /// <summary>
        /// The name of the head a sub-account is under.
        /// </summary>
        public string getAcNameByAcSubId(string acSubID)
        {
            return getString("SELECT Account.AcParentName FROM Account WHERE Account.AcmastId = " + quote(acSubID));
        }

        public string getAcParentNameByID(string acmastID)
        {
            return getString("SELECT Account.AcParentName FROM Account WHERE Account.AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// The id of the head (not group or sub-account) of that name, or an empty string.
        /// </summary>
        public string getByAccount(string account)
        {
            return getString("SELECT AcmastId FROM Acmast WHERE Type NOT IN (1, 3) AND Account = " + quote(account));
        }

        public string getByPfix(string pfix)
        {
            return getString("SELECT AcmastId FROM Acmast WHERE Type NOT IN (1, 3) AND Pfix = " + quote(pfix));
        }

        /// <summary>
        /// The highest id given by number (not the # ids of the system).
        /// </summary>
        public string getMaxAcmastID()
        {
            return getString("SELECT max(AcmastId) FROM Acmast WHERE AcmastId NOT LIKE '#%'");
        }

        /// <summary>
        /// The number series of the sub-accounts of a head at a location (and section, when given).
        /// </summary>
        public string getNomastid(string acheadId, string locId, string secId)
        {
            return getString("SELECT NomastId FROM AcNoSec WHERE AcmastId = " + quote(acheadId) + " AND LocId = " + quote(locId)
                + (string.IsNullOrEmpty(secId) ? string.Empty : " AND SecId = " + quote(secId)));
        }

        /// <summary>
        /// The properties of an account, the flags as 0 where they are not set.
        /// </summary>
        public DataSet getAcProperties(string acmastID, IDbConnection connection, IDbTransaction tran)
        {
            return getDataSet("SELECT AcmastId, Account, AccountK, AcSuperId, AcActId, AcParentId, AcParentName, AcParentNameK, Pfix, Type,"
                + " isnull(BalSheet, 0) AS BalSheet, isnull(LinkSub, 0) AS LinkSub, isnull(HasSubAc, 0) AS HasSubAc, isnull(BillToBill, 0) AS BillToBill,"
                + " isnull(InvEffect, 0) AS InvEffect, isnull(PrintOrder, 0) AS PrintOrder, IntToPr, IsVatHead, VatClassId, IntTrPrdType, IntwlPrdType,"
                + " IntwlPrd, DpIntCalcType, isnull(IsLnUsedMast, 0) AS IsLnUsedMast, LnUsdClassCode, isnull(IsUsdDispTrk, 0) AS IsUsdDispTrk,"
                + " isnull(IsUsdDispTlTrk, 0) AS IsUsdDispTlTrk, isnull(IsUsdRepayTrk, 0) AS IsUsdRepayTrk, isnull(IsUsdRepayTlTrk, 0) AS IsUsdRepayTlTrk,"
                + " NpaLnCode, PaySalDmdMastId, LnSCalcTmpId, TaxActId FROM Account WHERE AcmastId = " + quote(acmastID),
                tran == null ? connection : tran.Connection);
        }

        public DataSet getAccountDetailByID(string acMastID)
        {
            return getList("Account.AcmastId = " + quote(acMastID));
        }

        /// <summary>
        /// The groups at the top of the tree.
        /// </summary>
        public DataSet getAcTopTree()
        {
            return getList("Account.Type = 1 AND Account.AcParentId = '#ROOT'");
        }

        /// <summary>
        /// The groups and heads (not the sub-accounts).
        /// </summary>
        public DataSet getAcTree()
        {
            return getList("Account.Type <> 3");
        }

        public DataSet getAccountListByCondi(string condition)
        {
            return getList(HEADS + " AND " + condition);
        }

        public DataSet getAllAccountList()
        {
            return getList(HEADS);
        }

        public DataSet getAccountListWithoutAcPrefix(string filterCondiString)
        {
            return getDataSet("SELECT Account.AcmastId, Account.Account, Account.AccountK, Account.AcParentId, Account.AcParentName, Account.Type, Account.AcActId FROM Account WHERE "
                + HEADS + " AND " + filterCondiString + " ORDER BY Account.Account");
        }

        public DataSet getOtherAclistByCondi(string condition)
        {
            return getList(condition);
        }

        public DataSet getAcListByCondi(string dcondi, IDbConnection connection)
        {
            return getDataSet(SELECT + dcondi + ORDER, connection);
        }

        public DataSet getHasSubList(string filterString)
        {
            return getList(HEADS + " AND isnull(Account.HasSubAc, 0) = 1 AND " + filterString);
        }

        public DataSet getInvEffectList()
        {
            return getList(HEADS + " AND isnull(Account.InvEffect, 0) = 1");
        }

        public DataSet getBillToBillList()
        {
            return getList(HEADS + " AND isnull(Account.BillToBill, 0) = 1");
        }

        public DataSet getByActId(string actID)
        {
            return getList("Account.AcActId = " + quote(actID));
        }

        public DataSet getByAcSuperID(string acSuperID)
        {
            return getList(HEADS + " AND Account.AcSuperId = " + quote(acSuperID));
        }

        public DataSet getByParetId(string parentId)
        {
            return getList("Account.AcParentId = " + quote(parentId));
        }

        public DataSet getAclistByParentID(string parentID)
        {
            return getList(HEADS + " AND Account.AcParentId = " + quote(parentID));
        }

        /// <summary>
        /// The heads that meet the condition of a check (a parent, act or super group that is not there).
        /// </summary>
        public DataSet getInvalidAcList(string condition)
        {
            return getDataSet("SELECT Acmast.* FROM Acmast WHERE Type NOT IN (1, 3) AND " + condition + " ORDER BY Account");
        }

        /// <summary>
        /// The heads with their code and name (AccountPfix), for the account serial lists.
        /// </summary>
        public DataSet populateSerial()
        {
            return getDataSet("SELECT Account.*, coalesce(nullif(Account.Pfix, '') || ' ', '') || Account.Account AS AccountPfix FROM Account WHERE " + HEADS + ORDER);
        }

        public DataSet getAccountCounts()
        {
            return getDataSet("SELECT Type, count(*) AS Counts FROM Acmast GROUP BY Type ORDER BY Type");
        }

        public DataSet getByCommandString(string cmdString)
        {
            return getDataSet(cmdString);
        }

        public DataSet getByCommandString(string cmdString, IDbConnection connection)
        {
            return getDataSet(cmdString, connection);
        }

        #endregion

        #region Balances

        public decimal getOpbal(string strAcmastId, string strOpDate, string strLocId, string strSecId)
        {
            return getDecimal("SELECT isnull(sum(OpBal), 0) FROM (" + balances("Voucher.AcmastId", strOpDate, strOpDate, null, strLocId, strSecId, "Voucher.AcmastId = " + quote(strAcmastId)) + ") b", null);
        }

        public decimal getClbal(string strAcmastId, string strClDate, string strLocId, string strSecId)
        {
            return getDecimal("SELECT isnull(sum(ClBal), 0) FROM (" + balances("Voucher.AcmastId", strClDate, strClDate, null, strLocId, strSecId, "Voucher.AcmastId = " + quote(strAcmastId)) + ") b", null);
        }

        public decimal getOpBalByActId(string strActId, string strDate, string strLocation, string strSubLocation)
        {
            return getDecimal("SELECT isnull(sum(OpBal), 0) FROM (" + balances("Voucher.AcmastId", strDate, strDate, null, strLocation, strSubLocation, "Account.AcActId = " + quote(strActId)) + ") b", null);
        }

        public decimal getClBalByActId(string strActId, string strDate, string strLocation, string strSubLocation)
        {
            return getDecimal("SELECT isnull(sum(ClBal), 0) FROM (" + balances("Voucher.AcmastId", strDate, strDate, null, strLocation, strSubLocation, "Account.AcActId = " + quote(strActId)) + ") b", null);
        }

        public DataSet getClbalList(string filterCondiString, string strClDate, string strLocId, string strSecId)
        {
            return getHeadBalances("b.ClBal", strClDate, strClDate, null, strLocId, strSecId, filterCondiString, null);
        }

        public decimal getTotAcBalance(string acmastID, object acHeadID, object acSubID, string locID, string secID, bool isNonBlAllBal)
        {
            return getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, null, null, null);
        }

        public decimal getTotAcBalance(string acmastID, object acHeadID, object acSubID, string locID, string secID, bool isNonBlAllBal, string strYrStartDt)
        {
            return getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, strYrStartDt, null, null);
        }

        public decimal getTotAcBalance(string acmastID, object acHeadID, object acSubID, string locID, string secID, bool isNonBlAllBal, string strYrStartDt, IDbConnection connection)
        {
            return getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, strYrStartDt, connection, null);
        }

        /// <summary>
        /// The balance of a head (of its head and sub-account, when given) from all its lines; a head outside
        /// the balance sheet from the year start (strYrStartDt, else this year's), unless isNonBlAllBal.
        /// </summary>
        public decimal getTotAcBalance(string acmastID, object acHeadID, object acSubID, string locID, string secID, bool isNonBlAllBal, string strYrStartDt, IDbConnection connection, IDbTransaction tran)
        {
            string sql = "SELECT isnull(sum(Voucher.Cr - Voucher.Dr), 0) FROM AcTran Voucher JOIN Acmast ON Acmast.AcmastId = Voucher.AcmastId WHERE Voucher.AcmastId = " + quote(acmastID)
                + (acHeadID == null || acHeadID.ToString() == string.Empty ? string.Empty : " AND Voucher.AcHeadId = " + quote(acHeadID.ToString()))
                + (acSubID == null || acSubID.ToString() == string.Empty ? string.Empty : " AND Voucher.AcSubId = " + quote(acSubID.ToString()))
                + locSec("Voucher", locID, secID);
            if (!isNonBlAllBal)
            {
                sql += " AND (Acmast.BalSheet = 1 OR Voucher.Dt >= " + (string.IsNullOrEmpty(strYrStartDt) ? "FinYrStart(current_date)" : quote(strYrStartDt)) + ")";
            }
            return getDecimal(sql, tran == null ? connection : tran.Connection);
        }

        public DataSet getLocWiseBalance(string acmastID, string toDt, string secID)
        {
            return getLocSecBalances("Voucher.LocId", "b.ClBal AS CLBAL", acmastID, toDt, toDt, null, null, secID);
        }

        public DataSet getSecWiseBalance(string acmastID, string strFrmDt, string toDt, string locid, string secID)
        {
            return getLocSecBalances("Voucher.SecId", "b.ClBal AS CLBAL", acmastID, toDt, toDt, strFrmDt, locid, secID);
        }

        public DataSet getLocWiseRandDWithOp(string acmastID, string fdate, string tDate, string secID)
        {
            return getLocSecBalances("Voucher.LocId", "b.OpBal AS OPBAL, b.Dr AS DR, b.Cr AS CR, b.ClBal AS CLBAL", acmastID, fdate, tDate, null, null, secID);
        }

        public DataSet getSecWiseRandDWithOp(string acmastID, string strOpdt, string fdate, string tDate, string locid, string secID)
        {
            return getLocSecBalances("Voucher.SecId", "b.OpBal AS OPBAL, b.Dr AS DR, b.Cr AS CR, b.ClBal AS CLBAL", acmastID, fdate, tDate, strOpdt, locid, secID);
        }

        public DataSet getLedgerLocationwise(string strCondiString, string strFromDate, string toDate, string locID, string secID)
        {
            return getHeadBalances("b.OpBal, b.Dr, b.Cr, b.ClBal", strFromDate, toDate, null, locID, secID, strCondiString, null);
        }

        /// <summary>
        /// The balances of the heads at toDate (those outside the balance sheet from yrStartDt).
        /// </summary>
        public DataSet getBalSheet(string yrStartDt, string toDate, string location, string subLocation, string condiString, string orderSting)
        {
            return getHeadBalances("b.ClBal AS Balance", toDate, toDate, yrStartDt, location, subLocation, condiString, orderSting);
        }

        public DataSet getAcGroupLedger(string toDate, string strLocation, string strSubLocation, string strParentId, string condiString, string orderSting)
        {
            return getHeadBalances("b.ClBal AS Balance", toDate, toDate, null, strLocation, strSubLocation, "Account.AcParentId = " + quote(strParentId) + " AND " + condi(condiString), orderSting);
        }

        public DataSet getMultiAcGroupLedger(string toDate, string strLocID, string strSecID, string condiString, string orderSting)
        {
            return getHeadBalances("b.ClBal AS Balance", toDate, toDate, null, strLocID, strSecID, condiString, orderSting);
        }

        public DataSet getGeneralLedger(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString, bool includeCash)
        {
            return getHeadBalances("b.OpBal, b.Dr, b.Cr, b.ClBal", fromDate, toDate, null, strLocID, strSecID, (includeCash ? "1=1" : NOTCASH) + " AND " + condi(condiString), orderString);
        }

        /// <summary>
        /// The period's balance (Cr - Dr) of the trading heads.
        /// </summary>
        public DataSet getTradingAccount(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            return getHeadBalances("b.Cr - b.Dr AS Balance", fromDate, toDate, null, strLocID, strSecID, "Account.BalSheet = 2 AND " + condi(condiString), orderString);
        }

        /// <summary>
        /// The period's balance (Cr - Dr) of the profit and loss heads.
        /// </summary>
        public DataSet getPandL(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderSting)
        {
            return getHeadBalances("b.Cr - b.Dr AS Balance", fromDate, toDate, null, strLocID, strSecID, "Account.BalSheet = 3 AND " + condi(condiString), orderSting);
        }

        #endregion

        #region Receipts and disbursements

        /// <summary>
        /// The receipts (Cr) and disbursements (Dr) of the heads other than cash, under a parent when it is given.
        /// </summary>
        public DataSet getRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string parentId, string condiString, string orderSting)
        {
            return getHeadBalances("b.Dr, b.Cr", fromDate, toDate, null, strLocation, strSubLocation,
                NOTCASH + (string.IsNullOrEmpty(parentId) ? string.Empty : " AND Account.AcParentId = " + quote(parentId)) + " AND " + condi(condiString), orderSting);
        }

        /// <summary>
        /// The receipts and disbursements of the heads listed with commas (A1,A2).
        /// </summary>
        public DataSet getRandD(string acmastIdList, string fromDt, string toDt, string locID, string secID)
        {
            return getHeadBalances("b.Dr, b.Cr", fromDt, toDt, null, locID, secID, "Voucher.AcmastId IN (" + quote(acmastIdList).Replace(",", "','") + ")", null);
        }

        /// <summary>
        /// The receipts and disbursements with opening and closing balances, of a parent's heads or an act's
        /// heads when they are given (else of all but cash).
        /// </summary>
        public DataSet getRandDOpCl(string fromDate, string toDate, string locID, string secID, string parentId, string actid)
        {
            return getHeadBalances("b.OpBal, b.Dr, b.Cr, b.ClBal", fromDate, toDate, null, locID, secID,
                (string.IsNullOrEmpty(actid) ? NOTCASH : "Account.AcActId = " + quote(actid))
                + (string.IsNullOrEmpty(parentId) ? string.Empty : " AND Account.AcParentId = " + quote(parentId)), null);
        }

        /// <summary>
        /// getRandDOpCl with the Dr and Cr from the start of the financial year to toDate (FinDr, FinCr).
        /// </summary>
        public DataSet getRandDOpClandFinStarttoToDt(string fromDate, string toDate, string locID, string secID, string parentId, string condiString, string orderSting)
        {
            string condition = NOTCASH + (string.IsNullOrEmpty(parentId) ? string.Empty : " AND Account.AcParentId = " + quote(parentId)) + " AND " + condi(condiString);
            string yrStart = getString("SELECT to_char(FinYrStart(" + quote(fromDate) + "), 'YYYY-MM-DD')");
            return getDataSet("SELECT Account.AcmastId, " + NAMES + ", b.OpBal, b.Dr, b.Cr, b.ClBal, f.Dr AS FinDr, f.Cr AS FinCr FROM ("
                + balances("Voucher.AcmastId", fromDate, toDate, null, locID, secID, condition) + ") b JOIN Account ON Account.AcmastId = b.AcmastId LEFT JOIN ("
                + balances("Voucher.AcmastId", yrStart, toDate, null, locID, secID, condition) + ") f ON f.AcmastId = b.AcmastId"
                + order(orderSting, "Account.Pname, Account.Account"));
        }

        /// <summary>
        /// The receipts and disbursements of the heads other than cash by location, for the locations
        /// that meet the condition (on LocSec).
        /// </summary>
        public DataSet getRanDALL(string fromDate, string toDate, string condiString)
        {
            return getRanDALL(fromDate, toDate, condiString, string.Empty);
        }

        /// <summary>
        /// getRanDALL with the opening and closing balances, for the locations of dsLoc (column LocSecId).
        /// </summary>
        public DataSet getRanDALLWITHOP(string fromDate, string toDate, DataSet dsLoc)
        {
            List<string> locIds = new List<string>();
            foreach (DataRow row in dsLoc.Tables[0].Rows)
            {
                locIds.Add(quote(row["LocSecId"].ToString()));
            }
            locIds.Add("''");
            return getRanDALL(fromDate, toDate, "LocSec.LocSecId IN (" + string.Join(", ", locIds) + ")", ", b.OpBal AS OPBAL, b.ClBal AS CLBAL");
        }

        private DataSet getRanDALL(string fromDate, string toDate, string condiString, string opClColumns)
        {
            return getDataSet("SELECT Account.AcActId, b.AcmastId, Account.AcParentName, Account.AcParentNameK, Account.Account, Account.AccountK, Account.Pname,"
                + " b.LocId AS LocSecID, LocSec.Name AS LocSecName, b.Dr AS DR, b.Cr AS CR" + opClColumns
                + " FROM (" + balances("Voucher.AcmastId, Voucher.LocId", fromDate, toDate, null, null, null, NOTCASH)
                + ") b JOIN Account ON Account.AcmastId = b.AcmastId JOIN LocSec ON LocSec.LocSecId = b.LocId WHERE " + condi(condiString)
                + " ORDER BY LocSec.LocSecId, Account.Pname, Account.Account");
        }

        /// <summary>
        /// The credits (CR) and debits (DR) of a head (of all when it is not given) in the period, in one row.
        /// </summary>
        public DataSet getMonthWiseRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string acmastID, string condiString, string orderSting)
        {
            return getDataSet("SELECT sum(Voucher.Cr) AS CR, sum(Voucher.Dr) AS DR FROM Voucher WHERE " + LIVE + " AND " + period("Voucher", fromDate, toDate)
                + locSec("Voucher", strLocation, strSubLocation) + (string.IsNullOrEmpty(acmastID) ? string.Empty : " AND Voucher.AcmastId = " + quote(acmastID))
                + " AND " + condi(condiString));
        }

        public DataSet getDayWiseRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string acmastId, string condiString, string orderSting)
        {
            return getDataSet("SELECT Voucher.Dt, sum(Voucher.Dr) AS DR, sum(Voucher.Cr) AS CR FROM Voucher WHERE " + LIVE + " AND " + period("Voucher", fromDate, toDate)
                + locSec("Voucher", strLocation, strSubLocation) + (string.IsNullOrEmpty(acmastId) ? string.Empty : " AND Voucher.AcmastId = " + quote(acmastId))
                + " AND " + condi(condiString) + " GROUP BY Voucher.Dt" + order(orderSting, "Voucher.Dt"));
        }

        #endregion

        #region Linked heads

        /// <summary>
        /// The balance of the voucher lines that meet the conditions.
        /// </summary>
        public decimal getLinkedAcOpClBalance(string paraAcCondiString, string paraDtCondiString, string paraLocID, string paraSecID)
        {
            return getDecimal("SELECT isnull(sum(Voucher.Cr - Voucher.Dr), 0)" + LINKED + condi(paraAcCondiString) + " AND " + condi(paraDtCondiString)
                + locSec("Voucher", paraLocID, paraSecID), null);
        }

        /// <summary>
        /// The balances of the sub-accounts (AcSub) of linked heads, from their lines that meet the condition.
        /// </summary>
        public DataSet getLinkedAcBalance(string condiString, string strMastCondiString, string toDate, string locID, string secID, string orderString)
        {
            return getDataSet("SELECT LedgBalance.*, AcSub.Account AS Name, AcSub.AccountK AS NameK, AcHead.Account AS AcHead FROM ("
                + "SELECT Voucher.AcmastId, Voucher.AcHeadId, Voucher.AcSubId, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr, sum(Voucher.Cr - Voucher.Dr) AS Bal"
                + LINKED + condi(condiString) + locSec("Voucher", locID, secID) + " GROUP BY Voucher.AcmastId, Voucher.AcHeadId, Voucher.AcSubId) LedgBalance"
                + " JOIN Acmast AcSub ON AcSub.AcmastId = LedgBalance.AcSubId LEFT JOIN Acmast AcHead ON AcHead.AcmastId = LedgBalance.AcHeadId WHERE "
                + condi(strMastCondiString) + order(orderString, "AcSub.Account"));
        }

        /// <summary>
        /// The sub-accounts of linked heads with their opening balance (to strFDate), the Dr and Cr of the
        /// period (strCondiString) and the closing balance (to toDate).
        /// </summary>
        public DataSet getLinkedAcBalanceDetail(string condiString, string strCondiString, string strMastCondiString, string strFDate, string toDate, string locID, string secID, string orderString)
        {
            string inPeriod = condi(strCondiString).Replace("> =", ">=");
            return getDataSet("SELECT LedgBalance.*, AcSub.Account AS Name, AcSub.AccountK AS NameK, AcHead.Account AS AcHead FROM ("
                + "SELECT Voucher.AcmastId, Voucher.AcHeadId, Voucher.AcSubId, sum(CASE WHEN Voucher.Dt <= " + quote(strFDate) + " THEN Voucher.Cr - Voucher.Dr ELSE 0 END) AS OpBal,"
                + " sum(CASE WHEN " + inPeriod + " THEN Voucher.Dr ELSE 0 END) AS Dr, sum(CASE WHEN " + inPeriod + " THEN Voucher.Cr ELSE 0 END) AS Cr,"
                + " sum(Voucher.Cr - Voucher.Dr) AS Bal" + LINKED + condi(condiString) + " AND Voucher.Dt <= " + quote(toDate) + locSec("Voucher", locID, secID)
                + " GROUP BY Voucher.AcmastId, Voucher.AcHeadId, Voucher.AcSubId) LedgBalance"
                + " JOIN Acmast AcSub ON AcSub.AcmastId = LedgBalance.AcSubId LEFT JOIN Acmast AcHead ON AcHead.AcmastId = LedgBalance.AcHeadId WHERE "
                + condi(strMastCondiString) + order(orderString, "AcSub.Account"));
        }

        /// <summary>
        /// The balances by linked head (AcHeadId) from the day totals that meet the condition.
        /// </summary>
        public DataSet getLinkedAcHeadBalanceList(string condiString)
        {
            return getDataSet("SELECT Trig_DayAc.AcmastId, Trig_DayAc.AcHeadId, AcHead.Account AS AcHead, sum(Trig_DayAc.Dr) AS Dr, sum(Trig_DayAc.Cr) AS Cr,"
                + " sum(Trig_DayAc.Cr - Trig_DayAc.Dr) AS Bal FROM Trig_DayAc LEFT JOIN Acmast AcHead ON AcHead.AcmastId = Trig_DayAc.AcHeadId"
                + " WHERE Trig_DayAc.AcHeadId IS NOT NULL AND " + condi(condiString) + " GROUP BY Trig_DayAc.AcmastId, Trig_DayAc.AcHeadId, AcHead.Account ORDER BY AcHead.Account");
        }

        public DataSet getALLLinkedAcGroupBalanceList(string condiString)
        {
            return getDataSet("SELECT Voucher.AcmastId, Voucher.AcHeadId, AcHead.Account AS AcHead, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr,"
                + " sum(Voucher.Cr - Voucher.Dr) AS Bal FROM Voucher LEFT JOIN Acmast AcHead ON AcHead.AcmastId = Voucher.AcHeadId"
                + " WHERE " + LIVE + " AND Voucher.AcHeadId IS NOT NULL AND " + condi(condiString) + " GROUP BY Voucher.AcmastId, Voucher.AcHeadId, AcHead.Account ORDER BY AcHead.Account");
        }

        /// <summary>
        /// The opening balance, Dr and Cr of a linked head by the head it links (AcHeadId), a head outside
        /// the balance sheet from strYrStartDt.
        /// </summary>
        public DataSet getRanddwithOpByLinkAc(string acMastId, string fromDt, string toDt, string strYrStartDt, string locID, string secID)
        {
            return getDataSet("SELECT b.AcHeadId, b.OpBal, b.Dr, b.Cr, b.ClBal FROM ("
                + balances("Voucher.AcHeadId", fromDt, toDt, strYrStartDt, locID, secID, "Voucher.AcmastId = " + quote(acMastId)) + ") b");
        }

        /// <summary>
        /// The balances (Bal) of the sub-accounts (AcSubView) from the lines that meet the conditions.
        /// </summary>
        public DataSet getAcLedgerbalance(string condistring, string balCondiString, string dtCondiString, string acsubViewCondiString, string orderstring)
        {
            return getDataSet("SELECT LedgBalance.*, AcSubView.Account AS Name, AcSubView.AccountK AS NameK, AcSubView.Pfix FROM ("
                + "SELECT Voucher.AcSubId AS AcmastId, Voucher.AcHeadId, sum(Voucher.Cr - Voucher.Dr) AS Bal" + LINKED + condi(condistring) + " AND " + condi(dtCondiString)
                + " GROUP BY Voucher.AcSubId, Voucher.AcHeadId) LedgBalance JOIN Acmast AcSubView ON AcSubView.AcmastId = LedgBalance.AcmastId WHERE "
                + condi(balCondiString) + " AND " + condi(acsubViewCondiString) + order(orderstring, "AcSubView.Account"));
        }

        /// <summary>
        /// The lines of the linked heads with their sub-account (party).
        /// </summary>
        public DataSet getLinkedTranListPartyWise(string filterString, string orderString)
        {
            return getDataSet("SELECT Voucher.*, Billmast.BillNo, AcSub.Account AS Party, AcSub.AccountK AS PartyK FROM Voucher"
                + " JOIN Acmast AcSub ON AcSub.AcmastId = Voucher.AcSubId LEFT JOIN Billmast ON Billmast.BillmastId = Voucher.BillmastId WHERE "
                + condi(filterString) + order(orderString, "AcSub.Account, Voucher.Dt"));
        }

        #endregion

        #region Ledgers and day books

        public DataSet getAcLedger(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderSting)
        {
            return getDataSet(LINES + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocId, strSecId) + " AND " + condi(condiString)
                + order(orderSting, "Voucher.Dt, Voucher.BillmastId"));
        }

        public DataSet getMultiAcLedger(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderSting)
        {
            return getDataSet(LINES + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocId, strSecId) + " AND " + condi(condiString)
                + order(orderSting, "Account.Pname, Account.Account, Voucher.Dt, Voucher.BillmastId"));
        }

        /// <summary>
        /// The lines of each voucher to each head, summed.
        /// </summary>
        public DataSet getAcLedgerEntrywiseSummerised(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderSting)
        {
            return getDataSet("SELECT Voucher.Dt, Voucher.BillmastId, Billmast.BillNo, Voucher.AcmastId, Account.Account, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr"
                + " FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId LEFT JOIN Billmast ON Billmast.BillmastId = Voucher.BillmastId WHERE " + LIVE + " AND "
                + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocId, strSecId) + " AND " + condi(condiString)
                + " GROUP BY Voucher.Dt, Voucher.BillmastId, Billmast.BillNo, Voucher.AcmastId, Account.Account" + order(orderSting, "Voucher.Dt, Voucher.BillmastId"));
        }

        /// <summary>
        /// The voucher lines of the period; those entered by the user when it is given.
        /// </summary>
        public DataSet getDayBook(string fromDate, string toDate, string location, string subLocation, string condiString, string strUserID)
        {
            return getDataSet(LINES + period("Voucher", fromDate, toDate) + locSec("Voucher", location, subLocation) + " AND " + condi(condiString)
                + (string.IsNullOrEmpty(strUserID) ? string.Empty : " AND Billmast.UserId = " + quote(strUserID)) + " ORDER BY Voucher.Dt, Voucher.BillmastId, Voucher.VoucherId");
        }

        public DataSet getDayBookForGalsaZa(string fromDate, string toDate, string location, string subLocation, string condiString, string orderString)
        {
            return getDataSet(LINES + period("Voucher", fromDate, toDate) + locSec("Voucher", location, subLocation) + " AND " + condi(condiString)
                + order(orderString, "Voucher.Dt, Voucher.BillmastId, Voucher.VoucherId"));
        }

        /// <summary>
        /// The day totals of each head.
        /// </summary>
        public DataSet getDayBookForGalsaZa1(string fromDate, string toDate, string locId, string secId, string condiString, string orderString)
        {
            return getAcDailyTransaction(fromDate, toDate, locId, secId, condiString, orderString);
        }

        public DataSet getAcDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet("SELECT Voucher.Dt, Voucher.AcmastId, Account.Account, Account.AccountK, Account.Pname, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr"
                + " FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE " + LIVE + " AND " + period("Voucher", fromDate, toDate)
                + locSec("Voucher", strLocation, strSubLocation) + " AND " + condi(condiString)
                + " GROUP BY Voucher.Dt, Voucher.AcmastId, Account.Account, Account.AccountK, Account.Pname" + order(orderString, "Voucher.Dt, Account.Pname"));
        }

        /// <summary>
        /// The totals of each voucher by head, for a day book with a column to a head.
        /// </summary>
        public DataSet getMultiColumnDayBook(string fromDate, string toDate, string location, string subLocation, string condiString, string orderString)
        {
            return getAcLedgerEntrywiseSummerised(fromDate, toDate, location, subLocation, condiString, orderString);
        }

        /// <summary>
        /// The day totals of each voucher type.
        /// </summary>
        public DataSet getVchWiseDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet("SELECT Voucher.Dt, Voucher.VcTypeId, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE " + LIVE + " AND "
                + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocation, strSubLocation) + " AND " + condi(condiString)
                + " GROUP BY Voucher.Dt, Voucher.VcTypeId" + order(orderString, "Voucher.Dt, Voucher.VcTypeId"));
        }

        /// <summary>
        /// The day totals of the lines by cash (CR, DR) and by adjustment (AJCR, AJDR: vouchers without cash).
        /// </summary>
        public DataSet getTranSactionSummary(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet("SELECT Voucher.Dt, sum(CASE WHEN " + CASHBILL + " THEN Voucher.Cr ELSE 0 END) AS CR, sum(CASE WHEN " + CASHBILL + " THEN 0 ELSE Voucher.Cr END) AS AJCR,"
                + " sum(CASE WHEN " + CASHBILL + " THEN Voucher.Dr ELSE 0 END) AS DR, sum(CASE WHEN " + CASHBILL + " THEN 0 ELSE Voucher.Dr END) AS AJDR"
                + " FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE " + LIVE + " AND " + period("Voucher", fromDate, toDate)
                + locSec("Voucher", strLocation, strSubLocation) + " AND " + condi(condiString) + " GROUP BY Voucher.Dt" + order(orderString, "Voucher.Dt"));
        }

        public DataSet getDayWiseTranbalList(string fromDt, string toDt, string locID, string secID, string condiString)
        {
            return getDataSet("SELECT Voucher.Dt, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr, sum(Voucher.Cr - Voucher.Dr) AS Bal FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE " + LIVE + " AND "
                + period("Voucher", fromDt, toDt) + locSec("Voucher", locID, secID) + " AND " + condi(condiString) + " GROUP BY Voucher.Dt ORDER BY Voucher.Dt");
        }

        /// <summary>
        /// The vouchers (Billmast) that meet the conditions, with the name of their head.
        /// </summary>
        public DataSet getJournalList(string filterCondiString, string dtCondiString, string orderString)
        {
            return getDataSet("SELECT Billmast.*, Account.Account, Account.AccountK FROM Billmast LEFT JOIN Account ON Account.AcmastId = Billmast.AcmastId WHERE "
                + condi(filterCondiString) + " AND " + condi(dtCondiString) + order(orderString, "Billmast.Dt, Billmast.VcNo"));
        }

        /// <summary>
        /// The vouchers of a day at a location that pass through the inter-sole head (#IS), with its Dr and Cr.
        /// </summary>
        public DataSet getInterSoleDayBook(string dt, string locId)
        {
            return getDataSet("SELECT Billmast.*, Voucher.Dr AS IsDr, Voucher.Cr AS IsCr FROM Billmast JOIN Voucher ON Voucher.BillmastId = Billmast.BillmastId AND Voucher.AcmastId = '#IS'"
                + " WHERE Billmast.Dt = " + quote(dt) + " AND Billmast.LocId = " + quote(locId) + " ORDER BY Billmast.BillmastId");
        }

        /// <summary>
        /// The other lines of the vouchers of getInterSoleDayBook.
        /// </summary>
        public DataSet getInterSoleDayBookDetails(string dt, string locId)
        {
            return getDataSet(LINES + "Voucher.AcmastId <> '#IS' AND Voucher.BillmastId IN (SELECT BillmastId FROM Voucher WHERE AcmastId = '#IS' AND Dt = " + quote(dt)
                + " AND LocId = " + quote(locId) + ") ORDER BY Voucher.BillmastId, Voucher.VoucherId");
        }

        /// <summary>
        /// The lines other than cash of the vouchers with a cash line, summed by head (and by voucher type when isBilltypewiseSum is 1).
        /// </summary>
        public DataSet getCashChittaSummerised(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderString, int isBilltypewiseSum)
        {
            string keys = "Voucher.AcmastId, " + NAMES + (isBilltypewiseSum == 1 ? ", Voucher.VcTypeId" : string.Empty);
            return getDataSet("SELECT " + keys + ", sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr FROM Voucher JOIN Account ON Account.AcmastId = Voucher.AcmastId WHERE " + LIVE + " AND "
                + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocId, strSecId) + " AND " + NOTCASH + " AND " + CASHBILL + " AND " + condi(condiString)
                + " GROUP BY " + keys + order(orderString, "Account.Pname, Account.Account"));
        }

        public DataSet getCashChittaDetail(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet(LINES + period("Voucher", fromDate, toDate) + locSec("Voucher", strLocation, strSubLocation) + " AND " + NOTCASH + " AND " + CASHBILL
                + " AND " + condi(condiString) + order(orderString, "Voucher.Dt, Voucher.BillmastId"));
        }

        #endregion

        #region Sales with tax break-up

        /// <summary>
        /// The sale (lines to heads that are not VAT heads) and tax (lines to VAT heads) of each voucher
        /// and VAT class, less the line of the voucher's party head.
        /// </summary>
        public DataSet getAcSalesRegWithTaxBreakUp(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            return getSalesWithTax("Billmast.BillmastId, Billmast.Dt, Billmast.BillNo, Billmast.AcmastId, Party.Account, Voucher.VatClassId",
                fromDate, toDate, strLocID, strSecID, condiString, order(orderString, "Billmast.Dt, Billmast.BillNo"));
        }

        /// <summary>
        /// The sale and tax of each party head and VAT class.
        /// </summary>
        public DataSet getSummerisedAcSalesWithTaxBreakUp(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            return getSalesWithTax("Billmast.AcmastId, Party.Account, Voucher.VatClassId", fromDate, toDate, strLocID, strSecID, condiString, order(orderString, "Party.Account"));
        }

        private DataSet getSalesWithTax(string keys, string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderBy)
        {
            return getDataSet("SELECT " + keys + ", sum(CASE WHEN isnull(Head.IsVatHead, 0) = 1 THEN 0 ELSE Voucher.Cr - Voucher.Dr END) AS SaleAmt,"
                + " sum(CASE WHEN isnull(Head.IsVatHead, 0) = 1 THEN Voucher.Cr - Voucher.Dr ELSE 0 END) AS TaxAmt FROM Billmast"
                + " JOIN Voucher ON Voucher.BillmastId = Billmast.BillmastId JOIN Acmast Head ON Head.AcmastId = Voucher.AcmastId"
                + " LEFT JOIN Acmast Party ON Party.AcmastId = Billmast.AcmastId WHERE " + LIVE + " AND Voucher.AcmastId <> isnull(Billmast.AcmastId, '') AND "
                + period("Billmast", fromDate, toDate) + locSec("Billmast", strLocID, strSecID) + " AND " + condi(condiString) + " GROUP BY " + keys + orderBy);
        }

        #endregion
    }
}
