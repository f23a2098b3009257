namespace Common
{
    /// <summary>
    /// A user with the menu items given to him and his permissions on accounts and masters.
    /// </summary>
    public class UserMenuItemDS : TypedDataSet
    {
        public UserMenuItemDS()
        {
            addTable("AppUser", "AppUserID", "AppUserName");
            addTable("UserM", "UserMID", "AppUserID", "RolemastID", "MenuItemId",
                "MISelect", "MIInsert", "MIModify", "MIDelete", "MIPrint", "MIViewAdv", "MIPost");
            addTable("AcPermission", "AcPermissionID", "UserMID", "MenuItemId", "RolemastID", "AcActId", "AcMastId", "AcSubId");
            addTable("AllPermission", "AllPermissionID", "UserMID", "MenuItemId", "RolemastID", "EntityId", "AllMastId");
        }
    }
}
