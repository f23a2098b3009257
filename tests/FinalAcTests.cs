/*
 * Checks trading, profit and loss, balance sheet and trial balance figures from FinalAc against
 * one small set of books at location FA. The one-time setup creates seven heads, a location whose
 * dates run from 2023-04-01 to 2025-03-31, a closing stock row of 80 and six vouchers, one of them
 * dated in the earlier year. The first two tests read those books for the year from 2024-04-01.
 * The second test also carries the earlier year's profit into the Ywise table before it reads the
 * balance sheet and trial balance. The last test posts a bill at its own location H3 and, with the
 * shared user id switched for the call, reads the opening stock.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class FinalAcTests
    {
        private readonly FinalAc finalAc = new FinalAc();

        /// <summary>
        /// Sales, purchases, rent, wages, bank, capital and a stock head, with a year's vouchers at location FA,
        /// a rent of the year before and a closing stock entered by hand.
        /// </summary>
        [OneTimeSetUp]
        public void postVouchers()
        {
            // Each row pairs a head id with its group; FAH7 is the asset head that the closing
            // stock row is entered against.
            string[,] heads = { { "FAH1", "#TRINCOME" }, { "FAH2", "#TREXPENSES" }, { "FAH3", "#INCOME" }, { "FAH4", "#EXPENSES" },
                { "FAH5", "#ASSETS" }, { "FAH6", "#LIABILITIES" }, { "FAH7", "#ASSETS" } };
            for (int i = 0; i < 7; i++)
            {
                // The loop index gives each head its name and its code suffix, FA0 to FA6.
                new Account().insert(AccountTests.newHead(heads[i, 0], "Final " + i, heads[i, 1], "FA" + i), new ErrorData());
            }
            // The location's dates cover both the 2023-24 year that the profit is carried from and
            // the 2024-25 year being reported; the stock row values FAH7 at 80 on the last day of
            // the year.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, YearStartDt, YearEndDt, IsLoc, IsSec) VALUES ('FA', 'Final', '2023-04-01', '2025-03-31', 1, 1);"
                + " INSERT INTO StockTrDet VALUES ('FAS1', '2025-03-31', 'FAH7', 'FA', 'FA', 80)");
            // The voucher entry setup has to run before any voucher below is posted.
            VoucherTests.setUpVoucherEntry();
            // Each row holds date, debit head, credit head and amount, and the amount is passed as
            // both debit and credit; the 40 of 2024-03-15 falls before the reported year and
            // reaches only the carried profit.
            object[,] vouchers = { { "2024-03-15", "FAH5", "FAH3", 40 }, { "2024-04-10", "FAH5", "FAH6", 1000 }, { "2024-05-01", "FAH2", "FAH5", 300 },
                { "2024-06-01", "FAH5", "FAH1", 500 }, { "2024-07-01", "FAH4", "FAH5", 100 }, { "2024-08-01", "FAH5", "FAH3", 50 } };
            for (int i = 0; i < 6; i++)
            {
                Assert.IsTrue(new VoucherWF().insert(VoucherTests.newVoucher("FAV" + i, (string)vouchers[i, 0], "FA",
                    vouchers[i, 1], null, vouchers[i, 3], 0, vouchers[i, 2], null, 0, vouchers[i, 3]), new ErrorData()));
            }
        }

        /// <summary>
        /// Rows.Find needs the table's primary key and returns null for an absent head, so a
        /// missing head fails the test with an exception rather than reading as zero.
        /// </summary>
        private static decimal amount(DataSet ds, string table, string acmastId)
        {
            return (decimal)ds.Tables[table].Rows.Find(acmastId)["Amount"];
        }

        [Test]
        public void tradingAccountAndProfitAndLoss()
        {
            // Trading: sales FAH1 500 plus closing stock 80 makes 580, less purchases FAH2 300,
            // gives a gross profit of 280, which is also shown as the balancing #GROSSPROFIT row
            // on the expense side.
            DataSet trading = finalAc.TradingAc("2024-04-01", "2025-03-31", "FA", "FA", 0, false);
            Assert.AreEqual(new[] { 280m, 500m, 80m, 300m, 280m }, new[] { (decimal)trading.ExtendedProperties["GROSSPROFIT"],
                amount(trading, "income", "FAH1"), amount(trading, "income", "#CLSTOCKGRP"), amount(trading, "expense", "FAH2"), amount(trading, "expense", "#GROSSPROFIT") });

            // Profit and loss: the gross profit of 280 brought forward plus FAH3 50 (the 40 of
            // March 2024 is outside the period) makes 330, less FAH4 100, gives a net profit of
            // 230.
            DataSet pandL = finalAc.ProfitandLossAc("2024-04-01", "2025-03-31", "FA", "FA", 0, false);
            Assert.AreEqual(new[] { 230m, 280m, 50m, 100m, 230m }, new[] { (decimal)pandL.ExtendedProperties["NETPROFIT"],
                amount(pandL, "income", "#GROSSPROFITBF"), amount(pandL, "income", "FAH3"), amount(pandL, "expense", "FAH4"), amount(pandL, "expense", "#NETPROFIT") });
            // Both ends of the year give 2024-04-01, even though the location's YearStartDt is
            // 2023-04-01.
            Assert.AreEqual(new[] { "2024-04-01", "2024-04-01" }, new[] { finalAc.getYearStartDt("2024-04-01"), finalAc.getYearStartDt("2025-03-31") });
        }

        [Test]
        public void theProfitCarriedToTheNextYearBalancesItsBooks()
        {
            Assert.AreEqual(230m, finalAc.BalanceSheetProfit("2024-04-01", "2025-03-31", "FA", "FA"));
            DataSet locations = new DataSet();
            locations.Tables.Add().Columns.Add("LocSecId");
            locations.Tables[0].Columns.Add("CuEdt");
            locations.Tables[0].Rows.Add("FA");
            // Closes 2023-04-01 to 2024-03-31, whose only voucher is the FAH3 income of 40, and
            // writes that 40 as a credit in Ywise on the closing date.
            Assert.IsTrue(finalAc.ProfitToNextYear(locations, "", "2023-04-01", "2024-03-31"));
            Assert.AreEqual(40m, TestSql.run("SELECT Cr FROM Ywise WHERE LocId = 'FA' AND SecId = 'FA' AND Dt = '2024-03-31'"));

            // FAH5 is 40+1000-300+500-100+50 = 1190, and with the stock of 80 it totals 1270; this
            // equals capital 1000 plus the carried 40 plus the current 230, and 40+230 is the 270
            // of BALSHEETPROFIT.
            DataSet balanceSheet = finalAc.BalanceSheet("2024-04-01", "2025-03-31", "FA", "FA", 0);
            Assert.AreEqual(new[] { 270m, 1190m, 80m, 1000m, 40m, 230m }, new[] { (decimal)balanceSheet.ExtendedProperties["BALSHEETPROFIT"],
                amount(balanceSheet, "expense", "FAH5"), amount(balanceSheet, "expense", "#CLSTOCKGRP"), amount(balanceSheet, "income", "FAH6"),
                amount(balanceSheet, "income", "#NETPROFITOP"), amount(balanceSheet, "income", "#NETPROFITCURRENT") });

            // Credits are positive: 500+50+1000+40 for FAH1, FAH3, FAH6 and the carried profit,
            // against 300+100+1190 for FAH2, FAH4 and FAH5, sums to zero over seven rows.
            DataTable trialBalance = finalAc.getTrialBal("2025-03-31", "FA", "FA", null, null, "2024-04-01").Tables[0];
            Assert.AreEqual(new object[] { 0m, 40m, 50m, 7 }, new object[] { trialBalance.Compute("Sum(Amount)", null),
                trialBalance.Select("AcmastId = '#ACMASPANDLAC'")[0]["Amount"], trialBalance.Select("AcmastId = 'FAH3'")[0]["Amount"], trialBalance.Rows.Count });
        }

        [Test]
        public void theOpeningStockValuedFromTheBillsReachesTheTrialBalance()
        {
            // Gives user H3USER a #CM301 setting and posts a purchase bill of 6 at rate 5, amount
            // 30, at location H3 on the first day of the period.
            TestSql.run("INSERT INTO UserConfig (UserConfigId, ConfigMastId, AppUserId, CharValue) VALUES ('H3UC1', '#CM301', 'H3USER', '#LPC');"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('H3I1', 'H3C1', 'H3 Rice');"
                + " INSERT INTO Billmast (BillmastId, Dt, TNo, LocId, SecId) VALUES ('H3B1', '2024-04-01', 1, 'H3', 'H3');"
                + " INSERT INTO BillDet (BillDetId, BillMastId, ItmastId, PurchQty, SalesQty, Rate, Amount) VALUES ('H3D1', 'H3B1', 'H3I1', 6, 0, 5, 30)");
            string user = Settings.userInfo.userId;
            // userId is shared static state, so the setting for H3USER applies only while the id
            // is switched; the finally block restores it for the other tests.
            Settings.userInfo.userId = "H3USER";
            try
            {
                // The bill's 30 comes out as a debit, so it reads -30 under the credit-positive
                // sign of the trial balance.
                Assert.AreEqual(-30m, finalAc.getTrialBal("2025-03-31", "H3", "H3", null, null, "2024-04-01").Tables[0].Select("AcmastId = '#OPSTOCKAC'")[0]["Amount"]);
            }
            finally
            {
                Settings.userInfo.userId = user;
            }
        }
    }
}
