/*
 * Exercises Account: head maintenance and its checks, balances, receipts and disbursements, and
 * the trading and profit and loss statements. The one-time setup inserts four heads and writes
 * voucher lines at location AC straight into Voucher and Ywise, so the balance and statement tests
 * read fixed numbers from March to May 2024. newHead is shared with the other fixtures, which
 * build their heads from it, and codes turns logged errors into strings that can be compared.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AccountTests
    {
        private readonly Account account = new Account();

        /// <summary>
        /// A bank (ACH5), an expense (ACH6), sales (ACH7) and purchases (ACH8), with their voucher lines at location AC.
        /// </summary>
        [OneTimeSetUp]
        public void postVouchers()
        {
            account.insert(newHead("ACH5", "Bank", "#ASSETS", "BNK"), new ErrorData());
            account.insert(newHead("ACH6", "Wages", "#EXPENSES", "WG"), new ErrorData());
            account.insert(newHead("ACH7", "Sales", "#TRINCOME", "SL"), new ErrorData());
            account.insert(newHead("ACH8", "Purchases", "#TREXPENSES", "PU"), new ErrorData());
            TestSql.run("INSERT INTO Voucher (VoucherId, Dt, AcmastId, Dr, Cr, LocId, SecId) VALUES"
                + " ('ACV1', '2024-03-10', 'ACH5', 100, 0, 'AC', 'AC'), ('ACV2', '2024-04-05', 'ACH5', 0, 30, 'AC', 'AC'),"
                + " ('ACV3', '2024-05-01', 'ACH5', 50, 0, 'AC', 'AC'), ('ACV4', '2024-03-10', 'ACH6', 40, 0, 'AC', 'AC'),"
                + " ('ACV5', '2024-04-05', 'ACH6', 10, 0, 'AC', 'AC'), ('ACV6', '2024-04-12', 'ACH7', 0, 500, 'AC', 'AC'),"
                + " ('ACV7', '2024-04-12', 'ACH8', 300, 0, 'AC', 'AC'), ('ACV8', '2024-04-02', '#ACMASPANDLAC', 0, 5, 'AC', 'AC');"
                + " INSERT INTO Ywise (YwiseId, AcMastId, Dt, Cr, LocId, SecId) VALUES ('ACY1', '#ACMASPANDLAC', '2024-03-31', 200, 'AC', 'AC')");
        }

        /// <summary>
        /// Builds a one-row head with the id and name positional, the general action, the prefix,
        /// both sub-account flags at 0, and an AcHdExtra row. Callers change the row before
        /// inserting it.
        /// </summary>
        internal static AccountDS newHead(string id, string name, string parentId, string pfix)
        {
            AccountDS ds = new AccountDS();
            DataRow row = ds.Acmast.Rows.Add(id, name);
            row["AcParentId"] = parentId;
            row["AcActId"] = "#ACACTGENERAL";
            row["Pfix"] = pfix;
            row["HasSubAc"] = row["LinkSub"] = 0;
            ds.Tables["AcHdExtra"].Rows.Add(id);
            return ds;
        }

        private static string[] codes(ErrorData errorData)
        {
            DataRowCollection rows = errorData.Tables["Error"].Rows;
            string[] result = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                // Errors are compared by their code, except the duplicate-code error, whose
                // message is used instead.
                result[i] = rows[i][1].ToString() == "Duplicate Code" ? "Duplicate Code" : rows[i][0].ToString();
            }
            return result;
        }

        [Test]
        public void insertUpdateAndDeleteAHead()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(account.insert(newHead("ACH1", "Rent Paid", "#EXPENSES", "RP"), errorData));
            Common.Model.Account properties = account.getAcProperties("ACH1");
            // Under #EXPENSES the head gets super #EXPENSES, BalSheet 3, type 2 and the parent
            // name Expenses.
            Assert.AreEqual(new object[] { "#EXPENSES", 3, 2, "Expenses" },
                new object[] { properties.acsuperid, properties.balsheet, account.getTypeByAcmastID("ACH1"), properties.acparentname });

            AccountDS ds = new AccountDS();
            account.fillByID(ds, "ACH1");
            ds.Acmast.Rows[0]["Account"] = "Rent";
            ds.Acmast.Rows[0]["AcParentId"] = "#ASSETS";
            // A Logmast row for the head and a voucher line on it at another location both exist
            // before the update. The update still succeeds and sets Tempered to 1 on ACL1.
            ds.Tables["Logmast"].Rows.Add("ACL1", "ACH1");
            TestSql.run("INSERT INTO Voucher (VoucherId, Dt, AcmastId, AcSubId, Dr, LocId) VALUES ('ACV9', '2024-04-01', 'ACH1', 'ACX', 1, 'AX')");
            Assert.IsTrue(account.update(ds, errorData));
            // Moving the head under #ASSETS sets BalSheet to 1.
            Assert.AreEqual(new object[] { "Rent", 1, "1" }, new object[] { account.getAcNameByID("ACH1"), account.getBalSheetByAcmastID("ACH1"),
                TestSql.run("SELECT Tempered FROM Logmast WHERE LogmastId = 'ACL1'").ToString() });

            // The delete is accepted even with the voucher line ACV9 on the head.
            Assert.IsTrue(account.delete(ds, errorData));
            Assert.IsFalse(account.isAcmastId("ACH1"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void balancesCountAHeadOutsideTheBalanceSheetFromTheYearStart()
        {
            // Balances come out as Cr minus Dr. Bank ACH5 counts its March line: 30 - 100 = -70 on
            // 2024-04-10 and 30 - 150 = -120 at the end of May. Wages ACH6 leaves out its March 40
            // and counts only the 10 of 2024-04-05, so both of its balances are -10.
            Assert.AreEqual(new[] { -70m, -120m, -10m, -10m }, new[] { account.getOpbal("ACH5", "2024-04-10", "AC", "#ALL"),
                account.getClbal("ACH5", "2024-05-31", "AC", "AC"), account.getOpbal("ACH6", "2024-04-10", "AC", "#ALL"),
                account.getClbal("ACH6", "2024-04-30", "#ALL", "#ALL") });
        }

        [Test]
        public void receiptsAndDisbursementsCarryTheProfitToTheProfitAndLossHead()
        {
            // Between 2024-04-10 and 2024-04-30 the bank has no lines, so it opens and closes at
            // -70.
            DataTable heads = account.getRandDOpCl("2024-04-10", "2024-04-30", "AC", "#ALL", null).Tables[0];
            DataRow bank = heads.Select("AcmastId = 'ACH5'")[0];
            Assert.AreEqual(new object[] { -70m, 0m, 0m, -70m }, new[] { bank["OpBal"], bank["Dr"], bank["Cr"], bank["ClBal"] });
            // 205 matches the Ywise credit of 200 plus the 5 credited on 2024-04-02 to the profit
            // and loss head.
            Assert.AreEqual(205m, heads.Select("AcmastId = '#ACMASPANDLAC'")[0]["OpBal"]);
            Assert.AreEqual(0, heads.Select("AcmastId = '#CASH'").Length);
        }

        [Test]
        public void tradingAccountAndProfitAndLoss()
        {
            decimal grossPL, netPL;
            // April at AC: sales of 500 less purchases of 300 gives a gross of 200, shown as
            // #GROSSPROFIT after purchases on the expense side. The income side lists sales, then
            // #CLOSINGSTOCK.
            DataTable trading = account.getTradingAccount("2024-04-01", "2024-04-30", "AC", "#ALL", null, null, "", out grossPL).Tables[0];
            Assert.AreEqual(200m, grossPL);
            Assert.AreEqual(new object[] { "ACH8", 300m, "#GROSSPROFIT", "ACH7", "#CLOSINGSTOCK" }, new[] { trading.Rows[0]["EACMASTID"],
                trading.Rows[0]["EBALANCE"], trading.Rows[1]["EACMASTID"], trading.Rows[0]["IACMASTID"], trading.Rows[1]["IACMASTID"] });
            DataTable pandL = account.getPandL("2024-04-01", "2024-04-30", "AC", "#ALL", null, null, "", out netPL).Tables[0];
            // The net 190 is the gross 200 less wages of 10; ACV8 on the profit and loss head is
            // not counted.
            Assert.AreEqual(190m, netPL);
            Assert.AreEqual(new object[] { "#GROSSPROFIT", 200m, "ACH6", 10m, "#NETPROFIT", 190m }, new[] { pandL.Rows[0]["IACMASTID"], pandL.Rows[0]["IBALANCE"],
                pandL.Rows[0]["EACMASTID"], pandL.Rows[0]["EBALANCE"], pandL.Rows[1]["EACMASTID"], pandL.Rows[1]["EBALANCE"] });
        }

        [Test]
        public void theClosingStockTakesTheNextIncomeLineWhenExpensesHaveMoreLines()
        {
            // Location H1 has purchases of 300, freight of 50 and sales of 500, so the gross is
            // 150. #CLOSINGSTOCK still follows sales on the income side, although the expense side
            // has more lines.
            account.insert(newHead("H1FR", "Freight H1", "#TREXPENSES", "H1F"), new ErrorData());
            TestSql.run("INSERT INTO Voucher (VoucherId, Dt, AcmastId, Dr, Cr, LocId, SecId) VALUES ('H1V1', '2024-04-12', 'ACH8', 300, 0, 'H1', 'H1'),"
                + " ('H1V2', '2024-04-12', 'H1FR', 50, 0, 'H1', 'H1'), ('H1V3', '2024-04-12', 'ACH7', 0, 500, 'H1', 'H1')");
            decimal grossPL;
            DataTable trading = account.getTradingAccount("2024-04-01", "2024-04-30", "H1", "#ALL", null, null, "", out grossPL).Tables[0];
            Assert.AreEqual(new object[] { 150m, "ACH7", 500m, "#CLOSINGSTOCK" }, new[] { grossPL, trading.Rows[0]["IACMASTID"], trading.Rows[0]["IBALANCE"], trading.Rows[1]["IACMASTID"] });
        }

        [Test]
        public void aHeadThatBreaksARuleIsNotWritten()
        {
            account.insert(newHead("ACH2", "Salary", "#EXPENSES", "SAL"), new ErrorData());
            ErrorData errorData = new ErrorData();
            // A blank parent, the existing name Salary and the prefix SAL, already in use, give
            // #CMAC3, #CMAC2 and the duplicate code, in that order.
            AccountDS ds = newHead("ACH3", "Salary", "", "SAL");
            ds.Acmast.Rows[0]["AcSuperId"] = "#EXPENSES";
            Assert.IsFalse(account.insert(ds, errorData));
            Assert.AreEqual(new[] { "#CMAC3", "#CMAC2", "Duplicate Code" }, codes(errorData));

            errorData = new ErrorData();
            // A blank name and prefix with both flags set give #CMAC1, #CMACHLEQUAL and one error
            // with an empty code. ACH3 is never stored.
            ds = newHead("ACH3", "", "#EXPENSES", "");
            ds.Acmast.Rows[0]["HasSubAc"] = ds.Acmast.Rows[0]["LinkSub"] = 1;
            Assert.IsFalse(account.insert(ds, errorData));
            Assert.AreEqual(new[] { "#CMAC1", "#CMACHLEQUAL", "" }, codes(errorData));
            Assert.IsFalse(account.isAcmastId("ACH3"));
        }

        [Test]
        public void aHeadWithSubAccountsKeepsThem()
        {
            AccountDS ds = newHead("ACH4", "Members", "#LIABILITIES", "MEM");
            ds.Acmast.Rows[0]["HasSubAc"] = 1;
            // Series ACNO at location and section HO, read back by getNomastid.
            ds.Tables["AcNoSec"].Rows.Add("ACN4", "ACH4", "HO", "HO", "ACNO");
            Assert.IsTrue(account.insert(ds, new ErrorData()));
            Assert.AreEqual("ACNO", account.getNomastid("ACH4", "HO", "HO"));
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Type, AcParentId) VALUES ('ACS4', '1', 3, 'ACH4')");

            ds = new AccountDS();
            account.fillByID(ds, "ACH4");
            // ACS4 already sits under ACH4, so clearing HasSubAc is refused with #CMSUBACFOUND and
            // the stored flag stays 1.
            ds.Acmast.Rows[0]["HasSubAc"] = 0;
            ds.Tables["Logmast"].Rows.Add("ACL4", "ACH4");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(account.update(ds, errorData));
            Assert.AreEqual(new[] { "#CMSUBACFOUND" }, codes(errorData));
            Assert.AreEqual(1, account.getAcProperties("ACH4").hassubac);
        }
    }
}
