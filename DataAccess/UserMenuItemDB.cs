using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the menu items and permissions given to a user.
    /// </summary>
    public class UserMenuItemDB : DataBase
    {
        /// <summary>
        /// The user's menu items with their names, in menu order.
        /// </summary>
        public DataSet getUserMenuItemByAppUserID(string appUserid)
        {
            return getDataSet("SELECT UserM.*, MenuItem.Name, MenuItem.ParentId FROM UserM"
                + " INNER JOIN MenuItem ON MenuItem.MenuItemId = UserM.MenuItemId"
                + " WHERE UserM.AppUserID = " + quote(appUserid) + " ORDER BY MenuItem.OrdNo, MenuItem.Name");
        }

        public DataSet getUserRoleByAppUserID(string appUserid)
        {
            return getDataSet("SELECT UserRole.*, Rolemast.RoleName FROM UserRole"
                + " INNER JOIN Rolemast ON Rolemast.RolemastID = UserRole.RolemastID"
                + " WHERE UserRole.AppUserID = " + quote(appUserid) + " ORDER BY Rolemast.RoleName");
        }

        public string getByUserName(string userName)
        {
            return getString("SELECT AppUserID FROM AppUser WHERE AppUserName = " + quote(userName));
        }

        /// <summary>
        /// Fills the user, his menu items and the permissions under them.
        /// </summary>
        public void fillByID(UserMenuItemDS ds, string appUserID)
        {
            string userMIDs = "UserMID IN (SELECT UserMID FROM UserM WHERE AppUserID = " + quote(appUserID) + ")";
            using (IDbConnection connection = GetConnection())
            {
                fill(ds, "AppUser", "SELECT * FROM AppUser WHERE AppUserID = " + quote(appUserID), connection);
                fill(ds, "UserM", "SELECT * FROM UserM WHERE AppUserID = " + quote(appUserID), connection);
                fill(ds, "AcPermission", "SELECT * FROM AcPermission WHERE " + userMIDs, connection);
                fill(ds, "AllPermission", "SELECT * FROM AllPermission WHERE " + userMIDs, connection);
            }
        }

        /// <summary>
        /// The values a right takes: yes (1), no (0) or deny (2).
        /// </summary>
        public DataSet getYesNoDeny()
        {
            return getDataSet("SELECT * FROM (VALUES (1, 'Yes'), (0, 'No'), (2, 'Deny')) AS YesNoDeny(Id, Name)");
        }

        /// <summary>
        /// The menu items of the software whose rights are given to rightsFor (or to all, '0').
        /// </summary>
        public DataSet getAdminMenuItem(string rightsFor, string softwareId)
        {
            return getDataSet("SELECT * FROM MenuItem WHERE SoftwareId = " + quote(softwareId)
                + " AND isnull(RightsFor, '0') IN ('0', " + quote(rightsFor) + ") ORDER BY OrdNo, Name");
        }
    }
}
