/*
 * Prepares and posts ReportDetDS datasets whose rows live in a table named Report. insert and
 * update first call setData, which stamps user, date, location and numbering columns on every live
 * row. Next, validate deletes rows lacking a ReportId. Last, the dataset is posted through
 * ReportDetDB as new or modified. The other methods load, look up or query report rows through
 * ReportDetDB.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class ReportDet
    {
        bool isValidated;

        public ReportDet()
        {

        }
        // used to set the Datas Entered in the Entry Form into the Dataset
        public void setDSForUpdation(ReportDetDS reportDetDS, EntryEnum entry)
        {
            DataBase db = new DataBase();
            db.prepareDsForUpdation(reportDetDS, "Report", entry);
            reportDetDS.ExtendedProperties.Remove("PrepareDSForUpdation");
        }


        // used to insert the Report 
        public bool insert(ReportDetDS reportDetDS, ErrorData errorData, string mid)
        {
            this.setData(reportDetDS, mid);
            this.isValidated = this.validate(reportDetDS, errorData);

            if (this.isValidated)
            {
                ReportDetDB reportDetDb = new ReportDetDB();
                this.isValidated = reportDetDb.post(reportDetDS, EntryEnum.New);
            }
            return (this.isValidated);
        }

        //update Report
        public bool update(ReportDetDS reportDetDS, ErrorData errorData, string mid)
        {
            this.setData(reportDetDS, mid);
            this.isValidated = this.validate(reportDetDS, errorData);

            if (this.isValidated)
            {
                ReportDetDB reportDetDb = new ReportDetDB();
                this.isValidated = reportDetDb.post(reportDetDS, EntryEnum.Modify);
            }
            return (this.isValidated);
        }


        public void fillByID(ReportDetDS reportDetDS, string reportID)
        {
            ReportDetDB reportDetDb = new ReportDetDB();
            reportDetDb.fillByID(reportDetDS, reportID);
        }

        #region Member Methods for Validation and existance check.
        /// <summary>
        /// User columns and EDt are rewritten on every call, with EDt taken from the database entry
        /// date. CDt and Tno are written only when blank, so an updated row keeps its first entry
        /// date and transaction number. Rows without a ReportId are stamped too, including a fresh
        /// Tno, before validate removes them.
        /// </summary>
        public void setData(ReportDetDS reportDetDS, string mid)
        {
            DataBase objDataBase = new DataBase();
            foreach (DataRow row in reportDetDS.Tables["Report"].Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Deleted)
                {
                    row["UID"] = Settings.userInfo.userId;
                    row["UCID"] = Settings.userInfo.userId;
                    row["UN"] = Settings.userInfo.userName;
                    row["AP"] = Settings.userInfo.userName;
                    row["UC"] = string.Empty;
                    row["AID"] = Settings.userInfo.userId;
                    row["EDt"] = objDataBase.GetEntrydt().ToString();
                    if (row["CDt"] == System.DBNull.Value || row["CDt"] == null || row["CDt"].ToString() == string.Empty)
                    {
                        row["CDt"] = row["EDt"];
                    }
                    row["LocId"] = "#H";
                    row["SecId"] = "#H";
                    row["SlNo"] = 1;
                    row["MID"] = mid;
                    if (row["Tno"] == System.DBNull.Value || row["Tno"] == null || row["Tno"].ToString().Trim() == string.Empty)
                    {
                        row["Tno"] = DataAccess.TranDB.getTranNo();
                    }
                }
            }
        }

        /// <summary>
        /// Select() returns a snapshot array, so deleting rows inside the loop does not change the
        /// collection being enumerated. Nothing is logged to errorData and the result is always
        /// true; rows whose ReportId is DBNull are simply dropped so the post never sees them.
        /// </summary>
        public bool validate(ReportDetDS reportDetDS, ErrorData errorData)
        {
            bool isValidWard = true;
            foreach (DataRow row in reportDetDS.Tables["Report"].Select())
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["ReportId"] == System.DBNull.Value)
                    {
                        row.Delete();
                    }
                }
            }

            return isValidWard;
        }

        /// <summary>
        /// Posts through DataBase.postanyway without setData or validate; any exception is
        /// swallowed and reported as false.
        /// </summary>
        public bool postAnyWay(ReportDetDS reportDetDS, EntryEnum entry)
        {
            try
            {

                DataBase db = new DataBase();
                db.postanyway(reportDetDS, entry);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        public string getReportIdIsExists(string reportID)
        {
            ReportDetDB reportDetDb = new ReportDetDB();
            return reportDetDb.getReportIDIsExist(reportID);
        }

        /// <summary>
        /// A null or empty condition becomes 1=1, which is always true, so the query returns every
        /// row instead of receiving a blank condition.
        /// </summary>
        public DataSet getByCondi(string condi)
        {
            ReportDetDB reportDetDb = new ReportDetDB();
            if (condi == null || condi == string.Empty)
                condi = "1=1";

            return reportDetDb.getByCondi(condi);
        }

        public string getFormID(string reportID)
        {
            ReportDetDB objReportDetDB = new ReportDetDB();
            return objReportDetDB.getFormID(reportID);
        }



    }
}
