/*
 * Tests the menu master. A helper creates a software row and a two-item designed menu. The tests
 * insert it, edit the designer copy, copy the designed items into the menu in use with
 * setMenuDesignerItemToMenuItem, and read items back by id, form, user and role. Each test calls
 * that copy before reading in-use items, and each uses its own id prefix so its rows don't meet
 * those of another. Menu and user-grant rows outside the designer are written through TestSql.run.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class MenuMastTests
    {
        private readonly MenuMast menu = new MenuMast();

        /// <summary>
        /// A new software with a new id, and a designed menu: MM1 opening no form yet, MM2 under it.
        /// </summary>
        private MenuDesignerItemDS newMenu(string prefix, string name)
        {
            MenuDesignerItemDS ds = new MenuDesignerItemDS();
            // Prepares the data set for an insert before any row is added. The software row is
            // added with a null id and its SoftwareId is read straight back, so the items use
            // whatever id the data set fills in.
            menu.setDSForUpdation(ds, EntryEnum.Insert);
            object softwareId = ds.Software.Rows.Add(null, name)["SoftwareId"];
            ds.MenuDesignerItem.Rows.Add(prefix + "1", softwareId, null, null, name + " menu", "1", "", "1");
            // The second item hangs under the first and carries the form, page, entity and prefix
            // that the form test reads back later.
            ds.MenuDesignerItem.Rows.Add(prefix + "2", softwareId, prefix + "1", null, "Payslip", "2", "frmPayslip", "2", "pay.aspx", "#MMPAY", prefix, "2");
            return ds;
        }

        [Test]
        public void maintainAMenuAndPutItInUse()
        {
            MenuDesignerItemDS ds = newMenu("MM", "Payroll");
            string softwareId = ds.Software.Rows[0]["SoftwareId"].ToString();
            ErrorData errorData = new ErrorData();
            // The third argument ends up as the FormId of the items, as the next assertion reads
            // for MM1.
            Assert.IsTrue(menu.insert(ds, errorData, "MMFORM"));
            Assert.AreEqual(softwareId, menu.getBySoftwareName("Payroll"));
            Assert.AreEqual("MMFORM", menu.getMenuDesignerByMenuItemId("MM1").Tables[0].Rows[0]["FormId"]);

            MenuDesignerItemDS saved = new MenuDesignerItemDS();
            menu.fillByID(saved, softwareId);
            Assert.AreEqual(2, saved.MenuDesignerItem.Rows.Count);
            saved.Software.Rows[0]["SoftwareName"] = "Payroll 2";
            saved.MenuDesignerItem.Rows[0]["Name"] = "Salaries";
            // One update renames both the software and the first item. The new software name is
            // checked at the end through getSoftwareList.
            Assert.IsTrue(menu.update(saved, errorData, "MMFORM"));
            Assert.AreEqual("Salaries", menu.getDesignerMenuItems().Select("MenuItemId = 'MM1'")[0]["Name"]);

            // After the copy, getMenuParentName finds the parent of MM2 under its new name,
            // Salaries.
            menu.setMenuDesignerItemToMenuItem();
            Assert.AreEqual("Salaries", menu.getMenuParentName("MM2"));
            MenuItemDS inUse = new MenuItemDS();
            menu.fillMenuByID(inUse, softwareId);
            inUse.MenuItem.Select("MenuItemId = 'MM2'")[0]["Name"] = "Pay slip";
            // The in-use name is changed through updateMenu and read back through getByMenuItemId.
            Assert.IsTrue(menu.updateMenu(inUse, errorData, "MMFORM"));
            Assert.AreEqual("Pay slip", menu.getByMenuItemId("MM2").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual("Payroll 2", menu.getSoftwareList().Tables[0].Select("SoftwareId = '" + softwareId + "'")[0]["SoftwareName"]);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aSoftwareNamedAsAnotherIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // Accounts is refused as a name already used by another software. Both insert here and
            // updateMenu below give the same code and write nothing.
            Assert.IsFalse(menu.insert(newMenu("MMA", "Accounts"), errorData, "MMFORM"));
            Assert.AreEqual("#CMMENUITEM", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual(0, menu.getMenuDesignerByMenuItemId("MMA1").Tables[0].Rows.Count);

            MenuItemDS ds = new MenuItemDS();
            ds.Software.Rows.Add("MMB", "Accounts");
            ds.MenuItem.Rows.Add("MMB1", "MMB", null, null, "Ledger");
            Assert.IsFalse(menu.updateMenu(ds, errorData, "MMFORM"));
            // The shared errorData still holds the first error, so this one is its second row.
            Assert.AreEqual("#CMMENUITEM", errorData.Tables["Error"].Rows[1]["ErrorCode"]);
            Assert.AreEqual(0, menu.getByMenuItemId("MMB1").Tables[0].Rows.Count);
        }

        [Test]
        public void theMenuOfAUserHoldsTheItemsHeMaySelect()
        {
            Assert.IsTrue(menu.insert(newMenu("MMU", "Stores"), new ErrorData(), "MMFORM"));
            menu.setMenuDesignerItemToMenuItem();
            // MMUSER selects MMU2 directly. Role MMR, held through UserRole, selects MMU1 and
            // #MIVOUCHER, and MMUSER has a row of its own for #MIVOUCHER with MISelect 2. Even so,
            // the MDI list below holds just the two Stores items.
            TestSql.run("INSERT INTO Rolemast (RolemastID, RoleName) VALUES ('MMR', 'Storemen'); INSERT INTO UserRole VALUES ('MMUR', 'MMUSER', 'MMR');"
                + "INSERT INTO UserM (UserMID, AppUserID, RolemastID, MenuItemId, MISelect) VALUES ('MMM1', 'MMUSER', NULL, 'MMU2', 1), ('MMM2', NULL, 'MMR', 'MMU1', 1), ('MMM3', NULL, 'MMR', '#MIVOUCHER', 1), ('MMM4', 'MMUSER', NULL, '#MIVOUCHER', 2)");
            DataTable items = menu.getMenuItemForMDIByAppUserID("MMUSER").Tables[0];
            Assert.AreEqual(new[] { "Payslip", "Stores menu" }, new[] { items.Rows[0]["Name"], items.Rows[1]["Name"] });
            Assert.AreEqual(2, items.Rows.Count);
            // #ADMIN gets as many rows as getTotMenus counts.
            Assert.AreEqual(menu.getTotMenus(), menu.getMenuItemForMDIByAppUserID("#ADMIN").Tables[0].Rows.Count);

            string softwareId = menu.getBySoftwareName("Stores");
            // The level argument is a string. "2" returns both items of the software, and with "1"
            // the first row is MMU1.
            Assert.AreEqual(2, menu.getMenuItemByAppUserID("MMUSER", "2", softwareId).Tables[0].Rows.Count);
            Assert.AreEqual("MMU1", menu.getMenuItemByAppUserID("MMUSER", "1", softwareId).Tables[0].Rows[0]["MenuItemId"]);
        }

        [Test]
        public void theFormAMenuItemOpens()
        {
            menu.insert(newMenu("MMF", "Wages"), new ErrorData(), "MMFORM");
            menu.setMenuDesignerItemToMenuItem();
            // Each read here uses the in-use copy of MMF2. An entity that matches no item gives an
            // empty string, not null.
            Assert.AreEqual("frmPayslip", menu.getFormIDByMenuItemId("MMF2"));
            Assert.AreEqual(2, menu.getFormTypeByMenuItemID("MMF2"));
            Assert.AreEqual("MMF2", menu.getMenuItemIdByFormIDEntityID("frmPayslip", "#MMPAY", "MMF"));
            Assert.AreEqual("", menu.getMenuItemIdByFormIDEntityID("frmPayslip", "#MMOTHER"));
            Assert.AreEqual("#MMPAY", menu.getSwMenuEntityByCondi("MenuItem.MenuItemId = 'MMF2'"));

            // The URL is the CharValue of #CM621, then WebAccess\go, the active PH id, the user
            // id, its Pwd value and the item's page, joined by backslashes.
            TestSql.run("INSERT INTO AppUser (AppUserId, Pwd) VALUES ('MMW', 'sess'); INSERT INTO ConfigMast (ConfigMastId, ValueType, CharValue) VALUES ('#CM621', 'S', 'http://mm/')");
            Settings.companyInfo.ActivePHID = "PH1";
            Assert.AreEqual(@"http://mm/WebAccess\go\PH1\MMW\sess\pay.aspx", menu.getSmartWapURL("MMF2", "MMW"));
        }
    }
}
