/*
 * Applies business rules to vouchers held in a DataSet with Billmast, BillExtra, BillAdd, Voucher,
 * AcRefDet and ItRefDet tables, then saves, cancels or reads them through VoucherDB. A save runs
 * four steps in order. setData normalises the header, copies its values down to the detail rows
 * and drops empty rows. validate checks header and rows, records messages in ErrorData and prunes
 * unmatched AcRefDet rows. tranValidate locks sub-accounts inside the caller's transaction, and
 * VoucherDB.post writes the data. The five-argument insert, update and delete work inside a
 * transaction the caller owns, while update(ds, errorData) and cancel open their own connection
 * and transaction. Overloads with fewer arguments fill in location and day-begin values from
 * Settings or pass a null connection, and the read methods hand straight through to VoucherDB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common;
using DataAccess;
using SmUtils;

namespace BusinessRules
{
    /// <summary>
    /// Holds no fields. Every method builds the helper and data-access objects it needs, so one
    /// instance can be reused for any number of vouchers.
    /// </summary>
    public class Voucher 
    {
        public Voucher()
        {

        }

        /// <summary>
        /// Adds a voucher inside the caller's transaction and never commits. Passing isValidated as
        /// true skips setData and validate, so the caller must already have run both on this same
        /// DataSet. A false result means either validation or the post failed. Only validation
        /// failures leave messages in errorData.
        /// </summary>
        public bool insert(VoucherDS ds, ErrorData errorData , bool isValidated, IDbTransaction tran, DataBase dataBase)
        {
            bool isvalid=true;

            // setData runs before validate because validate reads values that setData fills in,
            // such as NoMastId, noEntryType, BillExtra.DataPostType and the cleaned Dt.
            if (!isValidated)
            {
                setData(ds, EntryEnum.ADDMODE);   // set data in tables
                isvalid = validate(ds, errorData, EntryEnum.ADDMODE);  // common validation                
            }

            // Sub-account locking runs only for data that passed validation, so no lock is taken
            // for a voucher that will be rejected.
            if (isvalid)
            {
                isvalid =tranValidate(ds,tran,dataBase,EntryEnum.UPDMODE);
            }

            if (isvalid)
            {
                VoucherDB db = new VoucherDB();
                // Posts with ADDMODE through the caller's transaction and DataBase instance, so
                // the caller decides whether to commit or roll back.
                isvalid = db.post(ds,EntryEnum.ADDMODE,tran,dataBase);
            }                       

            return isvalid;
            
        }

        /// <summary>
        /// Runs setData and validate for the given mode, then hands the rows to postEntryMode along
        /// with tStatus. This path has no caller transaction and no tranValidate lock step. It
        /// returns false without posting when validation fails.
        /// </summary>
        public bool insertupdateEntryMode(VoucherDS ds, ErrorData errorData,EntryEnum entry, int  tStatus)
        {                            
            bool isvalid = false;
            
            DataBase dataBase = new DataBase();
            setData(ds, entry);   // set data in tables
            if(validate(ds, errorData, entry))  // common validation
            {
                VoucherDB db = new VoucherDB();
                isvalid = db.postEntryMode(ds, entry ,tStatus);
            }                       

            return isvalid;
            
        }
        /// <summary>
        /// Update counterpart of insert, with the same rules. It works inside the caller's
        /// transaction, does not commit, and skips setData and validate when isValidated is true.
        /// </summary>
        public bool update (VoucherDS ds, ErrorData errorData , bool isValidated, IDbTransaction tran, DataBase dataBase)
        {
            bool isvalid=true;

            if (!isValidated)
            {
                setData(ds, EntryEnum.UPDMODE);   // set data in tables
                isvalid = validate(ds, errorData, EntryEnum.UPDMODE);  // common validation
            }

            if (isvalid)
            {
                isvalid = tranValidate(ds, tran, dataBase, EntryEnum.UPDMODE);
            }

            if (isvalid)
            {
                VoucherDB db = new VoucherDB();
                isvalid = db.post(ds, EntryEnum.UPDMODE, tran, dataBase);
            }

            return isvalid;
            
        }

        /// <summary>
        /// Updates a voucher in its own transaction. The method validates first, then prepares
        /// BillMast for updating and opens the connection only after validation passes. It then
        /// calls the five-argument update with isValidated set to true, so setData and validate are
        /// not repeated.
        /// </summary>
        public bool update(VoucherDS ds, ErrorData errorData)
        {
            bool isvalid = false;

            DataBase db = new DataBase();
            setData(ds, EntryEnum.UPDMODE);   // set data in tables
            if (validate(ds, errorData, EntryEnum.UPDMODE))  // common validation
            {
                // Runs before the connection opens, so any change it makes to the DataSet is in
                // place when post reads it.
                db.prepareDsForUpdation(ds, "BillMast", EntryEnum.UPDMODE);
                using (IDbConnection conn = db.GetConnection())
                {
                    IDbTransaction tran=  conn.BeginTransaction(IsolationLevel.ReadCommitted);
                    // Passing true here avoids running setData a second time, which would call
                    // getNOID again and rebuild BillNo.
                    isvalid = this.update(ds, errorData, true, tran, db);
                    // Commit happens only on success. On failure no Commit is called, and the
                    // connection is disposed when the using block ends.
                    if (isvalid) tran.Commit();
                }
            }
            return isvalid;
        }

        /// <summary>
        /// Ignores isValidated and errorData. FillDeleteFlag marks BillMast rows keyed on
        /// BillMastId, and the DataSet is then posted in DELMODE through the caller's transaction.
        /// Any exception is caught and turned into false, so the caller gets no detail in
        /// errorData.
        /// </summary>
        public bool delete(VoucherDS ds, ErrorData errorData, bool isValidated, IDbTransaction tran, DataBase dataBase)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "BillMast", "BillMastId");
                VoucherDB db = new VoucherDB();
                return db.post(ds, EntryEnum.DELMODE, tran, dataBase);
            }
            catch
            {
                return false;
                
            }
        }       

        /// <summary>
        /// Marks the Billmast table as cancelled through fillCancelFlag and posts it as an update,
        /// not a delete, in its own ReadCommitted transaction. It commits when post returns true
        /// and rolls back otherwise. There is no catch block, so exceptions reach the caller once
        /// the finally block has run.
        /// </summary>
        public bool cancel(VoucherDS ds, ErrorData errorData)
        {
            bool isOk;
            DataBase dataBase = new DataBase();
            IDbTransaction tran = null;
            try
            {
                BusinessHelper.fillCancelFlag(ds,"Billmast");
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                    VoucherDB db = new VoucherDB();
                    isOk = db.post(ds, EntryEnum.UPDMODE, tran, dataBase);
                    if (isOk)
                    {
                        tran.Commit();
                    }
                    else
                    { 
                        tran.Rollback();
                    }
                }
            }
            finally
            {
                tran.Dispose();
            }         
            return isOk;
        }

        /// <summary>
        /// Writes the DataSet through DataBase.postanyway without setData, validate or locking. Any
        /// exception is swallowed and reported only as false.
        /// </summary>
        public bool postAnyWay(VoucherDS ds, EntryEnum entry)
        {
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;

            }

        }

        /// <summary>
        /// Fills in the current location's day-begin date and location id from
        /// Settings.locationInfo. Use the four-argument overload when the voucher belongs to
        /// another location's session.
        /// </summary>
        public void setData(DataSet ds, EntryEnum entry)
        {            
           this.setData(ds, entry, Settings.locationInfo.dayBeginDT, Settings.locationInfo.locationID);
        }

        /// <summary>
        /// Order matters here. Billmast is normalised first because every later step copies its Dt,
        /// SecId, BillmastId and VcTypeId downward. BillExtra, BillAdd and Billmast are read only
        /// at row 0, so each must hold at least one row. Rows are dropped only after the copy steps
        /// have run.
        /// </summary>
        public void setData (DataSet ds, EntryEnum entry, string strDayBeginDT, string strLocInfoLocID)
        {
            // set data in Billmast
            setDataToBillmast(ds.Tables["Billmast"],entry);

            // set Data in BillExtra
            setDataToBillExtra(ds.Tables["BillMast"].Rows[0], ds.Tables["BillExtra"], entry, strDayBeginDT, strLocInfoLocID);

            // set Data in BillAdd
            setDataToBillAdd(ds.Tables["BillMast"].Rows[0], ds.Tables["BillAdd"],entry);

            // set data in voucher
            setDatatoVoucher(ds,entry);

            // set descAcMastId in voucher
            // For Journal Desc AcName in All Row , for cash,Bank,contra desc ac name in first row
            setDescCodeToVoucher(ds.Tables["Billmast"], ds.Tables["Voucher"]);

            // delete voucher rows 
            DataRow[] dr;
            // Drops voucher rows whose Dr and Cr are both zero. In a Select filter a comparison
            // with a null value is false, so rows with a null Dr or Cr are kept.
            // setDescCodeToVoucher has already run, so the dropped rows still took part in its row
            // counts.
            dr = ds.Tables["voucher"].Select("Dr=0 AND Cr=0");
            if (dr.Length > 0)
            {
                TableHelper.deleteRows(dr);
            }

            // set acrefdet data 

            foreach (DataRow myRow in ds.Tables["AcRefDet"].Rows)
            {
                // Reading a field of a Deleted row throws DeletedRowInaccessibleException, so
                // deleted rows are skipped before the null amounts are set to zero.
                if (myRow.RowState != DataRowState.Deleted)
                {
                    // DataRow column lookup ignores case when the name is unique in the table, so
                    // "CR" and "Cr" refer to the same column.
                    if (myRow["Dr"] == System.DBNull.Value) myRow["Dr"] = 0;
                    if (myRow["CR"] == System.DBNull.Value) myRow["Cr"] = 0;
                }
            }
            // Only rows of this RefType with an empty or null AcRefMastId are removed. Rows of
            // other reference types are kept even when their AcRefMastId is blank.
            string acRefFilterString = "(AcRefMastId = '' OR AcRefMastId IS NULL) AND RefType = 3";// 3 is Stock Reference
            dr = ds.Tables["AcRefDet"].Select(acRefFilterString);
            if (dr.Length > 0)
            {
                TableHelper.deleteRows(dr);
            }
            string vcTypeId;
            // For VcTypeId #3, #4, #125 and #126, ItRefDet is left untouched here.
            // setDatatoVoucher skips it for these same four values as well.
            vcTypeId = ds.Tables["Billmast"].Rows[0]["VcTypeId"].ToString();
            if (vcTypeId != "#3" && vcTypeId != "#4" && vcTypeId != "#125" && vcTypeId != "#126")
            {

                foreach (DataRow myRow in ds.Tables["ItRefDet"].Rows)
                {
                    if (myRow.RowState != DataRowState.Deleted)
                    {
                        if (myRow["Dr"] == System.DBNull.Value) myRow["Dr"] = 0;
                        if (myRow["Cr"] == System.DBNull.Value) myRow["Cr"] = 0;
                        // ItRefDet also carries an amt column, which gets the same zero default as
                        // Dr and Cr.
                        if (myRow["amt"] == System.DBNull.Value) myRow["amt"] = 0;
                    }
                }

                // set itrefdet data
                String itRefFilterString = "ItRefMastId = '' OR ItRefMastId IS NULL";
                // Unlike the AcRefDet filter, this one has no RefType condition, so every ItRefDet
                // row with an empty or null ItRefMastId is deleted.
                dr = ds.Tables["ItRefDet"].Select(itRefFilterString);
                if (dr.Length > 0)
                {
                    TableHelper.deleteRows(dr);
                }
            }

            // The GST step runs last and receives the whole DataSet after all the row deletions
            // above.
            ServiceTax st = new ServiceTax();
            st.setVoucherGSTDataFromDetTable(ds);
        }

        /// <summary>
        /// Works on row 0 only. NoMastId is derived from VcTypeSubId through getNOID and overwrites
        /// any value already there. Blank AcHeadId and AcSubId become DBNull, so they are stored as
        /// null rather than as empty strings.
        /// </summary>
        private void setDataToBillmast(DataTable dtbBillmast, EntryEnum entry)
        {
            Allmast allmast = new Allmast();
            DataRow billmastRow = dtbBillmast.Rows[0];
            billmastRow["NoMastId"] = allmast.getNOID(billmastRow["VcTypeSubId"].ToString());
            billmastRow["dt"] = Utility.CleanDate(billmastRow["dt"].ToString());
            if (billmastRow["AcHeadId"].ToString() == string.Empty)
            {
                billmastRow["AcHeadId"] = DBNull.Value;
            }
            if (billmastRow["AcSubId"].ToString() == string.Empty)
            {
                billmastRow["AcSubId"] = DBNull.Value;
            }
            // noEntryType is looked up only when adding, from the numbering configuration for
            // NoMastId at the voucher date. In update mode the row's existing value is kept. Dt
            // has just been passed through CleanDate, and DateTime.Parse throws if the result
            // cannot be parsed.
            if (entry == EntryEnum.ADDMODE)
            {
                Nomast nomast = new Nomast();
                Common.Model.Number nb = nomast.getNoConfig(billmastRow["NoMastId"].ToString(), DateTime.Parse(billmastRow["Dt"].ToString()));
                billmastRow["noEntryType"] = nb.noEntryType;
            }
            // When noEntryType is "1", BillNo is built from the trimmed parts, so Pfix "CB/", Vcno
            // "42" and Sfix "/A" give "CB/42/A". For any other value, BillNo is left as the caller
            // set it.
            if (billmastRow["noEntryType"].ToString() == "1")
            {
                billmastRow["BillNo"] = billmastRow["Pfix"].ToString().Trim() + billmastRow["Vcno"].ToString().Trim() + billmastRow["Sfix"].ToString().Trim();
                
            }
        }

        /// <summary>
        /// Fills BillExtra row 0 from the Billmast row. A missing DataPostType becomes 0, and a
        /// missing Dt or SecId is copied from Billmast. DayBeginDt is set only when adding. When
        /// editing, the stored DayBeginDt is kept, and commonValidateBillmast later compares it
        /// with the location's current day-begin date.
        /// </summary>
        private void setDataToBillExtra(DataRow myBillMastRow, DataTable dtblBillExtra, EntryEnum entry, string strDayBeginDt, string strLocationInfoLOCID)
        {
                DataRow myBillExtraRow = dtblBillExtra.Rows[0];
                if (myBillExtraRow["DataPostType"] == System.DBNull.Value || myBillExtraRow["DataPostType"] == null)
                {
                    myBillExtraRow["DataPostType"] = 0;
                }
                if (myBillExtraRow["Dt"] == System.DBNull.Value)
                {
                    myBillExtraRow["Dt"] = myBillMastRow["Dt"];
                }
                if (myBillExtraRow["SecId"] == System.DBNull.Value || myBillExtraRow["SecId"] == null)
                {
                    myBillExtraRow["SecId"] = myBillMastRow["SecId"];
                }
                if (entry == EntryEnum.ADDMODE)
                {
                    // When VoFormType is "5", DayBeginDt is taken from the supplied date if the
                    // bill's LocId matches the supplied location id, and is otherwise looked up
                    // for the bill's own location. An empty date is stored as DBNull.
                    if (myBillMastRow["VoFormType"].ToString().Trim() == "5")
                    {
                        string dayBeginDate;
                        if (myBillMastRow["LocId"].ToString().Equals(strLocationInfoLOCID))
                        {
                            dayBeginDate = strDayBeginDt;
                        }
                        else
                        {
                            Loc locMdl = new Loc();
                            dayBeginDate = locMdl.getDayBeginDate(myBillMastRow["LocId"].ToString());
                        }
                        if (string.IsNullOrEmpty(dayBeginDate))
                        {
                            myBillExtraRow["DayBeginDt"] = DBNull.Value;
                        }
                        else
                        {
                            myBillExtraRow["DayBeginDt"] = Utility.CleanDate(dayBeginDate);
                        }
                    }
                    else
                    {
                        // For every other form type, DayBeginDt is cleared when adding.
                        myBillExtraRow["DayBeginDt"] = DBNull.Value;
                    }
                }
        }

        /// <summary>
        /// Only turns an empty-string StockBookId on BillAdd row 0 into DBNull. A value that is
        /// already null or holds text is left as it is.
        /// </summary>
        private void setDataToBillAdd(DataRow myBillMastRow, DataTable dtblBillAdd, EntryEnum entry)
        {
            DataRow myBillAddRow = dtblBillAdd.Rows[0];
            if (!myBillAddRow.IsNull("StockBookId"))
            {
                if (myBillAddRow["StockBookId"].ToString() == string.Empty)
                {
                    myBillAddRow["StockBookId"] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Copies header fields onto each live voucher row except rows whose R is "5", which are
        /// left exactly as they came. The loop walks by index over the Voucher table, and DataSet
        /// table lookup ignores case, so "voucher" and "Voucher" name the same table.
        /// </summary>
        private void setDatatoVoucher(DataSet ds, EntryEnum entry)
        {
            DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0];
            DataRow myVoucherRow;
            string vcTypeId = myBillmastRow["VcTypeId"].ToString();
            for (int i = 0; i < ds.Tables["voucher"].Rows.Count; i++)
            {
                myVoucherRow = ds.Tables["Voucher"].Rows[i];
                if (myVoucherRow.RowState != DataRowState.Deleted )
                {
                    if (myVoucherRow["R"].ToString() != "5")
                    {
                        myVoucherRow["VcTypeId"] = myBillmastRow["VcTypeId"];
                        myVoucherRow["VctypeSubId"] = myBillmastRow["VcTypeSubId"];
                        myVoucherRow["Dt"] = myBillmastRow["Dt"];
                        myVoucherRow["Tm"] = myBillmastRow["Tm"];
                        // Rows of VcTypeId #22 keep their own SecId. LocId is copied from the
                        // header only for #26 and is otherwise left on the row.
                        if (vcTypeId != "#22") myVoucherRow["SecId"] = myBillmastRow["SecId"];
                        if (vcTypeId == "#26") myVoucherRow["LocId"] = myBillmastRow["LocId"];
                        myVoucherRow["BillmastId"] = myBillmastRow["BillmastId"];
                        // Blank head and sub ids become DBNull, as they do on Billmast, so later
                        // checks that use ToString() == string.Empty treat null and blank alike.
                        if (myVoucherRow["AcHeadId"].ToString() == string.Empty)
                        {
                            myVoucherRow["AcHeadId"] = DBNull.Value;
                        }
                        if (myVoucherRow["AcSubId"].ToString() == string.Empty)
                        {
                            myVoucherRow["AcSubId"] = DBNull.Value;
                        }

                        // Must run after BillmastId and Dt have been copied above, because the
                        // reference rows take those two values from this voucher row.
                        setDataToAcRefDet(ds.Tables["AcRefDet"], myVoucherRow);
                        if (vcTypeId != "#3" && vcTypeId != "#4" && vcTypeId != "#125" && vcTypeId != "#126")
                        {
                            setDataToItRefDet(ds.Tables["ItRefDet"], myVoucherRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills DescAcMastId and descAcSubId on voucher rows, which name the counter account each
        /// row is posted against, and for #1 and #2 also sets Billmast AcmastId and AcSubId. It
        /// reads only Billmast row 0's VcTypeId. Voucher types other than #1, #2, #7 and #8 are
        /// left unchanged.
        /// </summary>
        private void setDescCodeToVoucher(DataTable dtbBillmast, DataTable dtbVoucher)
        {
            string strVcTypeId = dtbBillmast.Rows[0]["VcTypeId"].ToString();
            string rowFilterString;

            #region "Setting DescAcMastId info"
            if (strVcTypeId == "#1" || strVcTypeId == "#2")  //For Cash And Bank(Cash and Contra Dec AcName fill in all Row)
            {
                DataRow[] drows;

                // Finds every type-2 account whose AcActId is one of the two listed. The first of
                // them, in the order returned, that appears in the voucher becomes the header
                // account.
                string acCondiStr = "(Account.AcActId = '#ACACTCASH' or Account.AcActId = '#ACACTBANK') AND Account.Type = 2 ";
                Account ac = new Account();
                DataSet dsAc = ac.getAcListByCondi(acCondiStr);

                DataRow[] drows1;
                
                string strAcMastId;
                bool isSubAcCodeSet = false;
                foreach (DataRow dr in dsAc.Tables[0].Rows)
                {
                    strAcMastId = dr["AcmastId"].ToString();
                    rowFilterString = "AcMastId ='" + strAcMastId + "'";
                    // DataTable.Select with only a filter returns current rows, so deleted voucher
                    // rows are not matched here.
                    drows1 = dtbVoucher.Select(rowFilterString);
                    if (drows1.Length > 0)
                    {
                        // The matching account is written to Billmast AcmastId, so the header
                        // always names the account that appears in the voucher.
                        dtbBillmast.Rows[0]["AcmastId"] = strAcMastId;
                        if (strVcTypeId == "#1") //For Cash 
                        {
                            // Every other row is selected through AcmastId <> the matched account.
                            // Rows with a null AcmastId fail that comparison and get no
                            // description.
                            rowFilterString = "AcmastId <>'" + strAcMastId + "'";
                            drows = dtbVoucher.Select(rowFilterString);
                            foreach (DataRow dr2 in drows)
                            {
                                
                                if (dr2.RowState != DataRowState.Deleted)
                                {
                                    dr2["DescAcMastId"] = strAcMastId;
                                    // Only the first non-null AcSubId among the other rows goes
                                    // onto Billmast. isSubAcCodeSet stops later rows from
                                    // overwriting it.
                                    if (dr2["AcSubId"] != System.DBNull.Value && isSubAcCodeSet == false)
                                    {
                                        dtbBillmast.Rows[0]["AcSubId"] = dr2["AcSubId"];
                                        isSubAcCodeSet = true;
                                    }
                                }
                            }
                            
                            // With exactly one other row, the entry has two sides. The matched
                            // account's rows then point back to that single counter account and
                            // its sub-account. With two or more counter rows, their DescAcMastId
                            // is left as it was.
                            if (drows.Length == 1)
                            {
                                foreach (DataRow dr1 in drows1)
                                {
                                    if (dr1.RowState != DataRowState.Deleted)
                                    {
                                        dr1["DescAcMastId"] = drows[0]["AcmastId"];
                                        dr1["descAcSubId"] = drows[0]["AcSubId"];
                                    }
                                }
                            }
                            // Stops after the first matched account, so a second account from the
                            // list that also appears in the voucher is not processed.
                            break;
                        }
                        else if (strVcTypeId == "#2")// For Bank
                        {
                            rowFilterString = "AcmastId <>'" + strAcMastId + "'";
                            drows = dtbVoucher.Select(rowFilterString);
                            foreach (DataRow dr2 in drows)
                            {
                                if (dr2.RowState != DataRowState.Deleted)
                                {
                                    dr2["DescAcMastId"] = strAcMastId;
                                    // Same as the #1 branch, with one difference. While no
                                    // sub-account has been found, a row with a null AcSubId clears
                                    // Billmast AcSubId to DBNull, whereas the #1 branch leaves the
                                    // old header value in place.
                                    if (dr2["AcSubId"] != System.DBNull.Value && isSubAcCodeSet == false )
                                    {
                                        dtbBillmast.Rows[0]["AcSubId"] = dr2["AcSubId"];
                                        isSubAcCodeSet = true;
                                    }
                                    else if (isSubAcCodeSet == false)
                                    {
                                        dtbBillmast.Rows[0]["AcSubId"] = DBNull.Value;
                                    }
                                }
                            }

                            if (drows.Length == 1)
                            {
                                foreach (DataRow dr1 in drows1)
                                {
                                    if (dr1.RowState != DataRowState.Deleted)
                                    {
                                        dr1["DescAcMastId"] = drows[0]["AcmastId"];
                                        dr1["descAcSubId"] = drows[0]["AcSubId"];
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else if (strVcTypeId == "#7" || strVcTypeId == "#8")//For journal
            {

                string crAcMastId = string.Empty;
                string crAcSubId = string.Empty;
                string dscAcMastID = string.Empty;
                string dscAcSubId = string.Empty;
                DataSetHelper dshelper = new DataSetHelper();
                // Groups all voucher rows by AcmastId and AcSubId, summing dr and cr, because the
                // filter "1=1" matches every row. Each group is one account's total in this
                // voucher.
                DataTable dtb = dshelper.SelectGroupByInto("voucherSummary",dtbVoucher,"AcmastId,AcSubId,sum(dr) dr,sum(cr) cr","1=1","AcmastId,AcSubId");
                // The debit-side counter account is the first group whose dr total equals the
                // header TotDr. For example, with TotDr 500 and one account A debited 500, group A
                // matches. If no single group holds the whole total, dscAcMastID stays empty and
                // credit rows get DBNull.
                decimal dr1 = decimal.Parse(dtbBillmast.Rows[0]["TotDr"].ToString());
                rowFilterString = "dr = " + dr1;
                DataRow[] drs = dtb.Select(rowFilterString);
                if(drs.Length > 0)
                {
                    dscAcMastID = drs[0]["AcmastId"].ToString();
                    if (drs[0]["AcSubId"] != System.DBNull.Value)
                        dscAcSubId = drs[0]["AcSubId"].ToString();
                }
                // The credit side works the same way. In the example, if B is credited 300 and C
                // is credited 200, no group has a cr total of 500. crAcMastId then stays empty, so
                // A's debit row gets a null description while the B and C rows both get A.
                decimal cr1 = decimal.Parse(dtbBillmast.Rows[0]["TotCr"].ToString());
                rowFilterString = "Cr = " + cr1;
                drs = dtb.Select(rowFilterString);
                if (drs.Length > 0)
                {
                    crAcMastId = drs[0]["AcmastId"].ToString();
                    if (drs[0]["AcSubId"] != System.DBNull.Value)
                        crAcSubId = drs[0]["AcSubId"].ToString();
                }
                foreach (DataRow myVoucherRow in dtbVoucher.Rows)
                {
                    if (myVoucherRow.RowState != DataRowState.Deleted)
                    {
                        // Credit rows take the debit-side account and debit rows take the
                        // credit-side account. A row carrying both amounts passes through both
                        // blocks, and the debit block runs second, so its values win.
                        if (myVoucherRow["Cr"] != System.DBNull.Value && myVoucherRow["Cr"].ToString() != "0")
                        {
                            if (dscAcMastID == string.Empty)
                            {
                                myVoucherRow["DescAcMastID"] = System.DBNull.Value;
                            }
                            else
                            {
                                myVoucherRow["DescAcMastID"] = dscAcMastID;
                            }
                            if (dscAcSubId == string.Empty)
                            {
                                myVoucherRow["descAcSubID"] = System.DBNull.Value;
                            }
                            else
                            {
                                myVoucherRow["descAcSubID"] = dscAcSubId;
                            }
                        }
                        if (myVoucherRow["Dr"] != System.DBNull.Value && myVoucherRow["Dr"].ToString()!= "0") 
                        {
                            if (crAcMastId == string.Empty)
                            {
                                myVoucherRow["DescAcMastID"] = System.DBNull.Value;
                            }
                            else
                            {
                                myVoucherRow["DescAcMastID"] = crAcMastId;
                            }
                            if (crAcSubId == string.Empty)
                            {
                                myVoucherRow["descAcSubID"] = System.DBNull.Value;
                            }
                            else
                            {
                                myVoucherRow["descAcSubID"] = crAcSubId;
                            }
                        }
                    }
                }
            }
            #endregion
        }
        
        private void setDataToAcRefMast(DataTable dtbAcRefMast, DataRow myVoucherRow)
        {
            
        }

        /// <summary>
        /// Finds the AcRefDet rows for this voucher by voucherid and stamps them with the voucher's
        /// BillMastId and dt. The id is put into the filter text as it stands.
        /// </summary>
        private void setDataToAcRefDet(DataTable dtbAcRefDet, DataRow myVoucherRow)
        {
            // filtercondition
            DataRow[] dtbVoucherRowArray = dtbAcRefDet.Select("voucherid='" + myVoucherRow["voucherid"] + "'");
            if (dtbVoucherRowArray.Length > 0)
            {
                foreach (DataRow myRow in dtbVoucherRowArray)
                {
                    if (myRow.RowState != DataRowState.Deleted)
                    {
                        myRow["BillMastId"] = myVoucherRow["BillMastId"];
                        myRow["dt"] = myVoucherRow["dt"];
                    }
                }
            }
        }

        /// <summary>
        /// The ItRefDet counterpart of setDataToAcRefDet. The rows matched by voucherid get the
        /// voucher's BillMastId and Dt.
        /// </summary>
        private void setDataToItRefDet(DataTable dtbItRefDet, DataRow myVoucherRow)
        {
            // filtercondition
            DataRow[] dtbVoucherRowArray = dtbItRefDet.Select("voucherid='" + myVoucherRow["voucherid"] + "'");
            if (dtbVoucherRowArray.Length > 0)
            {
                foreach (DataRow myRow in dtbVoucherRowArray)
                {
                    if (myRow.RowState != DataRowState.Deleted)
                    {
                        myRow["BillMastId"] = myVoucherRow["BillMastId"];
                        myRow["dt"] = myVoucherRow["Dt"];
                    }
                }
            }
        }

        /// <summary>
        /// Uses &amp;= so that every check runs and records its message, and one failure does not
        /// hide the others. Nested helpers can still return early. The method also changes the
        /// data: it clears VatClassId on rows whose account is not a VAT head and deletes AcRefDet
        /// rows that no bill-to-bill match claimed.
        /// </summary>
        public bool validate(DataSet ds, ErrorData errorData, EntryEnum entry)
        { 
            bool isOk = true;

            DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0];

            ConfigMast config = new ConfigMast(); // To Access configuration value

            // Voucher Validation
            isOk &= commonValidateBillmast(myBillmastRow, ds.Tables["Voucher"], ds.Tables["BillExtra"].Rows[0], errorData, entry);

            // #1 and #2 must carry exactly one listed cash or bank account, with the prefix the
            // type requires. #7 may not use a cash account at all.
            if (myBillmastRow["VcTypeId"].ToString() == "#1" || myBillmastRow["VcTypeId"].ToString() == "#2")          
            {
                isOk &= validateCashOrBankAC(ds.Tables["Billmast"], ds.Tables["Voucher"], errorData);
            }
            if (myBillmastRow["VcTypeId"].ToString() == "#7")
            {
                isOk &= validateCashAc(ds.Tables["Voucher"], errorData);
            }
            
            // For every VcTypeId other than #3, the multi-section setting is forced to 1. The
            // section check in commonValidateVoucher therefore applies only to #3 vouchers, and
            // only when #CMACMULTISEC is 0.
            double dblAllowMultiSecAc = config.getConfigNByID("#CMACMULTISEC");
            if (myBillmastRow["vctypeid"].ToString() != "#3") { dblAllowMultiSecAc = 1; }
            int iAllowMultiloc =(int) config.getConfigNByID("#CM356");
            double stockBilltoBill = config.getConfigNByID("#CMSTOCKBILLTOBILL");
            // Removing and then re-adding the column resets all flags. The new Int32 column has a
            // default of 0, which every existing row receives, so a flag left over from an earlier
            // run cannot keep a row alive.
            removeFlagValidColumn(ds.Tables["AcRefDet"]);
            createFlagValidColumn(ds.Tables["AcRefDet"]);
            foreach (DataRow myVoucherRow in ds.Tables["Voucher"].Rows)
            {
                if (myVoucherRow.RowState != DataRowState.Deleted)
                {
                    if (myVoucherRow["R"].ToString() != "5")
                    {
                        // Rows whose R is "5" are not validated, so their AcRefDet rows are never
                        // flagged and are removed in the next step.
                        isOk &= commonValidateVoucher(ds, myVoucherRow, myBillmastRow, dblAllowMultiSecAc, iAllowMultiloc, stockBilltoBill, errorData, entry);
                    }
                }
            }
            // Deletes every AcRefDet row still flagged 0. This covers rows of accounts without
            // bill-to-bill, rows whose totals did not match and rows tied to skipped vouchers. The
            // column is then dropped, so it never reaches the database.
            this.deleteAcrefdetInvalidRows(ds.Tables["AcRefDet"]);
            removeFlagValidColumn(ds.Tables["AcRefDet"]);

            // Itref det 
            this.validateItrefDet(ds, myBillmastRow);
            
            return isOk;
        }

        /// <summary>
        /// Uses the current location id and day-begin and day-end dates from Settings, and a null
        /// connection.
        /// </summary>
        public bool commonValidateBillmast(DataRow myBillmastRow, DataTable myVoucherTbl, DataRow myBillExtraRow, ErrorData errorData, EntryEnum entry)
        {
            return this.commonValidateBillmast(myBillmastRow, myVoucherTbl, myBillExtraRow, errorData, entry, Settings.locationInfo.locationID, Settings.locationInfo.dayBeginDT, Settings.locationInfo.dayEndDT);
        }
        /// <summary>
        /// Same defaults from Settings, with the caller's connection passed on to every lookup.
        /// </summary>
        public bool commonValidateBillmast(DataRow myBillmastRow, DataTable myVoucherTbl, DataRow myBillExtraRow, ErrorData errorData, EntryEnum entry, IDbConnection connection)
        {
            return this.commonValidateBillmast(myBillmastRow, myVoucherTbl, myBillExtraRow, errorData, entry, Settings.locationInfo.locationID, Settings.locationInfo.dayBeginDT, Settings.locationInfo.dayEndDT, connection);
        }
        /// <summary>
        /// For validating against another location's dates when no connection is supplied.
        /// </summary>
        public bool commonValidateBillmast(DataRow myBillmastRow, DataTable myVoucherTbl, DataRow myBillExtraRow, ErrorData errorData, EntryEnum entry , string strLocInfoLocID, string strLoctionInfoDayBeginDt, string strLoctionInfoDayendDt)
        {
            return this.commonValidateBillmast(myBillmastRow, myVoucherTbl, myBillExtraRow, errorData, entry, strLocInfoLocID, strLoctionInfoDayBeginDt, strLoctionInfoDayendDt, null);
        }
        /// <summary>
        /// The header checks. Most of them log and keep going, but an unbalanced total, a day-begin
        /// or day-end failure, a provisional-date failure or the restriction date returns at once.
        /// The checks after that point, cash verification and licence expiry, then do not run.
        /// </summary>
        public bool commonValidateBillmast(DataRow myBillmastRow, DataTable myVoucherTbl, DataRow myBillExtraRow,
            ErrorData errorData, EntryEnum entry, string strLocInfoLocID, string strLoctionInfoDayBeginDt, string strLoctionInfoDayendDt, IDbConnection connection)
        {
            bool isOk = true;
            BusinessHelper businessHelper = new BusinessHelper();
            Loc locMdl = new Loc();
            string billMastLocationId = myBillmastRow["LocID"].ToString();
            // An empty or unparsable Dt makes DateTime.Parse throw here, before any message is
            // logged.
            DateTime tranDate = DateTime.Parse(Utility.CleanDate(myBillmastRow["Dt"].ToString()).ToString());
            string vcTypeId = myBillmastRow["VcTypeId"].ToString();
            if (vcTypeId == string.Empty)
            {
                isOk &= BusinessHelper.logerror("#CMVCH3", errorData,connection);
            }

            if (myBillmastRow["VcTypeSubId"].ToString() == string.Empty)
            {
                isOk &= BusinessHelper.logerror("#CMVCH8", errorData, connection);
            }

            Allmast allmast = new Allmast();
            // VcTypeSubId must sit under VcTypeId in Allmast. A mismatch usually means the type
            // was changed after the subtype was chosen.
            if (vcTypeId != allmast.getParentById(myBillmastRow["VcTypeSubId"].ToString(),connection))
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Invalid Transaction Type found in Row data.  Please Reselect the transaction type then Save. ", errorData);
            }

            // Manual numbering ("1") needs a non-zero Vcno. A non-numeric Vcno makes int.Parse
            // throw instead of logging. The repeated noEntryType test inside is always true at
            // this point.
            if (myBillmastRow["noEntryType"].ToString() == "1")
            {
                if (myBillmastRow["Vcno"] == null || myBillmastRow["Vcno"] == System.DBNull.Value || myBillmastRow["Vcno"].ToString() == string.Empty
                    || (int.Parse(myBillmastRow["Vcno"].ToString()) == 0 && myBillmastRow["noEntryType"].ToString() == "1"))
                {
                    isOk &= BusinessHelper.logerror("#CMNOCON2", errorData, connection);
                }
            }
            // These four types skip the book-begin and financial-year date checks.
            switch (vcTypeId)
            {
                case "#26":
                case "#30":
                case "#102":
                case "#AQ348":
                    break;
                default:
                    if (!businessHelper.validateDateGreaterThanBookBDate(billMastLocationId, tranDate,connection))
                    {
                        isOk &= BusinessHelper.logerror("#CMVCHDTBOOKFRM", errorData , connection);
                    }
                    if (!businessHelper.validateDateInFinYear(billMastLocationId, tranDate,connection))
                    {
                        isOk &= BusinessHelper.logerror("#CMVCHDTFINDPERIOD", errorData,connection);

                    }
                    break;
            }

            // if no fix to manaully editable
            if (myBillmastRow["NoMastId"].ToString() == string.Empty)
            {                
                isOk &= BusinessHelper.logerror("#CMBILLMAINVALIDNOIDBLANK", errorData, connection);
            }

            // To validate location And Section
            if (myBillmastRow["LocId"].ToString() == string.Empty || myBillmastRow["SecId"].ToString() == string.Empty)
            {
                isOk &= BusinessHelper.logerror("#CMBILLMAINVALIDLOCATION", errorData, connection);
            }
            // Lock dates are inclusive. With addLockDt at month end, a new voucher dated on that
            // day is rejected. Edit mode uses editLockDt instead, and prevCutDt applies to both
            // modes.
            if (entry == EntryEnum.ADDMODE && Settings.companyInfo.addLockDt != null
                && Settings.companyInfo.addLockDt != string.Empty
                && tranDate <= DateTime.Parse(Settings.companyInfo.addLockDt))
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Entry Date is less than Add Lock Date,Verify the Entry Dt Or Company AddLock Date", errorData);

            }

            if (entry == EntryEnum.UPDMODE && Settings.companyInfo.editLockDt != null
                && Settings.companyInfo.editLockDt != string.Empty
                && tranDate <= DateTime.Parse(Settings.companyInfo.editLockDt ))
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Entry Date is less than Edit Lock Date,Verify the Entry Dt Or Company EditLock Date", errorData);
            }

            if (Settings.companyInfo.prevCutDt != null
                && Settings.companyInfo.prevCutDt != string.Empty
                && tranDate <= DateTime.Parse(Settings.companyInfo.prevCutDt))
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Entry Date is less than Data Split Date,Verify the Entry Dt Or Company prevCutDt Date", errorData);
            }
           
            // #30, #AQ348 and #22 skip both the TotDr = TotCr check and the whole day-begin and
            // day-end block below.
            if (vcTypeId != "#30" && vcTypeId != "#AQ348" && vcTypeId !="#22")
            {
                if (decimal.Parse(myBillmastRow["TotDr"].ToString()) != decimal.Parse(myBillmastRow["TotCr"].ToString()))
                {
                    // An unbalanced voucher returns immediately, so no date-session checks are run
                    // for it.
                    return isOk &= BusinessHelper.logerror("#CMVCH4", errorData, connection);
                }                
                ConfigMast config = new ConfigMast();
                // configDvat is passed on as dayBeginYN and configDayBegin as dayEndYN, in that
                // order, to validateTranSactionDate.
                int configDvat = (int)config.getConfigNByID("#CM389", connection);
                int configDayBegin = (int)config.getConfigNByID("#CM249", connection); //dayBegin Date                                  
                string dayBeginDt;
                // The supplied dates are used only when the bill belongs to the supplied location.
                // For any other location, its own day-begin and day-end dates are looked up.
                if (billMastLocationId.Equals(strLocInfoLocID))
                {
                    dayBeginDt = strLoctionInfoDayBeginDt;
                }
                else
                {
                    dayBeginDt = locMdl.getDayBeginDate(billMastLocationId, connection);
                }

                string dayEndDt;
                if (billMastLocationId.Equals(strLocInfoLocID))
                {
                    dayEndDt = strLoctionInfoDayendDt;
                }
                else
                {
                    dayEndDt = locMdl.getDayEndDt(billMastLocationId, connection);
                }
                // Form type "5" requires both settings to be on and both dates to be present. A
                // new entry must satisfy the exceptional-date rule. An edit uses that rule only if
                // the stored BillExtra DayBeginDt equals today's day-begin date, and otherwise
                // falls back to the normal date rule.
                if (myBillmastRow["VoFormType"].ToString() == "5")
                {

                    if (configDvat == 0 || configDayBegin == 0 || string.IsNullOrEmpty(dayBeginDt) || string.IsNullOrEmpty(dayEndDt))
                    {
                        return isOk &= BusinessHelper.logerror(string.Empty, "Daybegin And DayEnd Configaration Disabled,So Exceptional Voucher Entry restricted", errorData);
                    }

                    if (entry == EntryEnum.ADDMODE)
                    {
                        if (this.validateExceptionalTranDate(tranDate.ToString(), dayBeginDt, dayEndDt, errorData) == false)
                        {
                            return false;
                        }
                    }
                    if (entry == EntryEnum.UPDMODE)
                    {
                        if (myBillExtraRow != null)
                        {
                            // Parses the stored DayBeginDt. In add mode setDataToBillExtra writes
                            // it only for form "5", so edits of form "5" rows rely on it having
                            // been stored then.
                            if (DateTime.Parse(myBillExtraRow["DayBeginDt"].ToString()).Equals(DateTime.Parse(dayBeginDt)) == true)
                            {
                                if (this.validateExceptionalTranDate(tranDate.ToString(), dayBeginDt, dayEndDt, errorData) == false)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                if (this.validateTranSactionDate(tranDate.ToString(), dayBeginDt, dayEndDt, configDvat, configDayBegin, myBillmastRow, entry, errorData, connection) == false)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            if (this.validateTranSactionDate(tranDate.ToString(), dayBeginDt, dayEndDt, configDvat, configDayBegin, myBillmastRow, entry, errorData, connection) == false)
                            {
                                return false;
                            }
                        }
                    }
                }
                else if (myBillmastRow["VoFormType"].ToString() == "6")
                {
                    DateTime provisionalDate = config.getConfigDByID("#CM355", connection);
                    if (!provisionalDate.Equals(DateTime.Parse(myBillmastRow["DT"].ToString())))
                    {
                        return isOk &= BusinessHelper.logerror(string.Empty, "Provisional/Final A/c Adjustment date is not valid,Verify configaration Setting(#CM355)", errorData);
                    }

                    if (!string.IsNullOrEmpty(dayEndDt) && configDayBegin == 1 && provisionalDate > DateTime.Parse(dayEndDt))
                    {
                        return isOk &= BusinessHelper.logerror(string.Empty, "Provisional/Final A/c Adjustment date should not be greter than DayEnd date", errorData);
                    }
                    if (!businessHelper.validateFutureDateTransaction(tranDate.ToString(), connection))
                    {
                        return isOk &= BusinessHelper.logerror("#FUTDTTRANSACTION", errorData, connection);
                    }
                }
                else
                {
                    // Every other form follows the normal day-begin, back-date and day-end rule,
                    // then the future-date check.
                    if (this.validateTranSactionDate(tranDate.ToString(), dayBeginDt, dayEndDt, configDvat, configDayBegin, myBillmastRow, entry, errorData, connection) == false)
                    {
                        return false;
                    }
                    if (!businessHelper.validateFutureDateTransaction(tranDate.ToString(), connection))
                    {
                        return isOk &= BusinessHelper.logerror("#FUTDTTRANSACTION", errorData, connection);
                    }
                }
            }

            // Inclusive, like the lock dates: a voucher dated on the restriction date is rejected,
            // and the method returns at once.
            if (Settings.generalSetting.tranRestrictDate != null && tranDate <= DateTime.Parse(Settings.generalSetting.tranRestrictDate))
            {
                return isOk &= BusinessHelper.logerror(string.Empty, "Transaction is Restricted on or before this date,Contact administrator", errorData);
            }

            // restrict the cash amount modification by other transactions once it is verified by the cashier
            if (myVoucherTbl != null && !myBillmastRow.IsNull("CID"))
            {
                object objCashAmt = myVoucherTbl.Compute("SUM(DR)", "AcmastId ='#C'");
                decimal curCashAmount = objCashAmt == System.DBNull.Value ? 0 : decimal.Parse(objCashAmt.ToString());

                objCashAmt = myVoucherTbl.Compute("SUM(CR)", "AcmastId ='#C'");

                curCashAmount += objCashAmt == System.DBNull.Value ? 0 : decimal.Parse(objCashAmt.ToString());

                VoucherDB vchDb = new VoucherDB();
                // The BillMastId is passed through escapeSqlValue before it is placed inside the
                // quoted condition.
                decimal strOldCashAmount = vchDb.getVoucherTotCashAmount("BillmastId ='" + escapeSqlValue(myBillmastRow["BillMastId"].ToString()) + "'", connection);
                if (strOldCashAmount != 0 && !curCashAmount.Equals(strOldCashAmount))
                {
                    isOk &= BusinessHelper.logerror(string.Empty, "Cash Amount Modification restricted,Cash Amount already verfied by CASHIER", errorData);
                }
            }

            // validation for Licence Exp Date while transaction
            if (myBillmastRow["VcTypeSubId"] != null && myBillmastRow["VcTypeSubId"] != System.DBNull.Value 
                && myBillmastRow["VcTypeSubId"].ToString() != string.Empty)
            {
                BillSet bset = new BillSet();
                // When the subtype requires a licence and a sub-account is chosen, an expiry date
                // earlier than the voucher date is rejected. Expiring on the voucher date itself
                // is allowed, and an empty expiry date skips the check.
                if (bset.getLicenceValidationRequired(myBillmastRow["VcTypeSubId"].ToString(), connection) == 1)
                {
                    SubAccount sa = new SubAccount();
                    if (myBillmastRow["AcSubId"] != null && myBillmastRow["AcSubId"] != System.DBNull.Value
                        && myBillmastRow["AcSubId"].ToString() != string.Empty)
                    {                       
                        object licdt = sa.getLicenceExpDate(myBillmastRow["AcSubId"].ToString(), connection);
                        
                        if (licdt != null && licdt != System.DBNull.Value  && licdt.ToString()!=string.Empty)
                        {
                            DateTime trandate = DateTime.Parse(myBillmastRow["dt"].ToString());
                            DateTime licexpdate = DateTime.Parse(licdt.ToString());

                            if (licexpdate < trandate)
                            {
                                isOk &= BusinessHelper.logerror(string.Empty, "Licence is Expaired. Verify in Other Sub Account Master Licence Expaire Date", errorData);
                            
                            }
                        }
                    }
                }
            }

            return isOk;
        }

        /// <summary>
        /// A voucher dated on the #CM355 date passes at once when either flag is on. Otherwise,
        /// with dayBeginYN on, the date must equal the cleaned day-begin date exactly. With it off,
        /// back-dated entries are checked instead. With dayEndYN on, the date must fall after the
        /// day-end date.
        /// </summary>
        private bool validateTranSactionDate(string tranDt, string dayBeginDt, string dayEndDt, int dayBeginYN, int dayEndYN, 
            DataRow myBillMastRow , EntryEnum entry, ErrorData errorData, IDbConnection connection)
        {
            bool isOk = true;           

            if (dayBeginYN == 1 || dayEndYN ==1)
            {
                ConfigMast configAdj = new ConfigMast();
                DateTime provisionalDate = configAdj.getConfigDByID("#CM355", connection);
                // tranDt comes from DateTime.ToString, and DateTime.Equals compares the time as
                // well as the date, so a time part on Dt makes this match fail.
                if (provisionalDate.Equals(DateTime.Parse(tranDt)) == true)
                {
                    return isOk;
                }
            }
            
            if (dayBeginYN == 1)       // transaction date must equal the day begin date
            {
                if (string.IsNullOrEmpty(dayBeginDt))
                {
                   return isOk &= BusinessHelper.logerror(string.Empty, "Start DayBegin And Make The Transaction", errorData);
                }
                dayBeginDt = Utility.CleanDate(dayBeginDt);
                if (DateTime.Parse(tranDt).Equals(DateTime.Parse(dayBeginDt)) == false)
                {
                    return isOk &= BusinessHelper.logerror(string.Empty, "Transaction Date is not equal to DayBegin date not allowed, It Should be equal", errorData);
                }
            }
            else    // to avoid back date trans
            {
                BusinessHelper businessHelper = new BusinessHelper();
                if (!businessHelper.validateBackDateTransaction(tranDt.ToString(), myBillMastRow["BillMastId"].ToString(),entry ,myBillMastRow["vctypeID"].ToString(), connection))
                {
                    return isOk &= BusinessHelper.logerror(string.Empty, "Back Date Transaction should not be allowed", errorData);
                }
            }
            if(dayEndYN == 1)       // to refrain the trans between dayend
            {
                if (!string.IsNullOrEmpty(dayEndDt))
                {
                    // Inclusive. With a day-end on day 10, a voucher dated day 10 is rejected and
                    // one dated day 11 passes. An empty dayEndDt skips the check.
                    if (DateTime.Parse(tranDt) <= DateTime.Parse(dayEndDt))
                    {
                        return isOk &= BusinessHelper.logerror(string.Empty, "Transaction Date is in between Day end Dt,Verify the Date", errorData);
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// Passes only when the day-begin and day-end strings are identical and the transaction is
        /// later than the day end. With both on day 10, day 11 passes and day 10 fails. If the two
        /// strings differ, every date fails.
        /// </summary>
        private bool validateExceptionalTranDate(string tranDate, string dayBeginDate, string dayEndDate , ErrorData errorData)
        {
            bool isOk = true;
            if (dayBeginDate.Equals(dayEndDate) && DateTime.Parse(tranDate) > DateTime.Parse(dayEndDate))
            {
                return true;
            }
            else
            {
                return isOk &= BusinessHelper.logerror(string.Empty, "Exceptional Transaction Date should be greater than  DayBegin And DayEnd Date", errorData);

            }
        }

        public bool validateCashOrBankAC(DataTable dtbBillmast, DataTable dtbVoucher, ErrorData errorData)
        {
           // Uses a null connection for the account lookup and for error logging.
           return this.validateCashOrBankAC(dtbBillmast, dtbVoucher, errorData, null);
        }

        /// <summary>
        /// Counts how many distinct listed cash or bank accounts appear with the required prefix,
        /// '#BY' for #1 and '#TO' for #2. Zero and more than one both log the same code, so exactly
        /// one is required. For example, two bank accounts each on a '#TO' row give a count of 2
        /// and fail. An empty voucher table passes.
        /// </summary>
        public bool validateCashOrBankAC(DataTable dtbBillmast, DataTable dtbVoucher, ErrorData errorData, IDbConnection connection)
        {
            bool isok = true;

            if (dtbVoucher.Rows.Count > 0)
            {
                string rowFilterString = string.Empty;
                DataRow[] drows;
                bool isAcTbPresent = false;

                int
                  acFoundRows=0;

                string acCondiStr = "(Account.AcActId = '#ACACTCASH' or Account.AcActId = '#ACACTBANK') AND Account.Type = 2 ";
                Account ac = new Account();
                DataSet dsAc = ac.getAcListByCondi(acCondiStr, connection);
                
                for (int i = 0; i < dsAc.Tables[0].Rows.Count; i++)
                {                  

                    if (dtbBillmast.Rows[0]["VctypeId"].ToString() == "#1")
                    {
                        rowFilterString = "PrefixId = '#BY'";
                    }
                    if (dtbBillmast.Rows[0]["VctypeId"].ToString() == "#2")
                    {
                        rowFilterString = "PrefixId = '#TO'";
                    }
                    
                    // Each account gets a new filter, because rowFilterString is reassigned at the
                    // top of every pass before the account condition is appended.
                    rowFilterString = rowFilterString + " AND AcmastId='" + dsAc.Tables[0].Rows[i]["AcmastId"] + "'";
                    drows = dtbVoucher.Select(rowFilterString);
                    if (drows.Length > 0)
                    {
                        isAcTbPresent = true;
                        acFoundRows = acFoundRows + 1;
                    }

                }

                if (isAcTbPresent == false)
                {
                    isok &= BusinessHelper.logerror("#CMINVALIDCASHINVOUCHER", errorData, connection);
                }
                if (acFoundRows  > 1)
                {
                    isok &= BusinessHelper.logerror("#CMINVALIDCASHINVOUCHER", errorData, connection);
                }
            }

            return isok;
        }

        public bool validateCashAc(DataTable dtbVoucher, ErrorData errorData)
        {
            return this.validateCashAc(dtbVoucher, errorData , null );
        }

        /// <summary>
        /// Rejects the voucher if any row uses a type-2 account with a cash AcActId. The break logs
        /// the message once even when several cash accounts are present. An empty voucher table
        /// passes.
        /// </summary>
        public bool validateCashAc(DataTable dtbVoucher, ErrorData errorData, IDbConnection connection)
        {
            bool isok = true;

            if (dtbVoucher.Rows.Count > 0)
            {
                string rowFilterString = string.Empty;
                DataRow[] drows;

                string acCondiStr = "Account.AcActId = '#ACACTCASH' AND Account.Type = 2 ";
                Account ac = new Account();
                DataSet dsAc = ac.getAcListByCondi(acCondiStr, connection);
                foreach (DataRow dr in dsAc.Tables[0].Rows)
                {
                    rowFilterString = "AcmastId ='" + dr["AcmastId"] + "'";
                    drows = dtbVoucher.Select(rowFilterString);
                    if (drows.Length > 0)
                    {
                        isok &= BusinessHelper.logerror(string.Empty, "Cash A/c is not allowed in this entry", errorData);
                        break;
                    } 
                }
            }
           
            return isok;
        }

        /// <summary>
        /// Checks a single live voucher row and returns false if any check fails. It writes to the
        /// row: VatClassId is cleared when the account is not a VAT head. The later checks run only
        /// when both AcHeadId and AcSubId are present, and they differ between add and edit modes.
        /// </summary>
        public bool commonValidateVoucher(DataSet ds,DataRow myVoucherRow, DataRow myBillmastRow, double dblAllowMultiSecAc ,int allowMultiLoc , double stockBilltoBill, ErrorData errorData, EntryEnum entry)
        {
            bool isOk = true;
            string vctypeid  = myBillmastRow["VcTypeId"].ToString();
            Account account = new Account();
            SubAccount subAccount = new SubAccount();
            ConfigMast config = new ConfigMast();

            Common.Model.Account accountModel = account.getAcProperties(myVoucherRow["AcmastId"].ToString());
            if (accountModel.isVatHead == 1)
            {
                // The VAT class requirement is waived for #30, read from Billmast row 0 of the
                // DataSet.
                if (ds.Tables["billmast"].Rows[0]["vctypeid"].ToString() != "#30"
                    && (myVoucherRow["VatClassId"] == DBNull.Value ||
                    myVoucherRow["VatClassId"] == null || myVoucherRow["VatClassId"].ToString() == string.Empty))
                {
                    isOk &= BusinessHelper.logerror("#VCHVATID", errorData);
                }
            }
            else
            {
                myVoucherRow["VatClassId"] = DBNull.Value;
            }
            // ToString is empty only for DBNull, so a 0 amount still counts as an entered amount
            // here.
            if (myVoucherRow["Dr"].ToString() != string.Empty || myVoucherRow["Cr"].ToString() != string.Empty)
            {
                if (myVoucherRow["AcMastId"].ToString() == string.Empty)
                {
                    isOk &= BusinessHelper.logerror("#CMVCH7", errorData);
                }
            }

            // An account-level #CM363 value of 1 blocks any entry to that account, whatever the
            // amount.
            if (myVoucherRow["AcmastId"] != null && myVoucherRow["AcmastId"] != System.DBNull.Value
                && myVoucherRow["AcmastId"].ToString() != string.Empty
                && (int)config.getAcConfigNByAcMastID("#CM363", myVoucherRow["AcmastId"].ToString()) == 1)
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Account : " + accountModel.account + " Entry is Restricted,Verify", errorData);
            }

            // A head with no sub-account is rejected only when the row carries an amount.
            if (myVoucherRow["AcHeadId"].ToString() != string.Empty && myVoucherRow["AcSubId"].ToString() == string.Empty)
            {
                if (myVoucherRow["Dr"].ToString() != string.Empty || myVoucherRow["Cr"].ToString() != string.Empty)
                {
                    isOk &= BusinessHelper.logerror("#CMVCH6", errorData);
                }
            }
            if (myVoucherRow["AcHeadId"].ToString() != string.Empty && myVoucherRow["AcSubId"].ToString() != string.Empty)
            {
                Common.Model.SubAc subAcModel = subAccount.getSubAcCommonAcProperties(myVoucherRow["AcSubId"].ToString());
                if (!validateCtrlAcNumber(myVoucherRow["AcHeadId"].ToString(), myVoucherRow["AcSubId"].ToString(),
                                          subAcModel.acParentId))
                {
                    isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " Not beloings proper account head", errorData);
                }
                if (entry == EntryEnum.ADDMODE)
                {
                    if (!validateClosedAcNumber(myVoucherRow["AcmastId"].ToString(), myVoucherRow["AcHeadId"].ToString(),
                                                myVoucherRow["AcSubId"].ToString(),
                                                subAcModel.isClosed))
                    {
                        isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " has Closed,Transaction Restricted", errorData);
                    }
                    else
                    {
                        if (!validateDisabledAcNumber(subAcModel.t))
                        {

                            isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account +
                                                                          " is Disabled/Post Pending Account ,Transaction Restricted",
                                                            errorData);
                        }
                    }
                    // isOk covers every earlier failure on this row, not only the closed and
                    // disabled checks, so the authentication check is skipped once anything above
                    // has failed.
                    if (isOk)
                    {
                        if (!validateIsAuthonticatedAcNumber(subAcModel.ucId,
                                                             subAcModel.acopendt))
                        {
                            isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account +
                                                                          " is Authontication is not completed ,Transaction Restricted",
                                                            errorData);
                        }
                    }
                }
                if (entry == EntryEnum.UPDMODE)
                {
                    object prevSubCode = null;
                    // New rows have no Original version, so prevSubCode stays null. In edit mode,
                    // the closed, disabled and authentication checks therefore run only when an
                    // existing row's sub-account was changed from a non-null value.
                    if (myVoucherRow.HasVersion(DataRowVersion.Original))
                        prevSubCode = myVoucherRow["AcSubId", DataRowVersion.Original];
                    if (prevSubCode != System.DBNull.Value && prevSubCode != null && !prevSubCode.Equals(myVoucherRow["AcSubId"]))
                    {
                        if (!validateClosedAcNumber(myVoucherRow["AcMastId"].ToString(), myVoucherRow["AcHeadId"].ToString(), myVoucherRow["AcSubId"].ToString(),
                                                                           subAcModel.isClosed))
                        {
                            isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " has Closed,Transaction Restricted", errorData);
                        }
                        else
                        {
                            if (!validateDisabledAcNumber(subAcModel.t))
                            {
                                isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " is Disabled/Post Pending Account ,Transaction Restricted", errorData);
                            }
                        }
                        if (isOk)
                        {

                            if (!validateIsAuthonticatedAcNumber(subAcModel.ucId,
                                subAcModel.acopendt))
                            {
                                isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " is Authontication is not completed ,Transaction Restricted", errorData);
                            }
                        }
                    }
                }
                // The location check applies only when multi-location is off, BillExtra
                // DataPostType is 0 (the default setData gives it) and the sub-account is a real
                // sub, not its own head. The comparison uses the trimmed Billmast LocID.
                if (allowMultiLoc == 0 && int.Parse(ds.Tables["BillExtra"].Rows[0]["DataPostType"].ToString()) == 0 && !myVoucherRow["AcHeadId"].Equals(myVoucherRow["Acsubid"]) && !myBillmastRow["LocID"].ToString().Trim().Equals(subAcModel.locID))
                {
                    isOk &= BusinessHelper.logerror(string.Empty, "A/c No.:" + subAcModel.account + " is not belongs to Transaction Location", errorData);
                }
                if (dblAllowMultiSecAc == 0 && subAcModel.secID != string.Empty && !myBillmastRow["SecID"].ToString().Equals(subAcModel.secID))
                {
                    isOk &= BusinessHelper.logerror(string.Empty, "Account No is not belongs to this section", errorData);
                }
            }
            // Only accounts with billtobill set are matched against their AcRefDet rows. A
            // successful match also flags those rows so they survive deletion.
            if (accountModel.billtobill == 1 && validateBillToBill(ds.Tables["AcRefDet"], myVoucherRow) == false)
            {
                isOk &= BusinessHelper.logerror(string.Empty, "BIll to bill adjustment is invalid ", errorData);
            }

            if (vctypeid == "#CV" && accountModel.acactid != "#ACACTCASH" && accountModel.acactid != "#ACACTBANK")
            {
                isOk &= BusinessHelper.logerror(string.Empty, "Contra Voucher is not allowing Other than CASH Or BANK Accounts", errorData);

            }
            
            return isOk;
        }

        /// <summary>
        /// Matches this voucher row's AcRefDet rows by VoucherId and AcmastId, and also by AcSubId
        /// when one is set. It compares the absolute net amounts. For example, Dr 1000 against
        /// reference rows Dr 600 and Dr 400 gives 1000 on both sides and passes, and so would Cr
        /// 1000. A non-zero row with no reference rows gives 0 and fails. On a match, the rows get
        /// Flagvalid = 1.
        /// </summary>
        private bool validateBillToBill(DataTable dtbAcRefDet, DataRow myVoucherRow)
        {
            bool isOk = true;

            string rowFilterString;
            rowFilterString = "VoucherId =" + "'" + myVoucherRow["VoucherId"] + "'";


            rowFilterString = "VoucherId ='" + myVoucherRow["VoucherId"] + "'";

            rowFilterString = rowFilterString + " AND AcmastId='" + myVoucherRow["AcMastId"] + "'";
            if (myVoucherRow["AcSubId"] != DBNull.Value)
            {
                rowFilterString = rowFilterString + " AND AcSubId='" + myVoucherRow["AcSubId"] + "'";
            }
            decimal drVoucherAmt = ((myVoucherRow["Dr"] == DBNull.Value) ? 0 : decimal.Parse(myVoucherRow["Dr"].ToString()));
            decimal crVoucherAmt = ((myVoucherRow["Cr"] == DBNull.Value) ? 0 : decimal.Parse(myVoucherRow["Cr"].ToString()));

            decimal result1 = crVoucherAmt - drVoucherAmt;
            //calculation;
            object obj = dtbAcRefDet.Compute("Sum(Dr)", rowFilterString);
            object obj1 = dtbAcRefDet.Compute("Sum(Cr)", rowFilterString);
            decimal drDueAmt = (obj == DBNull.Value) ? 0 : decimal.Parse(obj.ToString());
            decimal crDueAmt = (obj1 == DBNull.Value) ? 0 : decimal.Parse(obj1.ToString());

            decimal result2 = crDueAmt - drDueAmt;





            //end
            if (Math.Abs(result2) != Math.Abs(result1))
            {
                isOk = false;
            }
            else
            {
                // Rows are flagged only on a match, so on a mismatch all of this row's references
                // are deleted later by deleteAcrefdetInvalidRows.
                DataRow[] filterdtbAcRefDet = dtbAcRefDet.Select(rowFilterString);
                if (filterdtbAcRefDet.Length > 0)
                {
                    foreach (DataRow myRow in filterdtbAcRefDet)
                    {
                        myRow["Flagvalid"] = 1;
                    }
                }
            }
            return isOk;

        }

        /// <summary>
        /// Same comparison as validateBillToBill, for ItRefDet rows with workid '#T'. It matches
        /// the ItAc columns, including the head when one is set. Flagging needs a Flagvalid column
        /// on ItRefDet, and createFlagValidColumn is applied there only if a caller does so.
        /// </summary>
        private bool validateInvEffect(DataTable dtbItRefDet, DataRow myVoucherRow)
        {
            bool isOk = true;

            string rowFilterString;
            rowFilterString = "workid = '#T' AND VoucherId ='" + myVoucherRow["VoucherId"] + "'";

            rowFilterString = rowFilterString + " AND ItAcmastId='" + myVoucherRow["AcMastId"] + "'";
            if (myVoucherRow["AcSubId"] != DBNull.Value)
            {
                rowFilterString = rowFilterString + " AND ItAcSubId='" + myVoucherRow["AcSubId"] + "'";
            }
            if (myVoucherRow["AcHeadId"] != DBNull.Value)
            {
                rowFilterString = rowFilterString + " AND itAcHeadId='" + myVoucherRow["AcHeadId"] + "'";
            }

            decimal drVoucherAmt = ((myVoucherRow["Dr"] == DBNull.Value) ? 0 : decimal.Parse(myVoucherRow["Dr"].ToString()));
            decimal crVoucherAmt = ((myVoucherRow["Cr"] == DBNull.Value) ? 0 : decimal.Parse(myVoucherRow["Cr"].ToString()));

            decimal result1 = crVoucherAmt - drVoucherAmt;
            //calculation;
            object obj = dtbItRefDet.Compute("Sum(Dr)", rowFilterString);
            object obj1 = dtbItRefDet.Compute("Sum(Cr)", rowFilterString);
            decimal drDueAmt = (obj == DBNull.Value) ? 0 : decimal.Parse(obj.ToString());
            decimal crDueAmt = (obj1 == DBNull.Value) ? 0 : decimal.Parse(obj1.ToString());

            decimal result2 = crDueAmt - drDueAmt;

            //end
            if (Math.Abs(result2) != Math.Abs(result1))
            {
                isOk = false;
            }
            else
            {
                DataRow[] filterdtbItRefDet = dtbItRefDet.Select(rowFilterString);
                foreach (DataRow myRow in filterdtbItRefDet)
                {
                    myRow["Flagvalid"] = 1;
                }
            }
            return isOk;

        }

        /// <summary>
        /// Valid when the sub-account is its own head (no control account) or when the
        /// sub-account's parent is the given head. For example, head H1 with sub S5 whose parent is
        /// H1 passes, and a parent of H2 fails.
        /// </summary>
        public bool validateCtrlAcNumber(string acHeadID, string acSubID, string acsubAcParentID)
        {
            bool isvalid = true;

            if (acHeadID.Equals(acSubID))      // no control above check not required
            {
                isvalid = true;
            }
            else if (acHeadID.Equals(acsubAcParentID))
            {
                isvalid = true;
            }
            else
            {
                isvalid = false;
            }
            return isvalid;
        }

        public bool validateClosedAcNumber(string acMastID, string acHeadId, string acSubID, int isclosed)
        {
            return this.validateClosedAcNumber(acMastID, acHeadId, acSubID, isclosed, null);
        }
        /// <summary>
        /// A closed sub-account is rejected unless AcLinkHasSub allows closed accounts for this
        /// account and head. When the head equals the trimmed sub id, the closed flag is ignored.
        /// </summary>
        public bool validateClosedAcNumber(string acMastID, string acHeadId, string acSubID, int isclosed, IDbConnection connection)
        {
            acSubID = acSubID.Trim();
            bool isvalid = true;

            // subac control
            if (!acHeadId.Equals(acSubID) && isclosed == 1)
            {
                AcLinkHasSub acLinkHastsub = new AcLinkHasSub();
                if (acLinkHastsub.getAllowClosedAc(acMastID, acHeadId,connection) == 0)
                {
                    isvalid = false;
                }
            }

            return isvalid;
        }

        /// <summary>
        /// Any non-zero t counts as disabled or pending.
        /// </summary>
        public bool validateDisabledAcNumber(int t)
        {
            bool isvalid = true;
            if (t != 0)
            {
                isvalid = false;
            }
            return isvalid;

        }

        /// <summary>
        /// Applies only with master security on. A sub-account with no ucid that was opened on or
        /// after mastSecurityFdt is rejected, and one opened before that date passes.
        /// </summary>
        public bool validateIsAuthonticatedAcNumber(string ucid, DateTime acopendt)
        {
            bool isvalid = true;

            if (Settings.companyInfo.mastSecurity == 1)
            {
                if (ucid == null || ucid == string.Empty)
                {

                    if (acopendt >= Settings.companyInfo.mastSecurityFdt)
                    {

                        isvalid = false;
                    }
                }
            }
            return isvalid;

        }

        /// <summary>
        /// Deletes ItRefDet rows with a null ItRefMastID for #9 and #10 only. Rows with an empty
        /// string are not matched, and the result is always true.
        /// </summary>
        public bool validateItrefDet(DataSet ds , DataRow myBillmastRow)
        {
            bool isvalid = true;

            if (myBillmastRow["VcTypeId"].ToString() == "#9" || myBillmastRow["VcTypeId"].ToString() =="#10")
            {
                DataRow[] dr = ds.Tables["ItRefDet"].Select("ItRefMastID IS NULL");
                if (dr.Length > 0)
                {
                    TableHelper.deleteRows(dr);
                }

            }
            return isvalid;
        }

        /// <summary>
        /// The filter compares the Int32 flag with '1'. Rows still at the default 0 match and are
        /// deleted, and so are rows never linked to a bill-to-bill voucher.
        /// </summary>
        private void deleteAcrefdetInvalidRows(DataTable dtbAcRefDet)
        {
            // deleting Invalid row 
            DataRow[] acrefdetRows = dtbAcRefDet.Select("Flagvalid <> '1'");
            if (acrefdetRows.Length > 0)
            {
                foreach (DataRow myRow in acrefdetRows)
                {
                    myRow.Delete();
                }
            }
        }

        /// <summary>
        /// Keeps rows flagged 1, rows that carry a BillDetId and rows whose WorkId is '#J'. Every
        /// other ItRefDet row is deleted.
        /// </summary>
        private void deleteItrefdetInvalidRows(DataTable dtbItRefDet)
        {
            DataRow[] ItrefdetRows = dtbItRefDet.Select("FlagVAlid <> '1' AND BillDetId IS NULL AND WorkId <> '#J'");
            if (ItrefdetRows.Length > 0)
            {
                foreach (DataRow myRow in ItrefdetRows)
                {
                    myRow.Delete();
                }

            }

        }

       /// <summary>
       /// Builds the list of sub-accounts to lock from the voucher rows and mode, then locks them
       /// through the caller's transaction. isOk is never changed, so it returns true, and any
       /// failure inside lockAcmast surfaces as an exception.
       /// </summary>
       public bool tranValidate(DataSet ds, IDbTransaction tran, DataBase dataBase, EntryEnum entry)
        {
            bool isOk = true;

            TranDB tranDB = new TranDB();
            string subAcLockIdList = tranDB.getSubAcLockIdList(ds.Tables["Voucher"], entry);

            // Subaccount Lock            
            TranDB.lockAcmast(dataBase, tran, subAcLockIdList);
            

            return isOk;
        }


        /// <summary>
        /// Contains ignores case, so this check also finds a column named "Flagvalid". Adding a
        /// column with DefaultValue 0 gives every existing row 0.
        /// </summary>
        private void createFlagValidColumn(DataTable dtb)
        {
            //  add new coulmn validflag in Acrefdet Table
            if (!dtb.Columns.Contains("FlagValid"))
            {
                DataColumn col = new DataColumn();
                col.DataType = System.Type.GetType("System.Int32");
                col.ColumnName = "Flagvalid";
                col.DefaultValue = 0;
                dtb.Columns.Add(col);
            }
        }

        /// <summary>
        /// CanRemove is false when the column is used by a constraint or expression, and in that
        /// case the column is left in place.
        /// </summary>
        private void removeFlagValidColumn(DataTable dtb)
        {
            DataColumnCollection columnsColl = dtb.Columns;
            if (columnsColl.Contains("FlagValid") && columnsColl.CanRemove(columnsColl["FlagValid"]))
            {
                columnsColl.Remove("FlagValid");
            }
        }

        public void fillByID(VoucherDS ds, string billmastID)
        {
            VoucherDB db = new VoucherDB();
            db.fillByID(ds, billmastID);
        }

        /// <summary>
        /// dCondi is passed through unchanged as a condition for VoucherDB.
        /// </summary>
        public DataSet getByCondi(string dCondi)
        {
            VoucherDB db = new VoucherDB();
            return db.getByCondi(dCondi);
        }

        public DataSet getLast10VoucherList(string dCondi)
        {
            VoucherDB db = new VoucherDB();
            return db.getLast10VoucherList(dCondi);
        }
        public DataSet getSubNoValuelistByBillmastId(string billmastID)
        {
            VoucherDB db = new VoucherDB();
            return db.getSubNoValuelistByBillmastId(billmastID);
        }
        public string getByBillNo(string billNo)
        {
            VoucherDB db = new VoucherDB();
            return db.getByBillNo(billNo);
        }

        public DataSet getRefNo(string acMastId, string billMastId, string voucherId)
        {
            VoucherDB db = new VoucherDB();
            return db.getRefNo(acMastId, billMastId, voucherId);
        }

        public DataSet getRefType()
        {
            VoucherDB db = new VoucherDB();
            return db.getRefType(); 
        }

        public DataSet getentityproperty(string billmastID)
        {
            VoucherDB db = new VoucherDB();
            return db.getentityproperty(billmastID);
        }

        public string getNoticeActIdByBillMastId(string billmastID)
        {
            VoucherDB db = new VoucherDB();
            return db.getNoticeActIdByBillMastId(billmastID);
        }
             
        public int getOutStandBySubAcId(string acMastId)
        {
           VoucherDB vchDb= new VoucherDB();
           return vchDb.getOutStandBySubAcId(acMastId);
           
        }

        /// <summary>
        /// Returns an empty string when no DataSet comes back. With a DataSet, row 0 decides the
        /// result: a null FactTableId, or VoFormType 21, 22 or 23, gives the bill's own BillmastId,
        /// and anything else gives FactTableId.
        /// </summary>
        public string getFactTableID(string billmastID)
        {
            string factTableId = string.Empty;
            VoucherDB db = new VoucherDB();
            DataSet dsFactTable = db.getFactTableID(billmastID);
            if (dsFactTable != null)
            {
                if (dsFactTable.Tables[0].Rows[0]["FactTableId"] == System.DBNull.Value) // if null block bcoz older data wont have facttable id
                {
                    factTableId = dsFactTable.Tables[0].Rows[0]["BillmastId"].ToString();
                }
                else
                {
                    int voFormtype = int.Parse(dsFactTable.Tables[0].Rows[0]["Voformtype"].ToString());
                    if (voFormtype == 21 || voFormtype == 22 ||
                        voFormtype == 23)
                    {
                        factTableId = dsFactTable.Tables[0].Rows[0]["BillmastId"].ToString();
                    }
                    else
                    {
                        factTableId = dsFactTable.Tables[0].Rows[0]["FactTableId"].ToString();
                    }
                }
            }
            return factTableId;
        }

        public DateTime getVchDt(string billMastID)
        {
            // Looks up the voucher date with a null connection.
            return this.getVchDt(billMastID, null);
        }
        public DateTime getVchDt(string billMastID, IDbConnection connection)
        {
            VoucherDB db = new VoucherDB();
            return db.getVchDt(billMastID,connection);
        }

        public decimal getCurVoucherSumDr(string billmastId, string acmastId, string acHeadId, string acSubId)
        {
            return this.getCurVoucherSumDr(billmastId,acmastId,acHeadId,acSubId,null);
        }

        /// <summary>
        /// Sums the Dr column of the summarised rows for this bill and account. A null DataSet, an
        /// empty table or an all-null sum gives 0.
        /// </summary>
        public decimal getCurVoucherSumDr(string billmastId, string acmastId, string acHeadId, string acSubId,IDbConnection connection)
        {
            decimal sumDr =new  decimal(0);

            VoucherDB vchDb = new VoucherDB();
            DataSet vchDs = vchDb.getSummerisedCurVoucher(billmastId, acmastId, acHeadId, acSubId, connection, null);
            if (vchDs != null && vchDs.Tables[0].Rows.Count != 0)
            {
                object obj = vchDs.Tables[0].Compute("Sum(Dr)", "1=1");
                sumDr = obj == System.DBNull.Value ? 0 : decimal.Parse(obj.ToString());

            }
       
            return sumDr;

        }

        public decimal getCurVoucherSumCr(string billmastId, string acmastId, string acHeadId, string acSubId)
        {
            return this.getCurVoucherSumCr(billmastId, acmastId, acHeadId, acSubId,null);
        }
        /// <summary>
        /// Same as getCurVoucherSumDr, but sums the Cr column.
        /// </summary>
        public decimal getCurVoucherSumCr(string billmastId, string acmastId, string acHeadId, string acSubId,IDbConnection connection)
        {
            decimal sumCr = new decimal(0);
            VoucherDB vchDb = new VoucherDB();
            DataSet vchDs = vchDb.getSummerisedCurVoucher(billmastId, acmastId, acHeadId, acSubId,connection,null);
            if (vchDs != null && vchDs.Tables[0].Rows.Count != 0)
            {

                object obj = vchDs.Tables[0].Compute("Sum(Cr)", "1=1");
                sumCr = obj == System.DBNull.Value ? 0 : decimal.Parse(obj.ToString());

            }

            return sumCr;

        }

        // Calculates the balance as on the given bill
        public decimal getCurVoucherBalance(string billmastId, string acmastId, string acHeadId, string acSubId)
        {
            // Each public overload supplies at most one of connection and transaction and passes
            // null for the other.
            return this.getCurVoucherBalance( billmastId,  acmastId,  acHeadId,  acSubId, null , null);
        }

        public decimal getCurVoucherBalance(string billmastId, string acmastId, string acHeadId, string acSubId, IDbConnection connection)
        {
            return this.getCurVoucherBalance(billmastId, acmastId, acHeadId, acSubId,connection,null);
        }

        public decimal getCurVoucherBalance(string billmastId, string acmastId, string acHeadId, string acSubId, IDbTransaction tran)
        {
            return this.getCurVoucherBalance(billmastId, acmastId, acHeadId, acSubId, null,tran);
        }

        /// <summary>
        /// Sums the Balance column the data layer returns for this bill and account. A null
        /// DataSet, no rows or an all-null sum gives 0.
        /// </summary>
        private decimal getCurVoucherBalance(string billmastId, string acmastId, string acHeadId, string acSubId , IDbConnection connection , IDbTransaction tran)
        {
            decimal balance = new decimal(0);
            VoucherDB vchDb = new VoucherDB();
            DataSet vchDs = vchDb.getSummerisedCurVoucher(billmastId, acmastId, acHeadId, acSubId, connection,tran);
            if (vchDs != null && vchDs.Tables[0].Rows.Count != 0)
            {
                object obj = vchDs.Tables[0].Compute("Sum(Balance)", "1=1");
                balance = obj == System.DBNull.Value ? 0 : decimal.Parse(obj.ToString());

            }
            return balance;
        }


        public DataSet getByBillID(string strBillMastID)
        {
            VoucherDB db = new VoucherDB();
            return db.getByBillID(strBillMastID);
        }

        public DataSet getBillNoListByCondi(string paraCondiString)
        {
            // A null order string leaves the ordering to VoucherDB.
            return this.getBillNoListByCondi(paraCondiString, null); 
        }

        public DataSet getBillNoListByCondi(string paraCondiString, string paraOrderString)
        {
            VoucherDB db = new VoucherDB();
            return db.getBillNoListByCondi(paraCondiString, paraOrderString); 
        }

        public int getTotExceptionalTrans(string filterCondiString, string dtCondiString)
        {
            VoucherDB db = new VoucherDB();
            return db.getTotExceptionalTrans(filterCondiString, dtCondiString);
        }

        /// <summary>
        /// The id is escaped, so an id of A'1 becomes 'A''1'. extraFilterCondiString is appended
        /// after AND as given, and a null value adds nothing.
        /// </summary>
        public DataSet getVoucherPrintData(string billmastID, string extraFilterCondiString, string orderString)
        {
            string filterCondiString = "Billmast.BillmastId ='" + escapeSqlValue(billmastID) + "'";
            if (extraFilterCondiString != null)
            {
                filterCondiString = filterCondiString + " AND " + extraFilterCondiString;
            }
            VoucherDB db = new VoucherDB();
            return db.getVoucherTranPrintData(filterCondiString, orderString); 
        }

        public DataSet getVoucherTranPrintDataWithISOBYID(string billmastid)
        {
            // Filters on this bill only, with no voucher filter and no ordering.
            return getVoucherTranPrintDataWithISO(null, "Billmast.Billmastid ='" + escapeSqlValue(billmastid) + "'", null);
        }
        public DataSet getVoucherTranPrintDataWithISO(string voucherfilterstring, string filterCondiString, string orderString)
        {
            VoucherDB vdb = new VoucherDB();
            return vdb.getVoucherTranPrintDataWithISO(voucherfilterstring, filterCondiString, orderString);
        }

        /// <summary>
        /// Counts Dr &gt; 0 entries for one account and sub-account in VcTypeID #2 or #7. Both date
        /// bounds are cleaned and inclusive, and either can be left empty. excludeBillmastID leaves
        /// one bill out of the count.
        /// </summary>
        public int getNumberOfAcDrTransactions(string acmastID, string acSubID, string fromDt, string toDt, string excludeBillmastID,IDbConnection connection)
        {
            string condiString = "AcmastID ='" + escapeSqlValue(acmastID) + "' AND AcSubId ='" + escapeSqlValue(acSubID) + "' AND VcTypeID IN('#2','#7') AND Dr > 0";
            if (!string.IsNullOrEmpty(fromDt))
            {
                fromDt = Utility.CleanDate(fromDt);
                condiString = condiString + " AND Dt >='" + escapeSqlValue(fromDt) + "'";
            }
            if (!string.IsNullOrEmpty(toDt))
            {
                toDt = Utility.CleanDate(toDt);
                condiString = condiString + " AND Dt <='" + escapeSqlValue(toDt) + "'";
            }
            if (!string.IsNullOrEmpty(excludeBillmastID))
            {
                condiString = condiString + " AND BILLMASTID <> '" + escapeSqlValue(excludeBillmastID) + "'";
            }
            VoucherDB vdb = new VoucherDB();
            return vdb.getNumberOfAcTransactions(condiString, connection);
        }
        public int getNumberOfAcDrTransactions(string acmastID, string acSubID, string fromDt, string toDt, string excludeBillmastID)
        {
            // Passes a null connection to the overload that builds the condition.
            return this.getNumberOfAcDrTransactions(acmastID, acSubID, fromDt, toDt,excludeBillmastID,null);
        }
        public bool validateAMcDate(DataRow myBillmastRow, ErrorData errorData)
        {
            bool isOk = true;

            return isOk;
        }

        public string getLastVoucherTranDt()
        {
            VoucherDB vchDb = new VoucherDB();
            return vchDb.getLastVoucherTranDt();
        }

        public DataSet getTotVouchers(string filterString)
        {
            VoucherDB vchDb = new VoucherDB();
            return vchDb.getTotVouchers(filterString);
        }

        public DataSet getBillMastByBillMastID(string strBillmastID)
        {
            VoucherDB vchDb = new VoucherDB();
            return vchDb.getBillMastByBillMastID(strBillmastID);            

        }

        public DataSet getVoucherByBillMastID(string strBillmastID)
        {
            VoucherDB vchDb = new VoucherDB();
            return vchDb.getVoucherByBillMastID(strBillmastID);            

        }

        /// <summary>
        /// Reads the online flag from Settings.locationInfo.
        /// </summary>
        public bool isSkipVoucherTranValidate(DataRow billmastrow, EntryEnum entry)
        {
            return this.isSkipVoucherTranValidate(billmastrow,entry,Settings.locationInfo.isOnline);
        }
        /// <summary>
        /// Returns true when isOnline is 0, or when it is 1 with ADDMODE and IsTranSkip equal to 1.
        /// Every other case returns false. For example, online in UPDMODE gives false, and an
        /// isOnline value of 2 gives false. A null IsTranSkip counts as 0.
        /// </summary>
        public bool isSkipVoucherTranValidate(DataRow billmastrow, EntryEnum entry, int isOnline)
        {
            bool returnVal = true;
            if (isOnline == 0)
            {
                returnVal = false;
            }
            int SkipVal = (billmastrow.IsNull("IsTranSkip")) ? 0 : int.Parse(billmastrow["IsTranSkip"].ToString());           

            if ( isOnline == 1 && entry == EntryEnum.ADDMODE && SkipVal == 1 )
            {
                returnVal = false;
            }            
            return !returnVal;
        }
        
        public void lockAllTransactions(string asondate, string locID, string strUserID, string strUserName)
        {
            VoucherDB vchDb = new VoucherDB();
            // The date is cleaned with Utility.CleanDate before it is passed to the lock.
            vchDb.lockAllTransactions(Utility.CleanDate(asondate),locID, strUserID, strUserName);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted condition, turning A'B
        /// into A''B. Null is returned as null.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
