/*
 * Checks PrdSlabTr, which stores a dated schedule of slabs: a header row in PrdSlabTr and one band
 * per row in PrdSlabTrDet. newSchedule builds schedules whose bands follow on from each other
 * without gaps. The tests write schedules through the class, read them back through its query
 * methods, and check the tables directly with TestSql. The second test stores two "PSAGE"
 * schedules with different dates and expects a query date to pick the latest schedule dated on or
 * before it.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PrdSlabTrTests
    {
        private readonly PrdSlabTr prdSlabTr = new PrdSlabTr();

        /// <summary>
        /// Each band starts one past the previous upper bound and carries amount bounds of its day
        /// bounds times 100. For example, toDays 30, 60 gives SlNo 1 "0-30 days" (0 to 3000, id
        /// "PS1D0") and SlNo 2 "31-60 days" (3100 to 6000, id "PS1D1").
        /// </summary>
        private static PrdSlabTrDS newSchedule(string id, string dt, params int[] toDays)
        {
            PrdSlabTrDS ds = new PrdSlabTrDS();
            ds.Tables["PrdSlabTr"].Rows.Add(id, "PSAGE", "Ageing " + id, dt);
            int from = 0;
            for (int i = 0; i < toDays.Length; i++)
            {
                // Values follow the column order of the PrdSlabTrDet table in the typed dataset,
                // so the id, parent id, SlNo, name, day bounds and amount bounds must stay in this
                // order.
                ds.Tables["PrdSlabTrDet"].Rows.Add(id + "D" + i, id, i + 1, from + "-" + toDays[i] + " days", from, toDays[i], from * 100, toDays[i] * 100);
                from = toDays[i] + 1;
            }
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteASchedule()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(prdSlabTr.insert(newSchedule("PS1", "2024-04-01", 30, 60), errorData));
            PrdSlabTrDS ds = new PrdSlabTrDS();
            prdSlabTr.fillByID(ds, "PS1");
            // Row 1 is the second band, 31-60; raising its upper bound to 90 is the change that
            // update must write and getPrdSlabs must return.
            ds.Tables["PrdSlabTrDet"].Rows[1]["ToPrd"] = 90;
            Assert.IsTrue(prdSlabTr.update(ds, errorData));
            Assert.AreEqual(90, prdSlabTr.getPrdSlabs("PS1").Tables[0].Rows[1]["ToPrd"]);

            Assert.IsTrue(prdSlabTr.delete(ds, errorData));
            Assert.AreEqual(0, prdSlabTr.getPrdSlabTrList("PrdSlabTr.PrdSlabTrId = 'PS1'").Tables[0].Rows.Count);
            // TestSql.run gives count(*) back as a long, hence 0L; this confirms that delete
            // removes the detail rows along with the header.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM PrdSlabTrDet WHERE PrdSlabTrId = 'PS1'"));
        }

        [Test]
        public void theSlabOfAPeriodOrAmountComesFromTheScheduleInForce()
        {
            // PS3 starts on 2024-07-01, so PS2 is in force for dates from 2024-04-01 up to
            // 2024-06-30.
            prdSlabTr.insert(newSchedule("PS2", "2024-04-01", 30, 60, 9999), new ErrorData());
            prdSlabTr.insert(newSchedule("PS3", "2024-07-01", 10, 9999), new ErrorData());
            Assert.AreEqual("PS2", prdSlabTr.getTopPrdSlabTrList("PSAGE", "2024-06-30").Tables[0].Rows[0]["PrdSlabTrId"]);
            Assert.AreEqual("PS3", prdSlabTr.getTopPrdSlabTrID("PSAGE", "2024-07-01"));
            Assert.AreEqual(0, prdSlabTr.getTopPrdSlabTrList("PSAGE", "2024-03-31").Tables[0].Rows.Count);

            // 2024-05-01 to 2024-06-15 is 45 days, which falls in PS2's 31-60 band, so the result
            // is SlNo 2, "PS2D1".
            DataRow slab = prdSlabTr.getPeriodSlab("PS2", "2024-05-01", "2024-06-15").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { 2, "PS2D1", "31-60 days" }, new[] { slab["SlNo"], slab["PrdSlabTrDetId"], slab["Name"] });
            // PS2's amount bands are 0-3000, 3100-6000 and 6100-999900. 2500.50 falls in the
            // first, and 6100 is exactly the lower bound of the third, so a lower bound counts as
            // inside its band.
            Assert.AreEqual("PS2D0", prdSlabTr.getAmountSlab("PS2", 2500.50m).Tables[0].Rows[0]["PrdSlabTrDetId"]);
            Assert.AreEqual("PS2D2", prdSlabTr.getAmountSlab("PS2", 6100).Tables[0].Rows[0]["PrdSlabTrDetId"]);
        }
    }
}
