/*
 * Checks Price, which keeps dated rate entries for a price list: RateMast headers with RateDet
 * lines per item. The tests write entries, then ask for an item's rate and discount on dates
 * before, between and after them. They also check that blank entries, and lines for a batch item
 * that have no batch, are refused with messages in ErrorData and leave no rows. Rates are looked
 * up from the latest entry dated on or before the date asked for.
 */
using System;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PriceTests
    {
        private readonly Price price = new Price();

        [OneTimeSetUp]
        public void items()
        {
            // Runs once before any test. PRI1 has 6 metres and 0.5 ton set, which the per-metre
            // figures below rely on. PRI2 has HasItSub set, and its lines without a batch are
            // refused with #CMBATCHBLANK.
            TestSql.run("INSERT INTO Itmast (ItmastId, CitCode, ItName, PipeMtr, PipeTon) VALUES ('PRI1', 'PRI1', 'PR Pipe', 6, 0.5);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, HasItSub) VALUES ('PRI2', 'PRI2', 'PR Paint', 1)");
        }

        /// <summary>
        /// Passing a null itmastId gives a header with no lines, which is what the blank-entry test
        /// needs. Otherwise there is one line with id plus "D" that carries the rate and its unit
        /// of pricing.
        /// </summary>
        private static PriceDS newEntry(string id, string dt, string itmastId, object rate, string ratePer)
        {
            PriceDS ds = new PriceDS();
            ds.Tables["RateMast"].Rows.Add(id, "PRPL", dt);
            if (itmastId != null)
            {
                ds.Tables["RateDet"].Rows.Add(id + "D", id, itmastId, "", "", rate, ratePer);
            }
            return ds;
        }

        [Test]
        public void anItemsRateAndDiscountOnADate()
        {
            ErrorData errorData = new ErrorData();
            PriceDS ds = newEntry("PR1", "2024-04-01", "PRI1", 10, "M");
            // This line names PRI2 only, with no rate or batch. The insert still succeeds and the
            // price list below holds a single row, so this line does not show up as a rate.
            ds.Tables["RateDet"].Rows.Add("PR1X", "PR1", "PRI2");
            Assert.IsTrue(price.insert(ds, errorData));
            // RatePerItem 60 comes from the rate of 10 per metre ("M") times PRI1's 6 metres.
            Assert.AreEqual(new object[] { 1, 60m }, new object[] { price.getPriceList("PRPL", "2024-05-01").Tables[0].Rows.Count,
                price.getPriceList("PRPL", "2024-05-01").Tables[0].Rows[0]["RatePerItem"] });
            // RatePer is left blank here; after the insert it reads back as "P".
            ds = newEntry("PR2", "2024-06-01", "PRI1", 12, "");
            ds.Tables["RateDet"].Rows[0]["Discount"] = 2;
            Assert.IsTrue(price.insert(ds, errorData));

            // Expected results: no entry yet on 2024-03-31 gives 0, PR1's 10 applies on
            // 2024-05-01, and PR2's 12 applies from 2024-06-01 onward.
            Assert.AreEqual(new[] { 0m, 10m, 12m }, new[] { price.getItemRate("PRI1", "PRPL", "PRU", "", "2024-03-31"),
                price.getItemRate("PRI1", "PRPL", "PRU", "", "2024-05-01"), price.getItemRate("PRI1", "PRPL", "PRU", "", "2024-07-01") });
            // The overload taking a DateTime and a unit of "M" gives the per-metre rate as stored,
            // not the per-item 60.
            Assert.AreEqual(10m, price.getItemRate("PRI1", "PRPL", "PRU", DBNull.Value, new DateTime(2024, 5, 1), "M"));
            // The discount is 0 on 2024-05-01, when only PR1 applies, and 2 from PR2's date; both
            // come back as doubles.
            Assert.AreEqual(new[] { 0d, 2d }, new[] { price.getItemDiscountRate("PRI1", "PRPL", "PRU", DBNull.Value, "2024-05-01", "P"),
                price.getItemDiscountRate("PRI1", "PRPL", "PRU", DBNull.Value, "2024-06-01", "P") });

            ds = new PriceDS();
            price.fillByID(ds, "PR2");
            Assert.AreEqual("P", ds.Tables["RateDet"].Rows[0]["RatePer"]);
            // Once PR2 is deleted, the rate for 2024-07-01 falls back to PR1's 10. The error table
            // stays empty across every call that shared errorData.
            Assert.IsTrue(price.delete(ds, errorData));
            Assert.AreEqual(10m, price.getItemRate("PRI1", "PRPL", "PRU", "", "2024-07-01"));
            Assert.AreEqual(new object[] { 0, 0L }, new object[] { errorData.Tables["Error"].Rows.Count, TestSql.run("SELECT count(*) FROM RateDet WHERE RateMastId = 'PR2'") });
        }

        [Test]
        public void aRatePerKiloIsGivenBackPerKilo()
        {
            // The separate price list H2PL keeps this entry apart from PRPL. A rate entered per
            // kilo and asked for per kilo comes back unchanged as 10.
            PriceDS ds = newEntry("H2P1", "2024-04-01", "PRI1", 10, "K");
            ds.Tables["RateMast"].Rows[0]["PriceListId"] = "H2PL";
            Assert.IsTrue(price.insert(ds, new ErrorData()));
            Assert.AreEqual(10m, price.getItemRate("PRI1", "H2PL", "PRU", DBNull.Value, "2024-05-01", "K"));
        }

        [Test]
        public void anEditAddingAnItemWithoutItsBatchIsRefused()
        {
            PriceDS ds = newEntry("H2P2", "2024-04-01", "PRI1", 10, "P");
            ds.Tables["RateMast"].Rows[0]["PriceListId"] = "H2PE";
            Assert.IsTrue(price.insert(ds, new ErrorData()));
            ds = new PriceDS();
            price.fillByID(ds, "H2P2");
            // A PRI2 line with no batch, added in an edit, is refused by update with the same
            // #CMBATCHBLANK code that insert gives.
            ds.Tables["RateDet"].Rows.Add("H2P2X", "H2P2", "PRI2", "", "", 5, "P");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(price.update(ds, errorData));
            Assert.AreEqual("#CMBATCHBLANK", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
        }

        [Test]
        public void aBlankEntryOrAnItemWithoutItsBatchIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // Both refused inserts share errorData, so their rows build up in order: the
            // blank-entry message comes first, then PR4's batch code.
            Assert.IsFalse(price.insert(newEntry("PR3", "2024-04-01", null, null, null), errorData));
            Assert.IsFalse(price.insert(newEntry("PR4", "2024-04-01", "PRI2", 5, "P"), errorData));
            Assert.AreEqual(new[] { "Blank Entry Not Saved... [Select Item And Rate then save]", "#CMBATCHBLANK" },
                new[] { errorData.Tables["Error"].Rows[0]["Message"], errorData.Tables["Error"].Rows[1]["ErrorCode"] });
            // Neither refused header reaches the entry list for PRPL.
            Assert.AreEqual(0, price.getPriceEntryList("PRPL").Tables[0].Select("RateMastId IN ('PR3', 'PR4')").Length);
        }
    }
}
