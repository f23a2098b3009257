using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the vouchers: their headers (Billmast, BillExtra, BillAdd), lines (Voucher) and the bill (AcRefDet)
    /// and stock (ItRefDet) references of the lines. A live line is neither dropped (T) nor cancelled (R);
    /// a balance is Cr - Dr.
    /// </summary>
    public class VoucherDB : DataBase
    {
        /// <summary>
        /// A live voucher line: neither dropped (T) nor cancelled (R); AccountDB and SubAccountDB read it too.
        /// </summary>
        internal const string LIVE = "isnull(Voucher.T, 0) = 0 AND isnull(Voucher.R, 0) = 0";
        private const string BILLS = "SELECT Billmast.* FROM Billmast WHERE ";

        /// <summary>
        /// The lines with their voucher and the names of their head (Account) and sub account (AcSub).
        /// </summary>
        private const string LINES = "SELECT Voucher.*, Billmast.BillNo, Billmast.RefNo, Billmast.Narration AS BillNarration, Billmast.TotDr,"
            + " Billmast.TotCr, Account.Account, Account.Name AS AcName, AcSub.Account AS SubAccount, AcSub.Name AS SubAcName"
            + " FROM Voucher JOIN Billmast ON Billmast.BillmastId = Voucher.BillmastId LEFT JOIN Acmast Account ON Account.AcmastId = Voucher.AcmastId"
            + " LEFT JOIN Acmast AcSub ON AcSub.AcmastId = Voucher.AcSubId WHERE ";

        private static string condi(string condition)
        {
            return string.IsNullOrEmpty(condition) ? "1=1" : condition;
        }

        private int getInt(string sql, IDbConnection connection)
        {
            string value = getString(sql, connection);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        /// <summary>
        /// Writes the voucher in the transaction. A new voucher whose number is not typed in (NoEntryType 1)
        /// takes the next number of its series (NoMastId); a cancelled voucher (Billmast.R 1) cancels its lines
        /// and references with it.
        /// </summary>
        public bool post(VoucherDS ds, EntryEnum entry, IDbTransaction tran, DataBase dataBase)
        {
            foreach (DataRow bill in ds.Billmast.Select())
            {
                NomastDB.number(bill, entry);
                if (bill["R"].ToString() == "1")
                {
                    cancelAll(ds);
                }
            }
            return dataBase.post(ds, entry, tran);
        }

        /// <summary>
        /// Posts the voucher with the tally state tStatus (DataBase.postEntryMode), a new one numbered as post numbers it.
        /// </summary>
        public bool postEntryMode(VoucherDS ds, EntryEnum entry, int tStatus)
        {
            foreach (DataRow bill in ds.Billmast.Select())
            {
                NomastDB.number(bill, entry);
            }
            return base.postEntryMode(ds, entry, tStatus);
        }

        public void fillByID(VoucherDS ds, string billmastID)
        {
            string condition = " WHERE BillmastId = " + quote(billmastID);
            foreach (DataTable table in ds.Tables)
            {
                fill(ds, table.TableName, "SELECT * FROM " + table.TableName + condition + " ORDER BY 1", string.Empty);
            }
        }

        public DataSet getByCondi(string condition)
        {
            return getDataSet(BILLS + condi(condition) + " ORDER BY Billmast.Dt, Billmast.BillNo");
        }

        /// <summary>
        /// The last ten vouchers that meet the condition, the latest first.
        /// </summary>
        public DataSet getLast10VoucherList(string condition)
        {
            return getDataSet(BILLS + condi(condition) + " ORDER BY Billmast.Dt DESC, Billmast.Edt DESC LIMIT 10");
        }

        public DataSet getSubNoValuelistByBillmastId(string billmastID)
        {
            return getDataSet("SELECT DISTINCT AcSub.AcmastId, AcSub.Account, AcSub.Name FROM Voucher JOIN Acmast AcSub ON AcSub.AcmastId = Voucher.AcSubId"
                + " WHERE Voucher.BillmastId = " + quote(billmastID) + " ORDER BY AcSub.Account");
        }

        public string getByBillNo(string billNo)
        {
            return getString("SELECT BillmastId FROM Billmast WHERE BillNo = " + quote(billNo));
        }

        /// <summary>
        /// The bills of the account (AcRefMastId) with what is still due on each (Bal, Cr - Dr), leaving out the
        /// adjustments of the given voucher line.
        /// </summary>
        public DataSet getRefNo(string acMastId, string billMastId, string voucherId)
        {
            return getDataSet("SELECT AcRefDet.AcRefMastId, min(AcRefDet.Dt) AS Dt, sum(AcRefDet.Cr - AcRefDet.Dr) AS Bal FROM AcRefDet"
                + " WHERE isnull(AcRefDet.R, 0) = 0 AND AcRefDet.AcmastId = " + quote(acMastId) + " AND isnull(AcRefDet.VoucherId, '') <> " + quote(voucherId)
                + " GROUP BY AcRefDet.AcRefMastId HAVING sum(AcRefDet.Cr - AcRefDet.Dr) <> 0 ORDER BY min(AcRefDet.Dt)");
        }

        public DataSet getRefType()
        {
            return getDataSet("SELECT RefType.* FROM RefType ORDER BY RefType.RefType");
        }

        public DataSet getentityproperty(string billmastID)
        {
            return getBillMastByBillMastID(billmastID);
        }

        public string getNoticeActIdByBillMastId(string billmastID)
        {
            return getString("SELECT NoticeActId FROM Billmast WHERE BillmastId = " + quote(billmastID));
        }

        /// <summary>
        /// The number of the sub account's bills still due.
        /// </summary>
        public int getOutStandBySubAcId(string acMastId)
        {
            return getInt("SELECT count(*) FROM (SELECT AcRefMastId FROM AcRefDet WHERE isnull(R, 0) = 0 AND AcSubId = " + quote(acMastId)
                + " GROUP BY AcRefMastId HAVING sum(Cr - Dr) <> 0) Due", null);
        }

        /// <summary>
        /// The voucher's BillmastId, FactTableId and VoFormType; null when there is no such voucher.
        /// </summary>
        public DataSet getFactTableID(string billmastID)
        {
            DataSet ds = getDataSet("SELECT BillmastId, FactTableId, VoFormType FROM Billmast WHERE BillmastId = " + quote(billmastID));
            return ds.Tables[0].Rows.Count == 0 ? null : ds;
        }

        public DateTime getVchDt(string billMastID, IDbConnection connection)
        {
            return DateTime.Parse(getString("SELECT Dt FROM Billmast WHERE BillmastId = " + quote(billMastID), connection));
        }

        /// <summary>
        /// The Dr, Cr and Balance of the account (head, or head and sub account) as on the voucher: its lines of AcTran
        /// (the live lines and the opening balances) dated up to the voucher's date (all its lines when no voucher is given).
        /// </summary>
        public DataSet getSummerisedCurVoucher(string billmastId, string acmastId, string acHeadId, string acSubId, IDbConnection connection, IDbTransaction tran)
        {
            string condition = "Voucher.AcmastId = " + quote(acmastId)
                + (string.IsNullOrEmpty(acHeadId) ? string.Empty : " AND Voucher.AcHeadId = " + quote(acHeadId))
                + (string.IsNullOrEmpty(acSubId) ? string.Empty : " AND Voucher.AcSubId = " + quote(acSubId))
                + (string.IsNullOrEmpty(billmastId) ? string.Empty : " AND Voucher.Dt <= (SELECT Dt FROM Billmast WHERE BillmastId = " + quote(billmastId) + ")");
            return getDataSet("SELECT Voucher.AcmastId, sum(Voucher.Dr) AS Dr, sum(Voucher.Cr) AS Cr, sum(Voucher.Cr - Voucher.Dr) AS Balance"
                + " FROM AcTran Voucher WHERE " + condition + " GROUP BY Voucher.AcmastId", tran != null ? tran.Connection : connection);
        }

        public DataSet getByBillID(string billMastID)
        {
            return getDataSet(LINES + "Voucher.BillmastId = " + quote(billMastID) + " ORDER BY Voucher.Dr DESC, Voucher.VoucherId");
        }

        public DataSet getBillNoListByCondi(string condition, string order)
        {
            return getDataSet("SELECT Billmast.BillmastId, Billmast.BillNo, Billmast.Dt, Billmast.VcTypeId, Billmast.TotDr FROM Billmast WHERE "
                + condi(condition) + " ORDER BY " + (string.IsNullOrEmpty(order) ? "Billmast.Dt, Billmast.BillNo" : order));
        }

        /// <summary>
        /// The number of live exceptional vouchers (VoFormType 5: entered after the day end) that meet the conditions.
        /// </summary>
        public int getTotExceptionalTrans(string filterCondiString, string dtCondiString)
        {
            return getInt("SELECT count(*) FROM Billmast WHERE Billmast.VoFormType = 5 AND isnull(Billmast.R, 0) = 0 AND "
                + condi(filterCondiString) + " AND " + condi(dtCondiString), null);
        }

        /// <summary>
        /// The lines of the vouchers to print, with the names of their heads and sub accounts.
        /// </summary>
        public DataSet getVoucherTranPrintData(string filterCondiString, string orderString)
        {
            return getDataSet(LINES + LIVE + " AND " + condi(filterCondiString) + " ORDER BY "
                + (string.IsNullOrEmpty(orderString) ? "Billmast.Dt, Billmast.BillNo, Voucher.Dr DESC, Voucher.VoucherId" : orderString));
        }

        /// <summary>
        /// The print data of the vouchers, its lines narrowed by voucherfilterstring too.
        /// </summary>
        public DataSet getVoucherTranPrintDataWithISO(string voucherfilterstring, string filterCondiString, string orderString)
        {
            return getVoucherTranPrintData(condi(voucherfilterstring) + " AND " + condi(filterCondiString), orderString);
        }

        public int getNumberOfAcTransactions(string condiString, IDbConnection connection)
        {
            return getInt("SELECT count(*) FROM Voucher WHERE " + LIVE + " AND " + condi(condiString), connection);
        }

        /// <summary>
        /// The cash (#C) debited and credited in the vouchers that meet the condition.
        /// </summary>
        public decimal getVoucherTotCashAmount(string condition, IDbConnection connection)
        {
            string value = getString("SELECT sum(Dr + Cr) FROM Voucher WHERE AcmastId = '#C' AND " + condi(condition), connection);
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        /// <summary>
        /// The date of the latest live voucher.
        /// </summary>
        public string getLastVoucherTranDt()
        {
            return getString("SELECT to_char(max(Dt), 'YYYY-MM-DD') FROM Billmast WHERE isnull(R, 0) = 0");
        }

        /// <summary>
        /// The number of vouchers and their total by voucher type, of those that meet the condition.
        /// </summary>
        public DataSet getTotVouchers(string filterString)
        {
            return getDataSet("SELECT Billmast.VcTypeId, count(*) AS TotVouchers, sum(Billmast.TotDr) AS TotAmount FROM Billmast WHERE "
                + condi(filterString) + " GROUP BY Billmast.VcTypeId ORDER BY Billmast.VcTypeId");
        }

        public DataSet getBillMastByBillMastID(string billmastID)
        {
            return getDataSet(BILLS + "Billmast.BillmastId = " + quote(billmastID));
        }

        public DataSet getVoucherByBillMastID(string billmastID)
        {
            return getDataSet("SELECT Voucher.* FROM Voucher WHERE Voucher.BillmastId = " + quote(billmastID) + " ORDER BY Voucher.VoucherId");
        }

        /// <summary>
        /// Locks all transactions on or before the date: no entry is added or edited then (Company.AddLockDt,
        /// EditLockDt); the lock is logged with the location and user.
        /// </summary>
        public void lockAllTransactions(string asOnDate, string locID, string userID, string userName)
        {
            execute("UPDATE Company SET AddLockDt = " + quote(asOnDate) + ", EditLockDt = " + quote(asOnDate) + ";"
                + " INSERT INTO TranLock (LockDt, LocId, UserId, UserName) VALUES (" + quote(asOnDate) + ", " + quote(locID) + ", "
                + quote(userID) + ", " + quote(userName) + ")");
        }
    }
}
