/*
 * Declares a role's tables, keyed by their first columns, and exposes each one by a property.
 * UserM, AcPermission and AllPermission each carry the same seven MI flag columns, so a right can
 * be given per menu item, per account (AcActId, AcMastId, AcSubId) or per master (EntityId,
 * AllMastId).
 */
using System.Data;

namespace Common
{
    /// <summary>
    /// A role (Rolemast) with its menu items and rights (UserM), its rights on accounts (AcPermission)
    /// and on general masters (AllPermission), and its locations and sections (UserLS).
    /// </summary>
    public class UserRoleDS : TypedDataSet
    {
        public UserRoleDS()
        {
            DataTable rolemast = addTable("Rolemast", "RolemastID", "RoleName", "IsAdmin", "IsGroup", "Edt", "R", "T", "MId");
            // New Rolemast rows get the text "0" in R and T unless those are set, since every
            // column here is a string.
            rolemast.Columns["R"].DefaultValue = "0";
            rolemast.Columns["T"].DefaultValue = "0";
            addTable("UserM", "UserMID", "AppUserID", "RolemastID", "MenuItemId",
                "MISelect", "MIInsert", "MIModify", "MIDelete", "MIPrint", "MIViewAdv", "MIPost", "MId");
            addTable("AcPermission", "AcPermissionID", "UserMID", "MenuItemId", "RolemastID", "AcActId", "AcMastId", "AcSubId",
                "MISelect", "MIInsert", "MIModify", "MIDelete", "MIPrint", "MIViewAdv", "MIPost", "MId");
            addTable("AllPermission", "AllPermissionID", "UserMID", "MenuItemId", "RolemastID", "EntityId", "AllMastId",
                "MISelect", "MIInsert", "MIModify", "MIDelete", "MIPrint", "MIViewAdv", "MIPost", "MId");
            // UserLS ties a role to a user and a LocSecID through RolemastID and AppUserId.
            addTable("UserLS", "UserLSId", "AppUserId", "RolemastID", "LocSecID", "Edt", "PHID", "MId");
        }

        public DataTable Rolemast
        {
            get { return Tables["Rolemast"]; }
        }

        public DataTable UserM
        {
            get { return Tables["UserM"]; }
        }

        public DataTable AcPermission
        {
            get { return Tables["AcPermission"]; }
        }

        public DataTable AllPermission
        {
            get { return Tables["AllPermission"]; }
        }

        public DataTable UserLS
        {
            get { return Tables["UserLS"]; }
        }
    }
}
