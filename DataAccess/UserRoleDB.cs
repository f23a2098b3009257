using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the roles (Rolemast) and what a role gives: menu items with rights (UserM), rights on accounts
    /// (AcPermission) and general masters (AllPermission), locations and sections (UserLS).
    /// </summary>
    public class UserRoleDB : DataBase
    {
        /// <summary>
        /// The values of a right: yes, no or deny (a deny of one role outweighs the yes of another).
        /// </summary>
        internal const string YESNODENY = "SELECT * FROM (VALUES (1, 'Yes'), (0, 'No'), (2, 'Deny')) AS YesNoDeny(Id, Name)";

        public DataSet getRoles()
        {
            return getDataSet("SELECT Rolemast.* FROM Rolemast ORDER BY Rolemast.RoleName");
        }

        public string getByRoleName(string roleName)
        {
            return getString("SELECT RolemastID FROM Rolemast WHERE RoleName = " + quote(roleName));
        }

        /// <summary>
        /// The roles of the condition in the order given; both may name the table as dbo.Rolemast.
        /// </summary>
        public DataSet getRolemastListByCondi(string commonCondiString, string commonOrderString)
        {
            return getDataSet("SELECT Rolemast.* FROM dbo.Rolemast WHERE " + commonCondiString + " ORDER BY " + commonOrderString);
        }

        public void fillByID(UserRoleDS userRoleDS, string paraID)
        {
            string condition = " WHERE RolemastID = " + quote(paraID);
            using (IDbConnection connection = GetConnection())
            {
                foreach (DataTable table in userRoleDS.Tables)
                {
                    fill(userRoleDS, table.TableName, "SELECT * FROM " + table.TableName + condition, connection);
                }
            }
        }

        public DataSet getYesNoDeny()
        {
            return getDataSet(YESNODENY);
        }

        /// <summary>
        /// The menu items of the software, to give a role rights on.
        /// </summary>
        public DataSet getAdminMenuItem(string softwareId)
        {
            return getDataSet("SELECT MenuItem.* FROM MenuItem WHERE MenuItem.SoftwareId = " + quote(softwareId) + " ORDER BY MenuItem.OrdNo, MenuItem.Name");
        }

        /// <summary>
        /// The menu items of the software that no role has yet.
        /// </summary>
        public DataSet getNewMenuItems(string softwareId)
        {
            return getDataSet("SELECT MenuItem.* FROM MenuItem WHERE MenuItem.SoftwareId = " + quote(softwareId)
                + " AND NOT EXISTS (SELECT 1 FROM UserM WHERE UserM.MenuItemId = MenuItem.MenuItemId AND UserM.RolemastID IS NOT NULL)"
                + " ORDER BY MenuItem.OrdNo, MenuItem.Name");
        }

        /// <summary>
        /// A user who has the role; empty when nobody has it.
        /// </summary>
        public string checkUserRoleByRoleId(string roleId)
        {
            return getString("SELECT AppUserId FROM UserRole WHERE RolemastID = " + quote(roleId) + " ORDER BY AppUserId LIMIT 1");
        }

        public DataSet getentityproperty(string rolemastID)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#USERROLE' AND EXISTS (SELECT 1 FROM Rolemast WHERE RolemastID = " + quote(rolemastID) + ")");
        }

        public bool isAssignedMenu(string roleMastId, string menuItemID)
        {
            return getString("SELECT count(*) FROM UserM WHERE RolemastID = " + quote(roleMastId) + " AND MenuItemId = " + quote(menuItemID)) != "0";
        }

        /// <summary>
        /// The account heads the role is given rights on.
        /// </summary>
        public DataSet getAssignedAcHeadbyRoleMastID(string rolemastID)
        {
            return getDataSet("SELECT AcPermission.* FROM AcPermission WHERE AcPermission.RolemastID = " + quote(rolemastID)
                + " AND AcPermission.AcMastId IS NOT NULL ORDER BY AcPermission.AcMastId");
        }
    }
}
