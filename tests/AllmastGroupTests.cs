/*
 * Exercises AllmastGroup against the test database. Each test builds a one-row AllmastDS through
 * newGroup, writes it with insert, and checks the result through the class's own readers or
 * through TestSql.run. An ErrorData collects the validation messages, so a test can assert both
 * the false return and the exact texts. The tests share one AllmastGroup and keep to distinct ids,
 * AG1 to AG8, so the rows written by one test do not clash with another's.
 */
using System.Data;
using System.Linq;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AllmastGroupTests
    {
        private readonly AllmastGroup allmastGroup = new AllmastGroup();

        /// <summary>
        /// Fills the first seven columns by position: the id, the name, two nulls, and then
        /// entityId repeated in the last three.
        /// </summary>
        private static AllmastDS newGroup(string id, string name, string entityId)
        {
            AllmastDS ds = new AllmastDS();
            ds.Allmast.Rows.Add(id, name, null, null, entityId, entityId, entityId);
            return ds;
        }

        private static string[] ids(DataSet ds)
        {
            // Keeps AllMastId in the order the query returned the rows, so the array asserts below
            // also check row order.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => row["AllMastId"].ToString()).ToArray();
        }

        [Test]
        public void insertUpdateAndDeleteAGroup()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(allmastGroup.insert(newGroup("AG1", "Staff", "#CATEGORY"), errorData));
            AllmastDS ds = new AllmastDS();
            allmastGroup.fillByID(ds, "AG1");
            // Insert is expected to stamp Type "1" on a group, where a plain Allmast entry gets
            // "2".
            Assert.AreEqual("1", ds.Allmast.Rows[0]["Type"]);

            ds.Allmast.Rows[0]["OrdNo"] = 3;
            Assert.IsTrue(allmastGroup.update(ds, errorData));
            // Reads the column straight from the table, so this check does not lean on fillByID.
            Assert.AreEqual(3, TestSql.run("SELECT OrdNo FROM Allmast WHERE AllMastId = 'AG1'"));

            Assert.IsTrue(allmastGroup.delete(ds, errorData));
            // An id that no longer exists reads back as an empty name rather than failing.
            Assert.AreEqual("", allmastGroup.getGroupNameByID("AG1"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aGroupNeedsANameOfItsOwnInTheEntity()
        {
            allmastGroup.insert(newGroup("AG2", "Senior", "#CATEGORY"), new ErrorData());
            ErrorData errorData = new ErrorData();
            // Both failed inserts write into the same ErrorData, so the two messages below appear
            // in call order.
            Assert.IsFalse(allmastGroup.insert(newGroup("AG3", "", "#CATEGORY"), errorData));
            // The trailing space still collides with "Senior", so the name check is expected to
            // ignore it.
            Assert.IsFalse(allmastGroup.insert(newGroup("AG3", "Senior ", "#CATEGORY"), errorData));
            Assert.AreEqual(new[] { "Group name should not be blank", "A group of this name exists already" },
                errorData.Tables["Error"].Rows.Cast<DataRow>().Select(row => row["Message"]).ToArray());
            Assert.AreEqual("", allmastGroup.getGroupNameByID("AG3"));
            // The same name is accepted under #CASTE, so a name only has to be unique within its
            // entity.
            Assert.IsTrue(allmastGroup.insert(newGroup("AG3", "Senior", "#CASTE"), errorData));
        }

        [Test]
        public void groupsAndBillTypesListedByTheSectionsTheUserViews()
        {
            new Loc().insert(LocTests.newLoc("AGL", "AGL", 0, "A1", "AGS1"), new ErrorData());
            TestSql.run("INSERT INTO AppUser (AppUserId, HomeLocId) VALUES ('AGU', 'AGL')");
            foreach (string id in new[] { "AG4", "AG5", "AG6" })
            {
                AllmastDS ds = newGroup(id, "Bill " + id, "#VOUCHERBILLTYPE");
                // AG4 and AG5 go in section AGS1, and AG6 goes in AGS2; AG5 alone also gets T = 1
                // below.
                ds.Allmast.Rows[0]["SecId"] = id == "AG6" ? "AGS2" : "AGS1";
                if (id == "AG5")
                {
                    ds.Allmast.Rows[0]["T"] = 1;
                }
                allmastGroup.insert(ds, new ErrorData());
            }
            new Loc().insert(LocTests.newLoc("AGS1", "AGL", 1, "S1"), new ErrorData());
            new Loc().insert(LocTests.newLoc("AGS2", "AGL", 1, "S2"), new ErrorData());

            // getBySecIdList is expected to leave out both AG5 (T = 1) and AG6 (AGS2), while
            // getBillTypeList keeps AG5 and still drops AG6.
            Assert.AreEqual(new[] { "AG4" }, ids(allmastGroup.getBySecIdList("#VOUCHERBILLTYPE", "AGU")));
            Assert.AreEqual(new[] { "AG4", "AG5" }, ids(allmastGroup.getBillTypeList("#VOUCHERBILLTYPE", "AGU")));
        }

        [Test]
        public void billGroupsByTheirCode()
        {
            string[] codes = { "#INVAG", "#ACAG" };
            // i = 0 writes AG7 with code #INVAG, and i = 1 writes AG8 with #ACAG.
            for (int i = 0; i < 2; i++)
            {
                AllmastDS ds = newGroup("AG" + (7 + i), "Group " + i, "#VOUCHERBILLTYPE");
                ds.Allmast.Rows[0]["AllGrpCode"] = codes[i];
                allmastGroup.insert(ds, new ErrorData());
            }
            Assert.AreEqual(new[] { "AG7" }, ids(allmastGroup.getBillGroups("#INVAG")));
            string[] accounting = ids(allmastGroup.getAccountingBillGroups());
            Assert.IsTrue(accounting.Contains("AG8") && !accounting.Contains("AG7"));
            // This is a subset check, because other voucher bill types in the database may be
            // listed too.
            CollectionAssert.IsSubsetOf(new[] { "AG7", "AG8" }, ids(allmastGroup.getVoucherBillTypeGrp()));
        }
    }
}
