/*
 * Applies business rules to a stock transaction held in a StockTrDS dataset, which has one
 * StockTrMast header row and StockTrDet detail rows. insert and update first copy header values
 * onto the detail rows through setData, then run validate, and post through StockTrDB only if
 * validation passes. delete and postAnyWay post without any validation. validate can delete empty
 * detail rows from the dataset, and it records each failed check in the supplied ErrorData instead
 * of stopping at the first one. The get methods hand their arguments straight to StockTrDB.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
    /// <summary>
    ///  Purpose:  bussiness rules for stock transaction 
    /// </summary>
    public class StockTr
    {
        /// <summary>
        /// Holds the validation result of the most recent insert or update on this instance; each
        /// of those methods sets it and then returns it.
        /// </summary>
        private bool isValidated;
        public StockTr()
        {
        }

        #region Post Methods

        public bool insert(StockTrDS ds, ErrorData errorData, string mid)
        {
            // setData must run before validate, because validate reads the Dr and Cr values that
            // setData fills on each detail row.
            setData( ds,mid);
            isValidated = validate(ds,errorData,EntryEnum.Add);
            if (isValidated)
            {
                StockTrDB stockTrDB = new StockTrDB();
                // Nothing is written when validation fails; the caller gets false and reads the
                // reasons from errorData.
                stockTrDB.post(ds, EntryEnum.Add);
            }
            return isValidated;
        }
        public bool update(StockTrDS ds, ErrorData errorData, string mid)
        {
            setData(ds,mid);

            isValidated = validate(ds,errorData,EntryEnum.Edit);
            if (isValidated)
            {
                StockTrDB stockTrDB = new StockTrDB();
                stockTrDB.post(ds, EntryEnum.Edit);
            }
            return isValidated;
        }

        /// <summary>
        /// Marks the header for deletion and posts it with no validation and no lock date check;
        /// any exception is swallowed and reported as false.
        /// </summary>
        public bool delete(StockTrDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "StockTrMast", "StockTrMastID");
                StockTrDB stockTrDB = new StockTrDB();
                stockTrDB.post(ds, EntryEnum.Delete);
                return true;
            }
            catch
            {
                return false;
            }  
        }
        /// <summary>
        /// Skips setData and validate entirely and posts through DataBase with the given entry
        /// type; any exception becomes a false result.
        /// </summary>
        public bool postAnyWay(StockTrDS ds,EntryEnum entry)
{
    try
    {               
        DataBase  dataBase = new DataBase();                
        dataBase.postanyway(ds, entry);
        return true;
    }
     catch
        {
            return false;
        }  
}
        
        /// <summary>
        /// Requires at least one StockTrMast row, since Rows[0] throws otherwise. Deleted detail
        /// rows are skipped because reading their fields throws.
        /// </summary>
        private void setData(StockTrDS ds, string  mid)
        {
            DataRow dataRowMast = ds.Tables["StockTrMast"].Rows[0];
            dataRowMast["mid"] = mid;
            foreach (DataRow dataRow in ds.Tables["StockTrDet"].Rows)
            {
                if (dataRow.RowState != DataRowState.Deleted)
                {
                    // A null, DBNull or blank Amount counts as zero, and " 12.5 " parses to 12.5.
                    // Non-numeric text throws FormatException, which insert and update do not
                    // catch.
                    decimal amt = decimal.Parse(dataRow["Amount"] == System.DBNull.Value || dataRow["Amount"] == null || dataRow["Amount"].ToString().Trim() == string.Empty ? "0" : dataRow["Amount"].ToString().Trim());
                    // Cr is always left at zero and the whole amount goes to Dr, so every detail
                    // line is posted as a debit.
                    dataRow["Dr"] = 0;
                    dataRow["Cr"] = 0;
                    dataRow["Dr"] = amt;
                    // The header's location, section and date overwrite whatever the detail row
                    // held, so all lines share the header's values.
                    dataRow["LocID"] = dataRowMast["LocID"];
                    dataRow["SecID"] = dataRowMast["SecID"];
                    dataRow["Dt"] = dataRowMast["Dt"];
                    // A blank stock valuation code falls back to the fixed default code below.
                    if (dataRow["StkValCode"] == System.DBNull.Value || dataRow["StkValCode"] == null || dataRow["StkValCode"].ToString().Trim() == string.Empty)
                    {
                        dataRow["StkValCode"] = "#ML";
                    }
                }
            }
        }
        #endregion

        #region Get Methods
        public void fillByID(StockTrDS ds, string stockTrMastId)
        {
            StockTrDB stockTrDB = new StockTrDB();
            stockTrDB.fillByID(ds, stockTrMastId);
        }
        public DataSet getStockTranList()
        {
            // The parameterless overload passes 0 as T.
            return getStockTranList(0);
        }
        public DataSet getStockTranList(int T)
        {
            StockTrDB stockTrDB = new StockTrDB();
            return stockTrDB.getStockTranList(T);
        }
        /// <summary>
        /// bind Entity Properties
        /// </summary>
        public DataSet getentityproperty(string stockTrMastId)
        {
            StockTrDB stockTrDB = new StockTrDB();
            return stockTrDB.getentityproperty(stockTrMastId);


        }
        public DataSet getSubNoValuelistByStockTrMastId(string stockTrMastID)
        {
            StockTrDB stockTrDB = new StockTrDB();
            return stockTrDB.getSubNoValuelistByStockTrMastId(stockTrMastID);
        }
        #endregion

        #region validate
        /// <summary>
        /// Each check ANDs its result into status, so later checks still run and add their own
        /// errors to errorData.
        /// </summary>
        private bool validate(StockTrDS ds, ErrorData errorData, EntryEnum entry)
        {
            bool status = true;
            ConfigMast configMast = new ConfigMast();
            configMast.getConfigNByID("#CMACMULTISEC");

            DataRow dataRowMast = ds.Tables["StockTrMast"].Rows[0];
            if (dataRowMast["Dt"] == DBNull.Value || dataRowMast["Dt"] == null || dataRowMast["Dt"].ToString() == string.Empty)
            {
                status &= BusinessHelper.logerror(null, "Select the Date.", errorData);
            }
            if (dataRowMast["LocID"] == DBNull.Value || dataRowMast["LocID"] == null || dataRowMast["LocID"].ToString().Trim() == string.Empty)
            {
                status &= BusinessHelper.logerror(null, "Select the Location.", errorData);
            }
            // Walks backwards because Delete removes rows that were added and never saved from the
            // collection, and counting down keeps the remaining indices valid. A row is dropped
            // only when AcMastID, AcHeadID and AcSubID are all blank.
            for (int i = ds.Tables["StockTrDet"].Rows.Count - 1; i >= 0; i--)
            {
                DataRow dataRow = ds.Tables["StockTrDet"].Rows[i];
                if (dataRow.RowState != DataRowState.Deleted)
                {
                    if (dataRow["AcMastID"] == System.DBNull.Value || dataRow["AcMastID"] == null || dataRow["AcMastID"].ToString().Trim() == string.Empty)
                    {
                        if (dataRow["AcHeadID"] == System.DBNull.Value || dataRow["AcHeadID"] == null || dataRow["AcHeadID"].ToString().Trim() == string.Empty)
                        {
                            if (dataRow["AcSubID"] == System.DBNull.Value || dataRow["AcSubID"] == null || dataRow["AcSubID"].ToString().Trim() == string.Empty)
                            {
                                dataRow.Delete();
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < ds.Tables["StockTrDet"].Rows.Count; i++)
            {
                DataRow dataRow = ds.Tables["StockTrDet"].Rows[i];
                if (dataRow.RowState != DataRowState.Deleted)
                {
                    // After setData, Dr and Cr always hold numbers, so in insert and update every
                    // row with a head but no sub account logs #CMVCH6.
                    if (dataRow["AcHeadId"].ToString() != String.Empty && dataRow["AcSubId"].ToString() == String.Empty)
                    {
                        if (dataRow["Dr"].ToString() != String.Empty || dataRow["Cr"].ToString() != String.Empty)
                        {

                            status &= BusinessHelper.logerror("#CMVCH6", errorData);
                        }
                    }
                    SubAccount subAccount = new SubAccount();
                    if (dataRow["AcHeadId"].ToString() != String.Empty && dataRow["AcSubId"].ToString() != String.Empty)
                    {
                        // A sub account must belong to the head on the same row; otherwise the
                        // error message names the sub's account number.
                        if (!validateCtrlAcNumber(dataRow["AcHeadId"].ToString(), dataRow["AcSubId"].ToString()))
                        {
                            string accountNo = subAccount.getAccountNo(dataRow["AcSubId"].ToString());
                            status &= BusinessHelper.logerror(string.Empty, accountNo.Trim() + " Not beloings proper account head", errorData);
                        }
                    }
                }
            }

            // Without a date, the lock date and financial year checks are skipped because they
            // parse Dt; the missing date has already been logged above.
            if (dataRowMast["Dt"] == DBNull.Value || dataRowMast["Dt"] == null || dataRowMast["Dt"].ToString() == string.Empty)
                return status;
            #region Lock Date Check
            // The comparison is inclusive. If the add lock date is 31 March, an entry dated 31
            // March is rejected. An empty or null lock date disables the check.
            if (entry == EntryEnum.Add && Common.Settings.companyInfo.addLockDt != null && Common.Settings.companyInfo.addLockDt != String.Empty && DateTime.Parse(dataRowMast["Dt"].ToString()) <= DateTime.Parse(Common.Settings.companyInfo.addLockDt))
            {
                status &= BusinessHelper.logerror(string.Empty, "Entry Date is less than Add Lock Date,Verify the Entry Dt Or Company AddLock Date", errorData);
            }
            if (entry == EntryEnum.Edit && Common.Settings.companyInfo.editLockDt != null && Common.Settings.companyInfo.editLockDt != String.Empty && DateTime.Parse(dataRowMast["Dt"].ToString()) <= DateTime.Parse(Common.Settings.companyInfo.editLockDt))
            {
                status &= BusinessHelper.logerror(string.Empty, "Entry Date is less than Edit Lock Date,Verify the Entry Dt Or Company EditLock Date", errorData);
            }
            #endregion

            #region fin yr check on entry date
            BusinessHelper bh = new BusinessHelper();
            // The financial year is looked up by the header's location, so the same date can pass
            // for one location and fail for another.
            if (!bh.validateDateInFinYear(dataRowMast["locid"].ToString(), DateTime.Parse(dataRowMast["Dt"].ToString())))
            {
                status &= BusinessHelper.logerror("#CMVCHDTFINDPERIOD", errorData);
            }
            #endregion
            return status;
        }
        /// <summary>
        /// Returns true when the trimmed IDs are equal, without a lookup. Otherwise it compares the
        /// head with the sub account's parent: for sub "25" whose parent is "10", head "10" gives
        /// true and head "11" gives false.
        /// </summary>
        public bool validateCtrlAcNumber(string acHeadID, string acSubID)
        {
            acHeadID = acHeadID.Trim();
            acSubID = acSubID.Trim();
            bool status = true;
            if (acHeadID.Equals(acSubID))
                status = true;
            else
            {
                SubAccount subA = new SubAccount();
                string cubacheadId = subA.getAcParentID(acSubID);
                if (acHeadID.Equals(cubacheadId.Trim()))
                    status = true;
                else
                    status = false;
            }
            return status;
        }
        #endregion
    }
}
