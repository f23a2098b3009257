/*
 * Checks stock level sheets. Each master row dates a set of minimum and maximum levels for items
 * at one location, and the lookups pick the latest sheet in force. Setup adds the two items that
 * the sheets refer to.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ItemLevelTests
    {
        private readonly ItemLevel itemLevel = new ItemLevel();

        [OneTimeSetUp]
        public void items()
        {
            TestSql.run("INSERT INTO Itmast (ItmastId, CitCode, ItName) VALUES ('ILI1', 'ILI1', 'IL Rice'), ('ILI2', 'ILI2', 'IL Dal')");
        }

        private static ItemLevelDS newLevels(string id, string dt, string locId, params object[] itemMinMax)
        {
            ItemLevelDS ds = new ItemLevelDS();
            ds.Tables["ItemLevelMast"].Rows.Add(id, dt, locId);
            // Reads itemMinMax as triples of item, min and max. Detail IDs are the sheet ID plus
            // the triple's offset, for example IL10 and IL13.
            for (int i = 0; i < itemMinMax.Length; i += 3)
            {
                ds.Tables["ItemLevelDet"].Rows.Add(id + i, id, itemMinMax[i], null, itemMinMax[i + 1], itemMinMax[i + 2]);
            }
            return ds;
        }

        [Test]
        public void stockLevelsInForceOnADate()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(itemLevel.insert(newLevels("IL1", "2024-04-01", "ILLOC", "ILI1", 10, 100, "ILI2", 5, 50), errorData));
            Assert.IsTrue(itemLevel.insert(newLevels("IL2", "2024-06-01", "ILLOC", "ILI1", 20, 200), errorData));
            Assert.IsTrue(itemLevel.insert(newLevels("IL3", "2024-04-01", "ILLOC2", "ILI1", 1, 9), errorData));

            // IL2, dated 2024-06-01, beats IL1 for ILI1 at ILLOC, so the minimum is 20 rather than
            // 10.
            Assert.AreEqual(20m, itemLevel.getMinStockLevel("ILI1", "ILLOC").Tables[0].Rows[0]["MinLevel"]);
            Assert.AreEqual(9m, itemLevel.getMaxStockLevel("ILI1", "ILLOC2").Tables[0].Rows[0]["MaxLevel"]);
            // Locations are passed as a quoted SQL list. On 2024-05-15 IL2 is not yet in force, so
            // both maxima come from IL1.
            DataTable may = itemLevel.getMaxStockLevelList("'ILLOC'", "2024-05-15").Tables[0];
            Assert.AreEqual(new object[] { 2, 100m, 50m }, new[] { may.Rows.Count, may.Select("ItmastId = 'ILI1'")[0]["MaxLevel"], may.Select("ItmastId = 'ILI2'")[0]["MaxLevel"] });
            // Three rows come back: ILI1 from IL2 and ILI2 from IL1 at ILLOC, plus ILI1 at ILLOC2.
            Assert.AreEqual(3, itemLevel.getMinStockLevelList("'ILLOC', 'ILLOC2'", "2024-07-01").Tables[0].Rows.Count);

            ItemLevelDS ds = new ItemLevelDS();
            itemLevel.fillByID(ds, "IL2");
            Assert.IsTrue(itemLevel.delete(ds, errorData));
            // With IL2 deleted, IL1 is the latest sheet again, so the minimum returns to 10.
            Assert.AreEqual(10m, itemLevel.getMinStockLevel("ILI1", "ILLOC").Tables[0].Rows[0]["MinLevel"]);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anItemEnteredTwiceIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // The same item twice in one sheet refuses the whole sheet, and none of it is written.
            Assert.IsFalse(itemLevel.insert(newLevels("IL4", "2024-04-01", "ILLOC3", "ILI1", 1, 2, "ILI1", 3, 4), errorData));
            Assert.AreEqual("Duplicate Itemcode found", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual(0, itemLevel.getItemLevelListByCondi("ItemLevelMastId = 'IL4'").Tables[0].Rows.Count);
        }
    }
}
