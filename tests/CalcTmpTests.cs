/*
 * Takes CalcTmp through a full cycle on one template with two detail lines: insert, read, rename
 * with one detail deleted, update, and finally delete. Each step is checked through CalcTmp's
 * readers.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CalcTmpTests
    {
        [Test]
        public void maintainCalculationTemplatesAndReadThem()
        {
            CalcTmp calcTmp = new CalcTmp();
            CalcTmpDS ds = new CalcTmpDS();
            ds.Tables["CalcTmpM"].Rows.Add("CT1", "Sales tax");
            // CT1B, with 2 as its third value, is added before CT1A with 1; the read below still
            // lists Amount first, so details come back ordered by that value.
            ds.Tables["CalcTmpD"].Rows.Add("CT1B", "CT1", 2, "Tax", "Amount * 0.05");
            ds.Tables["CalcTmpD"].Rows.Add("CT1A", "CT1", 1, "Amount", "Qty * Rate");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(calcTmp.insert(ds, errorData));
            Assert.AreEqual(new[] { "Amount", "Tax" }, CommentNarrationTests.names(calcTmp.getCalcTmpByID("CT1").Tables[0], "Name"));

            CalcTmpDS saved = new CalcTmpDS();
            calcTmp.fillByID(saved, "CT1");
            saved.Tables["CalcTmpM"].Rows[0]["Name"] = "VAT";
            // Delete only marks the row, and update is expected to remove it from the table,
            // leaving one detail.
            saved.Tables["CalcTmpD"].Rows[1].Delete();
            Assert.IsTrue(calcTmp.update(saved, errorData));
            Assert.AreEqual("VAT", calcTmp.getCalcTmpMList("CalcTmpMId = 'CT1'").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(1, calcTmp.getCalcTmpByID("CT1").Tables[0].Rows.Count);
            Assert.AreEqual(1, calcTmp.getCalcTmps().Tables[0].Select("CalcTmpMId = 'CT1'").Length);

            Assert.IsTrue(calcTmp.delete(saved, errorData));
            Assert.AreEqual(0, calcTmp.getCalcTmps().Tables[0].Select("CalcTmpMId = 'CT1'").Length);
            Assert.AreEqual(0, calcTmp.getCalcTmpByID("CT1").Tables[0].Rows.Count);
        }
    }
}
