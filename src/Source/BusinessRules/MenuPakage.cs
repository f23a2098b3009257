/*
 * Business layer for menu packages, stored as a PakageMast header with PakageDet detail rows and
 * handled through MenuPakageDB. Saving first runs setData, which writes mid onto the first header
 * row. Then validate checks the package name and prefixes row ids, and the dataset is posted only
 * if validation passed. Each overload without strConn forwards string.Empty to the overload that
 * takes it. The outcome of the latest insert or update is kept in isValidated.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DataAccess;
using Common;
namespace BusinessRules
{
	/// <summary>
	/// Summary description for MenuPakage.
	/// </summary>
	public class MenuPakage
	{
		/// <summary>
		/// Overwritten by each insert and update, first with the validation result and then with
		/// the post result.
		/// </summary>
		private bool isValidated = false;
		public MenuPakage()
		{
		}

		#region  Insert / Update / Delete / Fill / Validations / Fetch
		// Insert the MenuPakage
		public bool insert(MenuPakageDS menuPakageDS, ErrorData  errorData,string mid)
		{
			return this.insert(menuPakageDS, errorData, mid, string.Empty);
		}

		// Insert the MenuPakage
		public bool insert(MenuPakageDS menuPakageDS, ErrorData  errorData,string mid, string strConn)
		{
			// setData runs before validate, so mid is written even when validation fails; the
			// CREATE post runs only when validate returned true.
			this.setData(menuPakageDS,mid);
			isValidated = this.validate(menuPakageDS, errorData, strConn);
			if(isValidated)
			{
				MenuPakageDB oMenuPakageDB = new MenuPakageDB();
				isValidated = oMenuPakageDB.post(menuPakageDS, EntryEnum.CREATE, strConn);
			}
			return isValidated;
		}
		
		// Update the MenuPakage
		public bool update(MenuPakageDS menuPakageDS, ErrorData  errorData,string mid)
		{
			return this.update(menuPakageDS, errorData, mid, string.Empty);
		}
		
		// Update the MenuPakage
		public bool update(MenuPakageDS menuPakageDS, ErrorData  errorData,string mid, string strConn)
		{
			this.setData(menuPakageDS,mid);
			isValidated = this.validate(menuPakageDS, errorData, strConn);
			if(isValidated)
			{
				MenuPakageDB oMenuPakageDB = new MenuPakageDB();
				isValidated = oMenuPakageDB.post(menuPakageDS, EntryEnum.MODIFY, strConn);
			}
			return isValidated;
		}

		// Delete the the Menu Pakage
		public bool delete(MenuPakageDS menuPakageDS, ErrorData errorData)
		{
			return this.delete(menuPakageDS, errorData, string.Empty);
		}

		// Delete the the Menu Pakage
		public bool delete(MenuPakageDS menuPakageDS, ErrorData errorData, string strConn)
		{
			try
			{
				// FillDeleteFlag is given the PakageMast table and its PakageMastId key before the
				// DELETE post. The post's own return value is ignored, so true only means no
				// exception was raised.
				BusinessHelper.FillDeleteFlag(menuPakageDS,"PakageMast","PakageMastId");
				MenuPakageDB oMenuPakageDB = new MenuPakageDB();
				oMenuPakageDB.post(menuPakageDS,EntryEnum.DELETE,strConn);
				return true;
			}
			catch
			{
				return false;
			}
		}

		//Set the DATA in the HEADER
		private void setData(MenuPakageDS menuPakageDS,string mid)
		{
			// Requires at least one PakageMast row; only the first row gets mid.
			DataRow drCurrent = menuPakageDS.Tables["PakageMast"].Rows[0];
			drCurrent["mid"] = mid;
		}

		// Validate the DataSet
		private bool validate(MenuPakageDS menuPakageDS, ErrorData  errorData, string strConn)
		{
			bool success = true;
			DataRow drCurrent = menuPakageDS.Tables["PakageMast"].Rows[0];
			string temp = string.Empty;

			// Both checks run even after the first fails, so one call can log both #CMMENUPACKAGE2
			// and #CMMENUPACKAGE1; the name lookup is made even for an empty name.
			if(drCurrent["Name"].ToString() == string.Empty || drCurrent["Name"].ToString() == null)
			{
				success &= BusinessHelper.logerror("#CMMENUPACKAGE2",errorData); 
			}

			temp = this.getByPakageName(Utility.CleanString(drCurrent["Name"].ToString()), strConn);

			// A package found under the same name but with a different PakageMastId counts as a
			// duplicate; finding this row's own id passes.
			if(temp != null && temp != string.Empty && temp != drCurrent["PakageMastId"].ToString())
			{
				success &= BusinessHelper.logerror("#CMMENUPACKAGE1",errorData);
			}

			// Live header and detail ids get a single leading '#': "12" becomes "#12" and "#12" is
			// left as is, so repeated validation does not stack prefixes. Deleted rows are skipped
			// because reading them throws. This runs whether or not the checks above passed.
			for(int rowCount = 0; rowCount < menuPakageDS.Tables["PakageMast"].Rows.Count; rowCount++)
			{
				DataRow drCustomer = menuPakageDS.Tables["PakageMast"].Rows[rowCount];
				if(drCustomer.RowState != DataRowState.Deleted && drCustomer["PakageMastId"].ToString().Substring(0,1).ToString() != "#")  
				{
					drCustomer["PakageMastId"]  = "#" + drCustomer["PakageMastId"];
				}
			}
			for(int rowCount = 0; rowCount < menuPakageDS.Tables["PakageDet"].Rows.Count; rowCount++)
			{
				DataRow drWorkShift = menuPakageDS.Tables["PakageDet"].Rows[rowCount];
				if(drWorkShift.RowState != DataRowState.Deleted && drWorkShift["PakageDetId"].ToString().Substring(0,1).ToString()  != "#" )
				{
					drWorkShift["PakageDetId"] = "#" + drWorkShift["PakageDetId"];
				}
			}

			return success;
		}

		public bool postAnyWay(MenuPakageDS menuPakageDS, EntryEnum entry)
		{
			return this.postAnyWay(menuPakageDS, entry, string.Empty);
		}

		public bool postAnyWay(MenuPakageDS menuPakageDS, EntryEnum entry, string strConn)
		{
			// Posts without setData or validate; any exception becomes false.
			try
			{
				DataBase oDB = new DataBase();
				oDB.postanyway(menuPakageDS, entry, strConn);
				return true;
			}
			catch
			{
				return false;
			}
		}
		// Fetch the Corresponding Menu Item
		public DataSet getUserMenuItemByAppUserID(string appuserid, string softwareId)
		{
			return this.getUserMenuItemByAppUserID(appuserid, softwareId, string.Empty);
		}

		// Fetch the Corresponding Menu Item
		public DataSet getUserMenuItemByAppUserID(string appuserid, string softwareId, string strConn)
		{
			MenuPakageDB oMenuPakageDB = new MenuPakageDB();
			return oMenuPakageDB.getDesignerMenuItemByAppUserID(appuserid, softwareId, strConn);
		}

		public string getByPakageName(string pakageName)
		{
			return this.getByPakageName(pakageName, string.Empty);
		}

		public string getByPakageName(string pakageName, string strConn)
		{
			MenuPakageDB oMenuPakageDB = new MenuPakageDB();
			return oMenuPakageDB.getByPakageName(pakageName, strConn);
		}

		public DataSet getPakageMastListByCondi(string commonCondiString, string commonOrderString)
		{
			return this.getPakageMastListByCondi(commonCondiString, commonOrderString, string.Empty);
		}

		public DataSet getPakageMastListByCondi(string commonCondiString, string commonOrderString, string strConn)
		{
			MenuPakageDB oMenuPakageDB = new MenuPakageDB();
			// An empty or null order string falls back to ordering by PakageMast.Name.
			if(commonOrderString == string.Empty || commonOrderString == null)
			{
				commonOrderString = " PakageMast.Name ";
			}
			return oMenuPakageDB.getPakageListByCondi(commonCondiString , commonOrderString, strConn);
		}

		// Fill the all the details in PakageMast,PakageDet
		public void fillByID(MenuPakageDS menuPakageDS, string paraID)
		{
			this.fillByID(menuPakageDS, paraID, string.Empty);
		}

		// Fill the all the details in PakageMast and PakageDet
		public void fillByID(MenuPakageDS menuPakageDS, string paraID, string strConn)
		{
			MenuPakageDB oMenuPakageDB = new MenuPakageDB();
			oMenuPakageDB.fillByID(menuPakageDS,paraID, strConn);
		}

		// Fetch the Entity Properties
		public DataSet getentityproperty(string pakageMastId)
		{
			return this.getentityproperty(pakageMastId, string.Empty);
		}

		// Fetch the Entity Properties
		public DataSet getentityproperty(string pakageMastId, string strConn)
		{
			MenuPakageDB oMenuPakageDB = new MenuPakageDB();
			return oMenuPakageDB.getentityproperty(pakageMastId, strConn);
		}

		#endregion

	}
}
