/*
 * Applies business rules to a RepAcLink dataset before RepAcLinkDB posts it. The dataset holds one
 * header row in table RepAcLink and detail rows in RepAcLinkDet. insert and update share one path:
 * setData copies the header's AcMastID onto the detail rows, then validate checks for missing,
 * repeated and already-stored control accounts and drops blank detail rows. The dataset is posted
 * only if every check passes. delete, updateOrder and postAnyWay skip validation, and the
 * remaining methods pass lookups straight to the data layer.
 */
using System;
using System.Collections;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class RepAcLink
    {
        /// <summary>
        /// Holds the result of the latest insert, update or updateOrder on this instance; each of
        /// those overwrites it before returning it, so it carries nothing from one call to the
        /// next.
        /// </summary>
        bool isValidated;

        #region PublicMembers

        /// <summary>
        /// Returns false when validation fails; otherwise returns what RepAcLinkDB.post returns for
        /// a new entry.
        /// </summary>
        public bool insert(RepAcLinkDS repAcLinkDS, ErrorData errorData)
        {
            // setData has to run before validate, because validate only queries the database for
            // rows whose AcMastID is non-empty, and that value comes from the header through
            // setData.
            this.setData(repAcLinkDS);
            this.isValidated = this.validate(repAcLinkDS, errorData, EntryEnum.New);
            if (isValidated)
            {
                RepAcLinkDB objRepOutletDB = new RepAcLinkDB();
                isValidated = objRepOutletDB.post(repAcLinkDS, EntryEnum.New);
            }
            return (this.isValidated);
        }

        public bool update(RepAcLinkDS repAcLinkDS, ErrorData errorData)
        {
            this.setData(repAcLinkDS);
            this.isValidated = this.validate(repAcLinkDS, errorData, EntryEnum.Modify);
            if (this.isValidated)
            {
                RepAcLinkDB objRepOutletDB = new RepAcLinkDB();
                this.isValidated = objRepOutletDB.post(repAcLinkDS, EntryEnum.Modify);
            }
            return (this.isValidated);
        }
        /// <summary>
        /// The rows are flagged through FillDeleteFlag and posted as a cancel. The return value of
        /// post is not checked, so the result is true whenever nothing throws and false if any step
        /// raises an exception.
        /// </summary>
        public bool delete(RepAcLinkDS repAcLinkDS, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(repAcLinkDS, "RepAcLink", "RepAcLinkId");
                RepAcLinkDB objRepOutletDB = new RepAcLinkDB();
                objRepOutletDB.post(repAcLinkDS, EntryEnum.Cancel);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Update Order
        /// </summary>
        /// <param name="repDS"></param>
        public bool updateOrder(DataSet repDS, ErrorData errorData)
        {
            // No checks are made here: the flag is forced to true, postOrder receives the whole
            // DataSet as a modification, and true is returned; an exception from postOrder is not
            // caught.
            this.isValidated = true;
                if (this.isValidated)
                {
                    RepAcLinkDB objCostCentreDB = new RepAcLinkDB();
                    objCostCentreDB.postOrder(repDS, EntryEnum.Modify);
                }
                return (this.isValidated);            
        }

        /// <summary>
        /// Needs at least one header row, since Rows[0] is read directly. Deleted detail rows are
        /// skipped because their values can no longer be read or written. Rows with an empty
        /// AcHeadID are left untouched, and validate removes them later.
        /// </summary>
        public void setData(RepAcLinkDS repAcLinkDS)
        {
            DataRow mRow = (repAcLinkDS).Tables["RepAcLink"].Rows[0];
            String headID = mRow["AcMastID"].ToString();
            foreach (DataRow dr in repAcLinkDS.Tables["RepAcLinkDet"].Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    if(!String.IsNullOrEmpty(dr["AcHeadID"].ToString()))
                        dr["AcMastID"] = headID;
                }
            }
        }   

        /// <summary>
        /// Every check runs even after an earlier one fails, so errorData gathers all messages in
        /// one pass; &amp;= keeps the result false once any check has cleared it. The dataset
        /// itself is also changed.
        /// </summary>
        public bool validate(RepAcLinkDS repAcLinkDS, ErrorData errorData, EntryEnum entry)
        {
            RepAcLinkDB objRepAcLinkDB = new RepAcLinkDB();
            bool isValidate = true;
            DataRow mrow = (repAcLinkDS).Tables["RepAcLink"].Rows[0];
            // Rows.Count also counts rows already marked deleted, so this message appears only
            // when the detail table has no rows at all.
            if ((repAcLinkDS).Tables["RepAcLinkDet"].Rows.Count == 0)
            {
                isValidate &= BusinessHelper.logerror(string.Empty, "Control A/c not selected, Please select the account", errorData);
            }
            // Records the AcHeadID values already seen in this dataset. For heads A, B, A, the
            // repeated-account message is logged once, on the third row.
            Hashtable hs = new Hashtable();
            foreach (DataRow row in repAcLinkDS.Tables["RepAcLinkDet"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (!hs.Contains(row["AcHeadID"]))
                        hs.Add(row["AcHeadID"], null);
                    else
                        isValidate &= BusinessHelper.logerror(string.Empty, "Control A/c repeated, Please select unique account", errorData);

                    if (!(string.IsNullOrEmpty(row["AcHeadID"].ToString()) || string.IsNullOrEmpty(row["AcMastID"].ToString())))
                    {
                        // A non-empty stored ID that differs from this row's RepAcLinkDetID means
                        // another stored row already links this account. When a row is being
                        // edited, its own ID comes back and is not counted as a duplicate.
                        string IDAcMasr = objRepAcLinkDB.getIDbyAcMastID(row["AcMastID"].ToString(), row["AcHeadID"].ToString());
                        if (IDAcMasr != string.Empty && IDAcMasr != row["RepAcLinkDetID"].ToString())
                        {
                            Account objAccount = new Account();
                            string AcName = objAccount.getAcNameByID(row["AcHeadID"].ToString());

                            isValidate &= BusinessHelper.logerror(string.Empty, "Duplicate Control A/c - " + AcName, errorData);
                        }
                    }
        }
            }

            {
                // Walks backwards because Delete on a newly added row removes it from the
                // collection at once, which would shift later indexes in a forward loop. It runs
                // after the checks, so blank rows never reach the post.
                for (int i = (repAcLinkDS).Tables["RepAcLinkDet"].Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = (repAcLinkDS).Tables["RepAcLinkDet"].Rows[i];
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (string.IsNullOrEmpty(row["AcHeadID"].ToString()))
                            row.Delete();
                    }
                }
                return isValidate;
            }


        }

        /// <summary>
        /// Posts through DataBase.postanyway without setData or validate; any exception is
        /// swallowed and reported as false.
        /// </summary>
        public bool postAnyWay(RepAcLinkDS repAcLinkDS, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                db.postanyway(repAcLinkDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void fillByID(RepAcLinkDS repAcLinkDS, string repAcLinkID)
        {
            RepAcLinkDB objRepOutletDB = new RepAcLinkDB();
            objRepOutletDB.fillByID(repAcLinkDS, repAcLinkID);
        }

        public string getFactTableIDbyAcMastID(string strAcMastID)
        {
            RepAcLinkDB objRepAcLinkDB = new RepAcLinkDB();
            return objRepAcLinkDB.getFactTableIDbyAcMastID(strAcMastID);
        }

        public DataSet getRepAcLinkList(string strLinkAcID)
        {
            RepAcLinkDB objRepAcLinkDB = new RepAcLinkDB();
            return objRepAcLinkDB.getRepAcLinkList(strLinkAcID);
        }

        public DataSet getDispNameListByAcMastID(string strAcMastID)
        {
            RepAcLinkDB objRepAcLinkDB = new RepAcLinkDB();
            return objRepAcLinkDB.getDispNameListByAcMastID(strAcMastID);
        }

        public string getRepAcLinkIDByAcMastID(string strAcMastID)
        {
            RepAcLinkDB objRepAcLinkDB = new RepAcLinkDB();
            return objRepAcLinkDB.getRepAcLinkIDByAcMastID(strAcMastID);
        }
        #endregion
    }
}
