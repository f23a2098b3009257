/*
 * Tests UserRole inserting a role with its menu rights, account and all-item permissions and
 * location lines, then reading them back, updating, deleting, checking assignment to users and
 * merging imported master data. Insert and update take the MId to stamp on the role, and delete is
 * expected to remove the role's rows from every child table. Blank child lines are expected to be
 * skipped, and a name that matches an existing role after trimming is refused.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class UserRoleTests
    {
        private readonly UserRole role = new UserRole();

        private static UserRoleDS newRole(string id, string name)
        {
            UserRoleDS ds = new UserRoleDS();
            ds.Rolemast.Rows.Add(id, name, "0", "1");
            return ds;
        }

        [Test]
        public void maintainARoleAndItsMenuRights()
        {
            UserRoleDS ds = newRole("UR1", "Tellers");
            ds.UserM.Rows.Add("URM1", null, "UR1", "#MIVOUCHER", "1", "1", "0", "2");
            // Each second line is blank (an empty menu item, an id-only permission, an empty
            // location), so one row per table is expected back after the save.
            ds.UserM.Rows.Add("URM2", null, "UR1", "");
            ds.AcPermission.Rows.Add("URA1", "URM1", "#MIVOUCHER", "UR1", null, "URAC", null, "1");
            ds.AcPermission.Rows.Add("URA2");
            ds.AllPermission.Rows.Add("URL1", "URM1", "#MIVOUCHER", "UR1", "#CATEGORY", "#CATEGORY", "1");
            ds.AllPermission.Rows.Add("URL2");
            ds.UserLS.Rows.Add("URS1", null, "UR1", "HO");
            ds.UserLS.Rows.Add("URS2", null, "UR1", "");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(role.insert(ds, errorData, "MC1"));
            Assert.IsTrue(role.isAssignedMenu("UR1", "#MIVOUCHER"));
            Assert.AreEqual("URAC", role.getAssignedAcHeadbyRoleMastID("UR1").Tables[0].Rows[0]["AcMastId"]);

            UserRoleDS saved = new UserRoleDS();
            role.fillByID(saved, "UR1");
            Assert.AreEqual(new[] { 1, 1, 1, 1, 1 }, new[] { saved.Rolemast.Rows.Count, saved.UserM.Rows.Count,
                saved.AcPermission.Rows.Count, saved.AllPermission.Rows.Count, saved.UserLS.Rows.Count });
            Assert.AreEqual("MC1", saved.Rolemast.Rows[0]["MId"]);
            saved.Rolemast.Rows[0]["RoleName"] = "Head Tellers";
            saved.UserM.Rows[0]["MIModify"] = "1";
            // Update is passed MC2 while the row holds MC1 from insert; afterwards only the name
            // and the MIModify flag are checked.
            Assert.IsTrue(role.update(saved, errorData, "MC2"));
            Assert.AreEqual("UR1", role.getByRoleName("Head Tellers"));
            // The flag was set as the string 1 and is expected back as the number 1 from the raw
            // query.
            Assert.AreEqual(1, TestSql.run("SELECT MIModify FROM UserM WHERE UserMID = 'URM1'"));

            Assert.IsTrue(role.delete(saved, errorData));
            Assert.AreEqual(0, role.getRolemastListByCondi("RolemastID = 'UR1'", null).Tables[0].Rows.Count);
            // A NATURAL FULL JOIN keeps rows of each child table even when the others have no
            // match. Any leftover row for UR1 in any of the four tables therefore makes the count
            // nonzero.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM UserM NATURAL FULL JOIN AcPermission NATURAL FULL JOIN AllPermission NATURAL FULL JOIN UserLS WHERE RolemastID = 'UR1'"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void twoBlankMenuLinesInARowAreBothLeftOut()
        {
            UserRoleDS ds = newRole("T3UR1", "T3 Clerks");
            ds.UserM.Rows.Add("T3URM1", null, "T3UR1", "#MIVOUCHER", "1");
            ds.UserM.Rows.Add("T3URM2", null, "T3UR1", "");
            ds.UserM.Rows.Add("T3URM3", null, "T3UR1", "");
            Assert.IsTrue(role.insert(ds, new ErrorData(), "MC1"));
            Assert.AreEqual(1L, TestSql.run("SELECT count(*) FROM UserM WHERE RolemastID = 'T3UR1'"));
        }

        [Test]
        public void aRoleNamedAsAnotherIsNotWritten()
        {
            Assert.IsTrue(role.insert(newRole("UR2", "Auditors"), new ErrorData(), "MC1"));
            ErrorData errorData = new ErrorData();
            // The name differs only by surrounding spaces, so the uniqueness check is expected to
            // trim. The lookup by name below does not match, and an empty string is expected when
            // nothing matches.
            Assert.IsFalse(role.insert(newRole("UR3", " Auditors "), errorData, "MC1"));
            Assert.AreEqual("#CMUSERROLE1", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual("", role.getByRoleName(" Auditors "));
            Assert.AreEqual(0, role.getRolemastListByCondi("RolemastID = 'UR3'", "").Tables[0].Rows.Count);
        }

        [Test]
        public void checkWhetherARoleIsGivenToAUser()
        {
            role.insert(newRole("UR4", "Cashiers"), new ErrorData(), "MC1");
            // An empty string means no user holds the role; once a UserRole row links URUSER, that
            // id is returned.
            Assert.AreEqual("", role.checkValidByRoleId("UR4"));
            TestSql.run("INSERT INTO UserRole (UserRoleId, AppUserId, RolemastID) VALUES ('URU1', 'URUSER', 'UR4')");
            Assert.AreEqual("URUSER", role.checkValidByRoleId("UR4"));
            // UR4 was saved with no menu lines, so no menu counts as assigned.
            Assert.IsFalse(role.isAssignedMenu("UR4", "#MIVOUCHER"));
        }

        [Test]
        public void masterDataFromTheHeadOfficeIsMerged()
        {
            role.insert(newRole("UR5", "Old name"), new ErrorData(), "MC1");
            DataSet importDataDs = new DataSet();
            DataTable rolemast = importDataDs.Tables.Add("Rolemast");
            rolemast.Columns.Add("RolemastID");
            rolemast.Columns.Add("RoleName");
            rolemast.Rows.Add("UR5", "Managers");
            rolemast.Rows.Add("UR6", "Directors");
            DataTable userM = importDataDs.Tables.Add("UserM");
            userM.Columns.Add("UserMID");
            userM.Columns.Add("RolemastID");
            userM.Columns.Add("MenuItemId");
            userM.Rows.Add("URM6", "UR6", "#MIACCOUNT");
            // AcceptChanges marks the imported rows as unchanged before the merge. The merge is
            // expected to rename the existing UR5 and to add UR6 with its menu line.
            importDataDs.AcceptChanges();
            role.MergeMasterData(importDataDs);
            Assert.AreEqual(new[] { "UR5", "UR6" }, new[] { role.getByRoleName("Managers"), role.getByRoleName("Directors") });
            Assert.IsTrue(role.isAssignedMenu("UR6", "#MIACCOUNT"));
        }
    }
}
