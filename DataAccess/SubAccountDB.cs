/*
 * Builds the SQL for sub accounts and runs it through the inherited getString, getDataSet and fill
 * helpers. Most queries share a few fragment builders: condi wraps a caller condition, orderBy
 * fixes the sort, locSec and dtRange add location, section and date filters, and voucherSum and
 * balance turn voucher rows into sums inside a SELECT. Ids go through quote, while conditions,
 * orders, id lists and view names are spliced in as raw SQL text, so callers pass them already
 * formed. Queries can run on a given connection or on the connection of a transaction, through on.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the sub accounts: the Acmast rows of type 3 (the view AcSub) under an account
    /// (AcParentId), their names (AcmastK), extras (AcExtra), opening balances (AcOpBal) and the
    /// voucher rows posted to them (Voucher.AcSubId). A balance is credit less debit.
    /// </summary>
    public class SubAccountDB : DataBase
    {
        /// <summary>
        /// The text ends in WHERE, so each caller appends a condition straight after it.
        /// </summary>
        private const string SELECT = "SELECT AcSub.* FROM AcSub WHERE ";
        /// <summary>
        /// The text begins with " AND ", so it can follow any existing condition in a voucher WHERE
        /// clause.
        /// </summary>
        private const string LIVE = " AND " + VoucherDB.LIVE;
        /// <summary>
        /// Sums every AcOpBal row of the sub account, with no date, location or section filter.
        /// Every balance built from it therefore starts from the full opening balance, whatever the
        /// period. A sub account with no opening rows counts as 0.
        /// </summary>
        private const string OPENING = "isnull((SELECT sum(AcOpBal.OpBal) FROM AcOpBal WHERE AcOpBal.AcMastId = AcSub.AcmastId), 0)";

        /// <summary>
        /// An empty condition becomes "1=1", so the text after AND stays valid. A non-empty one is
        /// put in brackets, so "a OR b" cannot escape the AND that comes before it.
        /// </summary>
        private static string condi(string condition)
        {
            return string.IsNullOrEmpty(condition) ? "1=1" : "(" + condition + ")";
        }

        /// <summary>
        /// Examples: "Name" becomes " ORDER BY Name"; " order by Name" is kept as it is, with a
        /// space in front; null or blank gives the default order. The check ignores case and
        /// leading spaces.
        /// </summary>
        private static string orderBy(string order, string defaultOrder)
        {
            if (string.IsNullOrEmpty(order) || order.Trim() == string.Empty)
            {
                return " ORDER BY " + defaultOrder;
            }
            return order.Trim().ToUpper().StartsWith("ORDER BY") ? " " + order : " ORDER BY " + order;
        }

        /// <summary>
        /// The condition on the location and section of a table; none for an empty id or #ALL.
        /// </summary>
        private static string locSec(string table, string locID, string secID)
        {
            // Each filter starts with " AND ", so the result can be empty or appended after any
            // existing condition.
            string sql = string.Empty;
            // Example: locID "L1" with secID "#ALL" adds only the LocId filter; both empty add
            // nothing.
            if (!string.IsNullOrEmpty(locID) && locID != "#ALL")
            {
                sql += " AND " + table + ".LocId = " + quote(locID);
            }
            if (!string.IsNullOrEmpty(secID) && secID != "#ALL")
            {
                sql += " AND " + table + ".SecId = " + quote(secID);
            }
            return sql;
        }

        /// <summary>
        /// Each missing date drops its bound. With only toDate given, the range runs from the first
        /// voucher up to and including toDate.
        /// </summary>
        private static string dtRange(string fromDate, string toDate)
        {
            return (string.IsNullOrEmpty(fromDate) ? string.Empty : " AND Voucher.Dt >= " + quote(fromDate))
                + (string.IsNullOrEmpty(toDate) ? string.Empty : " AND Voucher.Dt <= " + quote(toDate));
        }

        /// <summary>
        /// The sum of an amount over the live voucher rows of an AcSub row in its own account.
        /// </summary>
        private static string voucherSum(string amount, string condition)
        {
            // Matches a voucher on both its sub account and the parent account. A voucher row with
            // this AcSubId but posted under some other AcmastId does not count. Summing no rows
            // gives NULL, which isnull turns into 0.
            return "isnull((SELECT sum(" + amount + ") FROM Voucher WHERE Voucher.AcSubId = AcSub.AcmastId AND Voucher.AcmastId = AcSub.AcParentId"
                + LIVE + " AND " + condition + "), 0)";
        }

        /// <summary>
        /// Example: opening 100 with vouchers Cr 50 and Dr 30 gives 100 + (50 - 30) = 120. A
        /// positive balance means credit exceeds debit.
        /// </summary>
        private static string balance(string condition)
        {
            return "(" + OPENING + " + " + voucherSum("Voucher.Cr - Voucher.Dr", condition) + ")";
        }

        /// <summary>
        /// A given connection takes priority. Without one, the transaction's connection is used;
        /// with neither, null is passed on to the base helpers.
        /// </summary>
        private static IDbConnection on(IDbConnection connection, IDbTransaction tran)
        {
            return connection ?? (tran == null ? null : tran.Connection);
        }

        /// <summary>
        /// Only the empty string maps to 0. Any other text must parse as a decimal, or
        /// decimal.Parse throws.
        /// </summary>
        private decimal getDecimal(string sql, IDbConnection connection)
        {
            string value = getString(sql, connection);
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        /// <summary>
        /// An empty result gives 0, and any other text must be an integer. This means the count and
        /// the flag queries below return 0 for a missing row.
        /// </summary>
        private int getInt(string sql)
        {
            string value = getString(sql);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        /// <summary>
        /// The column text is spliced in as is. That lets getShortAc pass a whole expression in
        /// place of a column name.
        /// </summary>
        private string getField(string column, string acmastID)
        {
            return getString("SELECT " + column + " FROM AcSub WHERE AcSub.AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// Fills three tables of the dataset: the account row, its local-language names and its
        /// extras. The table names given here must match those of SubAccountDS.
        /// </summary>
        public void fillByID(SubAccountDS ds, string acmastID)
        {
            fill(ds, "AcMast", "SELECT * FROM Acmast WHERE AcMastId = " + quote(acmastID), string.Empty);
            fill(ds, "AcmastK", "SELECT * FROM AcmastK WHERE AcMastId = " + quote(acmastID), string.Empty);
            fill(ds, "AcExtra", "SELECT * FROM AcExtra WHERE AcMastId = " + quote(acmastID), string.Empty);
        }

        public DataSet getByAcParentID(string acParentID, int T)
        {
            // A NULL T counts as 0. So T = 0 takes both the rows with no state and those in state
            // 0.
            return getDataSet(SELECT + "AcSub.AcParentId = " + quote(acParentID) + " AND isnull(AcSub.T, 0) = " + T + " ORDER BY AcSub.Account");
        }

        public DataSet getPlaceByAcMastId(string acmastID)
        {
            return getDataSet("SELECT AcSub.AcmastId, AcSub.PlaceId, AcSub.Post, AcSub.PinCode FROM AcSub WHERE AcSub.AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// The parent account of a sub account.
        /// </summary>
        public DataSet getPAcMastDetByID(string acmastID)
        {
            // The inner join means a sub account whose parent row is missing yields an empty set.
            return getDataSet("SELECT Parent.* FROM AcSub JOIN Acmast AS Parent ON Parent.AcMastId = AcSub.AcParentId WHERE AcSub.AcmastId = " + quote(acmastID));
        }

        public string getByAccount(string account)
        {
            // Searches by account number across all parents. getByAccount with acParentID narrows
            // the search to one account.
            return getString("SELECT AcmastId FROM AcSub WHERE Account = " + quote(account));
        }

        public string getByAccount(string account, string acParentID)
        {
            return getString("SELECT AcmastId FROM AcSub WHERE Account = " + quote(account) + " AND AcParentId = " + quote(acParentID));
        }

        public DataSet getEntityproperty(string acmastID)
        {
            return getEntityproperty(acmastID, null);
        }

        public DataSet getEntityproperty(string acmastID, IDbTransaction tran)
        {
            // Always passes null as the connection, so the query runs on the transaction's
            // connection, or on none when tran is null.
            return getDataSet(SELECT + "AcSub.AcmastId = " + quote(acmastID), on(null, tran));
        }

        /// <summary>
        /// Whether the account has sub accounts.
        /// </summary>
        public bool isSubAcFound(string acmastID)
        {
            // Counts direct children only, that is rows whose AcParentId is this account.
            return getInt("SELECT count(*) FROM AcSub WHERE AcParentId = " + quote(acmastID)) > 0;
        }

        /// <summary>
        /// The sub accounts of an account with their local-language names and party numbers;
        /// order is empty or starts with ORDER BY.
        /// </summary>
        public DataSet getByAcParentIDDetail(string acParentID, string condition, string order)
        {
            // The left joins keep sub accounts that have no AcmastK row or no party. Their NameK,
            // PNameK and PartyNo are then NULL.
            return getDataSet("SELECT AcSub.*, AcmastK.NameK, AcmastK.PNameK, PartyMast.PartyNo FROM AcSub"
                + " LEFT JOIN AcmastK ON AcmastK.AcMastId = AcSub.AcmastId LEFT JOIN PartyMast ON PartyMast.PartyMastId = AcSub.PartyMastId"
                + " WHERE AcSub.AcParentId = " + quote(acParentID) + " AND " + condi(condition) + " " + order);
        }

        /// <summary>
        /// A sub account with the properties of its parent, party and location, and its balance
        /// as on balDate (all its vouchers when balDate is empty).
        /// </summary>
        public DataSet getSubAccountProperties(string acmastID, string balDate, IDbConnection connection)
        {
            // Bal uses balance, so it adds the opening balance to the credit-less-debit sum of the
            // vouchers up to balDate. Flags such as IsClosed, BillToBill and T come back as 0
            // instead of NULL. The inner join with Parent drops a sub account whose parent row is
            // missing.
            return getDataSet("SELECT AcSub.AcmastId, AcSub.AcParentId, Parent.AcSuperId, Parent.AcActId, Parent.Name AS AcParentName,"
                + " Parent.Pfix AS AcPfix, isnull(Parent.BillToBill, 0) AS AcBillToBill, AcSub.Account, AcSub.Salute, AcSub.Name,"
                + " AcSub.PRelation, AcSub.PName, AcSub.DoorNo, AcSub.Add1, AcSub.Add2, AcSub.Add3, AcSub.Post, AcSub.PinCode,"
                + " AcSub.OfficePhoneCode, AcSub.OfficePhoneNo, AcSub.ResPhoneCode, AcSub.ResPhoneNo, AcSub.TinNo, AcSub.EccNo,"
                + " AcSub.CstNo, PartyMast.PartyNo, AcSub.PartyMastId, AcSub.LocId, AcSub.SecId, AcSub.BirthDt, AcSub.AcOpenDt,"
                + " isnull(AcSub.IsClosed, 0) AS IsClosed, AcSub.FreezeType, AcSub.ActiveType, AcSub.MobileNo, AcSub.PanNo,"
                + " AcSub.CollectorSubId, PartyMast.MemHdPfix, PartyMast.MemberNo, LocSec.Name AS BrName, LocSec.BrPfix,"
                + " isnull(AcSub.T, 0) AS T, AcSub.UcId, AcSub.AcSubParentId, AcSub.AcSubBaseId, AcSub.PriPartyMastId,"
                + " AcSub.ContactPerson, AcSub.AadharIdNo, AcSub.VoterIdNo, AcSub.PassportNo, AcSub.DlNo, AcSub.RationCrdNo,"
                + " AcSub.GstNo, AcSub.StateId, " + balance(string.IsNullOrEmpty(balDate) ? "1=1" : "Voucher.Dt <= " + quote(balDate)) + " AS Bal"
                + " FROM AcSub JOIN Acmast AS Parent ON Parent.AcMastId = AcSub.AcParentId"
                + " LEFT JOIN PartyMast ON PartyMast.PartyMastId = AcSub.PartyMastId LEFT JOIN LocSec ON LocSec.LocSecId = AcSub.LocId"
                + " WHERE AcSub.AcmastId = " + quote(acmastID), connection);
        }

        public int isClosed(string acmastID)
        {
            // Returns the flag as an int. It is 0 when the flag is NULL or no such sub account
            // exists.
            return getInt("SELECT isnull(IsClosed, 0) FROM AcSub WHERE AcmastId = " + quote(acmastID));
        }

        public DataSet getSubAcEligibleStatus(string acmastID)
        {
            // Every flag is mapped from NULL to 0, and AcOpenDt is returned under the name Dt.
            return getDataSet("SELECT AcmastId, isnull(IsClosed, 0) AS IsClosed, isnull(T, 0) AS T, isnull(FreezeType, 0) AS FreezeType,"
                + " isnull(ActiveType, 0) AS ActiveType, UcId, AcOpenDt AS Dt FROM AcSub WHERE AcmastId = " + quote(acmastID));
        }

        public int isDisabled(string acmastID)
        {
            // The value is the T state column, with NULL read as 0.
            return getInt("SELECT isnull(T, 0) FROM AcSub WHERE AcmastId = " + quote(acmastID));
        }

        public string getUCID(string acmastID)
        {
            return getField("UcId", acmastID);
        }

        public int getActiveType(string acmastID)
        {
            return getInt("SELECT isnull(ActiveType, 0) FROM AcSub WHERE AcmastId = " + quote(acmastID));
        }

        public string getAcParentID(string acmastID)
        {
            return getField("AcParentId", acmastID);
        }

        public string getAccountNo(string acmastID, IDbConnection connection)
        {
            return getString("SELECT Account FROM AcSub WHERE AcmastId = " + quote(acmastID), connection);
        }

        public string getName(string acmastID)
        {
            return getField("Name", acmastID);
        }

        public string getEccNo(string acmastID)
        {
            return getField("EccNo", acmastID);
        }

        public string getSecID(string acmastID)
        {
            return getField("SecId", acmastID);
        }

        public string getLocID(string acmastID)
        {
            return getField("LocId", acmastID);
        }

        public string getPartyMastID(string acmastID)
        {
            return getField("PartyMastId", acmastID);
        }

        public string getPanNo(string acmastID)
        {
            return getField("PanNo", acmastID);
        }

        public string getAcSubBaseId(string acmastID)
        {
            return getField("AcSubBaseId", acmastID);
        }

        public string getSubAcNote(string acmastID)
        {
            return getField("Note", acmastID);
        }

        /// <summary>
        /// The note of any account (sub account or not).
        /// </summary>
        public string getAcNote(string acmastID)
        {
            return getString("SELECT Note FROM Acmast WHERE AcMastId = " + quote(acmastID));
        }

        /// <summary>
        /// The account number without the location and section prefixes: prefix, number and suffix.
        /// </summary>
        public string getShortAc(string acmastID)
        {
            // Example: Pfix "A", Vcno 12 and Sfix "" give "A12". A NULL Vcno becomes 0, so "A"
            // with no number reads "A0".
            return getField("trim(isnull(Pfix, '') || isnull(Vcno, 0) || isnull(Sfix, ''))", acmastID);
        }

        public string getNameK(string acmastID)
        {
            return getString("SELECT NameK FROM AcmastK WHERE AcMastId = " + quote(acmastID));
        }

        public DataSet getSubAcList(string condition)
        {
            return getSubAcList(condition, null);
        }

        public DataSet getSubAcList(string condition, IDbConnection connection)
        {
            // A missing condition lists every sub account, sorted by account number.
            return getDataSet(SELECT + condi(condition) + " ORDER BY AcSub.Account", connection);
        }

        /// <summary>
        /// The numbers and names of the sub accounts of a quoted list ('a','b').
        /// </summary>
        public DataSet getAcNoAndNameList(string acSubIDList)
        {
            // The list is spliced in as it stands, so it must already be quoted and
            // comma-separated, such as 'a','b'.
            return getDataSet("SELECT AcmastId, Account, Name FROM AcSub WHERE AcmastId IN (" + acSubIDList + ") ORDER BY Account");
        }

        public DataSet getAcnoAndNameByID(string acmastID)
        {
            return getDataSet("SELECT AcmastId, Account, Name FROM AcSub WHERE AcmastId = " + quote(acmastID));
        }

        public string getAcmastID(string condition)
        {
            // Sorting by id makes the lowest matching id come first when the condition takes
            // several rows.
            return getString("SELECT AcmastId FROM AcSub WHERE " + condi(condition) + " ORDER BY AcmastId");
        }

        public DataSet getSubAccountByAcParentIDandPartyMastId(string acParentID, string partyMastID)
        {
            // Filters on both the parent account and the party, so one party can have several sub
            // accounts under the same account.
            return getDataSet(SELECT + "AcSub.AcParentId = " + quote(acParentID) + " AND AcSub.PartyMastId = " + quote(partyMastID) + " ORDER BY AcSub.Account");
        }

        public DataSet getAcMastIDByPartyMastID(string acParentID, string partyMastID, string extraCondition)
        {
            // An empty extraCondition adds only "1=1", leaving the parent and party filters alone.
            return getDataSet("SELECT AcSub.AcmastId FROM AcSub WHERE AcSub.AcParentId = " + quote(acParentID)
                + " AND AcSub.PartyMastId = " + quote(partyMastID) + " AND " + condi(extraCondition) + " ORDER BY AcSub.AcmastId");
        }

        public DataSet getAcExtaRowByAcMastID(string acmastID)
        {
            return getDataSet("SELECT AcExtra.* FROM AcExtra WHERE AcMastId = " + quote(acmastID));
        }

        /// <summary>
        /// The licence expiry date of a sub account: null when it has no extras, else the date or DBNull.
        /// </summary>
        public object getLicenceExpDate(string acmastID, IDbConnection connection)
        {
            // Takes the first table of the returned set.
            DataTable table = getDataSet("SELECT LicenceExpDt FROM AcExtra WHERE AcMastId = " + quote(acmastID), connection).Tables[0];
            // No row gives null, while a row whose date column is NULL gives DBNull. Callers must
            // tell these two cases apart.
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        public bool isTDSDeductedAccount(string acmastID)
        {
            // A NULL IsTDS counts as 0, so only rows with the flag set to 1 make the account
            // count.
            return getInt("SELECT count(*) FROM AcExtra WHERE AcMastId = " + quote(acmastID) + " AND isnull(IsTDS, 0) = 1") > 0;
        }

        public bool isTranFound(string acSubID)
        {
            // Counts voucher rows under any parent account, not only the live ones, because no
            // LIVE filter is added here.
            return getInt("SELECT count(*) FROM Voucher WHERE AcSubId = " + quote(acSubID)) > 0;
        }

        /// <summary>
        /// The sub account of a location under a branch account.
        /// </summary>
        public string getBranchSubAcByLocId(string locID, string acParentID)
        {
            // Matches one location under the given branch account.
            return getString("SELECT AcmastId FROM AcSub WHERE AcParentId = " + quote(acParentID) + " AND LocId = " + quote(locID));
        }

        public string getLastAcMastID(string condition)
        {
            // Sorts by number and then by id, both descending, so it picks the sub account with
            // the highest Vcno among those the condition takes.
            return getString("SELECT AcmastId FROM AcSub WHERE " + condi(condition) + " ORDER BY Vcno DESC, AcmastId DESC LIMIT 1");
        }

        public int getLastAccountNumber(string condition)
        {
            // Gives 0 when no sub account matches. Working out the next number is left to the
            // caller.
            return getInt("SELECT isnull(max(Vcno), 0) FROM AcSub WHERE " + condi(condition));
        }

        public DataSet getSubNumberListByCondi(string condition)
        {
            // Sorting by prefix, number and suffix groups each prefix and keeps its numbers in
            // order.
            return getDataSet("SELECT AcmastId, Account, Name, Pfix, Vcno, Sfix, LocId, SecId FROM AcSub WHERE " + condi(condition) + " ORDER BY Pfix, Vcno, Sfix");
        }

        /// <summary>
        /// The sub accounts whose number (typed first with a digit, or when defaultSearchCode is 1) or
        /// name (when defaultSearchCode is 2, or typed with a letter) starts with the typed text;
        /// accountOrName tells which was searched.
        /// </summary>
        public DataSet getListByAccountOrName(string acParentID, string locID, string typedString, out string accountOrName, int defaultSearchCode)
        {
            // A null text is treated as empty, so the typedString[0] check below cannot fail.
            typedString = typedString ?? string.Empty;
            // Examples: code 1 always searches by number and code 2 always by name. With any other
            // code, "12" searches by number, while "ab" and the empty text search by name.
            bool byAccount = defaultSearchCode == 1 || (defaultSearchCode != 2 && typedString.Length > 0 && char.IsDigit(typedString[0]));
            accountOrName = byAccount ? "Account" : "Name";
            // accountOrName is spliced in as a column name, so it is only ever "Account" or
            // "Name". The trailing % makes this a prefix match, and ILIKE ignores letter case.
            return getDataSet("SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.LocId FROM AcSub WHERE AcSub.AcParentId = " + quote(acParentID)
                + locSec("AcSub", locID, null) + " AND AcSub." + accountOrName + " ILIKE " + quote(typedString + "%") + " ORDER BY AcSub." + accountOrName);
        }

        /// <summary>
        /// The sub account (of an account, at a branch prefix) whose account number or short number
        /// (prefix, number, suffix) is the typed text.
        /// </summary>
        public DataSet getAcsubidByTypedTextSP(string typedText, string noMaskID, string brPfix, string acParentID)
        {
            // The branch prefix filter uses the left-joined LocSec. When brPfix is given, a sub
            // account with no location row cannot match.
            return getDataSet("SELECT AcSub.AcmastId AS AcSubId, AcSub.Account, AcSub.AcParentId, AcSub.LocId FROM AcSub"
                + " LEFT JOIN LocSec ON LocSec.LocSecId = AcSub.LocId WHERE AcSub.AcParentId = " + quote(acParentID)
                + (string.IsNullOrEmpty(brPfix) ? string.Empty : " AND LocSec.BrPfix = " + quote(brPfix))
                + " AND (AcSub.Account = " + quote(typedText) + " OR trim(isnull(AcSub.Pfix, '') || isnull(AcSub.Vcno, 0) || isnull(AcSub.Sfix, '')) = " + quote(typedText) + ")");
        }

        /// <summary>
        /// The id, number and name of the sub account acSubID when given, else of the sub accounts
        /// of the account (and location) whose number is accountNo or whose number or name is the typed text.
        /// </summary>
        public DataSet getIdAcNameDSByAccountOrTypedText(string acParentID, string locID, string accountNo, string typedString, string acSubID)
        {
            // Both branches share this select list, so they return the same columns.
            string sql = "SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.AcParentId, AcSub.LocId FROM AcSub WHERE ";
            // A given acSubID wins, and the parent, location and typed values are then ignored.
            if (!string.IsNullOrEmpty(acSubID))
            {
                return getDataSet(sql + "AcSub.AcmastId = " + quote(acSubID));
            }
            // One text can match either an account number or a name. Several sub accounts can
            // therefore come back, sorted by account number.
            return getDataSet(sql + "AcSub.AcParentId = " + quote(acParentID) + locSec("AcSub", locID, null) + " AND (AcSub.Account = " + quote(accountNo)
                + " OR AcSub.Account = " + quote(typedString) + " OR AcSub.Name = " + quote(typedString) + ") ORDER BY AcSub.Account");
        }

        public decimal getAcSubOpbal(string acmastID, string acParentID, string opDate, string locID, string secID)
        {
            // The bound is strictly before opDate, so vouchers dated on opDate itself are left out
            // of the opening balance.
            return getBalance(acmastID, acParentID, "Voucher.Dt < " + quote(opDate), locID, secID, null);
        }

        public decimal getAcSubClbal(string acmastID, string acParentID, string clDate, string locID, string secID)
        {
            // The bound includes clDate, so the vouchers of that day count in the closing balance.
            return getBalance(acmastID, acParentID, "Voucher.Dt <= " + quote(clDate), locID, secID, null);
        }

        /// <summary>
        /// The closing balance; it counts from the opening balance whatever the year start.
        /// </summary>
        public decimal getAcSubClbal(string acmastID, string acParentID, string clDate, string locID, string secID, string yrStartDt)
        {
            // Passes no connection, so the query runs the same way as in the five-argument form.
            return getAcSubClbal(acmastID, acParentID, clDate, locID, secID, yrStartDt, null);
        }

        public decimal getAcSubClbal(string acmastID, string acParentID, string clDate, string locID, string secID, string yrStartDt, IDbConnection connection)
        {
            // Uses the same date bound as the five-argument form. The year start has no effect on
            // the SQL.
            return getBalance(acmastID, acParentID, "Voucher.Dt <= " + quote(clDate), locID, secID, connection);
        }

        private decimal getBalance(string acmastID, string acParentID, string dtCondition, string locID, string secID, IDbConnection connection)
        {
            // The location and section filter the vouchers and the sub account row alike. A sub
            // account at another location gives no row, and an empty result reads as 0. The
            // opening balance itself is not filtered by location.
            return getDecimal("SELECT " + balance(dtCondition + locSec("Voucher", locID, secID)) + " FROM AcSub WHERE AcSub.AcmastId = " + quote(acmastID)
                + (string.IsNullOrEmpty(acParentID) ? string.Empty : " AND AcSub.AcParentId = " + quote(acParentID)) + locSec("AcSub", locID, secID), connection);
        }

        /// <summary>
        /// The sub accounts of the condition with their balance as on the date (column Bal).
        /// </summary>
        public DataSet getTotBalance(string condition, string date)
        {
            // Bal includes the opening balance and every voucher dated up to and including the
            // date.
            return getDataSet("SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.AcParentId, " + balance("Voucher.Dt <= " + quote(date))
                + " AS Bal FROM AcSub WHERE " + condi(condition) + " ORDER BY AcSub.Account");
        }

        public DataSet getAcSubClbalByCondi(string condition, string date)
        {
            // Returns the same result as getTotBalance.
            return getTotBalance(condition, date);
        }

        /// <summary>
        /// The sub accounts of paraCondi with their balance as on the date (Bal), those that balCondition
        /// takes (it may name the columns as AcSub.x).
        /// </summary>
        public DataSet getSubAcBalStatus(string condition, string clBalDate, string balCondition, string order)
        {
            // Wrapping the query as a derived table named AcSub lets balCondition test the
            // computed Bal, such as "Bal > 0", along with any AcSub column. The default sort is by
            // account number.
            return getDataSet("SELECT * FROM (SELECT AcSub.*, " + balance("Voucher.Dt <= " + quote(clBalDate)) + " AS Bal FROM AcSub WHERE "
                + condi(condition) + ") AS AcSub WHERE " + condi(balCondition) + orderBy(order, "AcSub.Account"));
        }

        /// <summary>
        /// The sub accounts of acCondition with their balance over the vouchers that dtCondition takes,
        /// those that the balance and other conditions take.
        /// </summary>
        public DataSet getSubAcStatusByCondi(string acCondition, string balCondition, string dtCondition, string otherCondition, string order)
        {
            // An empty dtCondition becomes "1=1", so Bal then covers all vouchers on top of the
            // opening balance. balCondition and otherCondition are each bracketed and joined by
            // AND.
            return getDataSet("SELECT * FROM (SELECT AcSub.*, " + balance(condi(dtCondition)) + " AS Bal FROM AcSub WHERE " + condi(acCondition)
                + ") AS AcSub WHERE " + condi(balCondition) + " AND " + condi(otherCondition) + orderBy(order, "AcSub.Account"));
        }

        /// <summary>
        /// The FROM and WHERE of the sub-account ledgers: the live vouchers of the sub accounts
        /// between the dates at the location and section, that the condition takes.
        /// The date period (datePrdId) is not needed: the dates bound the ledger.
        /// </summary>
        private static string ledger(string fromDate, string toDate, string locID, string secID, string condition)
        {
            // "1=1" lets every fragment that follows start with AND. The join keeps only vouchers
            // that have a sub account.
            return " FROM Voucher JOIN AcSub ON AcSub.AcmastId = Voucher.AcSubId WHERE 1=1" + dtRange(fromDate, toDate) + LIVE
                + locSec("Voucher", locID, secID) + " AND " + condi(condition);
        }

        public DataSet getAcSubLedger(string fromDate, string toDate, string locID, string secID, string condition, string order, string datePrdId)
        {
            // Returns one row per voucher, with no opening balance. By default rows sort by date
            // and then by entry.
            return getDataSet("SELECT Voucher.Dt, Voucher.BillmastId, Voucher.AcmastId, Voucher.AcSubId, AcSub.Account, AcSub.Name, Voucher.Narration,"
                + " Voucher.Dr, Voucher.Cr" + ledger(fromDate, toDate, locID, secID, condition) + orderBy(order, "Voucher.Dt, Voucher.BillmastId"));
        }

        public DataSet getMultiAcSubLedger(string fromDate, string toDate, string locID, string secID, string condition, string order, string datePrdId)
        {
            // When no order is given, this passes a default that sorts by account first, so each
            // sub account's ledger stays together.
            return getAcSubLedger(fromDate, toDate, locID, secID, condition, string.IsNullOrEmpty(order) ? "AcSub.Account, Voucher.Dt, Voucher.BillmastId" : order, datePrdId);
        }

        public DataSet getAcSubLedgerSummary(string fromDate, string toDate, string locID, string secID, string condition, string order, string datePrdId)
        {
            // Returns one row per sub account, with its debit and credit totals for the period.
            // Totals only, with no opening balance.
            return getDataSet("SELECT Voucher.AcSubId, AcSub.Account, AcSub.Name, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr"
                + ledger(fromDate, toDate, locID, secID, condition) + " GROUP BY Voucher.AcSubId, AcSub.Account, AcSub.Name" + orderBy(order, "AcSub.Account"));
        }

        public DataSet getAcSubTranEntryWise(string fromDate, string toDate, string locID, string secID, string condition, string order, string datePrdId)
        {
            // Groups by entry, so an entry that posts several rows to the same sub account shows
            // once, with summed amounts.
            return getDataSet("SELECT Voucher.BillmastId, Voucher.Dt, Voucher.AcSubId, AcSub.Account, AcSub.Name, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr"
                + ledger(fromDate, toDate, locID, secID, condition) + " GROUP BY Voucher.BillmastId, Voucher.Dt, Voucher.AcSubId, AcSub.Account, AcSub.Name"
                + orderBy(order, "Voucher.Dt, Voucher.BillmastId"));
        }

        private static string transactions(string acmastID, string acSubID, string fromDate, string toDate, string extraCondition)
        {
            // A voucher must match both the account and the sub account. Null dates leave that
            // side of the range open.
            return " FROM Voucher WHERE Voucher.AcmastId = " + quote(acmastID) + " AND Voucher.AcSubId = " + quote(acSubID)
                + dtRange(fromDate, toDate) + LIVE + " AND " + condi(extraCondition);
        }

        public DataSet getSubAcTransaction(string acmastID, string acSubID, string fromDate, string toDate, string extraCondition)
        {
            // Sorts by date and then by entry, in posting order.
            return getDataSet("SELECT Voucher.*" + transactions(acmastID, acSubID, fromDate, toDate, extraCondition) + " ORDER BY Voucher.Dt, Voucher.BillmastId");
        }

        public DataSet getSubAcDayWiseTransaction(string acmastID, string acSubID, string fromDate, string toDate, string extraCondition)
        {
            // Returns one row per day that has vouchers. Days without any are absent, not zero.
            return getDataSet("SELECT Voucher.Dt, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr" + transactions(acmastID, acSubID, fromDate, toDate, extraCondition)
                + " GROUP BY Voucher.Dt ORDER BY Voucher.Dt");
        }

        public DataSet getSubAcMonthWiseTransaction(string acmastID, string acSubID, string fromDate, string toDate)
        {
            // The 'YYYY-MM' text sorts in date order, so ordering by Month is chronological.
            return getDataSet("SELECT to_char(Voucher.Dt, 'YYYY-MM') AS Month, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr"
                + transactions(acmastID, acSubID, fromDate, toDate, null) + " GROUP BY to_char(Voucher.Dt, 'YYYY-MM') ORDER BY Month");
        }

        /// <summary>
        /// The receipts and disbursements (DR, CR) between the dates of the sub accounts (read from the view
        /// mastViewName, such as ACSUB) of the accounts of a quoted list, with their opening balance (OPBAL)
        /// when withOpBal.
        /// </summary>
        private DataSet getRandD(bool withOpBal, string mastViewName, string acParentIDList, string fromDate, string toDate,
                                 string locID, string secID, string condition, string order)
        {
            // The same voucher filter is used for the opening, debit and credit columns, so all
            // three cover the same location and section.
            string voucherLocSec = locSec("Voucher", locID, secID);
            // mastViewName and acParentIDList are spliced in raw. The view is aliased AcSub so
            // that voucherSum and balance, which refer to AcSub, work against it. OPBAL adds the
            // opening balance to the vouchers before fromDate. DR and CR cover fromDate to toDate,
            // both ends included.
            return getDataSet("SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcmastK.NameK, "
                + (withOpBal ? balance("Voucher.Dt < " + quote(fromDate) + voucherLocSec) + " AS OPBAL, " : string.Empty)
                + voucherSum("Voucher.Dr", "Voucher.Dt >= " + quote(fromDate) + " AND Voucher.Dt <= " + quote(toDate) + voucherLocSec) + " AS DR, "
                + voucherSum("Voucher.Cr", "Voucher.Dt >= " + quote(fromDate) + " AND Voucher.Dt <= " + quote(toDate) + voucherLocSec) + " AS CR"
                + " FROM " + mastViewName + " AS AcSub LEFT JOIN AcmastK ON AcmastK.AcMastId = AcSub.AcmastId"
                + " WHERE AcSub.AcParentId IN (" + acParentIDList + ")" + locSec("AcSub", locID, secID) + " AND " + condi(condition)
                + orderBy(order, "AcSub.Account"));
        }

        public DataSet getSubAcRandDWithOpBal(string mastViewName, string acParentIDList, string fromDate, string toDate,
                                              string locID, string secID, string condition, string order)
        {
            // Returns opening balance, debit and credit columns.
            return getRandD(true, mastViewName, acParentIDList, fromDate, toDate, locID, secID, condition, order);
        }

        public DataSet getSubAcRandDWithOpBalnew(string mastViewName, string acParentIDList, string fromDate, string toDate,
                                                 string locID, string secID, string order, string yrStartDt)
        {
            // Includes the opening balance, but passes no extra condition.
            return getRandD(true, mastViewName, acParentIDList, fromDate, toDate, locID, secID, null, order);
        }

        public DataSet getSubAcRandD(string mastViewName, string acParentIDList, string fromDate, string toDate,
                                     string locID, string secID, string condition, string order)
        {
            // Returns DR and CR only, with no OPBAL column.
            return getRandD(false, mastViewName, acParentIDList, fromDate, toDate, locID, secID, condition, order);
        }

        public string getLastDrTranDate(string acmastID, string acHeadID, string acSubID, string asOnDate)
        {
            // Returns the latest date on or before asOnDate with a nonzero debit, for the given
            // account, head and sub account.
            return getString("SELECT max(Voucher.Dt) FROM Voucher WHERE Voucher.AcmastId = " + quote(acmastID) + " AND Voucher.AcHeadId = " + quote(acHeadID)
                + " AND Voucher.AcSubId = " + quote(acSubID) + " AND Voucher.Dr <> 0" + dtRange(null, asOnDate) + LIVE);
        }

        public string getFirstCrTranDate(string acmastID, string acHeadID, string acSubID, string fromDate, string toDate)
        {
            // Returns the earliest date in the range with a nonzero credit. The head must match as
            // well.
            return getString("SELECT min(Voucher.Dt) FROM Voucher WHERE Voucher.AcmastId = " + quote(acmastID) + " AND Voucher.AcHeadId = " + quote(acHeadID)
                + " AND Voucher.AcSubId = " + quote(acSubID) + " AND Voucher.Cr <> 0" + dtRange(fromDate, toDate) + LIVE);
        }

        public decimal getTotDr(string acmastID, string acSubID, string toDate)
        {
            // With no from date, this sums every live debit up to and including toDate.
            return getDecimal("SELECT isnull(sum(Voucher.Dr), 0)" + transactions(acmastID, acSubID, null, toDate, null), null);
        }

        public decimal getTotCr(string acmastID, string acSubID, string fromDate, string toDate)
        {
            // The sum covers fromDate to toDate, both included, and reads 0 when no voucher
            // matches.
            return getDecimal("SELECT isnull(sum(Voucher.Cr), 0)" + transactions(acmastID, acSubID, fromDate, toDate, null), null);
        }

        /// <summary>
        /// The cash a party paid in: the debits to the accounts of the condition (the cash accounts)
        /// in the entries that credit a sub account of the party.
        /// </summary>
        public decimal getTotCashCrOfParty(string partyMastID, string condition, IDbConnection connection, IDbTransaction tran)
        {
            // The subquery takes the entries that credit any sub account of the party. The outer
            // sum adds the debits of the condition's rows in those entries. Example: an entry that
            // credits the party 500 and debits cash 500 adds 500.
            return getDecimal("SELECT isnull(sum(Voucher.Dr), 0) FROM Voucher WHERE " + condi(condition) + LIVE
                + " AND Voucher.BillmastId IN (SELECT PartyVoucher.BillmastId FROM Voucher AS PartyVoucher JOIN AcSub ON AcSub.AcmastId = PartyVoucher.AcSubId"
                + " WHERE AcSub.PartyMastId = " + quote(partyMastID) + " AND PartyVoucher.Cr <> 0)", on(connection, tran));
        }

        /// <summary>
        /// The collections of the deposit agents (PmcDet) not yet posted to a sub account.
        /// </summary>
        public decimal getPDAShadowBalance(string acSubID, string condition, IDbConnection connection, IDbTransaction tran)
        {
            // Only rows whose T is NULL or 0 are summed. An empty condition adds nothing to the
            // filter.
            return getDecimal("SELECT isnull(sum(PmcDetSum.Amount), 0) FROM PmcDet AS PmcDetSum WHERE PmcDetSum.AcSubId = " + quote(acSubID)
                + " AND isnull(PmcDetSum.T, 0) = 0 AND " + condi(condition), on(connection, tran));
        }

        /// <summary>
        /// The balance of the vouchers of the conditions (such as those of accounts linked to a sub account).
        /// </summary>
        public decimal getSubAcLinkedAcClBalance(string condition, string dtCondition, string locID, string secID)
        {
            // Sums vouchers only, as credit less debit, with no AcOpBal opening balance added.
            return getDecimal("SELECT isnull(sum(Voucher.Cr - Voucher.Dr), 0) FROM Voucher WHERE " + condi(condition) + " AND " + condi(dtCondition)
                + LIVE + locSec("Voucher", locID, secID), null);
        }

        public DataSet getMultiColPassBookStructure()
        {
            // Returns every passbook column, sorted by column number.
            return getDataSet("SELECT PassBookCol.* FROM PassBookCol ORDER BY ColNo");
        }

        public DataSet getMultiColPassBookPrintStructure()
        {
            // Keeps only the columns with a positive print position, in print order.
            return getDataSet("SELECT PassBookCol.* FROM PassBookCol WHERE isnull(PrintColNo, 0) > 0 ORDER BY PrintColNo");
        }
    }
}
