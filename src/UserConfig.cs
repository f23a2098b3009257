/*
 * Normalizes, validates and saves configuration rows held in a DataSet's ConfigMast table and its
 * optional UserConfig table. It also wraps UserConfigDB for loading that data. update runs
 * validate, then setData, then posts through UserConfigDB only if validation passed. setData
 * copies each row's AnyValue into the NumValue, DtValue or CharValue column chosen by ValueType,
 * then stamps audit columns from the global Settings. A separate path, updateConfigSub, rewrites
 * the rows of the DataSet's first table before posting them. getUserConfigFromHeadOffice fetches
 * configuration master data from a remote server when a VPN link is available, merges it locally
 * and records the server time as the new sync point.
 */
using System;
using System.Text;
using System.Data;

using Common;
using DataAccess;

namespace BusinessRules
{
public class UserConfig
{
    /// <summary>
    /// Holds the outcome of the latest update call; validate declares a local of the same name, so
    /// only update writes this field.
    /// </summary>
    private Boolean isValidated;

 public UserConfig()
 { }    

 /// <summary>
 /// Returns true only when validation passes and UserConfigDB.post then reports success. setData
 /// runs between the two whatever the validation outcome, so the caller's DataSet is rewritten even
 /// when nothing is posted. strLocID and strActivePhID go only to post; setData takes location and
 /// period values from Settings instead.
 /// </summary>
 public Boolean update(DataSet userConfigDS, ErrorData errorData, String mid, String strLocID, String strActivePhID, String strUserID)
 {
     // Validation runs before setData, so it sees AnyValue as entered and can delete blank
     // UserConfig rows before setData would stamp them.
     isValidated = validate(userConfigDS, errorData);

     setData(userConfigDS, mid,strUserID);

     if (isValidated)
     {
         UserConfigDB userConfigDB = new UserConfigDB();
         
         // Always posted with EntryEnum.Modify; the post result replaces the validation flag as
         // the return value.
         isValidated = userConfigDB.post(userConfigDS, EntryEnum.Modify, strLocID, strActivePhID, strUserID);        
     }

     return isValidated;
 }
 /// <summary>
 /// while call this method you need change the properties value by cleanstring
 /// </summary>
 /// <param name="userConfigDS"></param>
 /// <param name="mid"></param>
 /// <param name="strUserID"></param>
 private void setData(DataSet userConfigDS,String mid,String strUserID)
 {
     // One entry date is fetched up front so every stamped row in both tables carries the same EDT
     // value.
     DataBase dataBaseObj = new DataBase();
     DateTime entryDate = dataBaseObj.GetEntrydt();
     
     // ConfigMast must exist in the DataSet, because looking up a missing table yields null and
     // the loop throws. Deleted rows are skipped because reading their current values throws.
     foreach (DataRow dataRow in userConfigDS.Tables["ConfigMast"].Rows)
     {
         if (dataRow.RowState != DataRowState.Deleted)
         {
             dataRow.BeginEdit();
             
             // All three typed columns are reset first so a row keeps only the one matching its
             // ValueType; with a blank ValueType the row ends with NumValue 0 and both others
             // DBNull.
             dataRow["NumValue"] = 0;
             dataRow["DtValue"] = DBNull.Value;
             dataRow["CharValue"] = DBNull.Value;

             if (dataRow["ValueType"] != null && dataRow["ValueType"] != DBNull.Value && dataRow["ValueType"].ToString() != String.Empty)
             {
                 // The comparison ignores case, so "n" and "N" both pick the numeric branch.
                 // Example: an empty AnyValue gives NumValue 0 and AnyValue 0, while AnyValue 12
                 // gives 12 in both.
                 if (dataRow["ValueType"].ToString().ToUpper() == "N")
                 {
                     dataRow["NumValue"] = (dataRow["AnyValue"] == null 
                                         || dataRow["AnyValue"] == DBNull.Value
                                         || dataRow["AnyValue"].ToString() == String.Empty) ? 0 : dataRow["AnyValue"];

                     // AnyValue is written back so it matches the stored typed value, including
                     // the 0 substituted for an empty entry.
                     dataRow["AnyValue"] = dataRow["NumValue"];
                 }
                 else if (dataRow["ValueType"].ToString().ToUpper() == "D")
                 {
                     // An empty date entry stays DBNull rather than getting a default, unlike the
                     // numeric branch.
                     dataRow["DtValue"] = (dataRow["AnyValue"] == null
                                         || dataRow["AnyValue"] == DBNull.Value                                         
                                         || dataRow["AnyValue"].ToString() == String.Empty) ? DBNull.Value : dataRow["AnyValue"];

                     dataRow["AnyValue"] = dataRow["DtValue"];
                 }
                 else
                 {
                     // Any ValueType other than N or D is treated as text, and an empty entry
                     // becomes an empty string, not DBNull.
                     dataRow["CharValue"] = (dataRow["AnyValue"] == null
                                            || dataRow["AnyValue"] == DBNull.Value 
                                            || dataRow["AnyValue"].ToString() == String.Empty) ? string.Empty : dataRow["AnyValue"];

                     dataRow["AnyValue"] = dataRow["CharValue"];
                 }
             }
             dataRow.EndEdit();
         }
     }

     // UserConfig is optional; every access to it in this class is guarded by Contains.
     if (userConfigDS.Tables.Contains("UserConfig"))
     {
         foreach (DataRow dataRow in userConfigDS.Tables["UserConfig"].Rows)
         {
             if (dataRow.RowState != DataRowState.Deleted)
             {
                 dataRow.BeginEdit();


                 // Same reset as for ConfigMast rows, plus the three account columns, so at most
                 // one of those is set below.
                 dataRow["NumValue"] = 0;
                 dataRow["DtValue"] = DBNull.Value;
                 dataRow["CharValue"] = DBNull.Value;

                 // Account Heads
                 dataRow["AcActID"] = DBNull.Value;
                 dataRow["AcMastID"] = DBNull.Value;
                 dataRow["AcSuperID"] = DBNull.Value;

                 if (dataRow["ConfigKindFieldName"] != null && dataRow["ConfigKindFieldName"] != DBNull.Value && dataRow["ConfigKindFieldName"].ToString() != String.Empty)
                 {
                     // Writes the kind value into the column whose name the row itself carries.
                     // Example: ConfigKindFieldName "AcMastID" with ConfigKindFieldValue 7 leaves
                     // AcMastID 7, with AcActID and AcSuperID DBNull. A name that is not a column
                     // of the table makes the indexer throw.
                     dataRow[dataRow["ConfigKindFieldName"].ToString()] = dataRow["ConfigKindFieldValue"];
                 }

                 // Same ValueType mapping as for ConfigMast rows above.
                 if (dataRow["ValueType"] != null && dataRow["ValueType"] != DBNull.Value && dataRow["ValueType"].ToString() != String.Empty)
                 {
                     if (dataRow["ValueType"].ToString().ToUpper() == "N")
                     {
                         dataRow["NumValue"] = (dataRow["AnyValue"] == null
                                             || dataRow["AnyValue"] == DBNull.Value
                                             || dataRow["AnyValue"].ToString() == String.Empty) ? 0 : dataRow["AnyValue"];

                         dataRow["AnyValue"] = dataRow["NumValue"];
                     }
                     else if (dataRow["ValueType"].ToString().ToUpper() == "D")
                     {
                         dataRow["DtValue"] = (dataRow["AnyValue"] == null
                                             || dataRow["AnyValue"] == DBNull.Value
                                             || dataRow["AnyValue"].ToString() == String.Empty) ? DBNull.Value : dataRow["AnyValue"];

                         dataRow["AnyValue"] = dataRow["DtValue"];
                     }
                     else
                     {
                         dataRow["CharValue"] = (dataRow["AnyValue"] == null
                                                || dataRow["AnyValue"] == DBNull.Value
                                                || dataRow["AnyValue"].ToString() == String.Empty) ? string.Empty : dataRow["AnyValue"];

                         dataRow["AnyValue"] = dataRow["CharValue"];
                     }
                 }

                 // These columns are turned from DBNull into empty strings; UN is overwritten from
                 // Settings in the stamping pass that follows.
                 if (dataRow["ErrorMessage"] == null || dataRow["ErrorMessage"] == DBNull.Value)
                     dataRow["ErrorMessage"] = string.Empty;

                 if (dataRow["TranNo"] == null || dataRow["TranNo"] == DBNull.Value)
                     dataRow["TranNo"] = string.Empty;

                 if (dataRow["UN"] == null || dataRow["UN"] == DBNull.Value)
                     dataRow["UN"] = string.Empty;

                 if (dataRow["Ap"] == null || dataRow["Ap"] == DBNull.Value)
                     dataRow["Ap"] = string.Empty;

                 if (dataRow["UC"] == null || dataRow["UC"] == DBNull.Value)
                     dataRow["UC"] = string.Empty;



                 dataRow.EndEdit();
             }
         }
     }

     // Audit columns are stamped in a second pass after all value mapping; ConfigMast rows get
     // EDT, mid and the active period id, but no user or location.
     foreach (DataRow dataRow in userConfigDS.Tables["ConfigMast"].Rows)
     {
         if (dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Deleted)
         {
             dataRow.BeginEdit();
             dataRow["EDT"] = entryDate;
             dataRow["mid"] = mid;
             dataRow["PHID"] = Settings.companyInfo.ActivePHID;
             dataRow.EndEdit();
         }
     }

     if (userConfigDS.Tables.Contains("UserConfig"))
     {
         // UserConfig rows also receive the user id passed in, plus the location and user name
         // from Settings.
         foreach (DataRow dataRow in userConfigDS.Tables["UserConfig"].Rows)
         {
             if (dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Deleted)
             {
                 dataRow.BeginEdit();
                 dataRow["EDT"] = entryDate;
                 dataRow["mid"] = mid;
                 dataRow["UID"] = strUserID;
                 dataRow["PHID"] = Settings.companyInfo.ActivePHID;
                 dataRow["LOCID"] = Settings.locationInfo.locationID;
                 dataRow["UN"] = Settings.userInfo.userName;

                 dataRow.EndEdit();
             }
         }
     }
 }
 /// <summary>
 /// ValueType
    //Value_mert  Value_text Value_date    Description
    //Numeric     <blank>    < any date>   Numeric/Integer
    //Text        Non-blank  <Blank>       Text 
    //Date        <null>     Any valid date 

 /// </summary>
 /// <param name="userConfigDS"></param>
 /// <param name="errorData"></param>
 /// <returns></returns>
 private Boolean validate(DataSet userConfigDS, ErrorData errorData)
 {
     /* while call this method you need change the properties value by cleanstring */
     Boolean isValidated = true;

     // Only N and D types must have an entry; text types may be empty. Each failure is logged
     // under the same code and its result ANDed into the flag, so every row is checked instead of
     // stopping at the first.
     foreach (DataRow dr in userConfigDS.Tables["ConfigMast"].Rows)
     {
         if (dr.RowState != DataRowState.Deleted && dr["ValueType"] != null)
         {
             if (dr["ValueType"].ToString().ToUpper() == "N" || dr["ValueType"].ToString().ToUpper() == "D")
             {
                 if (dr["AnyValue"] == DBNull.Value || dr["AnyValue"] == null || dr["AnyValue"].ToString() == String.Empty)
                 {
                     isValidated &= BusinessHelper.logerror("#CMCONFIGRULEANYVALUEIVALID", " In Master Configuration.For Numeric and Date Value Type,Any value not be null/empty string.", errorData);
                 }

             }
         }
     }


     if (userConfigDS.Tables.Contains("UserConfig"))
     {
         // Walks backwards because Delete on a row that was added and never saved removes it from
         // the collection, which would skip the following row in a forward walk.
         for (int i = userConfigDS.Tables["UserConfig"].Rows.Count - 1; i >= 0; i--)
         {
             DataRow dr = userConfigDS.Tables["UserConfig"].Rows[i];
             // A row is dropped only when ConfigKindFieldName, AppUserID, RuleSetID, LocId and
             // ConfigLocId are all blank; if any one of them is set, the row is kept.
             if (dr.RowState != DataRowState.Deleted)
             {
                 if (dr["ConfigKindFieldName"] == null || dr["ConfigKindFieldName"] == DBNull.Value || dr["ConfigKindFieldName"].ToString() == string.Empty)
                 {
                     if (dr["AppUserID"] == null || dr["AppUserID"] == DBNull.Value || dr["AppUserID"].ToString() == string.Empty)
                     {
                         if (dr["RuleSetID"] == null || dr["RuleSetID"] == DBNull.Value || dr["RuleSetID"].ToString() == string.Empty)
                         {
                             if (dr["LocId"] == null || dr["LocId"] == DBNull.Value || dr["LocId"].ToString() == string.Empty)
                             {
                                 if (dr["ConfigLocId"] == null || dr["ConfigLocId"] == DBNull.Value || dr["ConfigLocId"].ToString() == string.Empty)
                                     dr.Delete();
                             }
                         }
                     }
                 }
             }
         }

         // Runs after pruning, so rows just deleted are not checked. A row naming a kind field
         // must also carry its value, because setData copies that value into the named column.
         foreach (DataRow dr in userConfigDS.Tables["UserConfig"].Rows)
         {
             if (dr.RowState != DataRowState.Deleted)
             {
                 if (dr["ConfigKindFieldName"] != null && dr["ConfigKindFieldName"] != DBNull.Value && dr["ConfigKindFieldName"].ToString() != String.Empty)
                 {
                     if (dr["ConfigKindFieldValue"] == null || dr["ConfigKindFieldValue"] == DBNull.Value || dr["ConfigKindFieldValue"].ToString() == String.Empty)
                     {
                         isValidated &= BusinessHelper.logerror("#CMCONFIGRULEANYVALUEIVALID", " In User Configuration.Related to ConfigKindFields values cannot be empty.", errorData);
                     }
                 }
             }
         }
     }

     return isValidated;
 }

    /// <summary>
    /// Posts the DataSet with the given entry kind through DataBase.postanyway, skipping validate
    /// and setData; any exception is swallowed and reported only as false.
    /// </summary>
    public Boolean postAnyWay(DataSet ds, EntryEnum entry)
    {
        try
        {
            DataBase dbObj = new DataBase();
            dbObj.postanyway(ds, entry);
            return true;
        }
        catch
        {
            return false;
        }
    }

 /// <summary>
 /// Each loader creates a fresh UserConfigDB and fills or returns data through it; this class keeps
 /// nothing from these calls.
 /// </summary>
 public void fillConfigMast(DataSet ds, String parentID)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     userConfigDbObj.fillConfigMast(ds, parentID);
 }

 public void fillConfigMastALL(DataSet ds, String filterString)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     userConfigDbObj.fillConfigMastALL(ds, filterString);
 }

 public void fillConfigMast(DataSet ds)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     userConfigDbObj.fillConfigMast(ds);
 }

 public void fillUserConfigByID(DataSet ds, String configMastID)
 {
     UserConfigDB userConfigDbObj=new UserConfigDB();
     userConfigDbObj.fillUserConfigByID(ds, configMastID);
 }


 /// <summary>
 /// The three overloads differ only in passing a connection, a transaction or neither; the other
 /// argument is always null.
 /// </summary>
 public DataSet getUserConfigByConfigMastID(String configMastID)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     return userConfigDbObj.getUserConfigByConfigMastID(configMastID,null,null);
 }

 public DataSet getUserConfigByConfigMastID(String configMastID, IDbConnection connection)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     return userConfigDbObj.getUserConfigByConfigMastID(configMastID, connection, null);
 }

 public DataSet getUserConfigByConfigMastID(String configMastID, IDbTransaction tran)
 {
     UserConfigDB userConfigDbObj = new UserConfigDB();
     return userConfigDbObj.getUserConfigByConfigMastID(configMastID, null, tran);
 }

 public void fillConfigSub(DataSet ds,String configMastID)
 {
     UserConfigDB userConfigDB = new UserConfigDB();
     userConfigDB.fillConfigSub(ds, configMastID);
 }

 /// <summary>
 /// Rewrites value columns with setConfigSubData and then posts; no validation step runs on this
 /// path.
 /// </summary>
 public Boolean updateConfigSub(DataSet ds,EntryEnum entry)
 {
     setConfigSubData(ds);

     UserConfigDB userConfigDB = new UserConfigDB();
     return userConfigDB.postConfigSub(ds, entry);
 }

 private void setConfigSubData(DataSet ds)
 {
     string Pwddata; 
     Byte[] myByte;
     
     // Only Tables[0] is processed, whatever its name.
     foreach (DataRow dr in ds.Tables[0].Rows)
     {
         if (dr.RowState != DataRowState.Deleted)
         {
            // Rows flagged isPwdChar "1" have AnyValue replaced before the type switch, so the
            // switch sees the rewritten string. Each ASCII byte is lowered by 5 and prepended as
            // '~' plus its decimal value, which reverses the order: "AB" (65, 66) becomes
            // "~61~60". An empty or DBNull value yields an empty string, and a non-ASCII character
            // is first encoded as '?'.
            if (dr["isPwdChar"].ToString() == "1")
             {
                 Pwddata = string.Empty;
                 myByte = System.Text.Encoding.ASCII.GetBytes(dr["AnyValue"].ToString());
                 foreach (Byte ch in myByte)
                 {
                     int i = (int)ch - 5;
                     Pwddata = '~' + Convert.ToString(i) + Pwddata;
                 }
                 dr["AnyValue"] = Pwddata;
             }
              
             // Only S, D and N types are handled; rows with any other ValueType are left as they
             // are.
             switch (dr["ValueType"].ToString().ToUpper())
             {
                 case "S":
                     // A non-blank S value is left untouched, including its CharValue; a blank or
                     // whitespace-only one clears both CharValue and AnyValue.
                     if (!String.IsNullOrEmpty(dr["AnyValue"].ToString().Trim()))
                         continue;
                     dr["CharValue"] = string.Empty;
                     dr["AnyValue"] = string.Empty;
                     continue;
                 case "D":
                     // IsNull tests only for DBNull; any other entry is passed through
                     // Common.Utility.CleanDate before being stored in DtValue.
                     if (dr.IsNull("AnyValue"))
                     {
                         dr["DtValue"] = DBNull.Value;
                         continue;
                     }
                     dr["DtValue"] = Common.Utility.CleanDate(dr["AnyValue"].ToString());
                     break;
                 case "N":
                     // A DBNull numeric entry stores 0 in NumValue but leaves AnyValue as DBNull.
                     if (dr.IsNull("AnyValue"))
                     {
                         dr["NumValue"] = 0;
                         break;
                     }
                     dr["NumValue"] = dr["AnyValue"];
                     break;
             }
         }
     }

 }
 public void setSMSMailLastEdtTNo(string strCondi)
    {

        // When the condition mentions both isSMS and isEmail, it is replaced by a fixed clause
        // matching rows where either flag is '1'; any other condition is passed on unchanged.
        if (strCondi.Contains("isSMS") && strCondi.Contains("isEmail"))
        {
            strCondi = " (SMSMast.isSMS='1' or SMSMast.isEmail='1' )";
        }
        UserConfigDB usercfgDB = new UserConfigDB();
        // A new transaction number is drawn on each call and passed with the condition to
        // UserConfigDB.
        string strTno = BusinessHelper.getTranNumber();
        
        usercfgDB.setSMSMailLastEdtTNo(strTno, strCondi);

    }

 public void getUserConfigFromHeadOffice()
    {
        
        VPN_Helper _vpnHelper = new VPN_Helper();
        string strLastDate;
        DateTime dtLastDate;

        // The stored sync date for the #USERCONFIG key is read; a missing value falls back to a
        // fixed early date, and a value DateTime.Parse cannot read throws FormatException.
        strLastDate = _vpnHelper.getLastDateById("#USERCONFIG");
        if ((strLastDate == null) || (strLastDate == string.Empty))
        {
            dtLastDate = DateTime.Parse("01/01/1950");
        }
        else
        {
            dtLastDate = DateTime.Parse(strLastDate);
        }
        
        // no date clause: it is just one record and we always need to update it, so force update

        DataSet importDataDs = new DataSet();
        
        // Selects ConfigMast ids whose R and T are both 0, excluding one fixed id; the text is
        // handed to fillServerData as the second parameter.
        string cmd ="SELECT ConfigMast.ConfigMastId "
                   +" FROM ConfigMast"
                   + " WHERE ConfigMast.R = 0 AND Configmast.T = 0 and ConfigMast.ConfigMAstID <> '#CM644'";
        object[] objParameter ;
        // Parameters travel as an object array passed by ref: slot 0 carries the DataSet and slot
        // 1 the query text, and after the call slot 0 is read back as the filled DataSet.
        object[] objParameters = new object[2];
               objParameters[0] = importDataDs;
               objParameters[1] = cmd;
               objParameter = objParameters;

        
        
        
        // Without a VPN link nothing is fetched and the sync date stays as it was.
        if (VPN_Helper.isVpnAvailable())
        {

            
            
            
            _vpnHelper.fillServerData("dbprocessUI.ExportImportHelper", "prepareConfigMasterDataDs", ref objParameter);
            importDataDs = (DataSet)objParameter[0];
            MergeMasterData(importDataDs);

            // The sync date moves to the server's clock only after the merge returns, so a merge
            // that throws leaves the old date in place.
            _vpnHelper.updateLastDateById("#USERCONFIG", _vpnHelper.getHOServerDt());
        }

    }
    /// <summary>
    /// Hands the imported DataSet to DataBase.MergeMasterData; nothing here inspects its tables.
    /// </summary>
    public void MergeMasterData(DataSet importDataDs)
    {
        DataBase dataBaseObj = new DataBase();
        dataBaseObj.MergeMasterData(importDataDs);

    }
}
}
