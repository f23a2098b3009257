/*
 * Tests menu packages. One test reads a user's menu item through the package reader, then inserts
 * a package with one detail, reads it back, renames it and deletes it. The other test checks the
 * name rules that refuse a package. Ids given without # come back with it: MP1 and MPD1 are read
 * as #MP1 and #MPD1.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class MenuPakageTests
    {
        private readonly MenuPakage menuPakage = new MenuPakage();

        private static MenuPakageDS newPakage(string pakageMastId, string name)
        {
            MenuPakageDS ds = new MenuPakageDS();
            ds.Tables["PakageMast"].Rows.Add(pakageMastId, name, "#ACCOUNTS");
            return ds;
        }

        [Test]
        public void maintainAPakageOfTheMenusOfferedToAUser()
        {
            UserMenuItemDS user = new UserMenuItemDS();
            user.Tables["AppUser"].Rows.Add("MPU1", "Mp User");
            user.Tables["UserM"].Rows.Add("MPM1", "MPU1", null, "#MIACCOUNT");
            // The user and a grant on #MIACCOUNT are written through UserMenuItem, so the package
            // reader can find that item, named Account, under #ACCOUNTS.
            new UserMenuItem().update(user, new ErrorData());
            Assert.AreEqual("Account", menuPakage.getUserMenuItemByAppUserID("MPU1", "#ACCOUNTS").Tables[0].Rows[0]["Name"]);

            MenuPakageDS ds = newPakage("MP1", "Basic");
            ds.Tables["PakageDet"].Rows.Add("MPD1", "#MP1", "#MIACCOUNT");
            ErrorData errorData = new ErrorData();
            // The third argument is stored as MId and read back as M1 after the insert.
            Assert.IsTrue(menuPakage.insert(ds, errorData, "M1"));
            MenuPakageDS saved = new MenuPakageDS();
            menuPakage.fillByID(saved, "#MP1");
            Assert.AreEqual("#MPD1", saved.Tables["PakageDet"].Rows[0]["PakageDetId"]);
            Assert.AreEqual("M1", saved.Tables["PakageMast"].Rows[0]["MId"]);

            saved.Tables["PakageMast"].Rows[0]["Name"] = "Basic Plus";
            Assert.IsTrue(menuPakage.update(saved, errorData, "M2"));
            Assert.AreEqual("#MP1", menuPakage.getByPakageName("Basic Plus"));
            Assert.IsTrue(menuPakage.delete(saved, errorData));
            // After delete, neither the list reader nor getentityproperty finds #MP1.
            Assert.AreEqual(0, menuPakage.getPakageMastListByCondi("PakageMastId = '#MP1'", "").Tables[0].Rows.Count);
            Assert.AreEqual(0, menuPakage.getentityproperty("#MP1").Tables[0].Rows.Count);
        }

        [Test]
        public void aPakageWithoutNameOrNamedAsAnotherIsNotWritten()
        {
            Assert.IsTrue(menuPakage.insert(newPakage("#MP2", "Stock"), new ErrorData(), "M1"));
            ErrorData errorData = new ErrorData();
            // An empty name is refused with #CMMENUPACKAGE2, and the name Stock, already held by
            // #MP2, with #CMMENUPACKAGE1. Both go into one errorData in call order.
            Assert.IsFalse(menuPakage.insert(newPakage("#MP3", ""), errorData, "M1"));
            Assert.IsFalse(menuPakage.insert(newPakage("#MP3", "Stock"), errorData, "M1"));
            Assert.AreEqual(new[] { "#CMMENUPACKAGE2", "#CMMENUPACKAGE1" },
                new[] { errorData.Tables["Error"].Rows[0]["ErrorCode"], errorData.Tables["Error"].Rows[1]["ErrorCode"] });
            Assert.AreEqual(0, menuPakage.getPakageMastListByCondi("PakageMastId = '#MP3'", "").Tables[0].Rows.Count);
        }
    }
}
