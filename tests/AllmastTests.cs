/*
 * Checks Allmast entries, each of which hangs under a parent id. Insert works out the super id,
 * entity id and type from the parent, and it reports validation failures in ErrorData with codes.
 * Several readers pick entries by entity, by parent or by a raw condition. Each test starts from
 * newEntry and reads its results back through Allmast's own getters.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AllmastTests
    {
        private readonly Allmast allmast = new Allmast();

        private static AllmastDS newEntry(string allMastId, string name, string parentId)
        {
            AllmastDS ds = new AllmastDS();
            // Rows.Add fills only the first two columns, so the parent is set by name afterwards.
            ds.Allmast.Rows.Add(allMastId, name);
            ds.Allmast.Rows[0]["AllParentId"] = parentId;
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteAnEntry()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(allmast.insert(newEntry("AM1", "Staff", "#CATEGORY"), errorData));

            AllmastDS ds = new AllmastDS();
            allmast.fillByID(ds, "AM1");
            DataRow row = ds.Allmast.Rows[0];
            Assert.AreEqual("#CATEGORY", row["AllSuperId"]);
            Assert.AreEqual("#CATEGORY", row["EntityId"]);
            // With parent #CATEGORY, insert copies the parent into AllSuperId and EntityId and
            // sets Type "2".
            Assert.AreEqual("2", row["Type"]);

            row["Name"] = "Staff Members";
            Assert.IsTrue(allmast.update(ds, errorData));
            Assert.AreEqual("Staff Members", allmast.getNameByID("AM1"));

            Assert.IsTrue(allmast.delete(ds, errorData));
            Assert.AreEqual(0, allmast.getByID("AM1").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anEntryMissingItsNameOrParentIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(allmast.insert(newEntry("AM2", "", "#CATEGORY"), errorData));
            Assert.AreEqual("#CMNAME", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual("Name should not be blank", errorData.Tables["Error"].Rows[0]["Message"]);

            // A fresh ErrorData makes the row indexes below start from this insert's own errors.
            errorData = new ErrorData();
            Assert.IsFalse(allmast.insert(newEntry("AM2", "Orphan", ""), errorData));
            // A blank parent gives two errors, #CMAC3 then #CMSUPERGRPBLANK, in that order.
            Assert.AreEqual(new[] { "#CMAC3", "#CMSUPERGRPBLANK" },
                new[] { errorData.Tables["Error"].Rows[0]["ErrorCode"], errorData.Tables["Error"].Rows[1]["ErrorCode"] });
            Assert.AreEqual(0, allmast.getByID("AM2").Tables[0].Rows.Count);
        }

        [Test]
        public void anEntryUnderAPriceListGoesUnderTheUserPriceList()
        {
            Assert.IsTrue(allmast.insert(newEntry("AM3", "Wholesale", "#PRICELIST"), new ErrorData()));
            DataRow row = allmast.getByID("AM3").Tables[0].Rows[0];
            // Insert moves a #PRICELIST parent down to #USERPRICELIST, while EntityId stays
            // #PRICELIST.
            Assert.AreEqual("#USERPRICELIST", row["AllParentId"]);
            Assert.AreEqual("#PRICELIST", row["EntityId"]);
            Assert.AreEqual("Wholesale", allmast.getPriceList().Tables[0].Rows[0]["Name"]);
        }

        [Test]
        public void pickListsReadTheEntriesOfAnEntity()
        {
            allmast.insert(newEntry("AM4", "Engineer", "#DESIGNATION"), new ErrorData());
            allmast.insert(newEntry("AM5", "Clerk", "#DESIGNATION"), new ErrorData());
            AllmastDS merged = newEntry("AM6", "Manager", "#DESIGNATION");
            // T = 1 sets AM6 apart: getByEntityID with 1 returns it first, while getByParentID
            // still counts all three entries.
            merged.Allmast.Rows[0]["T"] = 1;
            allmast.insert(merged, new ErrorData());

            DataTable designations = allmast.getDesignation().Tables[0];
            // Clerk was inserted after Engineer yet comes first, so getDesignation orders its rows
            // by name.
            Assert.AreEqual(new[] { "Clerk", "Engineer" }, new[] { designations.Rows[0]["Name"], designations.Rows[1]["Name"] });
            Assert.AreEqual("Manager", allmast.getByEntityID("#DESIGNATION", 1).Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(3, allmast.getByParentID("#DESIGNATION").Tables[0].Rows.Count);
            // getByCondi takes a raw SQL condition, here written on the qualified Allmast.Name
            // column.
            Assert.AreEqual("AM4", allmast.getByCondi("Allmast.Name = 'Engineer'").Tables[0].Rows[0]["AllMastId"]);
            Assert.AreEqual(0, allmast.getCast().Tables[0].Rows.Count);
        }
    }
}
