/*
 * Covers the business rules for group records, which are rows in the Allmast table with type 1.
 * insert and update first stamp the type with setData. They then run validate, which logs error
 * keys into ErrorData, and post to AllmastGroupDB only if that check passed. delete and postAnyWay
 * skip validation. The many lookups forward to AllmastGroupDB. Several of them build SQL condition
 * strings, putting escaped values in single-quoted literals. The section filters join the view
 * sections that Loc returns for a user into an IN list.
 */
using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Summary description for AllmastGroup.
    /// </summary>
    public class AllmastGroup
    {
        /// <summary>
        /// Holds the result of the latest insert or update on this instance. Each of those calls
        /// overwrites it.
        /// </summary>
        private bool isValidated;
        public AllmastGroup()
        {
        }
        public bool insert(AllmastDS ds, ErrorData errorData)
        {
            // The type is set before validation, so the checks and the post both see type 1.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
                // The result of the post replaces the validation result. A failed post also
                // returns false.
                isValidated = objAllmastGroup.post(ds,EntryEnum.add);
            }
            return isValidated;
        }
        public bool update(AllmastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
                isValidated = objAllmastGroup.post(ds, EntryEnum.edit);
            }
            return isValidated;
        }
        public bool delete(AllmastDS ds, ErrorData errorData)
        {
            try
            {
                // Rows in Allmast are flagged by their AllMastId key before the delete post. Any
                // exception returns false, and nothing is added to errorData.
                BusinessHelper.FillDeleteFlag(ds, "Allmast", "AllMastId");
                AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
                return objAllmastGroup.post(ds, EntryEnum.delete);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Posts through DataBase.postanyway without calling setData or validate. The result only
        /// tells whether an exception occurred.
        /// </summary>
        public bool postAnyWay(AllmastDS ds, EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase objGen = new DataAccess.DataBase();
                objGen.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public void fillByID(AllmastDS ds, string allMastId)
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            objAllmastGroup.fillByID(ds,allMastId);
        }

        private void setData(AllmastDS ds)
        {
            //Setting the Standard Values to Data Set - Group is ALLMAST.TYPE=1
            DataRow objRow;
            // Only the first row of Allmast is stamped. An empty table throws here.
            objRow = ds.Tables["Allmast"].Rows[0];
            objRow["type"] = 1;
        }
        private bool validate(AllmastDS ds, ErrorData errorData)
        {
            bool returnValue = true;
            DataRow row = ds.Tables["Allmast"].Rows[0];
            // Both checks always run, so errorData can gather both errors. returnValue &= keeps
            // false once any check fails.
            if (row["Name"].ToString() == string.Empty)
            {
                returnValue &= BusinessHelper.logerror("#CMALLGROUPNAMEBLANK", errorData);
            }
            
            // The name is cleaned and looked up within the same EntityId. A match with a different
            // AllMastId counts as a duplicate. A match with the row's own ID does not, so an
            // unchanged name on update passes.
            string allmastID =getByName(Common.Utility.CleanString(row["Name"].ToString()), row["EntityId"].ToString());
            if (allmastID != null && allmastID != string.Empty && allmastID != row["AllMastId"].ToString())
            {
                returnValue &= BusinessHelper.logerror("#CMALLMAGROUPDUPLICATE", errorData);
            }
            

            return returnValue;
        }
        private static string escapeQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal in the
            // condition strings. Null is passed back as null.
            return value == null ? null : value.Replace("'", "''");
        }
        public DataSet getVoucherBillTypeGrp()
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            return objAllmastGroup.getByParentID("#VOUCHERBILLTYPE");
        }
        public DataSet getByParentID(string parentID)
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            return objAllmastGroup.getByParentID(parentID);
        }
        public DataSet getByEntityID(string entityID)
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            return objAllmastGroup.getByEntityID(entityID);
        }
        public DataSet getAllGroupList()
        {
            // The parameterless overload passes 0 as tState.
            return getAllGroupList(0);
        }
        public DataSet getAllGroupList(int tState)
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            return objAllmastGroup.getAllGroupList(tState);
        }
        public string getByName(string name, string entityID)
        {
            AllmastGroupDB objAllmastGroup = new AllmastGroupDB();
            return objAllmastGroup.getByName(name, entityID);
        }	
        public string getGroupNameByID(string allmastID)
        {
            AllmastGroupDB objAllmastGrp = new AllmastGroupDB();
            return objAllmastGrp.getGroupNameByID(allmastID);		
        }
        public DataSet getentityproperty(string allmastID)
        {
            AllmastGroupDB objAllmastGrp = new AllmastGroupDB();
            return objAllmastGrp.getentityproperty(allmastID);		
        }
        public DataSet getBySecIdList(string entityID)
        {
            // Defaults to the logged-in user in Settings.userInfo.
            return getBySecIdList(entityID, Settings.userInfo.userId);
        }

        public DataSet getBySecIdList(string entityID, string strUserId)
        {
            string reqSecId = string.Empty;
            Loc secLoc = new Loc();
            DataSet dsSec = secLoc.getViewSectionsByUserID(strUserId);
            // Builds the inner part of the IN list. For sections A and B, reqSecId becomes A','B;
            // the outer quotes are added below to give ('A','B'). With no rows it stays empty,
            // giving IN ('').
            for (int i = 0; i < dsSec.Tables[0].Rows.Count; i++)
            {
                if (i == 0)
                {
                    reqSecId = escapeQuote(dsSec.Tables[0].Rows[i]["ViewSecId"].ToString());
                }
                else
                {
                    reqSecId = reqSecId + "','" + escapeQuote(dsSec.Tables[0].Rows[i]["ViewSecId"].ToString());
                }
            }

            AllmastGroupDB objAllmastGrp;
            // Example result: Allmast.Entityid ='E1' AND Allmast.SecId IN ('A','B') AND Allmast.T
            // = 0.
            reqSecId = "Allmast.Entityid ='" + escapeQuote(entityID) + "' AND Allmast.SecId IN ('" + reqSecId + "')";
            reqSecId=reqSecId+" AND Allmast.T = 0 ";
            objAllmastGrp = new AllmastGroupDB();
            return objAllmastGrp.getByCondi(reqSecId);

        }
        public DataSet getByCondi(string paraCondition)
        {
            AllmastGroupDB objAllmastGrp = new AllmastGroupDB();
            return objAllmastGrp.getByCondi(paraCondition);
        }

        public DataSet getBillTypeList(string entityID)
        {
            // Defaults to the logged-in user in Settings.userInfo.
            return getBillTypeList(entityID, Settings.userInfo.userId);
        }    
        
        /// <summary>
        /// Builds the same entity and section condition as getBySecIdList, but without the
        /// Allmast.T = 0 filter.
        /// </summary>
        public DataSet getBillTypeList(string entityID, string strUSerID)
        {

               string reqSecId = string.Empty;
                Loc secLoc = new Loc();
                DataSet dsSec = secLoc.getViewSectionsByUserID(strUSerID);
                for (int i = 0; i < dsSec.Tables[0].Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        reqSecId = escapeQuote(dsSec.Tables[0].Rows[i]["ViewSecId"].ToString());
                    }
                    else
                    {
                        reqSecId = reqSecId + "','" + escapeQuote(dsSec.Tables[0].Rows[i]["ViewSecId"].ToString());
                    }
                }
                AllmastGroupDB objAllmastGrp;
                reqSecId = "Allmast.Entityid ='" + escapeQuote(entityID) + "' AND Allmast.SecId IN ('" + reqSecId + "')";
                objAllmastGrp = new AllmastGroupDB();
                return objAllmastGrp.getByCondi(reqSecId);

        }

        public DataSet getAccountingBillGroups()
        {
           
            AllmastGroupDB objAllmastGrp;
            objAllmastGrp = new AllmastGroupDB();

           // The LIKE pattern leaves out group codes that begin with #INV.
           return objAllmastGrp.getBillGroups("AllGrpCode NOT LIKE '#INV%'");

        }

        public DataSet getBillGroups(string allgrpcode)
        {

            AllmastGroupDB objAllmastGrp;
            objAllmastGrp = new AllmastGroupDB();

            // The code is escaped and compared for an exact match.
            return objAllmastGrp.getBillGroups("AllGrpCode ='" + escapeQuote(allgrpcode) + "'");

        }

        /// <summary>
        /// The filter goes through unchanged. Any quoting of values inside it is up to the caller.
        /// </summary>
        public DataSet getBillGroupsByCondi(string filterCondiString)
        {
            AllmastGroupDB objAllmastGrp;
            objAllmastGrp = new AllmastGroupDB();
            return objAllmastGrp.getBillGroups(filterCondiString);
        }
    }
}
