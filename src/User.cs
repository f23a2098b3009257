/*
 * Business layer for application users. It fills derived fields in a user DataSet and checks it
 * before handing it to UserDB for add, modify or delete. insert and update call setData, then
 * validate, and post only when validation passes; errors are gathered in the caller's ErrorData.
 * getPermission turns a menu item into a Permission object, with a fixed fallback when no rights
 * row comes back. authenticateUser limits login to users of the login location unless the database
 * is centralised. Most other methods pass their arguments straight to a new UserDB.
 */
using System;
using System.Data;
using DataAccess;
using Common;
namespace BusinessRules
{
    /// <summary>
    /// Summary description for User.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Holds the result of the last validate run by insert or update; it belongs to the
        /// instance, so each such call overwrites it.
        /// </summary>
        private bool isValidated;
        public User()
        {
        }
		/// <summary>
		/// This function used in User.cs screen to post the add new user
		/// In that whether the which form is using Chanage Password form or 
		/// User Entry form mentioned in variable isChangePasswordForm
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="errorData"></param>
		/// <param name="isChangePasswordForm"></param>
		/// <returns></returns>
        public bool insert(UserDS ds, ErrorData errorData,bool isChangePasswordForm)
        {
            // setData runs before validate so the password expiry date and the Edt and phid values
            // copied to child rows are in place when the rows are checked and posted. The method
            // returns the validation result, and UserDB.post is called only when it is true.
            this.setData(ds, EntryEnum.Add);
            isValidated = validate(ds, errorData, EntryEnum.Add);
            if (isValidated)
            {
                DataAccess.UserDB userDB = new DataAccess.UserDB();
                userDB.post(ds, EntryEnum.Add,isChangePasswordForm);
            }
            return isValidated;
        }

        public bool insertupdateEntryMode(UserDS ds, ErrorData errorData, EntryEnum entry)
        {
            // Unlike insert and update, this returns UserDB.postEntryMode's own result when
            // validation passes, and it does not store the validation result in isValidated.
            this.setData(ds, entry);
            if (validate(ds, errorData, entry))
            {
                DataAccess.UserDB userDB = new DataAccess.UserDB();
                return userDB.postEntryMode(ds, entry, 1);
            }
            else
                return false;
        }
		/// <summary>
		/// This function used in User.cs screen to post the Update new user
		/// In that whether the which form is using Chanage Password form or 
		/// User Entry form mentioned in variable isChangePasswordForm
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="errorData"></param>
		/// <param name="isChangePasswordForm"></param>
		/// <returns></returns>
        public bool update(UserDS ds, ErrorData errorData,bool isChangePasswordForm)
        {
            // Same sequence as insert, but setData, validate and post all use EntryEnum.Modify.
            this.setData(ds, EntryEnum.Modify);
            isValidated = validate(ds, errorData, EntryEnum.Modify);
            if (isValidated)
            {
                DataAccess.UserDB userDB = new DataAccess.UserDB();
                userDB.post(ds, EntryEnum.Modify,isChangePasswordForm);
            }
            return isValidated;
        }

        /// <summary>
        /// This method is used to update the HomeLocation and HomeSection ID
        /// When Button is clicked from F2LOGIN
        /// </summary>
        /// <param name="strLocID">Location ID</param>
        /// <param name="strSecID">section ID</param>
        /// <returns></returns>
        public bool updateHomeLocSecID(string strLocID, string strSecID)
        {
            // Applies the change to the logged-in user, whose id is taken from Settings.userInfo.
            return updateHomeLocSecID(strLocID, strSecID, Settings.userInfo.userId);
        }

        public bool updateHomeLocSecID(string strLocID, string strSecID,string strUserID)
        {
            // Builds one UPDATE that sets only the non-empty values, with single quotes doubled.
            // Location L1 and an empty section give UPDATE AppUser SET HomeLocID ='L1' WHERE
            // AppUserId = the quoted user id. When both are non-empty, HomeSecId is appended to
            // the same SET list after a comma.
            string sqlCmdString=string.Empty;
            if(!string.IsNullOrEmpty(strLocID))
                sqlCmdString="UPDATE AppUser SET HomeLocID ='" + strLocID.Replace("'", "''")+"'";
            if(!string.IsNullOrEmpty(strSecID))
            {
                if(string.IsNullOrEmpty(sqlCmdString))
                    sqlCmdString="UPDATE AppUser SET HomeSecID ='" + strSecID.Replace("'", "''")+"'";
                else
                    sqlCmdString+=",HomeSecId ='" + strSecID.Replace("'", "''")+"'";
            }

            // A null user id is matched as an empty string, and the update is restricted to rows
            // with that AppUserId.
            sqlCmdString+=" WHERE AppUserId ='" + (strUserID ?? string.Empty).Replace("'", "''") + "'";

            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.updateHomeLocSecID(sqlCmdString);

        }

        public void updateIsInActive(string appUserID)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            userDB.updateIsInActive(appUserID);
        }

        public bool delete(UserDS ds, ErrorData errorData,bool isChangePasswordForm)
        {
            try
            {
                // Delete skips setData and validate: BusinessHelper flags the AppUser rows for
                // deletion by AppUserId, then they are posted. Any exception from either step is
                // caught and reported as false.
                BusinessHelper.FillDeleteFlag(ds, "AppUser", "AppUserId");
                DataAccess.UserDB userDB = new DataAccess.UserDB();
                userDB.post(ds, EntryEnum.Delete,isChangePasswordForm);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Post Anyway ignoring the validation errors and all but suits only for 
        /// Modify and Delete operations
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="entry"></param>
        /// <returns>bool</returns>
        public bool postAnyWay(UserDS ds, EntryEnum entry)
        {

            //this method posts the data regardless of validations
            //this code is going to work as long as we strictly validate the data in the server side

            try
            {
                // Goes through the generic DataBase.postanyway rather than UserDB, and any
                // exception becomes a false return.
                DataAccess.DataBase db = new DataAccess.DataBase();
                db.postanyway(ds, entry);
                return true;
            }
            catch { return false; }

        }


        private void setData(UserDS ds, EntryEnum entry)
        {
            // Only the first AppUser row is treated as the user being saved. A non-zero PwdExpDays
            // sets PwdExpDt to the session's today plus that many days, passed through
            // Utility.CleanDate. For example, 30 gives today plus 30 days, while 0 leaves PwdExpDt
            // as it was. PwdExpDays must parse as an int.
            DataRow masterRow = ds.Tables["AppUser"].Rows[0];

            if (int.Parse(masterRow["PwdExpDays"].ToString()) != 0)             
            {
                DateTime expdt = (DateTime.Parse(Settings.userInfo.today).AddDays(int.Parse(masterRow["PwdExpDays"].ToString())));
				masterRow["PwdExpDt"] = Utility.CleanDate(expdt.ToString());
            }
            // A missing LastLogSystem is stored as an empty string instead of DBNull.
            if (masterRow["LastLogSystem"] == null || masterRow["LastLogSystem"]==System.DBNull.Value)
                masterRow["LastLogSystem"] = string.Empty;

            // Every UserLS and UserLSView row that is not deleted or detached gets the user's Edt
            // and phid, and each such UserRole row gets its Edt, so child rows post with the
            // master row's values.
            foreach (DataRow dr in ds.Tables["UserLS"].Rows)

                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    dr["Edt"] = ds.Tables["Appuser"].Rows[0]["Edt"];
                    dr["phid"] = ds.Tables["Appuser"].Rows[0]["phid"];
                }

            foreach (DataRow dr in ds.Tables["UserLSView"].Rows)

                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    dr["Edt"] = ds.Tables["Appuser"].Rows[0]["Edt"];
                    dr["phid"] = ds.Tables["Appuser"].Rows[0]["phid"];
                }

            foreach (DataRow dr in ds.Tables["UserRole"].Rows)
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)  
                {
                    dr["Edt"] = ds.Tables["Appuser"].Rows[0]["Edt"];
                }

        }

        private bool validate(UserDS userDS, ErrorData errorData, EntryEnum entry)
        {
            // Each check ANDs its result into retVal, so every check still runs and logs its
            // message to errorData after an earlier one fails; the method returns false if any
            // check failed.
            bool retVal = true;
            DataRow masterRow = userDS.Tables["AppUser"].Rows[0];
            if (masterRow["AppUserName"].ToString() == string.Empty)
            {
                retVal &= BusinessHelper.logerror("#CMAPUSER1", errorData);
            }
            if (masterRow["RuleSetID"].ToString() == string.Empty)
            {
                retVal &= BusinessHelper.logerror("#CMAPPUSERRULESETRQD", errorData);
            }

            DataRow[] drHomeLocSecID;
            Loc locBusiness = new Loc();
            // Loads the location/section rights for the user's HomeLocId; HomeSecId must appear as
            // a SecId in that result, or the home-section error is logged.
            DataSet dsLocSecRight = locBusiness.getLocSecRight(@"LocSecID ='" + masterRow["HomeLocId"].ToString().Replace("'", "''") + "'" );
            drHomeLocSecID= dsLocSecRight.Tables[0].Select("SecId ='" + masterRow["HomeSecId"] + "'");
            if (drHomeLocSecID.Length <=0)
            {
                retVal &= BusinessHelper.logerror(string.Empty, "Selected HomeSection is is not belongs to HomeLocation,Verify", errorData);
            }  
            DataRow[] drLocSecID;

            // When IsSelectedEntry is 1, at least one current UserLS row must have a LocSecId.
            // Each non-deleted UserLS row's LocSecId must then be a SecId among the home
            // location's rights, and one error is logged for each row that fails.
            if (masterRow["IsSelectedEntry"].ToString() == "1")
            {
                drLocSecID = userDS.Tables["UserLS"].Select("LocSecId IS NOT NULL");
                if (drLocSecID.Length > 0)
                {
                    foreach (DataRow dr in userDS.Tables["UserLS"].Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            drLocSecID = dsLocSecRight.Tables[0].Select("SecId ='" + dr["LocSecId"] + "'");
                            if (drLocSecID.Length <= 0)
                            {
                                retVal &= BusinessHelper.logerror(string.Empty, "Selected Entry Permission Loc/Sec is not belongs to HomeLocation,Verify", errorData);
                            }
                        }
                    }
                }
                else
                {
                    retVal &= BusinessHelper.logerror(string.Empty, "Entry Permission Location/Section not selected,Verify", errorData);
                }
            }
            // The view check works the same way on UserLSView but compares against getLocSecView
            // for the home location, which is loaded only when some row has a LocSecId.
            if (masterRow["IsSelectedView"].ToString() == "1")
            {

                drLocSecID = userDS.Tables["UserLSView"].Select("LocSecId IS NOT NULL");
                if (drLocSecID.Length > 0)
                {
                    DataSet dsLocSecView = locBusiness.getLocSecView(@"LocSecId='" + masterRow["HomeLocId"].ToString().Replace("'", "''") + "'");
                    foreach (DataRow dr in userDS.Tables["UserLSView"].Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            drLocSecID = dsLocSecView.Tables[0].Select("SecId ='" + dr["LocSecId"] + "'");
                            if (drLocSecID.Length <= 0)
                            {
                                retVal &= BusinessHelper.logerror(string.Empty, "Selected View Permission Loc/Sec is not belongs to HomeLocation,Verify", errorData);
                            }
                        }
                    }
                }
                else
                {
                    retVal &= BusinessHelper.logerror(string.Empty, "View Permission Location/Section not selected,Verify", errorData);
                }
            }
            return retVal;
        }

        public void fillByID(UserDS ds, string appUserId)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            userDB.fillByID(ds, appUserId);
        }

        public DataSet getUserList()
        {
            return getUserList(0);
        }

        /// <summary>
        /// T is appended as AppUser.T=value, so T = 1 gives the filter AppUser.T=1, and the
        /// parameterless overload lists rows where T is 0.
        /// </summary>
        public DataSet getUserList(int T)
        {
          return  getUserListByCondi("AppUser.T=" + T);
        }

        public DataSet getUserListByCondi(string strConnection, string condiString)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getUserList(strConnection, condiString);
        }

        public DataSet getUserListByCondi(string condiString)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getUserList(condiString);
        }


        public string getByUserName(string userName)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getByUserName(userName);
        }


        public DataSet getAllRolemast()
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getAllRolemast();
        }


        public DataSet getRuleSet()
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getRuleSet();
        }

        public DataSet getUserRolemast(string appUserId)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getUserRolemast(appUserId);
        }


        public DataSet authenticateUser(string userName, string passWord,string strLoginLocID)
        {
            ConfigMast configMast = new ConfigMast();
            UserDB userDB = new UserDB(); ;
            string strFilterCondi = "1=1";
            // On a centralised database the filter stays 1=1 and adds no location limit. Otherwise
            // only users whose HomeLocId is the login location qualify, or, when that location is
            // an extension, the location it sits under. For example, logging in at an extension
            // whose extUnderLocId is L1 builds AppUser.HomeLocId = 'L1'.
            if (configMast.isCentralisedDataBase() == false)
            {
                Loc locbal = new Loc();
                string strUnderLocId=strLoginLocID;
                DataSet dsHomeLocSec = locbal.getByPhidorExtId(strLoginLocID);
                // getByPhidorExtId must return at least one row for the login location; only the
                // first is read.
                DataRow drHomeLocSec = dsHomeLocSec.Tables[0].Rows[0];
                if (drHomeLocSec["IsExtention"].ToString() == "1")
                    strUnderLocId = drHomeLocSec["extUnderLocId"].ToString();
                strFilterCondi = "AppUser.HomeLocId = '" + (strUnderLocId ?? string.Empty).Replace("'", "''") + "'";
            }
            return userDB.authenticateUser(userName, passWord, strFilterCondi);
        }
        public DataSet getByAppUserId(string appUserId)
        {
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            return userDB.getByAppUserId(appUserId);
        }

		public string getLastLogSystemByAppUserId(string appUserId)
		{
			DataAccess.UserDB userDB=new DataAccess.UserDB();
			return userDB.getLastLogSystemByAppUserId(appUserId);
		}
		public Common.Model.Permission getPermission(string menuItemId)
		{
			// Passes an empty account id, which the two-argument overload turns into a lookup for
			// the logged-in user from Settings.userInfo.
			return getPermission(menuItemId,string.Empty);
		}

        public Common.Model.Permission getPermission(string menuItemId, string acMastID, string strUserID)
        {
            return getPermission(menuItemId, acMastID, string.Empty, strUserID);
        }

        public Common.Model.Permission getPermission(string menuItemId, string acMastID)
        {
            return getPermission(menuItemId, acMastID, string.Empty, Settings.userInfo.userId);
        }
        public Common.Model.Permission getPermission(string menuItemId, string acMastID, string allMastID,string strUserID)
        {
            // The UserDB overload is chosen by the most specific non-empty id: allMastID first,
            // then acMastID, else the menu item alone. A null or empty menuItemId skips the query
            // and falls through to the defaults below.
            DataAccess.UserDB userDB = new DataAccess.UserDB();
            Common.Model.Permission permission = new Common.Model.Permission();
            DataSet dsPermission=null ;
            if (menuItemId != null && menuItemId != string.Empty)
            {
                if (allMastID != string.Empty)
                    dsPermission= userDB.getPermission(menuItemId, acMastID, allMastID, strUserID);
                else if (acMastID != string.Empty)
                    dsPermission = userDB.getPermission(menuItemId, acMastID,strUserID);
                else
                    dsPermission = userDB.getPermission(menuItemId, strUserID);
            }

            // When no rights row comes back, both branches set every string field empty, and only
            // the exact id #ADMIN, compared case-sensitively, gets the full set of flags.
            if (dsPermission == null || dsPermission.Tables[0].Rows.Count == 0)
            {
                if (strUserID == "#ADMIN")
                {
                    permission.Select = 1;      //if the passed menuitemid is null or no record found 
                    permission.Insert = 1;      //in the Rolemast,For Administrator alone full right is 
                    permission.Modify = 1;      //given.
                    permission.Delete = 1;
                    permission.Print = 1;
                    permission.ViewAdv = 1;
                    permission.Post = 1;
                    permission.SelectCondi = string.Empty;
                    permission.FromTable = string.Empty;
                    permission.EntityID = string.Empty;
                    permission.ReportID = string.Empty;
                    permission.CrystalFileName = string.Empty;


                }
                else
                {
                    permission.Select = 1;      //other users get only the select right
                    permission.Insert = 0;
                    permission.Modify = 0;
                    permission.Delete = 0;
                    permission.Print = 0;
                    permission.ViewAdv = 0;
                    permission.Post = 0;
                    permission.SelectCondi = string.Empty;
                    permission.FromTable = string.Empty;
                    permission.EntityID = string.Empty;
                    permission.ReportID = string.Empty;
                    permission.CrystalFileName = string.Empty;
                }
            }
            else
            {
                // Only the first rights row is used. The seven MI flag columns are required and
                // must parse as ints. The five optional columns are read only when the result
                // includes them, and a DBNull value there becomes an empty string through
                // ToString.
                DataRow drPermission = dsPermission.Tables[0].Rows[0];
                permission.Select = int.Parse(drPermission["MISelect"].ToString());
                permission.Insert = int.Parse(drPermission["MIInsert"].ToString());
                permission.Modify = int.Parse(drPermission["MIModify"].ToString());
                permission.Delete = int.Parse(drPermission["MIDelete"].ToString());
                permission.Print = int.Parse(drPermission["MIPrint"].ToString());
                permission.ViewAdv = int.Parse(drPermission["MIViewAdv"].ToString());
                permission.Post = int.Parse(drPermission["MIPost"].ToString());
                if (dsPermission.Tables[0].Columns.Contains("SelectCondi"))
                {
                    permission.SelectCondi = drPermission["SelectCondi"] == null ? string.Empty : drPermission["SelectCondi"].ToString();
                }
                else
                    permission.SelectCondi = string.Empty;
                
                if (dsPermission.Tables[0].Columns.Contains("FromTable"))
                {
                    permission.FromTable= drPermission["FromTable"] == null ? string.Empty : drPermission["Fromtable"].ToString();
                }
                else
                    permission.FromTable = string.Empty;
                

                if (dsPermission.Tables[0].Columns.Contains("Parameter"))
                {
                    permission.EntityID  = drPermission["Parameter"] == null ? string.Empty : drPermission["Parameter"].ToString();
                }
                else
                    permission.EntityID  = string.Empty;

                if (dsPermission.Tables[0].Columns.Contains("GQRptMastID"))
                {
                    permission.ReportID  = drPermission["GQRptMastID"] == null ? string.Empty : drPermission["GQRptMastID"].ToString();
                }
                else
                    permission.ReportID = string.Empty;

                if (dsPermission.Tables[0].Columns.Contains("CrystalFileName"))
                {
                    permission.CrystalFileName = drPermission["CrystalFileName"] == null ? string.Empty : drPermission["CrystalFileName"].ToString();
                }
                else
                    permission.CrystalFileName = string.Empty;
            }
            return permission;
        }

        /// <summary>
        /// Static, unlike the instance getPermission overloads, and takes no menu item or user id.
        /// </summary>
        public static DataSet getPermission()
        {
            UserDB userDB = new UserDB();
            return userDB.getPermission();
        }

        public static DataSet getSubPermission(string menuItemId)
        {
            UserDB userDB = new UserDB();
            return userDB.getSubPermission(menuItemId);
        }

        public DataSet getSubPremissionByMenuHeadId(string menuHeadId)
        {
            UserDB userDB = new UserDB();
            return userDB.getSubPremissionByMenuHeadId(menuHeadId);
        }

        public DataSet getentityproperty(string appUserId)
        {
            UserDB userDB = new UserDB();
            return userDB.getentityproperty(appUserId);
        }


        public DataSet getSoftwareList()
        {
            UserDB userDB = new UserDB();
            return userDB.getSoftwareList();
        }

        /// <summary>
        /// This method used to check whether the given appUserId got the Admin Privileges.
        /// </summary>
        /// <param name="strAPPUserID"></param>
        /// <returns></returns>
        public bool hasAdminRole(string strAPPUserID)
        {
            UserDB userDB = new UserDB();
            return userDB.hasAdminRole(strAPPUserID);
        }

        public bool hasGroupRole(string strAPPUserID)
        {
            UserDB userDB = new UserDB();
            return userDB.hasGroupRole(strAPPUserID);
        }

        public void updateLastLogDt(string appUserID,string lastLogDate)
        {
            UserDB userDB=new UserDB();
            userDB.updateLastLogDt(appUserID ,lastLogDate);

        }
        public void updateCaptcha(string appUserID, string captcha)
        {
            UserDB userDB = new UserDB();
            userDB.updateCaptcha(appUserID, captcha);
        }

        public int getIsSecurePwd(string appUserID)
        {
            UserDB userDB = new UserDB();
            return userDB.getIsSecurePwd(appUserID);
        }

        /// <summary>
        /// Passing the appUserID will give the corresponding
        /// string value of password used in Change passwordForm
        /// </summary>
        /// <param name="appUserID"></param>
        /// <returns></returns>
        public string getPwdByUserId(string appUserID)
        {
            UserDB userDB = new UserDB();
            return userDB.getPwdByUserId(appUserID);
        }

        /// <summary>
        /// This function to get the dataset value of FingerMast by passing the sqlCommandString as input
        /// </summary>
        /// <param name="strSqlCommand"></param>
        /// <returns></returns>
        public DataSet getFingerMastListBySqlCommand(string strSqlCommand,bool isChangeDB)
        {
            UserDB userDB = new UserDB();
            return userDB.getFingerMastListBySqlCommand(strSqlCommand,isChangeDB);
        }

        public DataSet getFingerMastListByUserName(string strUserName)
        {
            string strRefresh = string.Empty; // PostgreSQL reads no other database by name: the query runs on the _P database
            string strPartyMastId = getPartyMastIdByUserName(strUserName);
            // Looks up the user's PartyMastId first, then selects that party's FingerMast rows
            // where R and T are both 0, numbered as RowNum in FingerMastID order. A null party id
            // is matched as an empty string, and single quotes are doubled.
            string strSQLcommand = @"SELECT " + strRefresh + "FingerMast.FingerMastID," + strRefresh + "FingerMast.PartyMastId," + strRefresh + "FingerMast.FingerCode," + strRefresh + "FingerMast.BioCode," + strRefresh + "FingerMast.PartyNo," + strRefresh + "FingerMast.Name, ROW_NUMBER() OVER (ORDER BY " + strRefresh + @"FingerMast.FingerMastID) AS RowNum FROM " + strRefresh + @"FingerMast  Where " + strRefresh + @"Fingermast.PartyMastId = '" + (strPartyMastId ?? string.Empty).Replace("'", "''") + "' and " + strRefresh + @"Fingermast.R =0  AND " + strRefresh + @"Fingermast.T =0";

            UserDB userDB = new UserDB();
            // Passes true for isChangeDB, whereas getFingerMastListBySqlCommand leaves that choice
            // to its caller.
            return userDB.getFingerMastListBySqlCommand(strSQLcommand,true);


        }

        /// <summary>
        /// New method to return the Count of total users (used in Login Form)
        /// </summary>
        /// <param name="filterString"></param>
        /// <returns></returns>
        public int getTotUser(string filterString)
        {
            UserDB userDB = new UserDB();
            return userDB.getTotUser(filterString);
        }

        public int getIsOnlyView(string appuserID)
        {
            UserDB userDB = new UserDB();
            return userDB.getIsOnlyView(appuserID);
        }


        /// <summary>
        /// This function will return the partyMastID by passing the appUserName
        /// </summary>
        /// <param name="strUsername"></param>
        /// <returns></returns>
        public string getPartyMastIdByUserName(string strUsername)
        {
             UserDB userDB = new UserDB();
            return userDB.getPartyMastIdByUserName(strUsername);

        }
        public string getHomeLocIdByUserName(string strUsername)
        {
            UserDB userDB = new UserDB();
            return userDB.getHomeLocIdByUserName(strUsername);

        }
        public DataSet getAppUsers(string homeLocID)
        {
            UserDB userDB = new UserDB();
            return userDB.getAppUsers(homeLocID);
        }

        public bool isValidPassword(string username, string password, string homelocid)
        {
            UserDB userdb = new UserDB();
            return userdb.isValidPassword(username,password,homelocid);
        }
    }
}
