/*
 * Business layer for menu definitions: menu designer items, menu items and the software record
 * they belong to. Almost every method creates a fresh MenuMastDB or DataBase object and passes its
 * arguments straight through. Saving follows a fixed order: setData or setDataMenu writes the
 * caller's mid onto the first Software row and fills blank FormId values. Then validate or
 * validateMenu rejects a software name already held by another SoftwareId, and only after that is
 * the dataset posted. The class also builds a web access URL for a menu item and can open it by
 * starting a process.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.Diagnostics;

using DataAccess;
using Common;
namespace BusinessRules
{
	/// <summary>
	/// Summary description for MenuMast.
	/// </summary>
	public class MenuMast
	{
		/// <summary>
		/// Overwritten by every insert, update and updateMenu call, first with the validation
		/// result and then with the post result, which is also what the call returns.
		/// </summary>
		private bool isValidated = false;

		public MenuMast()
		{
		}

		#region  Insert / Update / Delete / Fill / Validations / Fetch

		// Prepare the DataSet for Updation
		public void setDSForUpdation(MenuDesignerItemDS menuDesignerItemDS, EntryEnum entry)
		{
			// Hands the dataset to DataBase with the Software table name and the entry mode, then
			// removes any PrepareDSForUpdation extended property; removing a key that is not
			// present does not throw.
			DataBase oDb = new DataBase();
			oDb.prepareDsForUpdation(menuDesignerItemDS,"Software",entry);
			menuDesignerItemDS.ExtendedProperties.Remove("PrepareDSForUpdation");
		}

		// Insert the Menu
		public bool insert(MenuDesignerItemDS menuDesignerItemDS, ErrorData  errorData,string mid)
		{
			// setData must run before validate and post so that mid and the filled FormId values
			// are part of what gets checked and written. A failed validation skips the post and
			// returns false; otherwise the result is whatever post returns.
			this.setData(menuDesignerItemDS,mid);
			isValidated = this.validate(menuDesignerItemDS, errorData);

			if(isValidated)
			{
				MenuMastDB oMenuMastDB = new MenuMastDB();
				isValidated = oMenuMastDB.post(menuDesignerItemDS,EntryEnum.CREATE);
			}

			return isValidated;
		}
		
		// Update the Menu
		public bool update(MenuDesignerItemDS menuDesignerItemDS, ErrorData  errorData,string mid)
		{
			this.setData(menuDesignerItemDS,mid);
			isValidated = this.validate(menuDesignerItemDS, errorData);
			if(isValidated)
			{
				MenuMastDB oMenuMastDB = new MenuMastDB();
				// Same sequence as insert, but posted with MODIFY.
				isValidated = oMenuMastDB.post(menuDesignerItemDS,EntryEnum.MODIFY);
			}
			return isValidated;
		}

		
		// Update the Menu
		public bool updateMenu(MenuItemDS menuItemDS, ErrorData  errorData,string mid)
		{
			// Works on a MenuItemDS rather than a designer dataset, so it pairs setDataMenu and
			// validateMenu with postMenu.
			this.setDataMenu(menuItemDS,mid);
			isValidated = this.validateMenu(menuItemDS, errorData);
			if(isValidated)
			{
				MenuMastDB oMenuMastDB = new MenuMastDB();
				isValidated = oMenuMastDB.postMenu(menuItemDS,EntryEnum.MODIFY);
			}
			return isValidated;
		}

		// Update the FormID

		public void setData(MenuDesignerItemDS menuDesignerItemDS,string mid)
		{
			// Requires at least one Software row; only the first row receives mid.
			DataRow drSoftware = menuDesignerItemDS.Tables["Software"].Rows[0];
            drSoftware["mid"] = mid;

			foreach(DataRow dr in menuDesignerItemDS.Tables["MenuDesignerItem"].Rows)
			{
				// Deleted rows are skipped because reading a column of a deleted DataRow throws. A
				// FormId that is DBNull or an empty string is replaced by mid: with mid "M5", a
				// FormId of "" becomes "M5", while an existing "F2" is kept.
				if(dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Deleted)
				{
					if(dr["FormId"] == System.DBNull.Value)
					{
						dr["FormId"] = mid;
					}
					else if(dr["FormId"] != System.DBNull.Value)
					{
						if(dr["FormId"].ToString() == string.Empty || dr["FormId"].ToString() == null)
						{
							dr["FormId"] = mid;
						}
					}
				}

			}

			// The same FormId fill is applied to the MenuItem table, so every live row in both
			// tables of a designer dataset ends up with a FormId.
			foreach(DataRow dr in menuDesignerItemDS.Tables["MenuItem"].Rows)
			{
				if(dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Deleted)
				{
					if(dr["FormId"] == System.DBNull.Value)
					{
						dr["FormId"] = mid;
					}
					else if(dr["FormId"] != System.DBNull.Value)
					{
						if(dr["FormId"].ToString() == string.Empty || dr["FormId"].ToString() == null)
						{
							dr["FormId"] = mid;
						}
					}
				}

			}
		}

		/// <summary>
		/// Same stamping as setData, limited to the Software and MenuItem tables a MenuItemDS
		/// carries; it also needs at least one Software row.
		/// </summary>
		private void setDataMenu(MenuItemDS menuItemDS,string mid)
		{
			DataRow drSoftware = menuItemDS.Tables["Software"].Rows[0];
			drSoftware["mid"] = mid;
			foreach(DataRow dr in menuItemDS.Tables["MenuItem"].Rows)
			{
				if(dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Deleted)
				{
					if(dr["FormId"] == System.DBNull.Value)
					{
						dr["FormId"] = mid;
					}
					else if(dr["FormId"] != System.DBNull.Value)
					{
						if(dr["FormId"].ToString() == string.Empty || dr["FormId"].ToString() == null)
						{
							dr["FormId"] = mid;
						}
					}
				}

			}
		}


		// Validate the Datasets
		public bool validate(MenuDesignerItemDS menuDesignerItemDS, ErrorData  errorData)
		{
			bool success = true;

			// The name lookup returns the SoftwareId that already holds that name, and a hit with
			// a different id means the name is taken. If the cleaned name maps to "7", a row with
			// SoftwareId "7" passes because it is the same record, while a row with "9" logs
			// #CMMENUITEM. A null or empty lookup result passes. After an error the result equals
			// what logerror returns.
			DataRow drSoftware = menuDesignerItemDS.Tables["Software"].Rows[0];
			string temp = this.getBySoftwareName(Utility.CleanString(drSoftware["SoftwareName"].ToString()));
			if(temp != null && temp != string.Empty && temp != drSoftware["SoftwareId"].ToString())
			{
				success &= BusinessHelper.logerror("#CMMENUITEM",errorData);
			}

			return success;
		}


		// Validate the Datasets
		private bool validateMenu(MenuItemDS menuItemDS, ErrorData  errorData)
		{
			bool success = true;

			// Same duplicate-name rule as validate, read from the Software row of a MenuItemDS.
			DataRow drSoftware = menuItemDS.Tables["Software"].Rows[0];
			string temp = this.getBySoftwareName(Utility.CleanString(drSoftware["SoftwareName"].ToString()));
			if(temp != null && temp != string.Empty && temp != drSoftware["SoftwareId"].ToString())
			{
				success &= BusinessHelper.logerror("#CMMENUITEM",errorData);
			}

			return success;
		}

		public bool postAnyWay(MenuDesignerItemDS menuDesignerItemDS, EntryEnum entry)
		{
			// Forwards string.Empty as the connection string argument.
			return this.postAnyWay(menuDesignerItemDS, entry, string.Empty);
		}

		public bool postAnyWay(MenuDesignerItemDS menuDesignerItemDS, EntryEnum entry, string strConn)
		{
			// Posts without running setData or validate. Any exception is swallowed and reported
			// as false, so the caller gets no detail about the failure.
			try
			{
				DataBase oDB = new DataBase();
				oDB.postanyway(menuDesignerItemDS, entry, strConn);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool postAnyWayMenu(MenuItemDS menuItemDS, EntryEnum entry)
		{
			return this.postAnyWayMenu(menuItemDS, entry, string.Empty);
		}

		public bool postAnyWayMenu(MenuItemDS menuItemDS, EntryEnum entry, string strConn)
		{
			try
			{
				DataBase oDB = new DataBase();
				oDB.postanyway(menuItemDS, entry, strConn);
				return true;
			}
			catch
			{
				return false;
			}
		}

		// Fetch the Corresponding Menu Item
		public DataSet getMenuItemByAppUserID(string appuserid,string rightsFor, string softwareId)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			// Calls the designer query with user, rights and software id;
			// getDesignerMenuItemByUserID calls the one-argument form of the same query.
			return oMenuMastDB.getDesignerMenuItemByAppUserID(appuserid,rightsFor, softwareId);
		}

		// Fetch the Corresponding Dynamic Menu Item
		public DataSet getMenuItemForMDIByAppUserID(string userid)
		{
			return this.getMenuItemForMDIByAppUserID(userid,string.Empty);
		}

		// Fetch the Corresponding Dynamic Menu Item
		public DataSet getMenuItemForMDIByAppUserID(string userid, string strConn)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			// Unlike the designer lookups, this calls the DB's getMenuItemByAppUserID with the
			// connection string.
			return oMenuMastDB.getMenuItemByAppUserID(userid, strConn);
		}

		// Fetch the Corresponding Menu Item
		public DataSet getDesignerMenuItemByUserID(string userid)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getDesignerMenuItemByAppUserID(userid);
		}

		// Copy the Menu Designer Items to the Menu Items
		public void setMenuDesignerItemToMenuItem()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			oMenuMastDB.setMenuItemfromDesigner();
		}
	
		public string getByUserName(string userName)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getByUserName(userName);
		}

		public string getBySoftwareName(string softwareName)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getBySoftwareName(softwareName);
		}

		public DataSet getSoftwareDet()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getSoftwareDet();
		}

		public void fillByID(MenuDesignerItemDS menuDesignerItemDS, string paraID)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			oMenuMastDB.fillByID(menuDesignerItemDS,paraID);
		}

		public void fillMenuByID(MenuItemDS menuItemDS, string paraID)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			oMenuMastDB.fillMenuByID(menuItemDS,paraID);
		}

		public DataSet getYesNo()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getYesNo();
		}

		public DataSet getFormType()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getFormType();
		}

		public DataSet getYesNoDeny()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getYesNoDeny();
		}

		public DataSet getRightsFor()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getRightsFor();
		}

		public DataSet getAuthenModule()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getAuthenModule();
		}

		public DataSet getMenuItemType()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getMenuItemType();
		}

		public DataSet getByMenuItemId(string menuItemId)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getByMenuItemId(menuItemId);
		}

		public DataSet getMenuDesignerByMenuItemId(string menuItemId)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getMenuDesignerByMenuItemId(menuItemId);
		}

		public string getSwMenuEntityByCondi(string condiStr)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getSwMenuEntityByCondi(condiStr);
		}

		public string getFormIDByMenuItemId(string menuitemid)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getFormIDByMenuItemId(menuitemid);
		}

		public string getMenuItemIdByFormID(string formId)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			// The filter 1=1 holds for every row, so only formId narrows the lookup.
			return oMenuMastDB.getMenuItemIdByFormID(formId, "1=1");	
		}

		public int getFormTypeByMenuItemID(string menuItemId)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getFormTypeByMenuItemID(menuItemId);
		}

		public string getMenuItemIdByFormID(string formId, string filterString)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getMenuItemIdByFormID(formId, filterString);
		}


		public string getMenuItemIdByFormIDEntityID(string formId, string entityID)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			// entityID is quote-escaped before being placed in the quoted Parameter filter: "a'b"
			// becomes Parameter ='a''b'.
			return oMenuMastDB.getMenuItemIdByFormID(formId, "Parameter ='" + escapeQuotes(entityID) + "'");
		}

		public string getMenuItemIdByFormIDEntityID(string formId, string entityID, string entityID1)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			// Both values are escaped and both conditions must hold, joined with AND.
			return oMenuMastDB.getMenuItemIdByFormID(formId, "Parameter ='" + escapeQuotes(entityID) + "' AND Parameter1 = '" + escapeQuotes(entityID1) + "'");
		}

		// Double the single quotes of a value placed inside a quoted filter
		private static string escapeQuotes(string value)
		{
			// A null value stays null; otherwise every ' becomes '', so the value stays a single
			// quoted literal inside the filter.
			return value == null ? null : value.Replace("'", "''");
		}

		public DataTable getDesignerMenuItems()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getDesignerMenuItems();
		}

		public int getTotMenus()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getTotMenus();
		}

		public string getMenuParentName(string menuitemid)
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getMenuParentName(menuitemid);
		}

		public DataSet getSoftwareList()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			return oMenuMastDB.getSoftwareList();		
		}

		public void clearRowsFromMenuItem()
		{
			MenuMastDB oMenuMastDB = new MenuMastDB();
			oMenuMastDB.clearRowsFromMenuItem();
		}

		public void loadSmartWapURL(string strMenuItemId)
		{

			try
			{
				// Starts the "iexplore" process with the built URL as its argument; any exception
				// from building the URL or starting the process is rethrown to the caller.
				string strSmartWapURL = this.getSmartWapURL(strMenuItemId);
				System.Diagnostics.Process.Start("iexplore",strSmartWapURL);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

        public string getSmartWapURL(string strMenuItemId) 
        { 
            // Uses the current user id held in Settings.userInfo.
            return getSmartWapURL(strMenuItemId, Settings.userInfo.userId); 
        }

        public string getSmartWapURL(string strMenuItemId, string userID)
        {
            User _user = new User();
            // The value returned by getPwdByUserId becomes one path segment, and the #CM621 config
            // string is the URL prefix.
            string strPwdSessID = _user.getPwdByUserId(userID);
            ConfigMast oConfigMast = new ConfigMast();
            string strSmartWapURL = oConfigMast.getConfigSByID("#CM621");

            DataSet ds = this.getByMenuItemId(strMenuItemId);
            
            // The path is appended only when the menu item lookup returns a row; otherwise the
            // bare config value is returned. With prefix "B", ActivePHID "P1", user "U1", value
            // "S1" and ModuleName "M", the result is "BWebAccess\go\P1\U1\S1\M".
            if(ds != null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
            {
                strSmartWapURL = strSmartWapURL + "WebAccess\\go\\" + Settings.companyInfo.ActivePHID + @"\" + userID + @"\" + strPwdSessID + @"\" + ds.Tables[0].Rows[0]["ModuleName"].ToString();
            }	
            return strSmartWapURL;
        }

		#endregion
	}
}
