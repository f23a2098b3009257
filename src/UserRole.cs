/*
 * Inserts, updates and deletes roles held in a UserRoleDS and forwards role queries to UserRoleDB.
 * insert and update follow the same path: setData stamps the machine id on the first Rolemast row,
 * validate checks that the role name is unique and deletes blank rows from UserM, AcPermission,
 * AllPermission and UserLS, and the DataSet is posted only if validation passed. delete marks rows
 * through BusinessHelper.FillDeleteFlag and posts without validating. getUserRoleFromHeadOffice
 * pulls roles edited since the last recorded sync from a remote server over VPN, merges them
 * locally and moves the sync date forward.
 */
using System;
using System.Data;

using Common;
using DataAccess;

namespace BusinessRules
{
public class UserRole
{
    /// <summary>
    /// Holds the latest insert or update outcome; validate declares its own local of the same name.
    /// </summary>
    private Boolean isValidated;

 public UserRole()
 { }    
 /// <summary>
 /// Posts with EntryEnum.Insert; otherwise identical to update.
 /// </summary>
 public Boolean insert(UserRoleDS userRoleDS, ErrorData errorData, String mid)
 {
     #region BL RULES
     setData(userRoleDS,mid);
     #endregion

     #region BL Validation
     isValidated = validate(userRoleDS, errorData);
     #endregion

     #region DBPoint
     if (isValidated)
     {
         UserRoleDB userRoleDB = new UserRoleDB();
         isValidated = userRoleDB.post(userRoleDS, EntryEnum.Insert);

     }
     #endregion

     return isValidated;
 }
 public DataSet getRoles()
 {
     UserRoleDB userRoleDb = new UserRoleDB();
     return userRoleDb.getRoles();
 }
 /// <summary>
 /// Posts with EntryEnum.Modify after the same setData and validate steps as insert.
 /// </summary>
 public Boolean update(UserRoleDS userRoleDS, ErrorData errorData, String mid)
 {
     #region BL RULES
     setData(userRoleDS,mid);
     #endregion

     #region BL Validation
     isValidated = validate(userRoleDS, errorData);
     #endregion

     #region DBPoint
     if (isValidated)
     {
         UserRoleDB userRoleDB = new UserRoleDB();
         isValidated = userRoleDB.post(userRoleDS, EntryEnum.Modify);

     }
     #endregion

     return isValidated;
 }

    /// <summary>
    /// Skips setData and validate; any exception from flagging or posting is swallowed and returned
    /// as false.
    /// </summary>
    public Boolean delete(UserRoleDS userRoleDS, ErrorData errorData)
     {
         // BL RULES
         try
         {
             BusinessHelper.FillDeleteFlag(userRoleDS, "Rolemast", "RolemastID");

             UserRoleDB userRoleDB = new UserRoleDB();
             return userRoleDB.post(userRoleDS, EntryEnum.Delete);
         }
         catch
         {
             return false;
         }
     }

 /// <summary>
 /// Only the first Rolemast row is stamped, and an empty Rolemast table throws.
 /// </summary>
 private void setData(UserRoleDS userRoleDS,String mid)
 {
     /* while call this method you need change the properties value by cleanstring */
     #region BLRule
     DataRow drMaster = userRoleDS.Tables["Rolemast"].Rows[0];
     drMaster["mid"] = mid; // MachineId
     
     #endregion
 }

 /// <summary>
 /// ValueType
    //Value_mert  Value_text Value_date    Description
    //Numeric     <blank>    < any date>   Numeric/Integer
    //Text        Non-blank  <Blank>       Text 
    //Date        <null>     Any valid date 

 /// </summary>
 /// <param name="userRoleDS"></param>
 /// <param name="errorData"></param>
 /// <returns></returns>
 private Boolean validate(UserRoleDS userRoleDS, ErrorData errorData)
 {
     Boolean isValidated = true;

     // The first Rolemast row is the role being saved.
     DataRow drRolemast = userRoleDS.Tables["Rolemast"].Rows[0];
     
     String rolemastID = getByRoleName(Common.Utility.CleanString(drRolemast["RoleName"].ToString()));
     // As with user names, a conflict exists only when the name already belongs to a different
     // RolemastID, and it is logged as #CMUSERROLE1.
     if (rolemastID != null && rolemastID != String.Empty && rolemastID != drRolemast["RolemastID"].ToString())
     {
         isValidated &= BusinessHelper.logerror("#CMUSERROLE1", errorData);
     }

     // Backward walks keep Delete from skipping rows when never-saved rows leave the collection.
     // UserM rows without a MenuItemId are removed.
     for (int i = userRoleDS.Tables["UserM"].Rows.Count - 1; i >= 0; i--)
     {
         DataRow dr = userRoleDS.Tables["UserM"].Rows[i];
         if (dr.RowState != DataRowState.Deleted)
         {
             if (dr["MenuItemId"].ToString() == string.Empty || dr["MenuItemId"].ToString() == null || dr["MenuItemId"] == DBNull.Value)
             {
                 dr.Delete();
             }
         }
     }
     for (int i = userRoleDS.Tables["AcPermission"].Rows.Count - 1; i >= 0; i--)
     {
         DataRow dr = userRoleDS.Tables["AcPermission"].Rows[i];
         if (dr.RowState != DataRowState.Deleted)
         {
             // && binds tighter than ||, so the test is true when all three link columns are empty
             // strings or all three are DBNull. Because DBNull reads as empty through ToString,
             // the first half already covers DBNull. Example: blank Usermid, MenuItemId and
             // RolemastID with AcActId 5 keeps the row; all six blank deletes it.
             if (dr["Usermid"].ToString() == string.Empty &&
                 dr["MenuItemId"].ToString() == string.Empty &&
                 dr["RolemastID"].ToString() == string.Empty ||
                 dr["Usermid"] == DBNull.Value &&
                 dr["MenuItemId"] == DBNull.Value  &&
                 dr["RolemastID"] == DBNull.Value  
                 )
             {
                 // The row is deleted only when the three account columns are blank as well.
                 if (dr["AcActId"].ToString() == string.Empty &&
                 dr["AcMastId"].ToString() == string.Empty &&
                      dr["AcSubId"].ToString() == string.Empty||
                      dr["AcActId"] == DBNull.Value &&
                 dr["AcMastId"] == DBNull.Value &&
                      dr["AcSubId"] == DBNull.Value
                      )
                 {
                     dr.Delete();
                 }
             }
         }
     }
     for (int i = userRoleDS.Tables["AllPermission"].Rows.Count - 1; i >= 0; i--)
     {
         DataRow dr = userRoleDS.Tables["AllPermission"].Rows[i];
         if (dr.RowState != DataRowState.Deleted)
         {
             if (dr["Usermid"].ToString() == string.Empty &&
                 dr["MenuItemId"].ToString() == string.Empty &&
                 dr["RolemastID"].ToString() == string.Empty ||
                 dr["Usermid"] == DBNull.Value &&
                 dr["MenuItemId"] == DBNull.Value &&
                 dr["RolemastID"] == DBNull.Value
                 )
             {
                 // AllPermission rows go only when the link columns and both EntityId and
                 // AllMastId are blank.
                 if (dr["EntityId"].ToString() == string.Empty &&
                      dr["AllMastId"].ToString() == string.Empty ||
                      dr["EntityId"] == DBNull.Value &&
                      dr["AllMastId"] == DBNull.Value
                      )
                 {
                     dr.Delete();
                 }
             }
         }
     }
     for (int i = userRoleDS.Tables["UserLS"].Rows.Count - 1; i >= 0; i--)
     {
         DataRow dr = userRoleDS.Tables["UserLS"].Rows[i];
         if (dr.RowState != DataRowState.Deleted)
         {
             // UserLS rows without a LocSecID are removed.
             if (dr["LocSecID"].ToString() == string.Empty || dr["LocSecID"].ToString() == null || dr["LocSecID"] == DBNull.Value)
             {
                 dr.Delete();
             }
         }
     }

     return isValidated;
 }

 /// <summary>
 /// Posts through DataBase.postanyway without the business steps; any exception becomes false.
 /// </summary>
 public Boolean postAnyWay(UserRoleDS userRoleDS, EntryEnum entry)
 {
     try
     {
         DataBase dbObj = new DataBase();
         dbObj.postanyway(userRoleDS, entry);
         return true;
     }
     catch
     {
         return false;
     }
 }

 public String getByRoleName(String roleName)
 {
     UserRoleDB userRoleDB = new UserRoleDB();
     return userRoleDB.getByRoleName(roleName);
 }
 public DataSet getRolemastListByCondi(String commonCondiString, String commonOrderString)
 {
     UserRoleDB userroleDb = new UserRoleDB();
     // A null or empty order falls back to ordering by RolemastID; the condition string is passed
     // on unchanged.
     if (commonOrderString == string.Empty || commonOrderString == null)
         commonOrderString = " dbo.Rolemast.RolemastID ";
     return userroleDb.getRolemastListByCondi(commonCondiString,commonOrderString);
 }

 public void fillByID(UserRoleDS userRoleDS,String paraID)
 {
     UserRoleDB userRoleDB=new UserRoleDB();
     userRoleDB.fillByID(userRoleDS, paraID);
 }
    public DataSet getYesNoDeny()
    {
        UserRoleDB userRoleDB=new UserRoleDB();
        return userRoleDB.getYesNoDeny();
    }
    public DataSet getAdminMenuItem( String softwareId)
    {
        UserRoleDB userRoleDB=new UserRoleDB();
        return userRoleDB.getAdminMenuItem(softwareId);
    }
    public DataSet getNewMenuItems(String softwareId)
    {
        UserRoleDB userRoleDB = new UserRoleDB();
        return userRoleDB.getNewMenuItems(softwareId);
    }
    public String checkValidByRoleId(String roleId)
    {
        UserRoleDB userRoleDB = new UserRoleDB();
        return userRoleDB.checkUserRoleByRoleId(roleId);
    }
    public DataSet getentityproperty(String rolemastID)
    {
        UserRoleDB userRoleDB = new UserRoleDB();
        return userRoleDB.getentityproperty(rolemastID);
    }
    public void getUserRoleFromHeadOffice()
    {

        VPN_Helper _vpnHelper = new VPN_Helper();
        string strLastDate;
        DateTime dtLastDate;

        // A missing sync date for #USERROLE falls back to a fixed early date so the first pull
        // selects every role; a stored value DateTime.Parse cannot read throws.
        strLastDate = _vpnHelper.getLastDateById("#USERROLE");
        if ((strLastDate == null) || (strLastDate == string.Empty))
        {
            dtLastDate = DateTime.Parse("01/01/1950");
        }
        else
        {
            dtLastDate = DateTime.Parse(strLastDate);
        }

        DataSet importDataDs = new DataSet();
        // Selects roles whose R and T are both 0 and whose Edt is on or after the last sync date,
        // with the date formatted by Common.Utility.CleanDate.
        string cmd = " SELECT RoleMast.RoleMastID FROM RoleMast"
                   +" WHERE RoleMast.R = 0 AND RoleMast.T = 0 and RoleMast.Edt>='" + Common.Utility.CleanDate(dtLastDate.ToString()) + "'";
        object[] objParameter ;
        object[] objParameters = new object[2];
        // Slot 0 carries the DataSet and slot 1 the query; after the by-ref call, slot 0 is read
        // back as the filled DataSet.
        objParameters[0] = importDataDs;
        objParameters[1] = cmd;
        objParameter = objParameters;




        // Without a VPN link nothing is fetched and the sync date is left as it was.
        if (VPN_Helper.isVpnAvailable())
        {




            _vpnHelper.fillServerData("dbprocessUI.ExportImportHelper", "prepareRoleMastDataDs", ref objParameter);
            importDataDs = (DataSet)objParameter[0];
            MergeMasterData(importDataDs);
            // Moved to the server's clock after merging, so the next pull's Edt filter starts from
            // this point.
            _vpnHelper.updateLastDateById("#USERROLE", _vpnHelper.getHOServerDt());
        }

    }

    public Boolean isAssignedMenu(String roleMastId, String menuItemID)
    {
        UserRoleDB userRoleDB = new UserRoleDB();
        return userRoleDB.isAssignedMenu(roleMastId, menuItemID);
    }

    public void MergeMasterData(DataSet importDataDs)
    {
        DataBase dataBaseObj = new DataBase();
        dataBaseObj.MergeMasterData(importDataDs);

    }

    public DataSet getAssignedAcHeadbyRoleMastID(String rolemastID)
    {
        UserRoleDB userRoleDB = new UserRoleDB();
        return userRoleDB.getAssignedAcHeadbyRoleMastID(rolemastID);
    }
}
}
