using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the softwares (Software) and the items of their menus, as designed (MenuDesignerItem)
    /// and as in use (MenuItem).
    /// </summary>
    public class MenuMastDB : DataBase
    {
        /// <summary>
        /// The items of the table that the user may open: all for the administrator (#ADMIN) and the users
        /// of an administrator role, else those his or his roles' rights let him select.
        /// </summary>
        private static string visibleTo(string table, string userID)
        {
            // A user sees an item when the highest MISelect among the UserM rows picked by
            // userMenuCondi is 1. The administrator checks do not depend on UserM at all.
            return "(" + quote(userID) + " = '#ADMIN' OR EXISTS (SELECT 1 FROM UserRole JOIN Rolemast ON Rolemast.RolemastID = UserRole.RolemastID"
                + " WHERE UserRole.AppUserId = " + quote(userID) + " AND Rolemast.IsAdmin = 1) OR " + table + ".MenuItemId IN"
                + " (SELECT UserM.MenuItemId FROM UserM WHERE " + UserDB.userMenuCondi(userID) + " GROUP BY UserM.MenuItemId HAVING max(UserM.MISelect) = 1))";
        }

        private DataSet getMenuItems(string table, string condition, string strConn = null)
        {
            // Items with the same OrdNo fall in order of Name. A null strConn reads on the
            // config's connection.
            return getDataSet("SELECT " + table + ".* FROM " + table + " WHERE " + condition + " ORDER BY " + table + ".OrdNo, " + table + ".Name", strConn);
        }

        public bool postMenu(MenuItemDS menuItemDS, EntryEnum entry)
        {
            return post(menuItemDS, entry);
        }

        /// <summary>
        /// The designed items of the software, open to rightsFor (or to all, 0), that the user may open.
        /// </summary>
        public DataSet getDesignerMenuItemByAppUserID(string appuserid, string rightsFor, string softwareId)
        {
            // An item whose RightsFor is '0' is listed whatever rightsFor is asked for.
            return getMenuItems("MenuDesignerItem", "MenuDesignerItem.SoftwareId = " + quote(softwareId)
                + " AND isnull(MenuDesignerItem.RightsFor, '0') IN ('0', " + quote(rightsFor) + ") AND " + visibleTo("MenuDesignerItem", appuserid));
        }

        public DataSet getDesignerMenuItemByAppUserID(string userid)
        {
            return getMenuItems("MenuDesignerItem", visibleTo("MenuDesignerItem", userid));
        }

        /// <summary>
        /// The items of the menu the user may open, in menu order, read on strConn when it is given.
        /// </summary>
        public DataSet getMenuItemByAppUserID(string userid, string strConn = null)
        {
            return getMenuItems("MenuItem", visibleTo("MenuItem", userid), strConn);
        }

        /// <summary>
        /// Puts the designed items in the menu in use, new ones added and existing ones replaced.
        /// </summary>
        public void setMenuItemfromDesigner()
        {
            string columns = string.Join(", ", MenuItemDS.MENUITEMCOLUMNS);
            // EXCLUDED is the designer row that met the conflict, so every listed column takes the
            // designer's value.
            string sets = string.Join(", ", Array.ConvertAll(MenuItemDS.MENUITEMCOLUMNS, column => column + " = EXCLUDED." + column));
            using (IDbConnection connection = GetConnection())
            {
                // Items in MenuItem with no designer row stay as they are; clearRowsFromMenuItem
                // empties the menu first where an exact copy is wanted. ON CONFLICT needs a unique
                // index on MenuItemId.
                ExecuteNonQuery(connection, CommandType.Text, "INSERT INTO MenuItem (" + columns + ") SELECT " + columns
                    + " FROM MenuDesignerItem ON CONFLICT (MenuItemId) DO UPDATE SET " + sets);
            }
        }

        public void clearRowsFromMenuItem()
        {
            using (IDbConnection connection = GetConnection())
            {
                // This removes the items of every software, not of one.
                ExecuteNonQuery(connection, CommandType.Text, "DELETE FROM MenuItem");
            }
        }

        public string getByUserName(string userName)
        {
            return getString("SELECT AppUserId FROM AppUser WHERE AppUserName = " + quote(userName));
        }

        public string getBySoftwareName(string softwareName)
        {
            return getString("SELECT SoftwareId FROM Software WHERE SoftwareName = " + quote(softwareName));
        }

        public DataSet getSoftwareDet()
        {
            return getDataSet("SELECT Software.* FROM Software ORDER BY Software.SoftwareId");
        }

        public DataSet getSoftwareList()
        {
            return getDataSet("SELECT Software.* FROM Software ORDER BY Software.SoftwareName");
        }

        /// <summary>
        /// Fills the software and the items of its menu.
        /// </summary>
        public void fillByID(MenuDesignerItemDS menuDesignerItemDS, string paraID)
        {
            fillBySoftware(menuDesignerItemDS, paraID);
        }

        public void fillMenuByID(MenuItemDS menuItemDS, string paraID)
        {
            fillBySoftware(menuItemDS, paraID);
        }

        private void fillBySoftware(DataSet ds, string softwareId)
        {
            using (IDbConnection connection = GetConnection())
            {
                foreach (DataTable table in ds.Tables)
                {
                    // Every table of the DataSet must have a SoftwareId column. All of them are
                    // read on one connection.
                    fill(ds, table.TableName, "SELECT * FROM " + table.TableName + " WHERE SoftwareId = " + quote(softwareId), connection);
                }
            }
        }

        public DataSet getYesNo()
        {
            // VALUES builds the list inline, so no database table is read.
            return getDataSet("SELECT * FROM (VALUES (1, 'Yes'), (0, 'No')) AS YesNo(Id, Name)");
        }

        public DataSet getYesNoDeny()
        {
            return getDataSet(UserRoleDB.YESNODENY);
        }

        /// <summary>
        /// What an item opens (MenuItem.FormType).
        /// </summary>
        public DataSet getFormType()
        {
            return getDataSet("SELECT * FROM (VALUES (1, 'Form'), (2, 'Report'), (3, 'Web page')) AS FormType(Id, Name)");
        }

        /// <summary>
        /// Whom rights on an item may be given to (MenuItem.RightsFor).
        /// </summary>
        public DataSet getRightsFor()
        {
            return getDataSet("SELECT * FROM (VALUES ('0', 'All'), ('1', 'Administrators'), ('2', 'Users')) AS RightsFor(Id, Name)");
        }

        /// <summary>
        /// The module whose authorisation an item's entries need (MenuItem.AuthenModule).
        /// </summary>
        public DataSet getAuthenModule()
        {
            return getDataSet("SELECT * FROM (VALUES ('0', 'None'), ('1', 'Accounts'), ('2', 'Inventory'), ('3', 'Trade')) AS AuthenModule(Id, Name)");
        }

        /// <summary>
        /// The kinds of item (MenuItem.MenuItemType).
        /// </summary>
        public DataSet getMenuItemType()
        {
            return getDataSet("SELECT * FROM (VALUES (1, 'Menu'), (2, 'Item'), (3, 'Separator')) AS MenuItemType(Id, Name)");
        }

        public DataSet getByMenuItemId(string menuItemId)
        {
            return getDataSet("SELECT MenuItem.* FROM MenuItem WHERE MenuItem.MenuItemId = " + quote(menuItemId));
        }

        public DataSet getMenuDesignerByMenuItemId(string menuItemId)
        {
            return getDataSet("SELECT MenuDesignerItem.* FROM MenuDesignerItem WHERE MenuDesignerItem.MenuItemId = " + quote(menuItemId));
        }

        /// <summary>
        /// The entity of the first item of the condition (its Parameter).
        /// </summary>
        public string getSwMenuEntityByCondi(string condiStr)
        {
            // condiStr is pasted into the SQL as it stands and must be a condition on MenuItem.
            // The first item is the one with the lowest MenuItemId.
            return getString("SELECT MenuItem.Parameter FROM MenuItem WHERE " + condiStr + " ORDER BY MenuItem.MenuItemId");
        }

        public string getFormIDByMenuItemId(string menuitemid)
        {
            return getString("SELECT FormId FROM MenuItem WHERE MenuItemId = " + quote(menuitemid));
        }

        /// <summary>
        /// The first item that opens the form, of those the filter picks.
        /// </summary>
        public string getMenuItemIdByFormID(string formId, string filterString)
        {
            // filterString is pasted in as it stands. Of several items that open the form, the
            // lowest MenuItemId wins.
            return getString("SELECT MenuItemId FROM MenuItem WHERE FormId = " + quote(formId) + " AND " + filterString + " ORDER BY MenuItemId");
        }

        public int getFormTypeByMenuItemID(string menuItemId)
        {
            string formType = getString("SELECT FormType FROM MenuItem WHERE MenuItemId = " + quote(menuItemId));
            // A missing item or a null FormType gives 0.
            return formType == string.Empty ? 0 : int.Parse(formType);
        }

        public DataTable getDesignerMenuItems()
        {
            // 1=1 takes every row through the same select and order as the filtered lists.
            return getMenuItems("MenuDesignerItem", "1=1").Tables[0];
        }

        public int getTotMenus()
        {
            // count(*) always returns one row, so there is always a value to parse.
            return int.Parse(getString("SELECT count(*) FROM MenuItem"));
        }

        public string getMenuParentName(string menuitemid)
        {
            // The inner join gives an empty string when the item has no parent or its ParentId
            // names no item.
            return getString("SELECT Parent.Name FROM MenuItem JOIN MenuItem AS Parent ON Parent.MenuItemId = MenuItem.ParentId WHERE MenuItem.MenuItemId = " + quote(menuitemid));
        }
    }
}
