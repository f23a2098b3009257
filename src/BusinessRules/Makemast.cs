using System;
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for Makemast.
	/// </summary>
	public class MakeMast
	{
		/// <summary>
		/// Overwritten by every insert and update, so it only reflects the most recent call on this
		/// instance.
		/// </summary>
		private bool isValidated;
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* Constructor for the MakeMast Business class
		*</summary> 
		**/
		public MakeMast()
		{
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to add the row
		*</summary> 
		*<param name = "ds">The dataset with Make Master row to add</param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of adding a record to the table</returns>
		**/
		public bool insert(MakeMastDS ds,ErrorData errorData)
		{
			// setData runs first, so the row carries Type 2 whatever the caller sent. validate
			// then reads the same first row.
			setData(ds);
			isValidated = validate(ds,errorData);	
			if(isValidated)
			{
				MakeMastDB mk = new MakeMastDB();						
				// Posting happens only when every check passed. The post result then replaces the
				// validation result as the return value.
				isValidated = mk.post(ds,EntryEnum.Add);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to update the row
		*</summary> 
		*<param name = "ds">The dataset with Make Master row to Update</param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of Updating a record to the table</returns>
		**/

		public bool update(MakeMastDS ds,ErrorData errorData)
		{
			setData(ds);
			isValidated = validate(ds,errorData);
			if(isValidated)
			{
				MakeMastDB mk = new MakeMastDB();			
				isValidated = mk.post(ds,EntryEnum.Modify);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to Delete the row 
		* with specified Id
		*</summary> 
		*<param name = "ds">The dataset with Make Master row to Delete </param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of deleting a record in the table</returns>
		**/

		public bool delete(MakeMastDS ds,ErrorData errorData)
		{
			// Any exception from flagging or posting is reported only as false. Nothing is logged
			// to errorData on this path.
			try
			{
				// Marks the MakeMast rows for deletion by MakeMastId. No name, parent or duplicate
				// check runs on delete.
				BusinessHelper.FillDeleteFlag(ds,"MakeMast","MakeMastId");
				MakeMastDB ds1 = new MakeMastDB();
				ds1.post(ds,EntryEnum.Delete);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to Delete the row 
		* with specified Id
		*</summary> 
		*<param name = "ds">The dataset with Make Master row to Delete </param>
		*<param name = "entry">entry for deleting</param>*<returns>returns a boolian status of deleting a record in the table</returns>
		**/
		public bool postAnyWay(MakeMastDS ds,EntryEnum entry)
		{
			// Posts through DataBase with the caller's entry and skips both setData and validate.
			// Any exception comes back as false.
			try
			{
				DataBase ds1 = new DataBase();
				ds1.postanyway(ds,entry);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/************** Private methods ***********************/
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* (Private methode )For fetching data from txtGUI and Populating data on to the db
		*</summary> 
		*<param name = "ds">The dataset with Make Master row</param>
		*<returns>no returns</returns>
		**/
		private void setData(MakeMastDS ds)
		{
			// Only the first row of the MakeMast table is stamped. An empty table throws here.
			DataRow drSchedueData = ds.Tables ["MakeMast"].Rows[0];	
			
			drSchedueData["Type"] = 2;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* (Private methode )For validating data entry on GUI on add/update
		*</summary> 
		*<param name = "ds">The dataset with Make Master row</param>
		*<param name = "errorData">Class for logging error</param>
		*<returns>returns a boolian status of validation of the row to be inserted </returns>
		**/
		private bool validate(MakeMastDS ds,ErrorData errorData)
		{
			bool isValidated = true;
			DataRow drSchedueData = ds.Tables ["MakeMast"].Rows[0];
			
			// The non-short-circuit & lets each failing check log its own error code, so one blank
			// field does not hide another.
			if(drSchedueData["Name"].ToString() == string.Empty)
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMMKMASTNAMEBLANK",errorData);
			}
			if(drSchedueData["ParentId"].ToString() == string.Empty)
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMMKGROUPBLANK",errorData);
			}
			string strMakeMastId;
			// The lookup uses the CleanString form of the name, so duplicates are judged on that
			// form rather than the raw text.
			strMakeMastId = getByName(Common.Utility.CleanString(drSchedueData["Name"].ToString()));
			// A match is a duplicate only when it belongs to another record. On update the row's
			// own id matches and passes. A null or empty result means no record has the name.
			if(strMakeMastId != null && strMakeMastId != string.Empty && strMakeMastId != drSchedueData["makeMastId"].ToString())
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMMKMASTNAMEDUPLICATE",errorData);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode  fills data from db as per the Make Master Id
		*</summary> 
		*<param name = "ds">The dataset with Make Master row</param>
		*<param name = "makeMastId">Make Master Id to fill</param>
		*<returns>no returns</returns>
		**/
		public void fillByID(MakeMastDS ds,string makeMastId)
		{
			MakeMastDB mk = new MakeMastDB();
			mk.fillByID(ds,makeMastId);
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode Gets all Make Master in the table as type DataSet
		*</summary> 
		*<returns>Returns details of all Make Master as type DataSet</returns>
		**/
		public DataSet getMakeMastList()
		{
			MakeMastDB ds = new MakeMastDB();
			return ds.getMakeMastList();
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode Gets all Make Master in the table as type DataSet
		*</summary> 
		*<returns>Returns details of all Make Master as type DataSet</returns>
		**/
		public DataSet getMakeMastListByCondi(string condition)
		{
			MakeMastDB ds = new MakeMastDB();
			return ds.getMakeMastListByCondi(condition);
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode gets a record from the Make Master table based on a Name
		*</summary> 
		*<param name = "Name">Name  based for which Make Master id sould be returned</param>
		*<returns>Returns Id of a Make Master if the Make Name for the company exists els returns null value</returns>
		**/
		public string getByName(string name)
		{
			MakeMastDB db = new MakeMastDB();
			return db.getByName(name);
		}
		/**
		*<date>27/12/2004</date>
		*	<summary>
		* This methode Gets all Manufacturer in the table as type DataSet
		*</summary> 
		*<returns>Returns details of all Manufacturer as type DataSet</returns>
		**/
		public DataSet getManufacturer()
		{
			MakeMastDB ds = new MakeMastDB();
			// Manufacturers are fetched as the rows under the #MANUFACTURER parent id.
			return ds.getByParetnId("#MANUFACTURER");
		}
		public DataSet getentityproperty(string makeMastID)
		{
			MakeMastDB productdb=new MakeMastDB();
			return productdb.getentityproperty(makeMastID);
		}	

		/**
		*<date>09/03/2006</date>
		*	<summary>
		* This methode Gets all MakeMast Group in MakeMast table as type DataSet
		***********Parent id '0' MakeMast Group***********
		*</summary> 
		*<returns>Returns details  as type DataSet</returns>
		**/
		public DataSet getMakeGroupList()
		{
			MakeMastDB ds = new MakeMastDB();
			return ds.getMakeGroupList();
		}
	}
}
