/*
 * Holds the business rules for configuration parameters: preparing a ConfigMastDS for saving,
 * checking it, posting it and deleting it, along with many typed lookups of a parameter's value.
 * setData fixes up the single ConfigMast row and each live UserConfig row so that the value
 * columns agree with AnyValue. validate runs every check and logs an error code for each one that
 * fails, and postAnyWay or delete then write the data through DataBase or ConfigMastDB. The lookup
 * methods return a value as a double (N), a DateTime (D) or a string (S). Each can be scoped to
 * the whole system or to an AcMastID, AcActID or AcSuperID, with an optional location, date,
 * connection or transaction. Overloads that leave out the user fill it in from
 * Common.Settings.userInfo.userId, and every call creates its own data-access object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using Common;
using Common.Model;
namespace BusinessRules
{
    /// <summary>
    /// The methods keep no state between calls, so an instance can be created just for one lookup,
    /// as getIsPDataInSameDB does.
    /// </summary>
    public class ConfigMast
    {
        public EntryEnum entry;
        public void setDSForUpdation(ConfigMastDS configMastDS, EntryEnum entry)
        {

            DataBase dataBase = new DataBase();
            // The dataset is prepared against the ConfigMast table with the caller's entry mode,
            // not with the public entry field.
            dataBase.prepareDsForUpdation(configMastDS, "ConfigMast", entry);
            // After preparation, the PrepareDSForUpdation key is removed from the dataset's
            // ExtendedProperties. Removing a key that is not there leaves the collection as it is.
            configMastDS.ExtendedProperties.Remove("PrepareDSForUpdation");
        }

        public bool delete(ConfigMastDS configMastDS, ErrorData errorData)
        {
            try
            {
                // The delete flag is filled on the ConfigMast table, keyed by ConfigMastID, before
                // posting, so the post with EntryEnum.DELETE works on flagged rows.
                BusinessHelper.FillDeleteFlag(configMastDS, "ConfigMast",
                    "ConfigMastID");
                ConfigMastDB configMastDB = new ConfigMastDB();
                configMastDB.post(configMastDS, EntryEnum.DELETE);
                return true;
            }
            catch
            {
                // Any exception from flagging or posting gives false. Nothing is written to
                // errorData here, so the caller gets no further detail.
                return false;
            }
        }

        /// <summary>
        /// This will do the initial configuration while adding.it will set the data in configmast table and 
        /// in the user config table
        /// </summary>
        /// <param name="configMastDS"></param>
        /// <param name="mid">this will define that to which grid the config bellows</param>
        public void setData(ConfigMastDS configMastDS, string mid)
        {
            // Only the first ConfigMast row is set up. An empty table makes Rows[0] throw
            // IndexOutOfRangeException.
            DataRow dr = configMastDS.Tables["ConfigMast"].Rows[0];
            // RuleSetId is always overwritten with "#EVERYBODY", and mid is stamped from the
            // caller whatever the row held before.
            dr["RuleSetId"] = "#EVERYBODY";
            dr["mid"] = mid;
            // AnyValue starts as a single space. That space stays when ValueType is null or is not
            // one of the four codes handled below.
            dr["AnyValue"] = " ";
            if (dr["ValueType"] != null && dr["ValueType"] != DBNull.Value)
            {
                // ToLower makes "N" and "n" match the same case. "ds" shares CharValue with "s".
                // For example, ValueType "D" with DtValue set copies that date into AnyValue.
                switch (dr["ValueType"].ToString().ToLower())
                {
                    case "n":
                        dr["AnyValue"] = dr["NumValue"];
                        break;
                    case "s":
                        dr["AnyValue"] = dr["CharValue"];
                        break;
                    case "d":
                        dr["AnyValue"] = dr["DtValue"];
                        break;
                    case "ds":
                        dr["AnyValue"] = dr["CharValue"];
                        break;
                }
            }
            // A null ResponseType is stored as 0, so the row never keeps a null there.
            if (dr["ResponseType"] == DBNull.Value)
            {
                dr["ResponseType"] = 0;
            }
            // Deleted rows are skipped because reading a field of a deleted DataRow throws
            // DeletedRowInaccessibleException.
            foreach (DataRow dr1 in configMastDS.Tables["UserConfig"].Rows)
            {
                if (dr1.RowState != DataRowState.Deleted)
                {
                    // BeginEdit holds back the row's change events and constraint checks until
                    // EndEdit, so the interim values set below are never seen on their own.
                    dr1.BeginEdit();
                    // Every value column and scope column is cleared first. Afterwards the row
                    // holds only the scope column named by ConfigKindFieldName and the one value
                    // column that matches ValueType. NumValue is reset to 0, not null.
                    dr1["NumValue"] = 0;
                    dr1["DtValue"] = DBNull.Value ;
                    dr1["CharValue"] = DBNull.Value;
                    dr1["AcActID"] = DBNull.Value;
                    dr1["AcMastID"] = DBNull.Value;
                    dr1["AcSuperID"]=DBNull.Value ;
                    if (dr1["ConfigKindFieldName"] != null && dr1["ConfigKindFieldName"] != DBNull.Value
                     && dr1["ConfigKindFieldName"].ToString() != string.Empty)
                    {
                        // ConfigKindFieldName holds the name of a column in this same row. For
                        // example, if it is "AcMastID", then AcMastID receives
                        // ConfigKindFieldValue. A name with no matching column makes the indexer
                        // throw ArgumentException.
                        dr1[dr1["ConfigKindFieldName"].ToString()] = dr1["ConfigKindFieldValue"];
                    }
                    if (dr1["ValueType"] != null && dr1["ValueType"] != DBNull.Value
                     && dr1["ValueType"].ToString() != string.Empty)
                    {
                        // This branch uses ToUpper where the master row used ToLower. Any code
                        // other than N or D, including S and DS, falls through to the CharValue
                        // branch.
                        if (dr1["ValueType"].ToString().ToUpper() == "N")
                        {
                            // An empty AnyValue becomes 0. AnyValue is then overwritten with the
                            // stored number so the two columns agree. For example, an AnyValue of
                            // "" ends up as NumValue 0 and AnyValue 0.
                            dr1["NumValue"] = dr1["AnyValue"] == null
                                || dr1["AnyValue"] == DBNull.Value || dr1["AnyValue"].ToString() == string.Empty
                                ? 0 : dr1["AnyValue"];
                            dr1["AnyValue"] = dr1["NumValue"];

                        }
                        else if (dr1["ValueType"].ToString().ToUpper() == "D")
                        {
                            // A missing date becomes DBNull rather than a default date, and
                            // AnyValue is set to that same DBNull.
                            dr1["DtValue"] = dr1["AnyValue"] == null
                                || dr1["AnyValue"] == DBNull.Value || dr1["AnyValue"].ToString() == string.Empty
                                ? DBNull.Value : dr1["AnyValue"];
                            dr1["AnyValue"] = dr1["DtValue"];

                        }
                        else
                        {
                            // Text values never stay null. An empty or null AnyValue becomes
                            // string.Empty in both CharValue and AnyValue.
                            dr1["CharValue"] = dr1["AnyValue"] == null
                                || dr1["AnyValue"] == DBNull.Value || dr1["AnyValue"].ToString() == string.Empty
                                ? string.Empty : dr1["AnyValue"];
                            dr1["AnyValue"] = dr1["CharValue"];
                        }
                    }
                    // ErrorMessage, TranNo, UN, Ap and UC are each turned from null into an empty
                    // string, so these rows carry no nulls in those columns.
                    if (dr1["ErrorMessage"] == null || dr1["ErrorMessage"] == DBNull.Value)
                    {
                        dr1["ErrorMessage"] = string.Empty;
                    }
                    if (dr1["TranNo"] == null || dr1["TranNo"] == DBNull.Value)
                    {
                        dr1["TranNo"] = string.Empty;
                    }
                    if (dr1["UN"] == null || dr1["UN"] == DBNull.Value)
                    {
                        dr1["UN"] = string.Empty;
                    }
                    if (dr1["Ap"] == null || dr1["Ap"] == DBNull.Value)
                    {
                        dr1["Ap"] = string.Empty;
                    }
                    if (dr1["UC"] == null || dr1["UC"] == DBNull.Value)
                    {
                        dr1["UC"] = string.Empty;
                    }
                    // EndEdit commits every assignment made since BeginEdit as one edit of the
                    // row.
                    dr1.EndEdit();
                }
               
            }
       
        }

        /// <summary>
        /// Each check ANDs the result of logerror into PAsBool, which starts as true. Every check
        /// therefore runs and logs its own error, even after an earlier one has failed. strConn is
        /// accepted but not read here.
        /// </summary>
        public bool validate(ConfigMastDS configMastDS, ErrorData errorData, string strConn)
        {
            bool PAsBool = true;
            // Only the first ConfigMast row is checked, just as setData only prepares the first
            // row.
            DataRow dr = configMastDS.Tables["ConfigMast"].Rows[0];
            // ToString on a DBNull value gives an empty string, so a null column fails this check
            // the same way an empty one does.
            if (dr["ConfigMastId"].ToString()
                == string.Empty || dr["ConfigMastId"].ToString() == null)
            {
                PAsBool &= BusinessHelper.logerror("#CMCONFIGMAST2", errorData);
            }
            if (dr["ConfigName"].ToString()
                == string.Empty || dr["ConfigName"].ToString() == null)
            {
                PAsBool &= BusinessHelper.logerror("#CMCONFIGMAST3", errorData);
            }
            if (dr["InBuilt"].ToString()
            == string.Empty || dr["InBuilt"].ToString() == null)
            {
                PAsBool &= BusinessHelper.logerror("#CMCONFIGMAST7", errorData);
            }
            if (dr["ErrorMessage"].ToString()
            == string.Empty || dr["ErrorMessage"].ToString() == null)
            {
                // An empty ErrorMessage is only reported when ConfigType, in any case, is not "f".
                // A type of "F" may leave it empty.
                if (dr["ConfigType"].ToString().ToLower() != "f")
                {
                    PAsBool &= BusinessHelper.logerror("#CMCONFIGMERMSGNULL", errorData);
                }
            }

            // This applies the same test setData uses before it copies a value. A live UserConfig
            // row that names a ConfigKindFieldName must also carry a non-empty
            // ConfigKindFieldValue.
            foreach (DataRow dr1 in configMastDS.Tables["UserConfig"].Rows)
            {
                if (dr1.RowState != DataRowState.Deleted)
                {
                    if (dr1["ConfigKindFieldName"] != null && dr1["ConfigKindFieldName"] != DBNull.Value
                    && dr1["ConfigKindFieldName"].ToString() != string.Empty)
                    {
                        if (dr1["ConfigKindFieldValue"] == null || dr1["ConfigKindFieldValue"] == DBNull.Value
                                            || dr1["ConfigKindFieldValue"].ToString() == string.Empty)
                        {
                            // This logerror overload also takes a fixed message text along with
                            // the error code.
                            PAsBool &= BusinessHelper.logerror("#CMCONFIGRULEANYVALUEIVALID", " In User Configuration.Related to ConfigKindFields values cannot be empty.", errorData);
                        }
                    }
                }
            }
            return PAsBool;
        }

        public bool postAnyWay(ConfigMastDS ds, EntryEnum entry)
        {
            // An empty connection string is passed on, and DataBase.postanyway decides how to
            // handle it.
            return postAnyWay(ds, entry, string.Empty);
        }
        public bool postAnyWay(ConfigMastDS ds, EntryEnum entry, string strConn)
        {
            try
            {
                DataBase dataBase = new DataBase();
                // The dataset is posted with the caller's entry mode. Any exception is turned into
                // false, so the caller sees only the boolean result.
                dataBase.postanyway(ds, entry, strConn);
                return true;
            }
            catch
            {
                return false;
            }

        }

        public DataSet getConfigMastListByCondi(string commonCondiString, string commonOrderString)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // When no order is given, null or empty, the list is sorted by ConfigMast.SlNo and
            // then ConfigName. The condition string is passed on unchanged.
            if (commonOrderString == string.Empty || commonOrderString == null)
            {
                commonOrderString = @" ConfigMast.SlNo,ConfigMast.ConfigName ";
            }
            return configMastDB.getConfigMastListByCondi(commonCondiString, commonOrderString);
        }

        /// <summary>
        /// Collects the details of the particular ConfigMast
        /// </summary>
        /// <param name="configMastDS">DataSet to be filled with the records</param>
        /// <param name="paraID">ParaID to filter the required records by its Id</param>
        public void fillByRuleID(ConfigMastDS configMastDS, string paraID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            configMastDB.fillByRuleID(configMastDS, paraID);
        }

        public DataSet getYesNo()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getYesNo();
        }

        public DataSet getConfigKind()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigKind();
        }

        public DataSet getResponseType()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getResponseType();
        }

        public DataSet getValueType()
        {
            // The filter "1=1" is a condition that is always true, so no value type is filtered
            // out.
            return this.getValueType("1=1");
        }

        public DataSet getValueType(string filterString)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getValueType(filterString);
        }

        public DataSet getConfigCategory()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigCategory();
        }

        public DataSet getConfigType()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigType();
        }

        public DataSet getGroupConfigDS()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getGroupConfigDS();
        }

        public DataSet getentityproperty(string configMastID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getentityproperty(configMastID);
        }

        public DataSet getConfigValSource()
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigValSource();
        }
        public Common.Model.Config getConfigObjectByID(string configMastID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The user is left to the data layer here, while the next overload passes one in
            // explicitly.
            return configMastDB.getConfigObjectByID(configMastID);
        }
        public Common.Model.Config getConfigObjectByID(string configMastID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigObjectByID(configMastID, userID);
        }



        public bool isCentralisedDataBase()
        {
	        // The numeric "#CM467" value is read for the current user with no location. The cast
	        // to int drops any fraction, so 1.0 gives 1 and 0.9 gives 0.
	        int val =(int)getConfigNByID("#CM467");
	        // The config lookup has already run by this point. When companyInfo.isCoreBank is set,
	        // its result is replaced by 1, so the method returns true whatever is stored.
	        if (Common.Settings.companyInfo.isCoreBank)
            {
		        val=1;
	        }
	        // Only a value of exactly 1 gives true. For example, 2 returns false.
	        return  val ==1 ? true:false;
        }

        public string getConfigSubCValue(string strConfigSubID)
        {
            // This form takes a ConfigSub ID. The two-argument form further down takes a
            // ConfigMastID and a config code instead.
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigSubCValue(strConfigSubID);
        }

        /// <summary>
        /// GetAcConfigNByLocID() is used for getting value configuration of Parameter ConfigMast at any Location.
        /// </summary>
        /// <param name="configMastID">ID of the Parameter (ConfigMast)</param>
        /// <param name="strLocId">Location ID</param>
        /// <returns>Value for passed configMastId at given location</returns>
        public double getAcConfigNByLocID(string configMastID, string strLocId)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigNByLocID(configMastID, strLocId);
        }

        /// <summary>
        /// This method returns the configiguartion data based on the configMastID
        /// </summary>
        /// <param name="configMastID"></param>
        /// <returns></returns>
        public DataSet getConfigDSByConfigMastID(string configMastID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // All six overloads of this method lead to one data call that takes the ID, the user,
            // a connection and a transaction. Overloads without a user pass the current user, and
            // none of them passes both a connection and a transaction.
            return configMastDB.getConfigDSByConfigMastID(configMastID, Common.Settings.userInfo.userId, null, null);
        }
        public DataSet getConfigDSByConfigMastID(string configMastID, IDbConnection connection)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
       
            return configMastDB.getConfigDSByConfigMastID(configMastID, Common.Settings.userInfo.userId, connection, null);
        }
        public DataSet getConfigDSByConfigMastID(string configMastID, IDbTransaction tran)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();

            return configMastDB.getConfigDSByConfigMastID(configMastID, Common.Settings.userInfo.userId, null, tran);
        }
        public DataSet getConfigDSByConfigMastID(string configMastID,string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigDSByConfigMastID(configMastID, userID, null, null);
        }
        public DataSet getConfigDSByConfigMastID(string configMastID, string userID, IDbConnection connection)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigDSByConfigMastID(configMastID, userID, connection, null);
        }
        public DataSet getConfigDSByConfigMastID(string configMastID, string userID,IDbTransaction tran)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigDSByConfigMastID(configMastID, userID, null, tran);
        }

        /// <summary>
        /// We recomment not to use this method, we have change the method.
        /// Use No. 4) getAcConfigDByAcMastID(ConfigMastId,AcMastID,LocationID)
        /// </summary>
        /// <param name="configMastID"></param>
        /// <param name="acMastID"></param>
        /// <param name="strLocId"></param>
        /// <returns></returns>
        public DateTime getAcConfigDByAcMastIDForBranch1(string configMastID, string acMastID, string strLocId)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // Both acMastID and strLocId are checked before any database call, and an empty or
            // null value throws a plain Exception. configMastID itself is not checked.
            if (acMastID == null || acMastID == string.Empty)
            {
				throw new System.Exception("AcMastID should not be NULL/EMPTY");
            }
            if (strLocId == null || strLocId == string.Empty)
            {
				throw new System.Exception("LocationId should not be NULL/EMPTY");
            }

            // The current user is always used here, since this method has no user parameter.
            return configMastDB.getAcConfigDByAcMastIDForBranch(configMastID, acMastID, Common.Settings.userInfo.userId, strLocId);
        }

        /// <summary>
        /// Each private pair follows the same pattern: the two-argument form supplies the current
        /// user and calls the three-argument form. Unlike the public lookups, which go through
        /// getConfig?ByParameter, these call ConfigMastDB's dedicated ByAcActID and ByAcSuperID
        /// methods.
        /// </summary>
        private double getAcConfigNByAcActID1(string configMastID, string acActID)
        {
            return getAcConfigNByAcActID1(configMastID, acActID, Common.Settings.userInfo.userId);
        }

        private double getAcConfigNByAcActID1(string configMastID, string acActID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigNByAcActID(configMastID, acActID, userID);
        }

        private DateTime getAcConfigDByAcActID1(string configMastID, string acActID)
        {
            return getAcConfigDByAcActID1(configMastID, acActID, Common.Settings.userInfo.userId);
        }

        private DateTime getAcConfigDByAcActID1(string configMastID, string acActID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigDByAcActID(configMastID, acActID, userID);
        }

        private string getAcConfigSByAcActID1(string configMastID, string acActID)
        {
            return getAcConfigSByAcActID1(configMastID, acActID, Common.Settings.userInfo.userId);
        }

        private string getAcConfigSByAcActID1(string configMastID, string acActID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigSByAcActID(configMastID, acActID, userID);
        }

        private double getAcConfigNByAcSuperID1(string configMastID, string acSuperID)
        {
            return getAcConfigNByAcSuperID1(configMastID, acSuperID, Common.Settings.userInfo.userId);
        }

        private double getAcConfigNByAcSuperID1(string configMastID, string acSuperID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigNByAcSuperID(configMastID, acSuperID, userID);
        }

        private DateTime getAcConfigDByAcSuperID1(string configMastID, string acSuperID)
        {
            return getAcConfigDByAcSuperID1(configMastID, acSuperID, Common.Settings.userInfo.userId);
        }

        private DateTime getAcConfigDByAcSuperID1(string configMastID, string acSuperID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigDByAcSuperID(configMastID, acSuperID, userID);
        }

        private string getAcConfigSByAcSuperID1(string configMastID, string acSuperID)
        {
            return getAcConfigSByAcSuperID1(configMastID, acSuperID, Common.Settings.userInfo.userId);
        }

        private string getAcConfigSByAcSuperID1(string configMastID, string acSuperID, string userID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getAcConfigSByAcSuperID(configMastID, acSuperID, userID);
        }



        /// <summary>
        /// Gives flexi/plane config value by their N Type.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public double getConfigMastNByID(string configMastId)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // This goes to getConfigMastNByID on the data layer with no user or location, unlike
            // the getConfigNByID family, which always sends a user.
            return configMastDB.getConfigMastNByID(configMastId, null, null);
        }
        public double getConfigMastNByID(string configMastId, IDbConnection connection)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigMastNByID(configMastId, connection, null);
        }
        public double getConfigMastNByID(string configMastId, IDbTransaction tran)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigMastNByID(configMastId, null, tran);
        }
        /// <summary>
        /// Gives flexi/plane config value by their N Type.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public double getConfigNByID(string configMastId)
        {
            // The getConfigNByID overloads all end in the six-parameter form. The shorter forms
            // fill in the current user and pass string.Empty for a missing location and date.
            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, string.Empty);
        }
       
        public double getConfigNByID(string configMastId, string locID)
        {
            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, locID);
        }
        public double getConfigNByID(string configMastId, string userID, string locID)
        {
            return getConfigNByID(configMastId, userID, locID, string.Empty);
        }
        public double getConfigNByID(string configMastId, string userID, string locID,string dt)
        {
            return this.getConfigNByID(configMastId, userID, locID,dt, null, null);
        }
        public double getConfigNByID(string configMastId, string userID, string locID, string dt, IDbConnection connection, IDbTransaction tran)
        {
            // An empty location or date becomes null before the data call, so "" and null give the
            // same lookup. A null passes through as it is.
            if (locID == string.Empty)
            {
                locID = null;
            }
            if (dt == string.Empty)
            {
                dt = null;
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The arguments are, in order: ID, user, AcMastID, AcActID, AcSuperID, location, two
            // further slots, date, connection and transaction. Only the ID, user, location, date
            // and one of connection or transaction are set here.
            return configMastDB.getConfigNByParameter(configMastId, userID, null, null, null, locID, null, null, dt, connection, tran);
        }

        public double getConfigNByID(string configMastId, IDbConnection connection)
        {

            // string.Empty is passed for location and date, and the core overload turns both into
            // null.
            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, string.Empty,string.Empty, connection, null);
        }
        public double getConfigNByID(string configMastId, string locID, IDbConnection connection)
        {
            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, locID, string.Empty, connection, null);
        }
        public double getConfigNByID(string configMastId, string userID, string locID, IDbConnection connection)
        {
            return getConfigNByID(configMastId, userID, locID, string.Empty, connection, null);
        }
        public double getConfigNByID(string configMastId, IDbTransaction tran)
        {

            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, string.Empty,string.Empty,null, tran);
        }
        public double getConfigNByID(string configMastId, string locID, IDbTransaction tran)
        {
            return getConfigNByID(configMastId, Common.Settings.userInfo.userId, locID, string.Empty, null, tran);
        }
        public double getConfigNByID(string configMastId, string userID, string locID, IDbTransaction tran)
        {
            return getConfigNByID(configMastId, userID, locID, string.Empty, null, tran);
        }

        /// <summary>
        /// Gives AcMast config value by their N Type.
        /// </summary>
        /// <param name="configMastID"></param>
        /// <param name="acMastID"></param>
        /// <returns></returns>
        public double getAcConfigNByAcMastID(string configMastID, string acMastID)
        {
            // Every AcMastID numeric overload ends in the private seven-parameter form. Those that
            // leave out the user pass Common.Settings.userInfo.userId.
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, null, null,null, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, IDbConnection connection)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, null, null, connection, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, IDbTransaction tran)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, null, null, null,tran);
        }

        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string locID)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, locID, null, null,null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string locID,IDbConnection connection)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, locID, null, connection, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string locID, IDbTransaction tran)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, locID, null, null, tran);
        }


        /// <summary>
        /// This four-string overload takes the location before the user, and swaps them when it
        /// forwards. The five-string overloads below take the user before the location, so the
        /// order of arguments depends on which overload is picked.
        /// </summary>
        public double getAcConfigNByAcMastID(string configMastID, string acMastID,string locID,string userID)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, null, null, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID,string locID,string userID,IDbConnection connection)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, null, connection, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string locID, string userID, IDbTransaction tran)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, null, null, tran);
        }
        /// <summary>
        /// dt is passed through as given. Unlike getConfigNByID, the AcMastID path does not turn an
        /// empty date or location into null.
        /// </summary>
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string userID, string locID,string dt)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, dt, null, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string userID, string locID, string dt, IDbConnection connection)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, dt, connection, null);
        }
        public double getAcConfigNByAcMastID(string configMastID, string acMastID, string userID, string locID, string dt, IDbTransaction tran)
        {
            return getAcConfigNByAcMastID(configMastID, acMastID, userID, locID, dt, null, tran);
        }
        private double getAcConfigNByAcMastID(string configMastID, string acMastID, string userID, string locID, string dt, IDbConnection connection, IDbTransaction tran)
        {
            // The AcMastID is checked before a ConfigMastDB is created, so an empty ID throws
            // without touching the database.
            if (acMastID == null || acMastID == string.Empty)
            {
                throw new System.Exception("AcMastID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The AcMastID goes into the third slot of getConfigNByParameter, with the AcActID and
            // AcSuperID slots left null.
            return configMastDB.getConfigNByParameter(configMastID, userID, acMastID, null, null, locID, null, null, dt, connection, tran);
        }




        public double getAcConfigNByAcActID(string configMastID, string acActID)
        {
            // With two arguments, a null location is passed on, so the location-free lookup goes
            // through the same path as the located one.
            return getAcConfigNByAcActID(configMastID, acActID, null);
        }
        public double getAcConfigNByAcActID(string configMastID, string acActID, string locID)
        {
            return getAcConfigNByAcActID(configMastID, acActID, Common.Settings.userInfo.userId, locID);
        }
        public double getAcConfigNByAcActID(string configMastID, string acActID, string userID, string locID)
        {
            if (acActID == null || acActID == string.Empty)
            {
                throw new System.Exception("AcActId should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // This shorter getConfigNByParameter overload takes no date, connection or
            // transaction, and the AcActID goes into the fourth slot.
            return configMastDB.getConfigNByParameter(configMastID, userID, null, acActID, null, locID, null, null);
        }
        public double getAcConfigNByAcSuperID(string configMastID, string acSuperID)
        {
            return getAcConfigNByAcSuperID(configMastID, acSuperID, null);
        }
        public double getAcConfigNByAcSuperID(string configMastID, string acSuperID, string locID)
        {
            return getAcConfigNByAcSuperID(configMastID, acSuperID, Common.Settings.userInfo.userId, locID);
        }
        public double getAcConfigNByAcSuperID(string configMastID, string acSuperID, string userID, string locID)
        {
            if (acSuperID == null || acSuperID == string.Empty)
            {
                throw new System.Exception("AcSuperID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The AcSuperID goes into the fifth slot, while the AcMastID and AcActID slots stay
            // null.
            return configMastDB.getConfigNByParameter(configMastID, userID, null, null, acSuperID, locID, null, null);
        }

        /// <summary>
        /// Gives flexi/plane config value by their D Type.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public DateTime getConfigDByID(string configMastId)
        {
            // Every getConfigDByID overload ends in the four-parameter form, which can take a
            // connection but has no transaction overload and no date argument.
            return getConfigDByID(configMastId, Common.Settings.userInfo.userId, null, null);
        }
        public DateTime getConfigDByID(string configMastId, IDbConnection connection)
        {
            return getConfigDByID(configMastId, Common.Settings.userInfo.userId, null, connection);
        }
        public DateTime getConfigDByID(string configMastId, string locID)
        {
            return this.getConfigDByID(configMastId, Common.Settings.userInfo.userId, locID, null);
        }
        public DateTime getConfigDByID(string configMastId, string locID, IDbConnection connection)
        {
            return this.getConfigDByID(configMastId, Common.Settings.userInfo.userId, locID, connection);
        }
        public DateTime getConfigDByID(string configMastId, string userID, string locID, IDbConnection connection)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The date lookup passes the connection as the ninth argument, after the two trailing
            // null slots.
            return configMastDB.getConfigDByParameter(configMastId, userID, null, null, null, locID,null, null,connection);
        }
        public DateTime getAcConfigDByAcMastID(string configMastID, string acMastID)
        {
            return getAcConfigDByAcMastID(configMastID, acMastID, null);
        }
        public DateTime getAcConfigDByAcMastID(string configMastID, string acMastID, string locID)
        {
            return this.getAcConfigDByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, locID);
        }
        public DateTime getAcConfigDByAcMastID(string configMastID, string acMastID, string userID, string locID)
        {
            // The same guard as the numeric form: an empty or null AcMastID throws before any data
            // access.
            if (acMastID == null || acMastID == string.Empty)
            {
                throw new System.Exception("AcMastID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The date lookups by account scope never take a connection or transaction, so they
            // always use the data layer's own connection handling.
            return configMastDB.getConfigDByParameter(configMastID, userID, acMastID, null, null, locID, null, null);
        }
        public DateTime getAcConfigDByAcActID(string configMastID, string acActID)
        {
            return getAcConfigDByAcActID(configMastID, acActID, null);
        }
        public DateTime getAcConfigDByAcActID(string configMastID, string acActID, string locID)
        {
            return getAcConfigDByAcActID(configMastID, acActID, Common.Settings.userInfo.userId, locID);
        }
        public DateTime getAcConfigDByAcActID(string configMastID, string acActID, string userID, string locID)
        {
            if (acActID == null || acActID == string.Empty)
            {
                // The exception text says AcActID here, while the numeric form says AcActId, so
                // the wording differs between the two.
                throw new System.Exception("AcActID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigDByParameter(configMastID, userID, null, acActID, null, locID, null, null);
        }
        public DateTime getAcConfigDByAcSuperID(string configMastID, string acSuperID)
        {
            return getAcConfigDByAcSuperID(configMastID, acSuperID, null);
        }
        public DateTime getAcConfigDByAcSuperID(string configMastID, string acSuperID, string locID)
        {
            return getAcConfigDByAcSuperID(configMastID, acSuperID, Common.Settings.userInfo.userId, locID);
        }
        public DateTime getAcConfigDByAcSuperID(string configMastID, string acSuperID, string userID, string locID)
        {
            if (acSuperID == null || acSuperID == string.Empty)
            {
                throw new System.Exception("AcSuperID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The AcSuperID goes into the fifth slot, mirroring the numeric and text forms.
            return configMastDB.getConfigDByParameter(configMastID, userID, null, null, acSuperID, locID, null, null);
        }

        /// <summary>
        /// Gives flexi/plane config value by their S Type
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public string getConfigSByID(string configMastId)
        {
            // A null location is passed, so the lookup is not tied to any location.
            return getConfigSByID(configMastId, Common.Settings.userInfo.userId, null);
        }
        public string getConfigSByConfigID(string configMastId, IDbConnection connection)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // This overload alone calls getConfigSByID on the data layer rather than
            // getConfigSByParameter, and it sends no location.
            return configMastDB.getConfigSByID(configMastId, Common.Settings.userInfo.userId, connection);
        }
        public string getConfigSByID(string configMastId, string locID)
        {
            return getConfigSByID(configMastId, Common.Settings.userInfo.userId, locID);
        }
        public string getConfigSByID(string configMastId, string userID, string locID)
        {
            ConfigMastDB configMastDB = new ConfigMastDB();
            // The text lookup uses the same slot order as the numeric and date lookups, with only
            // the ID, user and location filled in.
            return configMastDB.getConfigSByParameter(configMastId, userID, null, null, null, locID, null, null);
        }
        public string getAcConfigSByAcMastID(string configMastID, string acMastID)
        {
            return getAcConfigSByAcMastID(configMastID, acMastID, null);
        }
        public string getAcConfigSByAcMastID(string configMastID, string acMastID, string locID)
        {
            return this.getAcConfigSByAcMastID(configMastID, acMastID, Common.Settings.userInfo.userId, locID);
        }
        public string getAcConfigSByAcMastID(string configMastID, string acMastID, string userID, string locID)
        {
            if (acMastID == null || acMastID == string.Empty)
            {
                // An empty or null AcMastID throws before the data layer is reached.
                throw new System.Exception("AcMastID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigSByParameter(configMastID, userID, acMastID, null, null, locID, null, null);
        }
        public string getAcConfigSByAcActID(string configMastID, string acActID)
        {
            return getAcConfigSByAcActID(configMastID, acActID, null);
        }
        public string getAcConfigSByAcActID(string configMastID, string acActID, string locID)
        {
            return this.getAcConfigSByAcActID(configMastID, acActID, Common.Settings.userInfo.userId, locID);
        }
        public string getAcConfigSByAcActID(string configMastID, string acActID, string userID, string locID)
        {
            if (acActID == null || acActID == string.Empty)
            {
                // The AcActID guard comes first, then the value is looked up with the AcActID in
                // the fourth slot.
                throw new System.Exception("AcActId should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigSByParameter(configMastID, userID, null, acActID, null, locID, null, null);
        }
        public string getAcConfigSByAcSuperID(string configMastID, string acSuperID)
        {
            return getAcConfigSByAcSuperID(configMastID, acSuperID, null);
        }
        public string getAcConfigSByAcSuperID(string configMastID, string acSuperID, string locID)
        {
            return this.getAcConfigSByAcSuperID(configMastID, acSuperID, Common.Settings.userInfo.userId, locID);
        }
        public string getAcConfigSByAcSuperID(string configMastID, string acSuperID, string userID, string locID)
        {
            if (acSuperID == null || acSuperID == string.Empty)
            {
                // The AcSuperID guard comes first, then the value is looked up with the AcSuperID
                // in the fifth slot.
                throw new System.Exception("AcSuperID should not be NULL/EMPTY");
            }
            ConfigMastDB configMastDB = new ConfigMastDB();
            return configMastDB.getConfigSByParameter(configMastID, userID, null, null, acSuperID, locID, null, null);
        }

        /// <summary>
        /// This method checks whether the -P- related data is kept in the same database.
        /// </summary>
        /// <returns>0 if no.One(1) if yes.</returns>
        public int getIsPDataInSameDB()
        {
            // A separate ConfigMast instance is created to read the numeric "#CM713" value for the
            // current user with no location. The cast to int drops any fraction.
            ConfigMast configMast = new ConfigMast();
            return (int)configMast.getConfigNByID("#CM713");
        }
        /// <summary>
        /// This method gives the columnwise records for passbook grid heads 
        /// </summary>
        public DataSet getColumnwisePassbookHeads()
        {
            var configMastDB = new ConfigMastDB();
            // The dataset from the data layer is returned unchanged.
            return configMastDB.getColumnwisePassbookHeads();
        }
        /// <summary>
        /// This method gives the ConfigSub data based on the ConfigMastID.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public DataSet getConfigSubListByConfigMastId(string configMastId)
        {
            var configMastDB = new ConfigMastDB();
            return configMastDB.getConfigSubListByConfigMastId(configMastId);
        }
        /// <summary>
        /// This method gives the ConfigSub data based on the ConfigMastID.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <returns></returns>
        public List<ConfigModel> getConfigSubValuesByConfigMastId(string configMastId)
        {
            // The result is an empty list, never null, when the dataset is null, has no tables or
            // has no rows. Only the first table is read.
            var lstConfigSubValues = new List<ConfigModel>();
            DataSet configSubDS = this.getConfigSubListByConfigMastId(configMastId);
            if (configSubDS != null && configSubDS.Tables.Count > 0 && configSubDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in configSubDS.Tables[0].Rows)
                {
                    ConfigModel model = new ConfigModel();
                    // ToString turns DBNull into an empty string, so a null ConfigSubId,
                    // ConfigCode or AnyValue becomes "" in the model.
                    model.ConfigSubId = dr["ConfigSubId"].ToString();
                    model.ConfigCode = dr["ConfigCode"].ToString();
                    model.ConfigValue = dr["AnyValue"].ToString();
                    lstConfigSubValues.Add(model);
                }
            }
            return lstConfigSubValues;
        }
        /// <summary>
        /// This method gives the ConfigSub data based on the ConfigMastID.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<ConfigModel> getConfigSubValuesByConfigMastId(string configMastId,IDbConnection connection)
        {
            var lstConfigSubValues = new List<ConfigModel>();
            DataAccess.ConfigMastDB cfg = new DataAccess.ConfigMastDB();
            // This overload calls the data layer directly with the connection, rather than through
            // getConfigSubListByConfigMastId, and then maps the rows the same way.
            var configSubDS = cfg.getConfigSubListByConfigMastId(configMastId,connection);
            if (configSubDS != null && configSubDS.Tables.Count > 0 && configSubDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in configSubDS.Tables[0].Rows)
                {
                    ConfigModel model = new ConfigModel();
                    model.ConfigSubId = dr["ConfigSubId"].ToString();
                    model.ConfigCode = dr["ConfigCode"].ToString();
                    model.ConfigValue = dr["AnyValue"].ToString();
                    lstConfigSubValues.Add(model);
                }
            }
            return lstConfigSubValues;
        }

        /// <summary>
        /// This method gives the ConfigSub character value based on the ConfigMastID and config code.
        /// </summary>
        /// <param name="configMastId"></param>
        /// <param name="configCode"></param>
        /// <returns></returns>
        public string getConfigSubCValue(string configMastId,string configCode)
        {
            var configMastDB = new ConfigMastDB();
            // The lookup uses the ConfigMastID and config code together, unlike the one-argument
            // overload, which takes a ConfigSub ID.
            return configMastDB.getConfigSubCValue(configMastId,configCode);
        }
    

      
    }
}
