using System;
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
	/// <summary>
	/// Stamps defaults and validates names and compound-unit fields before posting Unit rows
	/// through UnitDB.
	/// </summary>
	public class Unit
	{
		
		/// <summary>
		/// Overwritten by every insert and update, so it only reflects the most recent call on this
		/// instance.
		/// </summary>
		private bool isValidated;
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* Constructor for the Unit Business class
		*</summary> 
		**/
		public Unit()
		{
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to add the row
		*</summary> 
		*<param name = "ds">The dataset with Unit row to add</param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of adding a record to the table</returns>
		**/
		public bool insert(UnitDS ds,ErrorData errorData)
		{
			// setData runs before validate, so a #S1 unit already has ConvQty 1 and its defaults
			// when it is checked.
			setData(ds);
			isValidated = validate(ds,errorData);	
			// Posting happens only when every check passed. The post result then becomes the
			// return value.
			if(isValidated)
			{
				UnitDB unit = new UnitDB();						
				isValidated = unit.post(ds,EntryEnum.Add);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to update the row
		*</summary> 
		*<param name = "ds">The dataset with Unit row to Update</param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of Updating a record to the table</returns>
		**/
		public bool update(UnitDS ds,ErrorData errorData)
		{
			setData(ds);
			isValidated = validate(ds,errorData);
			if(isValidated)
			{
				UnitDB unit = new UnitDB();						
				isValidated = unit.post(ds,EntryEnum.Modify);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode fills data and validates and calles the dataAccess class to Delete the row 
		* with specified Id
		*</summary> 
		*<param name = "ds">The dataset with Unit row to Delete </param>
		*<param name = "errorData">The Class for getting error info</param>
		*<returns>returns a boolian status of deleting a record in the table</returns>
		**/
		
		public bool delete(UnitDS ds,ErrorData errorData)
		{
			try
			{
				// Marks Unit rows for deletion by UnitId. No name or compound-unit checks run on
				// delete.
				BusinessHelper.FillDeleteFlag(ds,"Unit","UnitId");
				UnitDB unit = new UnitDB();
				// The post result is returned as it is. Only an exception from flagging or posting
				// becomes false.
				return unit.post(ds,EntryEnum.Delete);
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
		*<param name = "ds">The dataset with Unit row to Delete </param>
		*<param name = "entry">entry for deleting</param>*<returns>returns a boolian status of deleting a record in the table</returns>
		**/
		public bool postAnyWay(UnitDS ds,EntryEnum entry)
		{
			// Posts through DataBase with the caller's entry and skips setData and validate. Any
			// exception comes back as false.
			try
			{
				DataBase unit = new DataBase();
				unit.postanyway(ds,entry);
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
		*<param name = "ds">The dataset with Unit row</param>
		*<returns>no returns</returns>
		**/
		private void setData(UnitDS ds)
		{
			// Only the first row of the Unit table is touched. An empty table throws here.
			DataRow drUnitData = ds.Tables ["Unit"].Rows[0];	
			// A #S1 unit always gets ConvQty 1, whatever was entered.
			if(drUnitData["UnitTypeId"].ToString() == "#S1" )			
			{
				drUnitData["ConvQty"] = 1;						
			}
			// Null UsageCode and EqualKg become empty text and 0, so the posted row carries no
			// DBNull in these columns.
			if(drUnitData["UsageCode"]== null || drUnitData["UsageCode"]==DBNull.Value)
				drUnitData["UsageCode"]=string.Empty;
			if(drUnitData["EqualKg"]==null || drUnitData["EqualKg"]==DBNull.Value)
				drUnitData["EqualKg"]=0;   
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* (Private methode )For validating data entry on GUI on add/update
		*</summary> 
		*<param name = "ds">The dataset with Unit row</param>
		*<param name = "errorData">Class for logging error</param>
		*<returns>returns a boolian status of validation of the row to be inserted </returns>
		**/
		private bool validate(UnitDS ds,ErrorData errorData)
		{
			bool isValidated = true;
			DataRow drUnitData = ds.Tables ["Unit"].Rows[0];
			// & rather than && lets every failing check log its own error code.
			if(drUnitData["UnitName"].ToString() == string.Empty)
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMUNITNAMEBLANK",errorData);
			}
			
			if(drUnitData["UnitTypeId"].ToString() == string.Empty)
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMUNITTYPEBLANK",errorData);
			}
				//if unit 1st unit type id is compound then validation
			else if(drUnitData["UnitTypeId"].ToString() == "#C1") 
			{
				// A #C1 unit needs a stock unit, a conversion unit and a ConvQty that is neither
				// blank nor the text "0".
				if(drUnitData["StockUnitId"].ToString() == string.Empty)
					isValidated = isValidated & BusinessHelper.logerror("#CMUNITFIRSTUNITBALNK",errorData);
				if(drUnitData["ConvQty"].ToString()  == string.Empty || drUnitData["ConvQty"].ToString() == "0")
					isValidated = isValidated & BusinessHelper.logerror("#CMCONVQTYBLANK",errorData);
				if(drUnitData["ConvUnitId"].ToString() == string.Empty )
					isValidated = isValidated & BusinessHelper.logerror("#CMUNITCONVRTYPEBLANK",errorData);
			}
			// The lookup uses the CleanString form of the name. Only a match on another UnitId
			// counts as a duplicate, so an update keeps its own name. A null or empty result means
			// the name is unused.
			string strUnitId = getByName(Common.Utility.CleanString(drUnitData["UnitName"].ToString()));
			if ( strUnitId != null && strUnitId != string.Empty && strUnitId != drUnitData["UnitId"].ToString())
			{
				isValidated = isValidated & BusinessHelper.logerror("#CMUNITNAMEDUPLICATE",errorData);
			}
			return isValidated;
		}
		/**
		*<date>19/12/2004</date>
		*	<summary>
		* This methode  fills data from db as per the Unit Id
		*</summary> 
		*<param name = "ds">The dataset with Unit row</param>
		*<param name = "UnitId">Unit Master Id to fill</param>
		*<returns>no returns</returns>
		**/
		public void fillByID(UnitDS ds,string unitId)
		{
			UnitDB unit = new UnitDB();
			unit.fillByID(ds,unitId);
		}

		/**
		*<date>05/01/2005</date>
		*	<summary>
		* This methode Gets all Unit in the table as type DataSet
		*</summary> 
		*<returns>Returns details of all Unit as type DataSet</returns>
		**/
		public DataSet getUnit()
		{
			UnitDB unit = new UnitDB();
			return unit.getUnit();
		}
		/**
		*<date>09/05/2005</date>
		*	<summary>
		* This methode gets a record from the Unit table based on a Name
		*</summary> 
		*<param name = "Name">Name  based for which Unit id sould be returned</param>
		*<returns>Returns Id of a Unit if the Unit Name for the company exists els returns null value</returns>
		**/
		public string getByName(string name)
		{
			UnitDB unit = new UnitDB();
			return unit.getByName(name);
		}
		/**
		*<date>06/01/2005</date>
		*	<summary>
		* This methode gets a record from the Unit table based on a unitId
		*</summary> 
		*<param name = "unitID">Unit Id to get Details.</param>
		*<returns>Returns Details of the unitId as type DataSet</returns>
		**/
		public DataSet getListByUnitId(string unitID)
		{
			UnitDB unit = new UnitDB();
			return unit.getListByUnitId(unitID);
		}
		/**
		*<date>21/01/2005</date>
		*	<summary>
		* This methode Gets all Unit in the table as type DataSet
		*</summary> 
		*<returns>Returns details of all Unit as type DataSet</returns>
		**/
		
		public DataSet getUnitList()
		{
			UnitDB unit = new UnitDB();
			return unit.getUnitList();
		}
		public DataSet getUnitListByCondi(string condition)
		{
			UnitDB unit = new UnitDB();
			return unit.getUnitListByCondi(condition);
		}
		public DataSet getSimpleUnit()
		{
			UnitDB unit = new UnitDB();
			return unit.getSimpleUnit();
		}

		/**
		*<date>08/02/2005</date>
		*	<summary>
		* This methode gets the simple unit liat for the give unit id
		*</summary> 
		*<param name = "SimpUnitId">Simple Unit Id From Gui or Code</param>
		*<returns>Returns a Dataset U.UnitName,U.UnitId,U.UnitTypeId,U.StockUnitId,U.ConvUnitId,U.ConvQty,U.DefaultFilter,
		*		U.DecPlaces from Unit Table</returns>
		**/


		public DataSet getCompUnitListbySimpID(string simpUnitId)
		{
			// A null id is passed on as empty text.
			if(simpUnitId == null)
				simpUnitId = string.Empty;
			UnitDB unit = new UnitDB();
			return unit.getCompUnitListbySimpID(simpUnitId);
		}

		public DataSet getByConvUnitId(string unitId)
		{
			UnitDB unit = new UnitDB();
			return unit.getByConvUnitId(unitId);
		}
		
		/**
		*<date>24-05-2005</date>
		*	<summary>To get a convqty of Unit Based on a UnitId .
		* To specify convUnitid set this to Constatnt</summary>
		*<returns>Returns a convqty of Unit</returns>
		**/

		public decimal getConvQtyByUnitId(string unitID)
		{
			decimal convQty;
			UnitDB unit = new UnitDB();
			convQty = unit.getConvQtyByUnitId(unitID); 
			// A stored ConvQty of 0 is reported as 1, so callers never receive 0; such a unit
			// converts one to one.
			if(convQty == 0)
				return 1;
			else
				return convQty;
		}
		public DataSet getentityproperty(string itUnitId)
		{
			UnitDB itunit=new UnitDB();
			return itunit.getentityproperty(itUnitId);

		}
		
		/**
		*<date>21-06-2005</date>
		*	<summary>To get a KG Ton and NA Unit</summary>
		*<returns>Returns Details of the Unit as type DataSet</returns>
		**/
		public DataSet getTUnit()
		{
			UnitDB unit = new UnitDB();
			return unit.getUnit("UNITID IN('#KG','#TON','#NA')");
		}	
	}
}
