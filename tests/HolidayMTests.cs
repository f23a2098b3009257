/*
 * Tests HolidayM for saving holiday lists, looking up dates and checking dates against the
 * financial year. newList builds an unsaved list covering May 2024 with one detail row per given
 * day, and count reads how many rows a list has in the database. The detail rows carry a final
 * flag column, and the update tests show that a row with R set to 2 is removed when saving rather
 * than written. The financial-year test switches the shared location id for the checks and
 * restores it afterwards.
 */
using System;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class HolidayMTests
    {
        private readonly HolidayM holidayM = new HolidayM();

        private static HolidayMDS newList(string id, params int[] mayDays)
        {
            HolidayMDS ds = new HolidayMDS();
            ds.Tables["HoliDayMast"].Rows.Add(id, "Holidays " + id, "2024-05-01", "2024-05-31");
            foreach (int day in mayDays)
            {
                // The trailing 0 is the R column that the update tests later set to 2.
                ds.Tables["HoliDayDet"].Rows.Add(id, new DateTime(2024, 5, day), "Day " + day, "N", 0);
            }
            return ds;
        }

        private static object count(string table, string id)
        {
            // The id is put straight into the SQL text, so it can only be one of the fixed ids
            // used in these tests.
            return TestSql.run("SELECT count(*) FROM " + table + " WHERE HoliDayMastID = '" + id + "'");
        }

        [Test]
        public void insertUpdateAndDeleteAHolidayList()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(holidayM.post(newList("HM1", 1, 23), errorData, EntryEnum.Insert));

            HolidayMDS ds = new HolidayMDS();
            holidayM.FillByID(ds, "HM1");
            ds.Tables["HoliDayMast"].Rows[0]["Name"] = "Festivals";
            // Flagging the second day with R = 2 makes the update remove it, leaving one of the
            // two rows.
            ds.Tables["HoliDayDet"].Rows[1]["R"] = 2;
            Assert.IsTrue(holidayM.post(ds, errorData, EntryEnum.Update));
            Assert.AreEqual("Festivals", holidayM.GetHolidayRanges("HoliDayMastID = 'HM1'").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(1L, count("HoliDayDet", "HM1"));

            // Deleting the master also removes its detail rows, and none of the three calls logs
            // an error.
            Assert.IsTrue(holidayM.delete(ds, errorData));
            Assert.AreEqual(new[] { 0L, 0L }, new[] { count("HoliDayMast", "HM1"), count("HoliDayDet", "HM1") });
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anUpdateDropsADateRemovedFromTheListAndOneAddedAndFlagged()
        {
            Assert.IsTrue(holidayM.post(newList("H4HM1", 6, 7), new ErrorData(), EntryEnum.Insert));
            HolidayMDS ds = new HolidayMDS();
            holidayM.FillByID(ds, "H4HM1");
            // The row for 6 May is deleted from the loaded list, and 8 May is added already
            // carrying R = 2.
            ds.Tables["HoliDayDet"].Rows[0].Delete();
            ds.Tables["HoliDayDet"].Rows.Add("H4HM1", new DateTime(2024, 5, 8), "Day 8", "N", 2);
            Assert.IsTrue(holidayM.post(ds, new ErrorData(), EntryEnum.Update));
            // Only 7 May remains: the deleted date is dropped from the database, and the added
            // date with R = 2 is never written.
            Assert.AreEqual("2024-05-07", TestSql.run("SELECT string_agg(Dt::text, ',') FROM HoliDayDet WHERE HoliDayMastID = 'H4HM1'"));
        }

        [Test]
        public void aDateIsAHolidayOnTheListBeingEnteredOrAnotherSaved()
        {
            // HM2 is saved so that its 15 May counts as a holiday on another list.
            holidayM.post(newList("HM2", 15), new ErrorData(), EntryEnum.Insert);
            HolidayMDS entered = newList("HM3", 2);
            string message = "";
            // 2 May is found in the unsaved rows passed in, 15 May only in the saved HM2, and 16
            // May in neither.
            Assert.IsTrue(holidayM.IsHolidayDateExist(new DateTime(2024, 5, 2), entered.Tables["HoliDayDet"], ref message));
            Assert.IsTrue(holidayM.IsHolidayDateExist(new DateTime(2024, 5, 15), entered.Tables["HoliDayDet"], ref message));
            Assert.IsFalse(holidayM.IsHolidayDateExist(new DateTime(2024, 5, 16), entered.Tables["HoliDayDet"], ref message));
            // Each hit appends a new line and a dd-MM-yyyy date, with text saying which list holds
            // it; a miss adds nothing.
            Assert.AreEqual(Environment.NewLine + "02-05-2024 : Already Exists in the Current Holiday list"
                + Environment.NewLine + "15-05-2024 : Already Exists in the Other Holiday list", message);
        }

        [Test]
        public void aDateOrRangeMustFallInTheCurrentFinancialYear()
        {
            // A location whose year runs from 2024-04-01 to 2025-03-31; the checks take its dates
            // through Settings.locationInfo.locationID.
            LocDS ds = LocTests.newLoc("HML", "HML", 0, "H1");
            ds.Tables["LocSec"].Rows[0]["YearStartDt"] = "2024-04-01";
            ds.Tables["LocSec"].Rows[0]["YearEndDt"] = "2025-03-31";
            new Loc().insert(ds, new ErrorData());
            string locationId = Settings.locationInfo.locationID;
            Settings.locationInfo.locationID = "HML";
            try
            {
                string message = "";
                // 31 March 2025, the last day of the year, is accepted, while 31 March 2024 is
                // refused.
                Assert.IsTrue(holidayM.IsValidCurrentFinancialYearDate(new DateTime(2025, 3, 31), ref message));
                Assert.IsFalse(holidayM.IsValidCurrentFinancialYearDate(new DateTime(2024, 3, 31), ref message));
                Assert.AreEqual("Invalid Financial year Date", message);
                message = "";
                Assert.IsTrue(holidayM.IsValidDateRange(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30), ref message));
                Assert.IsFalse(holidayM.IsValidDateRange(new DateTime(2024, 4, 30), new DateTime(2024, 4, 1), ref message));
                Assert.IsFalse(holidayM.IsValidDateRange(new DateTime(2025, 3, 1), new DateTime(2025, 4, 30), ref message));
                // The reversed April range and the range running past 31 March 2025 each append
                // the same outside-the-year text once, so it appears twice.
                Assert.AreEqual(2, message.Split(new[] { "Date range Outside the current financial year" }, StringSplitOptions.None).Length - 1);
            }
            finally
            {
                Settings.locationInfo.locationID = locationId;
            }
        }

        [Test]
        public void theDatesOfADayOfTheWeekInARange()
        {
            // The Sundays of May 2024 fall on the 5th, 12th, 19th and 26th; the list of dates is
            // reduced to day numbers for the comparison.
            Assert.AreEqual(new[] { 5, 12, 19, 26 }, holidayM.GetDatesOftheDayOfTheWeek(DayOfWeek.Sunday,
                new DateTime(2024, 5, 1), new DateTime(2024, 5, 31)).ConvertAll(date => date.Day));
        }
    }
}
