/*
 * Saves a user's menu and permission settings held in a UserMenuItemDS and forwards read requests
 * to UserMenuItemDB. update calls an empty setData, then validate, then posts as a modification
 * only when validation passed. validate checks that the user name is not taken by another user and
 * also prunes blank rows from the UserM, AcPermission and AllPermission tables, so it changes the
 * DataSet even when it returns false. The remaining methods each create a fresh UserMenuItemDB and
 * pass their arguments straight through.
 */
using System;
using System.Data;

using Common;
using DataAccess;

namespace BusinessRules
{
public class UserMenuItem
{
    /// <summary>
    /// Overwritten by each update call, first with the validation result and then with the post
    /// result.
    /// </summary>
    private Boolean isValidated;

 public UserMenuItem()
 { }    

 /// <summary>
 /// this function is called when we press modify/new button on AC
 /// it saves the data in the userMenuItem DS into the database
 /// </summary>
 /// <param name="userMenuItemDS"></param>
 /// <param name="errorData"></param>
 /// <returns></returns>
 public Boolean update(UserMenuItemDS userMenuItemDS, ErrorData errorData)
 {
     #region BL RULES
     // setData has an empty body, so the DataSet reaches validate unchanged.
     setData(userMenuItemDS);
     #endregion

     #region BL Validation
     isValidated = validate(userMenuItemDS, errorData);
     #endregion

     #region DBPoint
     if (isValidated)
     {
         UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
         // Nothing is posted when validation failed; otherwise the post result becomes the return
         // value.
         isValidated = userMenuItemDB.post(userMenuItemDS, EntryEnum.Modify);

     }
     #endregion

     return isValidated;
 }

 private void setData(UserMenuItemDS userMenuItemDS)
 {
     /* while call this method you need change the properties value by cleanstring */
     #region BLRule
     #endregion
 }

 /// <summary>
 /// ValueType
    //Value_mert  Value_text Value_date    Description
    //Numeric     <blank>    < any date>   Numeric/Integer
    //Text        Non-blank  <Blank>       Text 
    //Date        <null>     Any valid date 

 /// </summary>
 /// <param name="userMenuItemDS"></param>
 /// <param name="errorData"></param>
 /// <returns></returns>
 private Boolean validate(UserMenuItemDS userMenuItemDS, ErrorData errorData)
 {
     /* while call this method you need change the properties value by cleanstring */
     Boolean isValidated = true;

     // The AppUser table must hold at least one row; the first row is taken as the user being
     // saved, and an empty table throws.
     DataRow drMaster = userMenuItemDS.Tables["AppUser"].Rows[0];
     String appUserID = getByUserName(Common.Utility.CleanString(drMaster["AppUserName"].ToString()));
     // A name conflicts only when it resolves to a different id. Example: saving user U1 named
     // "sam" passes when the lookup returns U1 or nothing, and logs CMUSERMENUITEM1 when it
     // returns U2.
     if (appUserID != null && appUserID != String.Empty && appUserID != drMaster["AppUserID"].ToString())
     {
         isValidated &= BusinessHelper.logerror("CMUSERMENUITEM1", errorData);
     }



     // Backward walks let Delete remove never-saved rows without skipping the next one. A UserM
     // row is dropped when either UserMID or MenuItemId is empty; DBNull also reads as empty
     // through ToString.
     for (int i = userMenuItemDS.Tables["UserM"].Rows.Count - 1; i >= 0; i--)
     {
         if (userMenuItemDS.Tables["UserM"].Rows[i].RowState != DataRowState.Deleted)
         {
             if (userMenuItemDS.Tables["UserM"].Rows[i]["UserMID"].ToString() == string.Empty || userMenuItemDS.Tables["UserM"].Rows[i]["UserMID"].ToString() == null)
             {
                 userMenuItemDS.Tables["UserM"].Rows[i].Delete();
             }
             else if (userMenuItemDS.Tables["UserM"].Rows[i]["MenuItemId"].ToString() == string.Empty || userMenuItemDS.Tables["UserM"].Rows[i]["MenuItemId"].ToString() == null)
             {
                 userMenuItemDS.Tables["UserM"].Rows[i].Delete();
             }
         }
     }
     for (int i = userMenuItemDS.Tables["AcPermission"].Rows.Count - 1; i >= 0; i--)
     {
         if (userMenuItemDS.Tables["AcPermission"].Rows[i].RowState != DataRowState.Deleted)
         {
             // An AcPermission row is dropped only when all six of these columns are empty; any
             // single value keeps it.
             if (userMenuItemDS.Tables["AcPermission"].Rows[i]["UserMID"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AcPermission"].Rows[i]["MenuItemId"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AcPermission"].Rows[i]["RolemastID"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AcPermission"].Rows[i]["AcActId"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AcPermission"].Rows[i]["AcMastId"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AcPermission"].Rows[i]["AcSubId"].ToString() == string.Empty
                 )
             {
                 userMenuItemDS.Tables["AcPermission"].Rows[i].Delete();
             }
         }
     }
     for (int i = userMenuItemDS.Tables["AllPermission"].Rows.Count - 1; i >= 0; i--)
     {
         if (userMenuItemDS.Tables["AllPermission"].Rows[i].RowState != DataRowState.Deleted)
         {
             // Same all-empty rule for AllPermission, checked over its five columns.
             if (userMenuItemDS.Tables["AllPermission"].Rows[i]["UserMID"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AllPermission"].Rows[i]["MenuItemId"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AllPermission"].Rows[i]["RolemastID"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AllPermission"].Rows[i]["EntityId"].ToString() == string.Empty &&
                 userMenuItemDS.Tables["AllPermission"].Rows[i]["AllMastId"].ToString() == string.Empty
                 )
             {
                 userMenuItemDS.Tables["AllPermission"].Rows[i].Delete();
             }
         }
     }
     return isValidated;
 }


 /// <summary>
 /// Posts through DataBase.postanyway without setData or validate; any exception becomes false.
 /// </summary>
 public Boolean postAnyWay(UserMenuItemDS userMenuItemDS, EntryEnum entry)
    {
        try
        {
            DataBase dbObj = new DataBase();
            dbObj.postanyway(userMenuItemDS, entry);
            return true;
        }
        catch
        {
            return false;
        }
    }
 public DataSet getUserMenuItemByAppUserID(String appUserid)
 {
     UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
     return userMenuItemDB.getUserMenuItemByAppUserID(appUserid);
 }

 public DataSet getUserRoleByAppUserID(String appUserid)
 {
     UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
     return userMenuItemDB.getUserRoleByAppUserID(appUserid);
 }
 /// <summary>
 /// Returns the id that owns the given name; validate compares it with the current user's id for
 /// the uniqueness check.
 /// </summary>
 public String getByUserName(String userName)
 {
     UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
     return userMenuItemDB.getByUserName(userName);
 }

 public void fillByID(UserMenuItemDS userMenuItemDS, String paraID)
 {
     UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
     userMenuItemDB.fillByID(userMenuItemDS, paraID);
 }
    public DataSet getYesNoDeny()
    {
        UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
        return userMenuItemDB.getYesNoDeny();
    }
    public DataSet getAdminMenuItem(String rightsFor,String softwareId)
    {
        UserMenuItemDB userMenuItemDB = new UserMenuItemDB();
        return userMenuItemDB.getAdminMenuItem(rightsFor,softwareId);
    }
}
}
