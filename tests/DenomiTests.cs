/*
 * Tests denominations. fillByID on an empty DataSet creates the Denomi table and its columns
 * before any rows are added. Insert, update, the list query and delete are then checked, and a
 * second test reads one day's counts at a location.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class DenomiTests
    {
        private readonly Denomi denomi = new Denomi();

        [Test]
        public void maintainAndReadDenominations()
        {
            DataSet ds = new DataSet();
            // The id need not exist yet; the fill is here to create the table schema.
            denomi.fillByID(ds, "DN1");
            ds.Tables["Denomi"].Rows.Add("DN1", "Five Hundred", 500, 0);
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(denomi.insert(ds, errorData));

            denomi.fillByID(ds = new DataSet(), "DN1");
            ds.Tables["Denomi"].Rows[0]["Name"] = "Rs 500";
            Assert.IsTrue(denomi.update(ds, errorData));
            Assert.AreEqual("Rs 500", denomi.getDenominationList("Value = 500").Tables[0].Rows[0]["Name"]);
            // For a denomination id, getentityproperty gives the entity name Denomination.
            Assert.AreEqual("Denomination", denomi.getentityproperty("DN1").Tables[0].Rows[0]["Name"]);

            Assert.IsTrue(denomi.delete(ds, errorData));
            Assert.AreEqual(0, denomi.getDenominationList("DenomiId = 'DN1'").Tables[0].Rows.Count);
        }

        [Test]
        public void readTheCountsOfADayAtALocation()
        {
            DataSet ds = new DataSet();
            denomi.fillByID(ds, "DN2");
            ds.Tables["Denomi"].Rows.Add("DN2", "Two Thousand", 2000, 0);
            ds.Tables["Denomi"].Rows.Add("DN3", "One", 1, 1);
            denomi.insert(ds, new ErrorData());
            TestSql.run("INSERT INTO DenomiTr VALUES ('DN21', '2024-03-31', 'HO', 'DN2', 3), ('DN22', '2024-03-30', 'HO', 'DN3', 7)");

            // Amount is count times value, so 3 notes of 2000 give 6000. DN3 has counts only on
            // another day, so it still appears but with 0 for both count and amount.
            DataTable counts = denomi.getDenomination("2024-03-31", "HO").Tables[0];
            Assert.AreEqual(new object[] { "DN2", 3, 6000m, "DN3", 0, 0m },
                new[] { counts.Rows[0]["DenomiId"], counts.Rows[0]["Nos"], counts.Rows[0]["Amount"], counts.Rows[1]["DenomiId"], counts.Rows[1]["Nos"], counts.Rows[1]["Amount"] });
        }
    }
}
