/*
 * Business layer for configuration categories stored as ConfigCategory rows. setData stamps the
 * first row with type 2, the caller's MId and the fixed ParentId #CONFIGCATEGORY, and validate
 * requires a Name; insert and update then post through ConfigCatDB. getConfigCategory reads back
 * by that same ParentId, while getByID fetches a single row through AllmastDB instead.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for ConfigCat.
	/// </summary>
	public class ConfigCat
	{
		private bool isValidated;

		public ConfigCat()
		{ }

		#region public functions		
		public void setDSForUpdation(ConfigCategoryDS configCategoryDS, EntryEnum entry)
		{
			DataBase dbAllMast     = new DataBase();
			// After preparing the dataset through DataBase, the PrepareDSForUpdation extended
			// property is removed, so the dataset leaves without that key.
			dbAllMast.prepareDsForUpdation(configCategoryDS, "ConfigCategory", entry);
			configCategoryDS.ExtendedProperties.Remove("PrepareDSForUpdation");
		}
		public bool insert(ConfigCategoryDS ds, ErrorData errorData, string mid)
		{
			// setData runs before validate, so the stamped columns are in place for validation and
			// posting; the dataset must hold at least one ConfigCategory row, or Rows[0] throws.
			setData(ds, mid);
			isValidated = validate(ds, errorData);
			
			if (isValidated) 
			{
				ConfigCatDB configCatDB = new ConfigCatDB();
				isValidated = configCatDB.post(ds, EntryEnum.NEW);
			}
			return isValidated;
		}

		public bool update(ConfigCategoryDS ds, ErrorData errorData, string mid)
		{
			setData(ds, mid);
			isValidated = validate(ds, errorData);
			
			if (isValidated) 
			{
				ConfigCatDB configCatDB    = new ConfigCatDB();
				isValidated      = configCatDB.post(ds, EntryEnum.MODIFY);
			}
			return isValidated;
		}

		public bool delete(ConfigCategoryDS ds, ErrorData errorData)
		{
			try
			{
				// Uses table ConfigCategory keyed by ConfigCategoryId; post's result is returned,
				// and any exception becomes false.
				BusinessHelper.FillDeleteFlag(ds,"ConfigCategory","ConfigCategoryId");
				ConfigCatDB configCatDB    = new ConfigCatDB();
				return configCatDB.post(ds, EntryEnum.DELETE);
			}
			catch
			{
				return false;
			}
		}

		public bool postAnyWay(ConfigCategoryDS ds, EntryEnum entry)
		{
			try
			{
				DataBase dataBase   = new DataBase();
				dataBase.postanyway(ds, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public void setData(ConfigCategoryDS ds, string mid)
		{
			DataRow categoryRow       = ds.Tables["ConfigCategory"].Rows[0];
			categoryRow["type"]       = 2;//For configuration.
			categoryRow["MId"]        = mid;
            categoryRow["ParentId"] = "#CONFIGCATEGORY";
		}

		#endregion

		#region fill details

		public void fillByID(ConfigCategoryDS ds, string configCategoryId)
		{
			ConfigCatDB configCatDB    = new ConfigCatDB();
			configCatDB.fillByID(ds,configCategoryId);
		}

		#endregion

		#region private functions
		public bool validate(ConfigCategoryDS ds, ErrorData errorData)
		{
			bool tmpValidated = true;
			DataRow categoryRow    = ds.Tables["ConfigCategory"].Rows[0];
			
			//Validate the Name Field
			if (categoryRow["Name"].ToString() == string.Empty)
			{
                // Plain assignment, not &=, so the logger's return value becomes the result; a
                // DBNull name also reads as an empty string here.
                tmpValidated = BusinessHelper.logerror("#CMNAME", errorData);
			}
			return tmpValidated;
		}

		#endregion

		#region Get the Company Entries
		public DataSet getConfigCategory()
		{
			return getByParentID("#CONFIGCATEGORY");
		}

        public DataSet getByID(string configCategoryID)
        {
			AllmastDB allmastDB = new AllmastDB();
            // Reads through AllmastDB, not ConfigCatDB.
            return allmastDB.getByID(configCategoryID);
        }

        public DataSet getByParentID(string parentID)
		{
			// tState 0 is used when the caller gives none.
			return getByParentID(parentID, 0);
		}

        public DataSet getByParentID(string parentID, int tState)
		{
			ConfigCatDB configCatDB    = new ConfigCatDB();
            return configCatDB.getByParentID(parentID, tState);
		}
		
		public DataSet getListByCondi(string condition)
		{
			ConfigCatDB configCatDB    = new ConfigCatDB();
			return configCatDB.getListByCondi(condition);
		}

		
		#endregion
	}
}
