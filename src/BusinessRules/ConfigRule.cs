/*
 * Saves rule sets with their user-config and user-config detail rows, and updates config-master
 * detail rows. Insert and update stamp the caller's mid onto the rule-set row and the live
 * user-config rows, then validate, and post through ConfigRuleDB only if validation passed.
 * Validation also removes user-config and detail rows that lack their parent id, so they are not
 * posted. The remaining public methods forward lookups and fills to ConfigRuleDB or ConfigMastDB,
 * one new instance per call, with a default ordering for rule-set lists.
 */
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using DataAccess;
using Common;

namespace BusinessRules
{
	public class ConfigRule
	{
		/// <summary>
		/// Set by each insert, update and config-master call to that call's outcome; validate and
		/// validateMast use their own local of the same name.
		/// </summary>
		bool isValidated;
		public ConfigRule()
		{
		}
		/// <summary>
		/// The order setData, validate, post matters: validate may remove detail rows, and those
		/// changes must be in the DataSet before it is posted.
		/// </summary>
		public bool insert(ConfigRuleDS configRuleDS, ErrorData errorData, string mid)
		{
			setData(configRuleDS, mid);
			isValidated = validate(configRuleDS, errorData);
			if(isValidated)
			{
				ConfigRuleDB configRuleDB = new ConfigRuleDB();
				isValidated = configRuleDB.post(configRuleDS, EntryEnum.Insert);
			}
			return isValidated;
		}

		public bool update(ConfigRuleDS configRuleDS, ErrorData errorData, string mid)
		{
			setData(configRuleDS, mid);
			isValidated = validate(configRuleDS, errorData);
			if (isValidated)
			{
				ConfigRuleDB configRuleDB = new ConfigRuleDB();
				isValidated = configRuleDB.post(configRuleDS, EntryEnum.Update);
			}
			return isValidated;
		}

		/// <summary>
		/// Unlike update, this skips setData, so no mid is stamped on config-master rows.
		/// </summary>
		public bool updateConfigMast(ConfigMastDS configMastDS, ErrorData errorData, string mid)
		{
			isValidated = validateMast(configMastDS, errorData);
			if (isValidated)
			{
				ConfigRuleDB configRuleDB = new ConfigRuleDB();
				isValidated = configRuleDB.postConfigMast(configMastDS, EntryEnum.Update);
			}
			return isValidated;
		}

		/// <summary>
		/// The caller chooses insert or update through entry, which is passed on to
		/// postConfigMastEntryMode together with a fixed third argument.
		/// </summary>
		public bool insertupdateEntryMode(ConfigMastDS configMastDS, ErrorData errorData,EntryEnum  entry)
		{
			isValidated = validateMast(configMastDS, errorData);
			if (isValidated)
			{
				ConfigRuleDB configRuleDB = new ConfigRuleDB();
				isValidated = configRuleDB.postConfigMastEntryMode(configMastDS, entry,1);
			}
			return isValidated;
		}


		/// <summary>
		/// Rows are flagged through FillDeleteFlag on the rule-set table and its id column before
		/// posting. The method returns true once post completes without throwing, and false on any
		/// exception.
		/// </summary>
		public bool delete(ConfigRuleDS configRuleDS, ErrorData errorData)
		{
			try
			{
				BusinessHelper.FillDeleteFlag(configRuleDS, BusinessHelper.CONFIGRULE, BusinessHelper.CONFIGRULE_RULESETID);
				ConfigRuleDB configRuleDB = new ConfigRuleDB();
				configRuleDB.post(configRuleDS, EntryEnum.Delete);
				return true;
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Skips setData and validation and hands the DataSet straight to DataBase.postanyway; any
		/// exception becomes false.
		/// </summary>
		public bool postAnyWay(ConfigRuleDS ds, EntryEnum entry)
		{
			try
			{
				DataBase dB = new DataBase();
				dB.postanyway(ds, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}


		public DataSet getConfigAllByConfigMastId(string configMastId)
		{
			ConfigRuleDB configRuleDB = new ConfigRuleDB();
			return configRuleDB.getConfigAllByConfigMastId(configMastId);
		}

		public DataSet getentityproperty(string configMastID)
		{
			ConfigRuleDB configRuleDB = new ConfigRuleDB();
			return configRuleDB.getentityproperty(configMastID);
		}

		/// <summary>
		/// Expects at least one rule-set row and stamps mid only on its first row. User-config rows
		/// in the Deleted state are skipped, because writing a field of a deleted DataRow throws.
		/// </summary>
		private void setData(ConfigRuleDS configRuleDS, string mid)
		{
			DataRow row=configRuleDS.Tables[BusinessHelper.CONFIGRULE].Rows[0];
			row[BusinessHelper.COMMON_MID]=mid;
			foreach(DataRow configRow in configRuleDS.Tables[BusinessHelper.USERCONFIG].Rows) 
			{
				if(configRow.RowState!=DataRowState.Deleted && configRow.RowState!=DataRowState.Deleted) 
				{
					configRow[BusinessHelper.COMMON_MID]=mid;
				}
			}
		}

		public string getByRuleName(string ruleName)
		{
			ConfigRuleDB configRuleDB=new ConfigRuleDB();
			return configRuleDB.getByRuleName(ruleName);
		}

		/// <summary>
		/// Adds to errorData rather than stopping at the first problem, so one call can report a
		/// missing name, a duplicate name and empty detail values together.
		/// </summary>
		bool validate(ConfigRuleDS configRuleDS, ErrorData errorData)
		{
			bool isValidated=true;
			DataRow row=configRuleDS.Tables[BusinessHelper.CONFIGRULE].Rows[0];
			if(row[BusinessHelper.CONFIGRULE_RULESETNAME].ToString()==string.Empty || row[BusinessHelper.CONFIGRULE_RULESETNAME].ToString()==null)
			{

				isValidated&= BusinessHelper.logerror("#CMCONFIGRULE2", errorData);
			}
			// The name lookup catches duplicates. If the name "X" maps to rule set "7" while this
			// row's id is "5", the duplicate-name error is logged. A lookup that returns nothing,
			// or returns "5", passes.
			string rulesetiD=getByRuleName(Utility.CleanString(row[BusinessHelper.CONFIGRULE_RULESETNAME].ToString()));
			if(!((rulesetiD==null) || (rulesetiD==string.Empty) || (rulesetiD==row[BusinessHelper.CONFIGRULE_RULESETID].ToString())))
			{
				isValidated&= BusinessHelper.logerror("#CMCONFIGRULE1", errorData);
			}
			// Walks backwards because calling Delete on a newly added row removes it from Rows,
			// which would shift the indices of later rows in a forward loop.
			for(int i=configRuleDS.Tables[BusinessHelper.USERCONFIG].Rows.Count-1; i>=0; i--)
			{
				DataRow rowdet=configRuleDS.Tables[BusinessHelper.USERCONFIG].Rows[i];
				if(rowdet.RowState!=DataRowState.Deleted)
				{
					if(rowdet[BusinessHelper.USERCONFIG_CONFIGMASTID].ToString()==string.Empty || rowdet[BusinessHelper.USERCONFIG_CONFIGMASTID].ToString()==null)
					{
						// A user-config row with no config-master id is dropped instead of being
						// reported as an error.
						rowdet.Delete();
					}
				}
            
			}
			for(int i=configRuleDS.Tables[BusinessHelper.USERCONFIGDET].Rows.Count-1; i>=0; i--)
			{
				DataRow rowdet=configRuleDS.Tables[BusinessHelper.USERCONFIGDET].Rows[i];
				if(rowdet.RowState!=DataRowState.Deleted)
				{
					if(rowdet[BusinessHelper.USERCONFIGDET_USERCONFIGID].ToString()==string.Empty || rowdet[BusinessHelper.USERCONFIGDET_USERCONFIGID].ToString()==null)
					{
						rowdet.Delete();
					}
				}
                // A row that was added and then deleted above becomes Detached, not Deleted, so
                // both states are excluded before its value column is read.
                if (rowdet.RowState != DataRowState.Detached && rowdet.RowState != DataRowState.Deleted)
                {
                    if (rowdet[BusinessHelper.USERCONFIGDET_ANYVALUE].ToString() == string.Empty || rowdet[BusinessHelper.USERCONFIGDET_ANYVALUE].ToString() == null)
                    {
                        isValidated &= BusinessHelper.logerror("#CMCONFIGRULEANYVALUEIVALID", errorData);
                    }

                }
			}
			return isValidated;
		}

		/// <summary>
		/// Only detail rows whose response type and config type are both "0" must carry a value.
		/// For example, a row with response type "1" passes even with an empty value.
		/// </summary>
		bool validateMast(ConfigMastDS configMastDS, ErrorData errorData)
		{
			bool isValidated = true;
			for (int i = 0; i < configMastDS.Tables[BusinessHelper.CONFIGDET].Rows.Count; i++)
			{
				DataRow rowdet = configMastDS.Tables[BusinessHelper.CONFIGDET].Rows[i];
				if (rowdet[BusinessHelper.COMMON_RESPONSETYPE].ToString() == "0" && rowdet[BusinessHelper.COMMON_CONFIGTYPE].ToString() == "0")
				{
					if (rowdet[BusinessHelper.CONFIGDET_ANYVALUE].ToString() == string.Empty || rowdet[BusinessHelper.CONFIGDET_ANYVALUE].ToString() == null)
					{
						isValidated &= BusinessHelper.logerror("#CMCONFIGRULEANYVALUEIVALID", errorData);
					}
				}
				
			}
			return isValidated;
		}




		public void fillByID(ConfigRuleDS configRuleDS, string paraID)
		{
			ConfigRuleDB configRuleDB=new ConfigRuleDB();
			configRuleDB.fillByID(configRuleDS, paraID);
		}

		public void fillAllByID(DataSet ruleSetConfigAllDS, string paraID, string configType)
		{
			ConfigRuleDB configRuleDB = new ConfigRuleDB();
			configRuleDB.fillAllByID(ruleSetConfigAllDS, paraID, configType);
		}
        public void fillAllByID(DataSet ruleSetConfigAllDS, string paraID, string configType,string softwareId)
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            configRuleDB.fillAllByID(ruleSetConfigAllDS, paraID, configType,softwareId);
        }

		public DataSet getYesNo()
		{
			ConfigRuleDB configRuleDB = new ConfigRuleDB();
			return configRuleDB.getYesNo();
		}
        public DataSet getResponseType()
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            return configRuleDB.getResponseType();
        }

		public DataSet getValueType()
		{
			ConfigRuleDB configRuleDB = new ConfigRuleDB();
			return configRuleDB.getValueType();
		}
        public string getValueTypeByConfigDetID(string configDetID)
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            return configRuleDB.getValueTypeByConfigDetID(configDetID);
        }
        /// <summary>
        /// A null or empty order string falls back to ordering by the rule-set name column
        /// qualified with the RuleSet table.
        /// </summary>
        public DataSet getRuleSetListByCondi(string commonCondiString, string commonOrderString)
		{
			ConfigRuleDB configRuleDB=new ConfigRuleDB();
			if(commonOrderString == string.Empty || commonOrderString == null)
			{
				commonOrderString = " RuleSet."+BusinessHelper.CONFIGRULE_RULESETNAME+" ";
			}
			return configRuleDB.getRuleSetListByCondi(commonCondiString, commonOrderString);
		}

        public DataSet getConfigDetByID(string configMastId)
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            return configRuleDB.getConfigMastDetbyID(configMastId);
        }


        public DataSet getConfigMastList()
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            return configRuleDB.getConfigMastList();
        }
        public DataSet getConfigCategory()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigCategory();
        }
        public void fillFeatureRoleById(DataSet ds,string ruleSetId)
        {
            ConfigRuleDB configRuleDB =new ConfigRuleDB();
            configRuleDB.fillFeatureRoleByID(ds, ruleSetId);
        }
        public void fillFeatureRoleById(DataSet ds, string ruleSetId,string softwareId)
        {
            ConfigRuleDB configRuleDB = new ConfigRuleDB();
            configRuleDB.fillFeatureRoleByID(ds, ruleSetId,softwareId);
        }

    }

    /// <summary>
    /// Plain holder of three string properties; nothing in this class reads or sets them.
    /// </summary>
    public class ConfigModel
    {
        public string ConfigSubId { get; set; } 
        public string ConfigCode { get; set; }
        public string ConfigValue { get; set; }   
    }
}
