/*
 * Reads the lists and single names that the account permission screens show: acts, heads of Type
 * 2, users and roles, each ordered by name, and the permission rows stored under one id. Every
 * query goes through getDataSet or getString.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the permissions on the accounts: acts, heads, users and roles.
    /// </summary>
    public class AcPermissionDB : DataBase
    {
        public DataSet getAcAct()
        {
            return getDataSet("SELECT AcActId, Name FROM AcAct ORDER BY Name");
        }

        /// <summary>
        /// The account heads (type 2).
        /// </summary>
        public DataSet getAccount()
        {
            return getDataSet("SELECT AcMastId, Account FROM Acmast WHERE Type = 2 ORDER BY Account");
        }

        /// <summary>
        /// Hands the table, condition and name on to a new AllPermissionDB, so this query is built
        /// there and not here.
        /// </summary>
        public DataSet getAcPermissionAct(string fromTable, string selectCondi, string name)
        {
            return new AllPermissionDB().getAllPermissionAct(fromTable, selectCondi, name);
        }

        public DataSet getAppUser()
        {
            return getDataSet("SELECT AppUserID, AppUserName FROM AppUser ORDER BY AppUserName");
        }

        public DataSet getRolemast()
        {
            return getDataSet("SELECT RolemastID, RoleName FROM Rolemast ORDER BY RoleName");
        }

        /// <summary>
        /// Each name lookup puts its id through quote into the WHERE clause and reads one value
        /// back with getString.
        /// </summary>
        public string getNameByRolemastId(string rolemastId)
        {
            return getString("SELECT RoleName FROM Rolemast WHERE RolemastID = " + quote(rolemastId));
        }

        public string getNameByAppUserId(string appUserId)
        {
            return getString("SELECT AppUserName FROM AppUser WHERE AppUserID = " + quote(appUserId));
        }

        public string getNameByAcActId(string acActId)
        {
            return getString("SELECT Name FROM AcAct WHERE AcActId = " + quote(acActId));
        }

        public string getNameByAcMastId(string acMastId)
        {
            return getString("SELECT Account FROM Acmast WHERE AcMastId = " + quote(acMastId));
        }

        /// <summary>
        /// The account permissions given under a user's menu item or a role.
        /// </summary>
        public DataSet getAcPermissionByFactId(string factId)
        {
            // The one id is matched against both UserMID and RolemastID, so rows stored under a
            // menu item and under a role with that id come back together.
            return getDataSet("SELECT * FROM AcPermission WHERE UserMID = " + quote(factId) + " OR RolemastID = " + quote(factId));
        }
    }
}
