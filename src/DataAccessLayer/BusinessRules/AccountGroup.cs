using System;
using System.Collections.Generic;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class AccountGroup
    {
        private bool isValidated = false;
         
        public AccountGroup()
        {
        }
        public bool insert(AccountGroupDS ds,ErrorData errorData)
        {
             // Set Data

             setData(ds,EntryEnum.Insert);
             // validate
             isValidated = validate(ds,errorData,EntryEnum.Insert);
             // post
             if (isValidated)
             {
                 // Reached only when validate passes. setData has already filled the derived
                 // columns, and the post's result becomes the return value.
                 AccountGroupDB grpDB = new AccountGroupDB();
                 isValidated = grpDB.post(ds,EntryEnum.Insert);
             }
             return isValidated;
         }
         public bool update(AccountGroupDS ds,ErrorData errorData)
         {
              
             // Set Data
             setData(ds,EntryEnum.Update);
             // validate
             isValidated = validate(ds,errorData,EntryEnum.Update);
             // post
             if (isValidated)
             {
                 AccountGroupDB grpDB = new AccountGroupDB();
                 isValidated = grpDB.post(ds, EntryEnum.Update);
             }
             return isValidated;
         }
         public bool delete(AccountGroupDS ds, ErrorData errorData)
         {
             // FillDeleteFlag marks the Acmast rows by AcMastId before posting. Both a failed post
             // and any exception come back as false.
             try
             {
                 // Set Data
                 BusinessHelper.FillDeleteFlag(ds, "Acmast", "AcMastId");
                 AccountGroupDB grpDB = new AccountGroupDB();
                 if (!grpDB.post(ds, EntryEnum.Delete)) return false;
                           
                 return true;
             }
             catch 
             {
                 return false;
             }
         }
         public bool postAnyWay(AccountGroupDS ds, EntryEnum entry)
         {
             try
             {
                 // Post
                 DataBase database = new DataBase();
                 database.postanyway(ds, entry);
                 return true;
             }
             catch
             {
                 return false;
             }
         }
         private void setData(AccountGroupDS ds, EntryEnum entry)
         {
             // Only the first Acmast row is handled. Type 1 matches the TYPE = 1 filter used in
             // the export query below.
             DataRow dr = ds.Tables["Acmast"].Rows[0];
             dr["Type"] = 1;
             // Without a parent nothing else is derived. validate then logs #CMAC3 for the empty
             // parent.
             if (dr["AcParentId"].ToString() == string.Empty) return;
           
             // For #ROOT the group becomes its own RefAcmastId and keeps its DrCr. Otherwise both
             // are copied from the parent, whose first row must exist.
             DataSet dsParent = this.getByID(dr["AcParentId"].ToString());

             if (dr["AcParentId"].ToString() == "#ROOT")
             {
                 dr["RefAcmastId"] = dr["AcmastId"];
             }
             else
             {
                 dr["RefAcmastId"] = dsParent.Tables[0].Rows[0]["RefAcmastId"];
                 // int.Parse throws FormatException if the parent's DrCr is blank.
                 dr["DrCr"] = int.Parse(dsParent.Tables[0].Rows[0]["DrCr"].ToString());
             }
             if (entry == EntryEnum.Insert || entry == EntryEnum.Update)
             {
             // AcSuperID is inherited only when empty. BalSheet is inherited only in that same
             // case, and only when it is null or 0.
             if (dr["AcSuperID"] == null || dr["AcSuperID"].ToString() == string.Empty)
             {
                 DataSet dsByID = this.getByID(dr["AcParentId"].ToString());

                 dr["AcSuperID"] = dsByID.Tables[0].Rows[0]["AcSuperId"];

                 if (dr.IsNull("BalSheet") || int.Parse(dr["BalSheet"].ToString()) == 0)
                 {
                     dr["BalSheet"] = dsByID.Tables[0].Rows[0]["BalSheet"];
                 }
             }
             }
         }
         private bool validate(AccountGroupDS ds, ErrorData errorData,EntryEnum entry)
         {
             bool isValidated = true;
             DataRow dr = ds.Tables["Acmast"].Rows[0];

             // Account Name Cannot Be Empty
             if (dr["Account"].ToString() == string.Empty)
             {
                 isValidated &= BusinessHelper.logerror("#CMAC1", errorData);
             }
             // Parent Group Cannot Be Empty
             if (dr["AcParentId"].ToString() == string.Empty)
             {
                 isValidated &= BusinessHelper.logerror("#CMAC3", errorData);
             }

             // "Account Group Name Already Exist".
             String existingAccountGrpID = getByAccountGrp(Utility.CleanString(dr["Account"].ToString()));

             // A name already held by another AcMastId is a duplicate. A match on the group's own
             // id is allowed, so an unchanged name passes on update.
             if (existingAccountGrpID != null&& existingAccountGrpID != string.Empty && existingAccountGrpID !=dr["AcMastId"].ToString())
             {
                 isValidated &= BusinessHelper.logerror("#CMAC2", errorData);
             }
             if (entry == EntryEnum.Update)
             {
                 // existingParentId must be non-null, because Equals is called on it.
                 string existingParentId = getParentById(dr["AcmastId"].ToString());

                 string ParentId = dr["AcParentId"].ToString();

                 // A changed parent is rejected when it appears in the list getChildGroupTreeList
                 // returns for this group.
                 if (!existingParentId.Equals(ParentId))
                 { //when the Under Group is changed from the existing one
                     string linkMastId = dr["AcmastId"].ToString();

                     AccountGroupDB acGrpDs = new AccountGroupDB();
                     DataBase database = new DataBase();
                     DataSet dsAcList = acGrpDs.getChildGroupTreeList(linkMastId, database, null, "1=1");

                     DataRow[] filterrow = dsAcList.Tables[0].Select("AcmastId ='"+ParentId+"'");

                     if (filterrow.Length > 0)
                     {
                         isValidated &= BusinessHelper.logerror(string.Empty,"Invalid Under Group",errorData); 
                         
                     }
                     
                 }
             }
             return isValidated;
         }

         private bool validateDel(AccountGroupDS ds, ErrorData errorData)
         {
             return true;
         }
         public void fillByID(AccountGroupDS ds, string acMastId)
         {
             AccountGroupDB acMastDB = new AccountGroupDB();
             acMastDB.fillByID(ds, acMastId);
         }
         public DataSet getByID(string acmastID)
         {
             AccountGroupDB acMastDB = new AccountGroupDB();
             return acMastDB.getByID(acmastID);
         }
        public DataSet getGroupList()
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getGroupList();
        }
        public DataSet getGroupListByCondi(string condition)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getGroupListByCondi(condition);
        }



        public string getByAccountGrp(string accountGrp)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getByAccountGrp(accountGrp);
        }
        public DataSet getByCondi(string dcondi)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getByCondi(dcondi);
        }
        public DataSet getentityproperty(string acmastID)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getentityproperty(acmastID);
        }
        public string getAcGroupNameByID(string acmastID)
        {
            AccountGroupDB acGrpDB = new AccountGroupDB();
            return acGrpDB.getAcGroupNameByID(acmastID);
        }
        public string getAcGroupNameKByID(string acmastID)
        {
            AccountGroupDB acGrpDB = new AccountGroupDB();
            return acGrpDB.getAcGroupNameKByID(acmastID);
        }

        //Get Account List Based on Account Group ID.
        public DataSet getAcListByParentID(string acparentID)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getAcListByParentID(acparentID);
        }

        public DataSet getAcSuperList()
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getAcSuperList();
        }

        public DataSet getAcSuperListByParentId(string strParentId)
        {
            AccountGroupDB acGrpDs = new AccountGroupDB();
            return acGrpDs.getAcSuperListByParentId(strParentId);
        }
        private string getParentById(string acmastID)
        {
            AccountGroupDB acGrpDB = new AccountGroupDB();
            return acGrpDB.getParentById(acmastID);
        }

        public string getAcSuperID(string acmastID)
        {
            AccountGroupDB acGrpDB = new AccountGroupDB();
            return acGrpDB.getAcSuperID(acmastID);
        }

        // Export-Import Related Methods
        // Export
        public void getAccountGroupFromHeadOffice()
        {
            VPN_Helper vpnHelper = new VPN_Helper();

            DateTime lastUpdatedDt;

            // With no stored date for #ACGROUP, 01/01/1950 is used, so the Edt filter includes
            // every group edited since then. DateTime.Parse follows the current culture.
            string strLastUpdatedt = vpnHelper.getLastDateById("#ACGROUP");

            if (strLastUpdatedt == null || strLastUpdatedt == String.Empty)
                lastUpdatedDt = DateTime.Parse("01/01/1950");
            else
                lastUpdatedDt = DateTime.Parse(strLastUpdatedt);

            DataSet ExportDataDs = new DataSet();

            // Only Acmast rows with R = 0, T = 0 and TYPE = 1, and with Edt on or after the last
            // date, are requested.
            String strcondition = "SELECT ACMAST.ACMASTID FROM Acmast WHERE ACMAST.R = 0 AND ACMAST.T = 0 AND ACMAST.TYPE = 1" +
                                   " and AcMast.Edt>='" + Utility.CleanDate(lastUpdatedDt.ToString()) + "'";

            // param is passed by ref, and param[0] holds the filled DataSet afterwards.
            object[] param = { ExportDataDs, strcondition };

            // Without VPN nothing is fetched and the stored date is left as it is, so the next run
            // asks for the same range again.
            if (VPN_Helper.isVpnAvailable())
            {
                vpnHelper.fillServerData("dbprocessUI.ExportImportHelper", "prepareAccountMasterDs", ref param);
                ExportDataDs = (DataSet)param[0];

                // The stored date moves to the head office server date only after MergeMasterData
                // returns. If the merge throws, the date stays unchanged.
                MergeMasterData(ExportDataDs);

                // Update chk last updated date
                vpnHelper.updateLastDateById("#ACGROUP", vpnHelper.getHOServerDt());
            }
        }
        
        public void MergeMasterData(DataSet importDataDs)
        {
            DataBase database = new DataBase();
            database.MergeMasterData(importDataDs);
        }
    }
}
