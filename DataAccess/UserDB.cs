using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the users (AppUser), the locations and sections they enter (UserLS) and view (UserLSView),
    /// their roles (UserRole) and their rights on menu items: UserM rows of the user or of his roles, with
    /// the rights on accounts (AcPermission) and general masters (AllPermission) under them (1 yes, 0 no, 2 deny).
    /// </summary>
    public class UserDB : DataBase
    {
        private int getInt(string sql)
        {
            // An empty result reads as 0. Other text goes through int.Parse and throws when it is
            // not a whole number.
            string value = getString(sql);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        /// <summary>
        /// The UserM rows that give the user rights: his own and those of his roles.
        /// </summary>
        internal static string userMenuCondi(string userID)
        {
            // The parentheses keep the OR together when the caller adds its own conditions with
            // AND.
            return "(UserM.AppUserID = " + quote(userID) + " OR UserM.RolemastID IN (SELECT RolemastID FROM UserRole WHERE AppUserId = " + quote(userID) + "))";
        }

        /// <summary>
        /// The rights of the user on each menu item the condition picks, from the rows of table (UserM, AcPermission
        /// or AllPermission) under his UserM rows: a right denied on any row is denied, else given where any row gives it.
        /// No row for an item where no row names it.
        /// </summary>
        private DataSet getRights(string table, string condition, string userID)
        {
            // Only the MenuItemId is grouped; the other MenuItem columns rely on it being
            // MenuItem's key.
            string sql = "SELECT MenuItem.MenuItemId, MenuItem.Name, MenuItem.ParentId";
            foreach (string right in new string[] { "MISelect", "MIInsert", "MIModify", "MIDelete", "MIPrint", "MIViewAdv", "MIPost" })
            {
                // A 2 on any row is the maximum and gives 0, so a deny wins over any grant.
                // Otherwise the maximum of 0 and 1 is used, with no value as 0. For example, rows
                // 1 and 2 give 0, and rows 0 and 1 give 1.
                sql += ", CASE WHEN max(" + table + "." + right + ") = 2 THEN 0 ELSE coalesce(max(" + table + "." + right + "), 0) END AS " + right;
            }
            return getDataSet(sql + ", MenuItem.SelectCondi, MenuItem.FromTable, MenuItem.Parameter, MenuItem.GQRptMastID, MenuItem.CrystalFileName"
                + " FROM UserM JOIN MenuItem ON MenuItem.MenuItemId = UserM.MenuItemId"
                + (table == "UserM" ? string.Empty : " JOIN " + table + " ON " + table + ".UserMID = UserM.UserMID")
                + " WHERE " + userMenuCondi(userID) + " AND " + condition
                + " GROUP BY MenuItem.MenuItemId ORDER BY MenuItem.OrdNo, MenuItem.Name");
        }

        public DataSet getPermission(string menuItemId, string userID)
        {
            return getRights("UserM", "UserM.MenuItemId = " + quote(menuItemId), userID);
        }

        /// <summary>
        /// The rights on an account under the menu item; the rights on the item where none are given on the account.
        /// </summary>
        public DataSet getPermission(string menuItemId, string acMastID, string userID)
        {
            DataSet ds = getRights("AcPermission", "UserM.MenuItemId = " + quote(menuItemId) + " AND AcPermission.AcMastId = " + quote(acMastID), userID);
            // An empty table, not an empty right, is what falls back to the rights on the menu
            // item.
            return ds.Tables[0].Rows.Count > 0 ? ds : getPermission(menuItemId, userID);
        }

        /// <summary>
        /// The rights on a general master under the menu item; else those on the account, else those on the item.
        /// </summary>
        public DataSet getPermission(string menuItemId, string acMastID, string allMastID, string userID)
        {
            DataSet ds = getRights("AllPermission", "UserM.MenuItemId = " + quote(menuItemId) + " AND AllPermission.AllMastId = " + quote(allMastID), userID);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds;
            }
            // With no account, the fallback goes straight to the rights on the menu item.
            return string.IsNullOrEmpty(acMastID) ? getPermission(menuItemId, userID) : getPermission(menuItemId, acMastID, userID);
        }

        /// <summary>
        /// The rights of the user of the session on every menu item given to him or his roles.
        /// </summary>
        public DataSet getPermission()
        {
            return getRights("UserM", "1=1", Settings.userInfo.userId);
        }

        /// <summary>
        /// The rights of the user of the session on the items under a menu item.
        /// </summary>
        public DataSet getSubPermission(string menuItemId)
        {
            return getRights("UserM", "MenuItem.ParentId = " + quote(menuItemId), Settings.userInfo.userId);
        }

        /// <summary>
        /// The rights of the user of the session on the items of a menu head.
        /// </summary>
        public DataSet getSubPremissionByMenuHeadId(string menuHeadId)
        {
            return getRights("UserM", "MenuItem.MenuHeadId = " + quote(menuHeadId), Settings.userInfo.userId);
        }

        /// <summary>
        /// Posts the user; from the change-password form only his own row (AppUser), not his locations and roles.
        /// </summary>
        public bool post(UserDS ds, EntryEnum entry, bool isChangePasswordForm)
        {
            if (!isChangePasswordForm)
            {
                return post(ds, entry);
            }
            DataSet userDs = new DataSet();
            // Copy takes the rows with their states into a set of its own, so post sees only the
            // AppUser table.
            userDs.Tables.Add(ds.Tables["AppUser"].Copy());
            if (!post(userDs, entry))
            {
                return false;
            }
            // Only after a successful post are the changes of the whole set, other tables
            // included, marked as accepted. On failure the set is left as it was.
            ds.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Runs the UPDATE of the user's home location and section; true when it found the user.
        /// </summary>
        public bool updateHomeLocSecID(string sqlCmdString)
        {
            // True only when the UPDATE reports at least one row changed.
            return execute(sqlCmdString) > 0;
        }

        public void updateIsInActive(string appUserID)
        {
            execute("UPDATE AppUser SET IsInActive = 1 WHERE AppUserId = " + quote(appUserID));
        }

        public void updateLastLogDt(string appUserID, string lastLogDate)
        {
            execute("UPDATE AppUser SET LastLogDt = " + quote(lastLogDate) + " WHERE AppUserId = " + quote(appUserID));
        }

        public void updateCaptcha(string appUserID, string captcha)
        {
            execute("UPDATE AppUser SET Captcha = " + quote(captcha) + " WHERE AppUserId = " + quote(appUserID));
        }

        public void fillByID(UserDS ds, string appUserId)
        {
            string condition = " WHERE AppUserId = " + quote(appUserId);
            // The four tables are filled over one connection, which is disposed after the last
            // fill.
            using (IDbConnection connection = GetConnection())
            {
                fill(ds, "AppUser", "SELECT * FROM AppUser" + condition, connection);
                fill(ds, "UserLS", "SELECT * FROM UserLS" + condition, connection);
                fill(ds, "UserLSView", "SELECT * FROM UserLSView" + condition, connection);
                fill(ds, "UserRole", "SELECT * FROM UserRole" + condition, connection);
            }
        }

        public DataSet getUserList(string condiString)
        {
            return getUserList(string.Empty, condiString);
        }

        public DataSet getUserList(string strConnection, string condiString)
        {
            return getDataSet("SELECT AppUser.* FROM AppUser WHERE " + condiString + " ORDER BY AppUser.AppUserName", strConnection);
        }

        public DataSet getByAppUserId(string appUserId)
        {
            return getDataSet("SELECT AppUser.* FROM AppUser WHERE AppUser.AppUserId = " + quote(appUserId));
        }

        public DataSet getAppUsers(string homeLocID)
        {
            return getDataSet("SELECT AppUser.* FROM AppUser WHERE AppUser.HomeLocId = " + quote(homeLocID) + " ORDER BY AppUser.AppUserName");
        }

        public int getTotUser(string filterString)
        {
            // count(*) always gives one row, so a filter matching no user gives 0.
            return getInt("SELECT count(*) FROM AppUser WHERE " + filterString);
        }

        /// <summary>
        /// The user of the name whose stored password is the one given, where the filter (his home location) allows.
        /// </summary>
        public DataSet authenticateUser(string userName, string passWord, string strFilterCondi)
        {
            // The given password is compared as it is with the stored Pwd. The filter is added
            // with AND and must be a full condition. An empty result means no match.
            return getDataSet("SELECT AppUser.* FROM AppUser WHERE AppUser.AppUserName = " + quote(userName)
                + " AND AppUser.Pwd = " + quote(passWord) + " AND " + strFilterCondi);
        }

        /// <summary>
        /// Whether the password is the one stored for the user of the name (at the home location, where one is given).
        /// </summary>
        public bool isValidPassword(string username, string password, string homelocid)
        {
            // With a null or empty home location, the user is matched on name and password alone.
            return getInt("SELECT count(*) FROM AppUser WHERE AppUserName = " + quote(username) + " AND Pwd = " + quote(password)
                + (string.IsNullOrEmpty(homelocid) ? string.Empty : " AND HomeLocId = " + quote(homelocid))) > 0;
        }

        public string getPwdByUserId(string appUserID)
        {
            return getString("SELECT Pwd FROM AppUser WHERE AppUserId = " + quote(appUserID));
        }

        public string getByUserName(string userName)
        {
            return getString("SELECT AppUserId FROM AppUser WHERE AppUserName = " + quote(userName));
        }

        public string getPartyMastIdByUserName(string strUsername)
        {
            return getString("SELECT PartyMastId FROM AppUser WHERE AppUserName = " + quote(strUsername));
        }

        public string getHomeLocIdByUserName(string strUsername)
        {
            return getString("SELECT HomeLocId FROM AppUser WHERE AppUserName = " + quote(strUsername));
        }

        public string getLastLogSystemByAppUserId(string appUserId)
        {
            return getString("SELECT LastLogSystem FROM AppUser WHERE AppUserId = " + quote(appUserId));
        }

        public int getIsSecurePwd(string appUserID)
        {
            return getInt("SELECT IsSecurePwd FROM AppUser WHERE AppUserId = " + quote(appUserID));
        }

        public int getIsOnlyView(string appuserID)
        {
            return getInt("SELECT IsOnlyView FROM AppUser WHERE AppUserId = " + quote(appuserID));
        }

        /// <summary>
        /// 1 where the user may view all locations.
        /// </summary>
        public int getIsAllLoc(string userID)
        {
            return getInt("SELECT IsAllLoc FROM AppUser WHERE AppUserId = " + quote(userID));
        }

        /// <summary>
        /// 1 where the user may view all sections.
        /// </summary>
        public int getIsAllSec(string userID)
        {
            return getInt("SELECT IsAllSec FROM AppUser WHERE AppUserId = " + quote(userID));
        }

        public bool hasAdminRole(string strAPPUserID)
        {
            return getInt("SELECT count(*) FROM UserRole JOIN Rolemast ON Rolemast.RolemastID = UserRole.RolemastID"
                + " WHERE UserRole.AppUserId = " + quote(strAPPUserID) + " AND Rolemast.IsAdmin = 1") > 0;
        }

        public bool hasGroupRole(string strAPPUserID)
        {
            return getInt("SELECT count(*) FROM UserRole JOIN Rolemast ON Rolemast.RolemastID = UserRole.RolemastID"
                + " WHERE UserRole.AppUserId = " + quote(strAPPUserID) + " AND Rolemast.IsGroup = 1") > 0;
        }

        public DataSet getAllRolemast()
        {
            return getDataSet("SELECT Rolemast.* FROM Rolemast ORDER BY Rolemast.RoleName");
        }

        /// <summary>
        /// The roles of the user with their names.
        /// </summary>
        public DataSet getUserRolemast(string appUserId)
        {
            return getDataSet("SELECT UserRole.*, Rolemast.RoleName FROM UserRole JOIN Rolemast ON Rolemast.RolemastID = UserRole.RolemastID"
                + " WHERE UserRole.AppUserId = " + quote(appUserId) + " ORDER BY Rolemast.RoleName");
        }

        public DataSet getRuleSet()
        {
            return getDataSet("SELECT RuleSet.* FROM RuleSet ORDER BY RuleSet.RuleSetName");
        }

        public DataSet getSoftwareList()
        {
            return getDataSet("SELECT Software.* FROM Software ORDER BY Software.SoftwareName");
        }

        public DataSet getentityproperty(string appUserId)
        {
            // EXISTS makes the result empty when the user does not exist; otherwise it gives the
            // #APPUSER entity rows.
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#APPUSER' AND EXISTS (SELECT 1 FROM AppUser WHERE AppUserId = " + quote(appUserId) + ")");
        }

        /// <summary>
        /// Runs the query on the database, or with isChangeDB on the database of the P data (the database's name and _P).
        /// </summary>
        public DataSet getFingerMastListBySqlCommand(string strSqlCommand, bool isChangeDB)
        {
            using (IDbConnection connection = GetConnection())
            {
                if (isChangeDB)
                {
                    // The connection switches databases before the query runs, for example from
                    // Acc to Acc_P. The switch ends with the connection, which is disposed when
                    // the method returns.
                    connection.ChangeDatabase(connection.Database + "_P");
                }
                return getDataSet(strSqlCommand, connection);
            }
        }
    }
}
