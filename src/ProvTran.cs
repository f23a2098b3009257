/*
 * Business rules for provision transactions held in a ProvTrDS dataset, sitting between callers
 * and the ProvTranDB and DataBase data layers. Every save path runs setData first, which
 * normalises the master and detail rows, then validate, which checks account pairs and may drop
 * empty detail rows, and posts to ProvTranDB only if validation passes. When the voucher type id
 * on the first ProvTrMast row is "#403", the BillMast and Voucher tables are used instead of the
 * ProvTrMast master for numbering and validation. The remaining methods pass reads and deletes
 * straight through to the data layer.
 */
using System;
using DataAccess;
using Common;
using Common.Model;
using System.Data;

namespace BusinessRules
{
    public class ProvTran
    {
        /// <summary>
        /// Holds the result of the latest insert or update call on this instance;
        /// insertupdateEntryMode uses a local result and leaves this field unchanged.
        /// </summary>
        private bool isValidated;
        /// <summary>
        /// Saves a new transaction: normalises the data for SAVE, validates it, and posts with SAVE
        /// only if validation passed. It returns false without touching the database when
        /// validation fails.
        /// </summary>
        public bool insert(ProvTrDS provTrDS, ErrorData errorData)
        {
            setData(provTrDS, EntryEnum.SAVE);
            isValidated = validate(provTrDS, errorData, EntryEnum.SAVE);
            if (isValidated)
            {
                ProvTranDB provTranDB = new ProvTranDB();
                isValidated = provTranDB.post(provTrDS, EntryEnum.SAVE);
            }
            return isValidated;

        }
       
        /// <summary>
        /// Same normalise, validate and post sequence as insert and update, but the caller picks
        /// the entry mode and an entrySecurity value, which is passed on to postEntryMode.
        /// </summary>
        public bool insertupdateEntryMode(ProvTrDS provTrDS, ErrorData errorData, EntryEnum entry, int entrySecurity)
        {
            setData(provTrDS, entry);
            if (validate(provTrDS, errorData, entry))
            {
                ProvTranDB provTranDB = new ProvTranDB();
                return provTranDB.postEntryMode(provTrDS, entry, entrySecurity);
            }
            return false;
        }

         /// <summary>
         /// Convenience overload that uses 1 as the entrySecurity value.
         /// </summary>
         public bool insertupdateEntryMode(ProvTrDS provTrDS, ErrorData errorData, EntryEnum entry)
        {
             return (insertupdateEntryMode(provTrDS, errorData, entry, 1));
        }

        /// <summary>
        /// Same as insert but uses UPDATE, so setData keeps the noEntryType already on the master
        /// row instead of fetching a new numbering configuration.
        /// </summary>
        public bool update(ProvTrDS provTrDS, ErrorData errorData)
        {
            setData(provTrDS, EntryEnum.UPDATE);
            isValidated = validate(provTrDS, errorData, EntryEnum.UPDATE);
            if (isValidated)
            {
                ProvTranDB provTranDB = new ProvTranDB();
                isValidated = provTranDB.post(provTrDS, EntryEnum.UPDATE);
            }
            return isValidated;
        }
        /// <summary>
        /// Marks rows for deletion through FillDeleteFlag, keyed on BillMast for "#403" and on
        /// ProvTrMast otherwise, then posts with DELETE. Neither setData nor validate runs here.
        /// Any exception is swallowed and reported as false.
        /// </summary>
        public bool delete(ProvTrDS provTrDS, ErrorData errorData, string entityID)
        {
 
            try
            {
                if (entityID == "#403")
                {
                    BusinessHelper.FillDeleteFlag(provTrDS, "BillMast", "BillMastId");
                }
                else
                {
                    BusinessHelper.FillDeleteFlag(provTrDS, "ProvTrMast", "ProvTrMastId");
                }

               ProvTranDB provTranDB = new ProvTranDB();
                return provTranDB.post(provTrDS, EntryEnum.DELETE);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns false if any non-deleted detail row has only one of IncomeExpAcMastID and
        /// BalSheetAcMastID set. For "#403" it also fails when a Voucher row has no AcMastID. Each
        /// failure is ANDed into the result and logged to errorData, so every problem is reported
        /// in one pass.
        /// </summary>
        private bool validate(ProvTrDS provTrDS, ErrorData errorData, EntryEnum entryEnum)
        {
            bool isValidated = true;
            DataRow drMaster;
            // Precondition: ProvTrMast has at least one row; a missing row throws instead of
            // returning false.
            string vcTypeId = provTrDS.Tables["ProvTrMast"].Rows[0]["VcTypeId"].ToString();
            for (int counter = 0; counter < provTrDS.Tables["ProvTrDet"].Rows.Count; counter++)
            {
                drMaster = provTrDS.Tables["ProvTrDet"].Rows[counter];
                if (drMaster.RowState != DataRowState.Deleted)
                {
                    if (string.IsNullOrEmpty(drMaster["IncomeExpAcMastID"].ToString()) && !string.IsNullOrEmpty(drMaster["BalSheetAcMastID"].ToString()))
                    {
                        isValidated &= BusinessHelper.logerror(string.Empty, "IncomeExpense Account should not be null, Pls select the A/c ", errorData);
                    }
                    if (string.IsNullOrEmpty(drMaster["BalSheetAcMastID"].ToString()) && !string.IsNullOrEmpty(drMaster["IncomeExpAcMastID"].ToString()))
                    {
                        isValidated &= BusinessHelper.logerror(string.Empty, "Balance Sheet Account should not be null, Pls select the A/c", errorData);
                    }

                    // A row with neither account set is not treated as an error; it is deleted so
                    // it is not posted.
                    if (string.IsNullOrEmpty(drMaster["IncomeExpAcMastID"].ToString()) && string.IsNullOrEmpty(drMaster["BalSheetAcMastID"].ToString()))
                    {
                        drMaster.Delete();
                        // Deleting a row that was only Added removes it from the collection, so
                        // the next row moves into this index. Stepping the counter back re-reads
                        // that index. For example, if row 2 of 4 is detached, the old row 3
                        // becomes row 2 and is still checked. Rows loaded from the database stay
                        // in place with state Deleted.
                        if (drMaster.RowState == DataRowState.Detached)
                        {
                            counter--;
                        }
                    }
                }
            }
            if (vcTypeId == "#403")
            {
                for (int counter = 0; counter < provTrDS.Tables["Voucher"].Rows.Count; counter++)
                {
                    drMaster = provTrDS.Tables["Voucher"].Rows[counter];
                    if (drMaster.RowState != DataRowState.Deleted)
                    {
                        if (string.IsNullOrEmpty(drMaster["AcMastID"].ToString()))
                        {
                            isValidated &= BusinessHelper.logerror(string.Empty, "Account should not be null, Pls select the A/c", errorData);
                        }
                    }
                }
            }
            return isValidated;
        }
        /// <summary>
        /// Normalises the dataset before validation. For "#403" it numbers the BillMast header and
        /// copies its header values onto the voucher lines; otherwise it numbers the ProvTrMast
        /// header and turns empty sub-account ids into DBNull.
        /// </summary>
        private void setData(ProvTrDS provTrDS, EntryEnum entry)
        {
            Allmast brAllMast = new Allmast();
            if (provTrDS.Tables["ProvTrMast"].Rows[0]["VcTypeID"].ToString() == "#403")
            {
                DataRow drBillMaster = provTrDS.Tables["BillMast"].Rows[0];
                // NoMastId is looked up from the voucher sub-type and is reset on every call,
                // whatever the entry mode.
                drBillMaster["NoMastId"] = brAllMast.getNOID(drBillMaster["VcTypeSubID"].ToString());
                drBillMaster["dt"] = Utility.CleanDate(drBillMaster["dt"].ToString());
                // Empty strings are replaced with DBNull so the optional account columns are
                // stored as nulls rather than empty text.
                if (drBillMaster["AcHeadId"].ToString() == string.Empty)
                {
                    drBillMaster["AcHeadId"] = System.DBNull.Value;
                }
                if (drBillMaster["AcSubId"].ToString() == string.Empty)
                {
                    drBillMaster["AcSubId"] = System.DBNull.Value;
                }
                // The numbering configuration is read only on SAVE, using the row date. On UPDATE
                // the stored noEntryType is kept.
                if (entry == EntryEnum.SAVE)
                {
                    Nomast brNomast = new Nomast();
                    Number nomast = brNomast.getNoConfig(drBillMaster["NoMastId"].ToString(), DateTime.Parse(drBillMaster["Dt"].ToString()));
                    drBillMaster["noEntryType"] = nomast.noEntryType;
                }
                // When noEntryType is "1", BillNo is built from the trimmed prefix, number and
                // suffix. For example, Pfix " PV", Vcno "12 " and Sfix "" give "PV12".
                if (drBillMaster["noEntryType"].ToString() == "1")
                {
                    drBillMaster["BillNo"] = drBillMaster["Pfix"].ToString().Trim() + drBillMaster["Vcno"].ToString().Trim() + drBillMaster["Sfix"].ToString().Trim();
                }
                for (int counter = 0; counter < provTrDS.Tables["voucher"].Rows.Count; counter++)
                {
                    DataRow drRow = provTrDS.Tables["Voucher"].Rows[counter];
                    if (drRow.RowState != DataRowState.Deleted)
                    {
                        // Voucher rows whose R column is "5" keep their own type, date, time,
                        // section and bill id. All other live rows get these values from the bill
                        // header.
                        if (drRow["R"].ToString() != "5")
                        {
                            drRow["VcTypeId"] = drBillMaster["VcTypeId"];
                            drRow["VctypeSubId"] = drBillMaster["VcTypeSubId"];
                            drRow["Dt"] = drBillMaster["Dt"];
                            drRow["Tm"] = drBillMaster["Tm"];
                            drRow["SecId"] = drBillMaster["SecId"];
                            drRow["BillmastId"] = drBillMaster["BillmastId"];
                        }
                    }
                }
            }

            else
            {
                DataRow drProvMaster = provTrDS.Tables["ProvTrMast"].Rows[0];

                drProvMaster["NoMastId"] = brAllMast.getNOID(drProvMaster["VcTypeSubID"].ToString());
                if (entry == EntryEnum.SAVE)
                {
                    Nomast brNomast = new Nomast();
                    Number nomast = brNomast.getNoConfig(drProvMaster["NoMastId"].ToString(), DateTime.Parse(drProvMaster["Dt"].ToString()));

                    drProvMaster["noEntryType"] = nomast.noEntryType;
                }

                if (drProvMaster["noEntryType"].ToString() == "1")
                {
                    drProvMaster["BillNo"] = drProvMaster["Pfix"].ToString().Trim() + drProvMaster["Vcno"].ToString().Trim() + drProvMaster["Sfix"].ToString().Trim();
                }

                // Unlike the "#403" branch, this loop does not check RowState before reading the
                // sub-account columns.
                foreach (DataRow drRow in provTrDS.Tables["ProvTrDet"].Rows)
                {
                    if (string.IsNullOrEmpty(drRow["BalsheetAcSubID"].ToString()))
                    {
                        drRow["BalsheetAcSubID"] = System.DBNull.Value;
                    }

                    if (string.IsNullOrEmpty(drRow["IncomeExpAcSubID"].ToString()))
                    {
                        drRow["IncomeExpAcSubID"] = System.DBNull.Value;
                    }
                }
            }
        }
        public void fillByID(ProvTrDS provTrDS, string provTrMastID)
        {
            ProvTranDB provTranDB = new ProvTranDB();
            provTranDB.fillByID(provTrDS, provTrMastID);
        }
        /// <summary>
        /// Loads a transaction by id. "#403" and "#ACAUTH" both load by BillMastId; any other
        /// entity id loads by ProvTrMastId.
        /// </summary>
        public void fillByID(ProvTrDS provTrDS, string provTrMastID, string entityID)
        {
            ProvTranDB provTranDB = new ProvTranDB();
            if (entityID == "#403")
            {
                provTranDB.fillByID(provTrDS, provTrMastID, "BillMastId");
            }
            else if (entityID == "#ACAUTH")
            {
                provTranDB.fillByID(provTrDS, provTrMastID, "BillMastId");
            }
            else
            {
                provTranDB.fillByID(provTrDS, provTrMastID, "ProvTrMastId");
            }
        }

        /// <summary>
        /// Posts the dataset directly through DataBase without running setData or validate. Any
        /// exception is turned into a false result.
        /// </summary>
        public bool postAnyWay(ProvTrDS provTrDS, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                db.postanyway(provTrDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }


        public DataSet getentityproperty(string displayID)
        {
            ProvTranDB provTranDB = new ProvTranDB();
          return  provTranDB.getentityproperty(displayID);
        }
        /// <summary>
        /// Pass-through to ProvTranDB; the condition string is handed on unchanged.
        /// </summary>
        public DataSet getByCondi(string dCondi, string strEntityId)
        {
            ProvTranDB provTranDB = new ProvTranDB();
           return provTranDB.getByCondi(dCondi,  strEntityId);
        }




        public DataSet getByCondi(string dCondi)
        {
            ProvTranDB provTranDB = new ProvTranDB();
           return provTranDB.getByCondi(dCondi);
        }
        /// <summary>
        /// Pass-through to ProvTranDB; the condition string is handed on unchanged.
        /// </summary>
        public DataSet getProvisionMastList(string condi)
        {
            ProvTranDB provTranDB = new ProvTranDB();
            return provTranDB.getProvisionMastList(condi);
        }

        public DataSet getSubNoValuelistByProvTrMastId(string provTrMastID)
        {
            ProvTranDB provTranDB = new ProvTranDB();
            return provTranDB.getSubNoValuelistByProvTrMastId(provTrMastID);            
        }
       
        /// <summary>
        /// Pass-through that returns print data for a bill id in the order given by orderString,
        /// which is handed on unchanged.
        /// </summary>
        public DataSet getProvisionPrintData(string strBillMastID, string orderString)
        {
            ProvTranDB provTranDB = new ProvTranDB();
            return provTranDB.getProvisionPrintData(strBillMastID, orderString);
        }
    }
}
