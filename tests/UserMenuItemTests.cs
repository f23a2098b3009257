/*
 * Tests UserMenuItem saving a user together with its menu lines and account permissions, then
 * reading them back by user, editing them and saving again. Blank lines are expected to be
 * dropped. A user whose name another user already has is expected to be refused, with nothing
 * written.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class UserMenuItemTests
    {
        private readonly UserMenuItem userMenuItem = new UserMenuItem();

        /// <summary>
        /// Builds one AppUser row and one UserM line that refers to it through its second column.
        /// </summary>
        private static UserMenuItemDS newUser(string appUserID, string name, string userMID, string menuItemId)
        {
            UserMenuItemDS ds = new UserMenuItemDS();
            ds.Tables["AppUser"].Rows.Add(appUserID, name);
            ds.Tables["UserM"].Rows.Add(userMID, appUserID, null, menuItemId, 1);
            return ds;
        }

        [Test]
        public void maintainAndReadAUsersMenuItems()
        {
            UserMenuItemDS ds = newUser("UMIU1", "Umi One", "UMI1", "#MIVOUCHER");
            ds.Tables["UserM"].Rows.Add("UMI2", "UMIU1", null, "#MIACCOUNT", 1);
            // UMI3 has an empty menu item id and UMIA2 holds only an id. Both are expected to be
            // left out, since the reload below finds 2 menu lines and 1 permission.
            ds.Tables["UserM"].Rows.Add("UMI3", "UMIU1", null, "");
            ds.Tables["AcPermission"].Rows.Add("UMIA1", "UMI1", null, null, "#ACACTCASH");
            ds.Tables["AcPermission"].Rows.Add("UMIA2");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(userMenuItem.update(ds, errorData));
            DataTable items = userMenuItem.getUserMenuItemByAppUserID("UMIU1").Tables[0];
            // Rows are expected in name order, Account before Voucher, although Voucher was added
            // first.
            Assert.AreEqual(new[] { "Account", "Voucher" }, new[] { items.Rows[0]["Name"], items.Rows[1]["Name"] });
            Assert.AreEqual("#ACACTCASH", new AcPermission().getAcPermissionByFactId("UMI1").Tables[0].Rows[0]["AcActId"]);

            UserMenuItemDS saved = new UserMenuItemDS();
            userMenuItem.fillByID(saved, "UMIU1");
            Assert.AreEqual(new[] { 2, 1 }, new[] { saved.Tables["UserM"].Rows.Count, saved.Tables["AcPermission"].Rows.Count });
            // Deleting the loaded row marks it as deleted, so update removes that menu line from
            // the database.
            saved.Tables["UserM"].Select("UserMID = 'UMI2'")[0].Delete();
            Assert.IsTrue(userMenuItem.update(saved, errorData));
            Assert.AreEqual("Voucher", userMenuItem.getUserMenuItemByAppUserID("UMIU1").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(1, userMenuItem.getUserMenuItemByAppUserID("UMIU1").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aBlankLastMenuLineIsDroppedAndTheRestSaved()
        {
            UserMenuItemDS ds = newUser("H4UMU1", "H4 Umi", "H4UMI1", "#MIVOUCHER");
            // A last line with an empty id and an empty menu item is expected to be skipped
            // without failing the save.
            ds.Tables["UserM"].Rows.Add("", "H4UMU1", null, "");
            Assert.IsTrue(userMenuItem.update(ds, new ErrorData()));
            Assert.AreEqual(1, userMenuItem.getUserMenuItemByAppUserID("H4UMU1").Tables[0].Rows.Count);
        }

        [Test]
        public void aUserNamedAsAnotherIsNotWritten()
        {
            Assert.IsTrue(userMenuItem.update(newUser("UMIU2", "Umi Two", "UMI4", "#MIVOUCHER"), new ErrorData()));
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(userMenuItem.update(newUser("UMIU3", "Umi Two", "UMI5", "#MIVOUCHER"), errorData));
            Assert.AreEqual("CMUSERMENUITEM1", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual(0, userMenuItem.getUserMenuItemByAppUserID("UMIU3").Tables[0].Rows.Count);
        }
    }
}
