/*
 * Saves per-account language entries held in an AcUnicodeDS through AcUnicodeDB. insert and update
 * both validate first and post only when validation passes; they return the post result, or false
 * if validation fails. strLang must be set before either call, because validation loads the
 * accounts already configured for that language. It then rejects any newly added row whose
 * AcMastId is already among them.
 */
using System;
using System.Collections;
using DataAccess;
using Common;
using System.Data;

namespace BusinessRules
{
    public class AcUnicode
    {
        /// <summary>
        /// Holds the result of the latest validate call made through insert or update.
        /// </summary>
        private bool isValidated = false;
        /// <summary>
        /// Language code that validate uses to fetch existing entries. It must be set before insert
        /// or update is called.
        /// </summary>
        public string strLang;
        public bool insert(AcUnicodeDS acunicodeDS, ErrorData errorData)
        {
            AcUnicodeDB acUnicodeDS = new AcUnicodeDB();
            
            // validate
            isValidated = validate(acunicodeDS, errorData, EntryEnum.Insert);
            // post
            if (isValidated)
            {
                return acUnicodeDS.post(acunicodeDS, EntryEnum.Insert);
            }
            return isValidated;
        }
        public bool update(AcUnicodeDS acunicodeDS, ErrorData errorData)
        {
            AcUnicodeDB acUnicodeDS = new AcUnicodeDB();
           
            // validate
            isValidated = validate(acunicodeDS, errorData, EntryEnum.Update);
            // post
            if (isValidated)
            {
                return acUnicodeDS.post(acunicodeDS, EntryEnum.Update);
            }
            return isValidated;
        }
        public void fillByID(AcUnicodeDS acunicodeDS, string displayID)
        {
            AcUnicodeDB acUnicodeDS = new AcUnicodeDB();
            acUnicodeDS.fillByID(acunicodeDS, displayID);
        }
        public bool delete(AcUnicodeDS acunicodeDS, ErrorData errorData)
        {
            return true;
        }
        public void postAnyWay(AcUnicodeDS acunicodeDS, EntryEnum entry)
        {
            AcUnicodeDB acUnicodeDB = new AcUnicodeDB();
        }

        private void setData(AcUnicodeDS acunicodeDS, EntryEnum entry)
        {
        }

        private Boolean validate(AcUnicodeDS acunicodeDS, ErrorData errorData, EntryEnum entry)
        {
            bool isValidated = true;
            // An empty grid logs an error but does not return early, so the duplicate check below
            // still runs.
            if (acunicodeDS != null && acunicodeDS.Tables[0].Rows.Count == 0)
            {
                isValidated &= BusinessHelper.logerror(string.Empty, "No rows found in grid to save !!", errorData);
            }
            DataSet dsUnicodeLanglist =getAcUniCodeListByLang(strLang);
            // Maps each AcMastId to its AcUnicodeId for the language's existing rows.
            // Hashtable.Add throws ArgumentException if the lookup returns the same AcMastId
            // twice.
            Hashtable htUnicodeLanglist = new Hashtable();
            if (dsUnicodeLanglist != null && dsUnicodeLanglist.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsUnicodeLanglist.Tables[0].Rows)
                {
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        htUnicodeLanglist.Add(dr["AcMastId"].ToString(), dr["AcUnicodeId"].ToString());
                    }
                }
            }

            foreach (DataRow dr in acunicodeDS.Tables[0].Rows)
            {
                // Only rows in the Added state are checked, so edited or unchanged rows never
                // clash with their own saved entry. Each clash logs one error and the loop carries
                // on, so every duplicate is reported.
                if (dr.RowState == DataRowState.Added)
            if (htUnicodeLanglist.ContainsKey(dr["AcMastId"].ToString()) && dr.RowState != DataRowState.Deleted)
                        isValidated &= BusinessHelper.logerror(string.Empty, "Unicode Language already set to " + dr["AcMastId"].ToString(), errorData);
                }
          
            return isValidated;
        }

        public DataSet getAcUniCodeList()
        {
            AcUnicodeDB acUnicodeDB = new AcUnicodeDB();
            return acUnicodeDB.getAcUnicodeList();
        }

        public DataSet getAcUniCodeListByLang(string strLang)
        {
            AcUnicodeDB acUnicodeDB = new AcUnicodeDB();
            return acUnicodeDB.getAccountListByLang(strLang);
        }
    }
}
