/*
 * Declares a user's tables, each keyed by its first column, and exposes each one through a
 * property. UserLS, UserLSView and UserRole point back to the user by AppUserId.
 */
using System.Data;

namespace Common
{
    /// <summary>
    /// A user (AppUser) with the locations and sections he enters (UserLS) and views (UserLSView), and his roles.
    /// </summary>
    public class UserDS : TypedDataSet
    {
        public UserDS()
        {
            DataTable appUser = addTable("AppUser", "AppUserId", "AppUserName", "Pwd", "PwdExpDays", "PwdExpDt", "HomeLocId", "HomeSecId",
                "RuleSetId", "PartyMastId", "IsSelectedEntry", "IsSelectedView", "IsAllLoc", "IsAllSec", "IsInActive",
                "IsSecurePwd", "IsOnlyView", "LastLogSystem", "LastLogDt", "Captcha", "Edt", "PHID", "T", "MId");
            // A new AppUser row gets "0" in T unless T is set. The column is a string, so the
            // default is the text "0".
            appUser.Columns["T"].DefaultValue = "0";
            // A UserLS row pairs a LocSecId with the role (RolemastID) the user holds there.
            addTable("UserLS", "UserLSId", "AppUserId", "RolemastID", "LocSecId", "Edt", "PHID", "MId");
            addTable("UserLSView", "UserLSViewId", "AppUserId", "LocSecId", "Edt", "PHID", "MId");
            addTable("UserRole", "UserRoleId", "AppUserId", "RolemastID", "Edt", "MId");
        }

        public DataTable AppUser
        {
            get { return Tables["AppUser"]; }
        }

        public DataTable UserLS
        {
            get { return Tables["UserLS"]; }
        }

        public DataTable UserLSView
        {
            get { return Tables["UserLSView"]; }
        }

        public DataTable UserRole
        {
            get { return Tables["UserRole"]; }
        }
    }
}
