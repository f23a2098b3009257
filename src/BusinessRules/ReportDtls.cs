/*
 * Applies business rules to a ReportDS before ReportDB posts it; the dataset holds report header
 * rows in GQRptMast and table rows in GQRptTbl. insert and update run the same steps in order.
 * First setData writes mid into the first header row. Then validate checks the report name and
 * gives every header and table ID a leading '#'. Last, FillLink runs on the header and the dataset
 * is posted as new or modified. delete flags the header rows and posts a cancel, and the remaining
 * methods are pass-through lookups.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class ReportDtls
    {
        bool isValidated;

        public ReportDtls()
        {

        }
        // used to set the Datas Entered in the Entry Form into the Dataset
        public void setDSForUpdation(ReportDS reportDS, EntryEnum entry)
        {
            DataBase db = new DataBase();
            db.prepareDsForUpdation(reportDS, "GQRptMast", entry);
            reportDS.ExtendedProperties.Remove("PrepareDSForUpdation");
        }


        // used to insert the Report 
        public bool insert(ReportDS ds, ErrorData errorData, string mid)
        {
            this.setData(ds, mid);
            this.isValidated = this.validate(ds, errorData);

            if (this.isValidated)
            {
                // The '#' prefixes added by validate are already on the IDs when FillLink and post
                // run; a failed validation returns false without posting anything.
                BusinessHelper.FillLink(ds, "GQRptMast", "GQRptMastID");
                ReportDB rptdb = new ReportDB();
                this.isValidated = rptdb.post(ds, EntryEnum.New);
            }
            return (this.isValidated);
        }

        //update Report
        public bool update(ReportDS ds, ErrorData errorData, string mid)
        {
            this.setData(ds, mid);
            this.isValidated = this.validate(ds, errorData);

            if (this.isValidated)
            {
                BusinessHelper.FillLink(ds, "GQRptMast", "GQRptMastID");
                ReportDB rptdb = new ReportDB();
                this.isValidated = rptdb.post(ds, EntryEnum.Modify);
            }
            return (this.isValidated);
        }

        /// <summary>
        /// Any exception from flagging or posting becomes false; the return value of post itself is
        /// not checked.
        /// </summary>
        public bool delete(ReportDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "GQRptMast", "GQRptMastID");
                ReportDB objReportDB = new ReportDB();
                objReportDB.post(ds, EntryEnum.Cancel);
                return true;
            }
            catch
            {
                return false;
            }
        }


        #region Member Methods for Validation and existance check.
        /// <summary>
        /// Only the first GQRptMast row receives mid, so the table must hold at least one row.
        /// </summary>
        public void setData(ReportDS ds, string mid)
        {
            DataRow mRow = ds.Tables["GQRptMast"].Rows[0];            
            mRow["mid"] = mid;
        }

        /// <summary>
        /// Besides checking the name, this rewrites IDs in place even when the name check fails. An
        /// ID "12" becomes "#12", and "#12" is left as it is, so calling it twice never adds a
        /// second '#'.
        /// </summary>
        public bool validate(ReportDS ds, ErrorData errorData)
        {
            bool isValidate = true;
            DataRow mRow = ds.Tables["GQRptMast"].Rows[0];
            if (mRow["ReportName"].ToString() == string.Empty || mRow["ReportName"].ToString() == null)
                isValidate &= BusinessHelper.logerror("#CMREPORTENTRY3", errorData);


            for (int i = 0; i < ds.Tables["GQRptMast"].Rows.Count; i++)
            {
                DataRow attRow = ds.Tables["GQRptMast"].Rows[i];
                if (attRow["GQRptMastID"].ToString().Substring(0, 1).ToString() != "#")
                {
                    attRow["GQRptMastID"] = "#" + attRow["GQRptMastID"];
                }
            }

            for (int i = 0; i < ds.Tables["GQRptTbl"].Rows.Count; i++)
            {
                DataRow attrRow = ds.Tables["GQRptTbl"].Rows[i];
                if (attrRow["GQRptTblID"].ToString().Substring(0, 1).ToString() != "#")
                {
                    attrRow["GQRptTblID"] = "#" + attrRow["GQRptTblID"];
                }
            }

            return isValidate;
        }
        #endregion
        public DataSet getRptList()
        {
            ReportDB objReportDB = new ReportDB();
            return objReportDB.getRptMastList();
        }

        public DataSet getRptList(int T)
        {
            ReportDB objReportDB = new ReportDB();
            return objReportDB.getRptMastList(T);
        }

        public DataSet getTblList()
        {
            TableReportDB objReportDB = new TableReportDB();
            return objReportDB.getTblMastList();
        }

        public void fillByID(ReportDS ds, string paraID)
        {
            ReportDB rptDB = new ReportDB();
            rptDB.fillByID(ds, paraID);
        }

        public String getByName(String name)
        {
            ReportDB objReportDB = new ReportDB();
            return objReportDB.getByName(name);
        }
        public DataSet getentityproperty(String gQRptMastId)
        {
            ReportDB objReportDB = new ReportDB();
            return objReportDB.getentityproperty(gQRptMastId);
        }
    }
}
