/*
 * Exercises AccountGroup's maintenance of account groups: insertion under a parent, the values a
 * group takes from that parent, renaming, moving, deletion, and the checks that refuse a write.
 * newGroup builds a one-row data set and row reads back what was stored, so each test writes
 * through the class and then checks the result by reading it back. Every test uses its own group
 * ids, so no test depends on another's rows.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AccountGroupTests
    {
        private readonly AccountGroup group = new AccountGroup();

        /// <summary>
        /// The values are positional: the id, the name, the name with " K" appended (read back by
        /// getAcGroupNameKByID), null, then the parent.
        /// </summary>
        private static AccountGroupDS newGroup(string id, string name, string parentId)
        {
            AccountGroupDS ds = new AccountGroupDS();
            ds.Acmast.Rows.Add(id, name, name + " K", null, parentId);
            return ds;
        }

        /// <summary>
        /// Throws if the group is absent, so it is only called for groups expected to exist.
        /// </summary>
        private DataRow row(string id)
        {
            return group.getByID(id).Tables[0].Rows[0];
        }

        [Test]
        public void maintainAGroup()
        {
            ErrorData errorData = new ErrorData();
            // Under #ASSETS the group takes Type 1, #ASSETS as both reference and super, DrCr 1,
            // BalSheet 1, and the parent's name Assets.
            Assert.IsTrue(group.insert(newGroup("AG1", "Fixed Assets AG", "#ASSETS"), errorData));
            DataRow r = row("AG1");
            Assert.AreEqual(new object[] { 1, "#ASSETS", "#ASSETS", 1, 1, "Assets" },
                new[] { r["Type"], r["RefAcmastId"], r["AcSuperId"], r["DrCr"], r["BalSheet"], r["AcParentName"] });

            AccountGroupDS ds = new AccountGroupDS();
            group.fillByID(ds, "AG1");
            ds.Acmast.Rows[0]["Account"] = "Fixed Assets";
            Assert.IsTrue(group.update(ds, errorData));
            Assert.AreEqual("Fixed Assets", group.getAcGroupNameByID("AG1"));

            // One ErrorData covers the whole test, so an empty Error table at the end shows that
            // none of the three writes logged an error.
            Assert.IsTrue(group.delete(ds, errorData));
            Assert.AreEqual(0, group.getByID("AG1").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aGroupWithoutNameOrWithTheNameOfAnotherIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // Both inserts share errorData. The blank name gives #CMAC1, and the name Liabilities,
            // which is already taken, gives #CMAC2.
            Assert.IsFalse(group.insert(newGroup("AG2", "", "#ASSETS"), errorData));
            Assert.IsFalse(group.insert(newGroup("AG2", "Liabilities", "#ASSETS"), errorData));
            Assert.AreEqual(new[] { "#CMAC1", "#CMAC2" }, new[] { errorData.Tables["Error"].Rows[0]["ErrorCode"], errorData.Tables["Error"].Rows[1]["ErrorCode"] });
            Assert.AreEqual(0, group.getByID("AG2").Tables[0].Rows.Count);
        }

        [Test]
        public void aGroupWithoutParentIsRefusedWithItsError()
        {
            ErrorData errorData = new ErrorData();
            // A null parent is refused with #CMAC3.
            Assert.IsFalse(group.insert(newGroup("H1G1", "Orphans H1", null), errorData));
            Assert.AreEqual("#CMAC3", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
        }

        [Test]
        public void aGroupMovesUnderAnotherButNotUnderItsOwnChild()
        {
            group.insert(newGroup("AG3", "Investments AG", "#ASSETS"), new ErrorData());
            group.insert(newGroup("AG4", "Shares AG", "AG3"), new ErrorData());
            AccountGroupDS ds = new AccountGroupDS();
            group.fillByID(ds, "AG3");
            // AG4 sits under AG3, so making AG4 the parent of AG3 would form a loop. The update is
            // refused and the stored parent stays #ASSETS.
            ds.Acmast.Rows[0]["AcParentId"] = "AG4";
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(group.update(ds, errorData));
            Assert.AreEqual("Invalid Under Group", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual("#ASSETS", row("AG3")["AcParentId"]);

            // The same data set with #LIABILITIES as parent is accepted. RefAcmastId follows the
            // new parent and DrCr becomes 2.
            ds.Acmast.Rows[0]["AcParentId"] = "#LIABILITIES";
            Assert.IsTrue(group.update(ds, new ErrorData()));
            Assert.AreEqual(new object[] { "#LIABILITIES", 2 }, new[] { row("AG3")["RefAcmastId"], row("AG3")["DrCr"] });
        }

        [Test]
        public void aTopGroupHeadsItsTree()
        {
            // A group under #ROOT names itself as super and sets BalSheet and DrCr directly.
            AccountGroupDS top = newGroup("AG5", "Reserves AG", "#ROOT");
            top.Acmast.Rows[0]["AcSuperId"] = "AG5";
            top.Acmast.Rows[0]["BalSheet"] = 1;
            top.Acmast.Rows[0]["DrCr"] = 2;
            Assert.IsTrue(group.insert(top, new ErrorData()));
            group.insert(newGroup("AG6", "General Reserve AG", "AG5"), new ErrorData());
            // AG6 inherits AG5 as its super and DrCr 2. AG7 is written by SQL with Type 2.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Type, AcParentId, AcSuperId) VALUES ('AG7', 'Capital Reserve AG', 2, 'AG5', 'AG5')");

            Assert.AreEqual(new object[] { "AG5", "AG5", 2 }, new[] { row("AG5")["RefAcmastId"], group.getAcSuperID("AG6"), row("AG6")["DrCr"] });
            // Only the top group appears in the super list; its child AG6 does not.
            Assert.AreEqual(1, group.getAcSuperList().Tables[0].Select("AcmastId = 'AG5'").Length);
            Assert.AreEqual(0, group.getAcSuperList().Tables[0].Select("AcmastId = 'AG6'").Length);
            Assert.AreEqual("AG7", group.getAcListByParentID("AG5").Tables[0].Rows[0]["AcmastId"]);
            Assert.AreEqual("AG6", group.getGroupListByCondi("Account.AcParentId = 'AG5'").Tables[0].Rows[0]["AcmastId"]);
            Assert.AreEqual("Reserves AG K", group.getAcGroupNameKByID("AG5"));
        }
    }
}
