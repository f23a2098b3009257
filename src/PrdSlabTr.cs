/*
 * Business-layer wrapper for PrdSlabTr records. Each write method runs setData and validate on the
 * typed dataset, and only then hands it to a new PrdSlabTrDB. The read methods pass their
 * arguments straight to PrdSlabTrDB and return its DataSet or string. Delete and postAnyWay skip
 * setData and validate: delete first flags rows through BusinessHelper.FillDeleteFlag, and
 * postAnyWay goes to DataBase.postanyway instead of PrdSlabTrDB. No database object is kept
 * between calls; the only instance state is the isValidated flag.
 */
using System;
using System.Data;
using Common;
using DataAccess;
using Common.Model;

namespace BusinessRules
{
    public class PrdSlabTr
    {
        /// <summary>
        /// Holds the outcome of the last insert, insertupdateEntryMode or update on this instance,
        /// first the validation result and then the post result. Each of those calls overwrites it.
        /// </summary>
        private bool isValidated;
        public bool insert(PrdSlabTrDS prdSlabTrDS, ErrorData errorData)
        {
            // setData runs before validate so that validation sees the adjusted rows. The database
            // post happens only if validate returned true, and in that case the returned value is
            // the post's result.
            setData(prdSlabTrDS, EntryEnum.SAVE);
            isValidated = validate(prdSlabTrDS, errorData, EntryEnum.SAVE);
            if (isValidated)
            {
                PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
                isValidated = prdSlabTrDB.post(prdSlabTrDS, EntryEnum.SAVE);
            }
            return isValidated;
        }

        public bool insertupdateEntryMode(PrdSlabTrDS prdSlabTrDS, ErrorData errorData, EntryEnum entry)
        {
            setData(prdSlabTrDS, entry);
            isValidated = validate(prdSlabTrDS, errorData, entry);
            if (isValidated)
            {
                PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
                // The final 1 matches the default entrySecurity that ProvTran's three-argument
                // insertupdateEntryMode passes to its own postEntryMode.
                isValidated = prdSlabTrDB.postEntryMode(prdSlabTrDS, entry, 1);
            }
            return isValidated;

        }

        public bool update(PrdSlabTrDS prdSlabTrDS, ErrorData errorData)
        {
            setData(prdSlabTrDS, EntryEnum.UPDATE);
            isValidated = validate(prdSlabTrDS, errorData, EntryEnum.UPDATE);
            if (isValidated)
            {
                PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
                isValidated = prdSlabTrDB.post(prdSlabTrDS, EntryEnum.UPDATE);
            }
            return isValidated;
        }
        public bool delete(PrdSlabTrDS prdSlabTrDS, ErrorData errorData)
        {
            try
            {
                // Rows are flagged for deletion by table name and key column before posting. Any
                // exception from flagging or posting is caught and reported as false, with nothing
                // written to errorData.
                BusinessHelper.FillDeleteFlag(prdSlabTrDS, "PrdSlabTr", "PrdSlabTrId");
                PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
                return prdSlabTrDB.post(prdSlabTrDS, EntryEnum.DELETE);
            }
            catch
            {
                return false;
            }


        }
        public bool postAnyWay(PrdSlabTrDS prdSlabTrDS, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                // Posts through DataBase directly, skipping setData, validate and PrdSlabTrDB;
                // true means only that no exception was thrown.
                db.postanyway(prdSlabTrDS, entry);
                return true;
            }
            catch
            {
                return false;
            }


        }
        private void setData(PrdSlabTrDS prdSlabTrDS, EntryEnum entry)
        {
        }

        private bool validate(PrdSlabTrDS prdSlabTrDS, ErrorData errorData, EntryEnum entry)
        {
            return true;
        }
        public void fillByID(PrdSlabTrDS prdSlabTrDS, string prdSlaTrId)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            prdSlabTrDB.fillByID(prdSlabTrDS, prdSlaTrId);
        }
        public DataSet getentityproperty(string prdSlaTrId)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getentityproperty(prdSlaTrId);
        }
        /// <summary>
        /// paraCondiString is handed through unchanged, so the caller builds the whole condition.
        /// </summary>
        public DataSet getPrdSlabTrList(string paraCondiString)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getPrdSlabTrList(paraCondiString);
        }
        public DataSet getTopPrdSlabTrList(string prdSlabTypeId,string wefDt)
        {

            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            // Single quotes are doubled so the ID stays inside the quoted literal of the
            // condition; for example O'B becomes O''B. A null ID becomes an empty string, so the
            // condition compares PrdSlabTypeId with ''. wefDt passes through Utility.CleanDate
            // before it is placed in the DT comparison.
            string safeSlabTypeId = (prdSlabTypeId ?? string.Empty).Replace("'", "''");
            return prdSlabTrDB.getTopPrdSlabTrList("PrdSlabTr.PrdSlabTypeId = '" + safeSlabTypeId + "' AND DT <='" + Utility.CleanDate(wefDt)+"'");
        }
        public string getTopPrdSlabTrID(string prdSlabTypeId,string wefDt)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
             // Unlike getTopPrdSlabTrList, the type ID and date go to the data layer as received,
             // leaving any quoting to PrdSlabTrDB.
             return prdSlabTrDB.getTopPrdSlabTrID(prdSlabTypeId,wefDt);

        }


        public DataSet getPrdSlabTrNameByPrdSlabTypeID(string paraPrdSlabTypeID)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getPrdSlabTrNameByPrdSlabTypeID(paraPrdSlabTypeID);
        }
        public DataSet getPeriodSlab(string prdSlabTrID,string fromDate,string toDate)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getPeriodSlab(prdSlabTrID, fromDate, toDate);
        }

        public DataSet getAmountSlab(string prdSlabTrID, decimal amount)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getAmountSlab(prdSlabTrID, amount);
        }
        public DataSet getPrdSlabTrDetListBycondi(string paraCondiString)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getPrdSlabTrDetListBycondi(paraCondiString);
        }

        public DataSet getPrdSlabs(string prdSlabTrId)
        {
            PrdSlabTrDB prdSlabTrDB = new PrdSlabTrDB();
            return prdSlabTrDB.getPrdSlabs(prdSlabTrId);
        }
    }
}
