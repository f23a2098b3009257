using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Business rules for the "Form" table. Rows are stamped with user, date and location fields,
    /// rows without a FormId are dropped, and the rest is posted through FormDB.
    /// </summary>
    public class FormDt
    {
        bool isValidated;

        /// <summary>
        /// Constructor for FormDt
        /// </summary>
        public FormDt()
        {

        }

        /// <summary>
        /// Prepares the dataset for all the inserts and updates.
        /// </summary>
        /// <param name="formDS">DataSet</param>
        /// <param name="entry">EntryEnum.Insert</param>
        public void setDSForUpdation(FormDS formDS, EntryEnum entry)
        {
            DataBase dB = new DataBase();
            dB.prepareDsForUpdation(formDS, "Form", entry);
            // The "PrepareDSForUpdation" extended property is removed right after preparation, so
            // later calls on the same dataset do not see it.
            formDS.ExtendedProperties.Remove("PrepareDSForUpdation");
        }

        /// <summary>
        /// SUPPORTS INSERT OPERATION
        /// </summary>
        /// <param name="formDS">DataSet FormDS</param>
        /// <param name="errorData">DataSet ErrorData</param>
        /// <returns>returns true if success else returns false</returns>
        public bool insert(FormDS formDS, ErrorData errorData, string mid)
        {
            // Order matters here. setData stamps the rows first, then validate deletes any row
            // lacking FormId, and post runs only if validation returned true.
            setData(formDS, mid);
            isValidated = validate(formDS, errorData);
            if (isValidated)
            {
                FormDB formDB = new FormDB();
                isValidated = formDB.post(formDS, EntryEnum.Insert);
            }
            return isValidated;
        }

        /// <summary>
        /// SUPPORTS UPDATE OPERATION
        /// </summary>
        /// <param name="formDS">DataSet FormDS</param>
        /// <param name="errorData">DataSet ErrorData</param>
        /// <returns>returns true if success else returns false</returns>
        public bool update(FormDS formDS, ErrorData errorData, string mid)
        {
            setData(formDS, mid);
            isValidated = validate(formDS, errorData);
            if (isValidated)
            {
                FormDB formDB = new FormDB();
                isValidated = formDB.post(formDS, EntryEnum.Update);
            }
            return isValidated;
        }

        /// <summary>
        /// Fills the Form dataset by its ID
        /// </summary>
        /// <param name="formDS">DataSet</param>
        /// <param name="formID">string</param>
        public void fillByID(FormDS formDS, string formID)
        {
            FormDB formDB = new FormDB();
            formDB.fillByID(formDS, formID);
        }

        /// <summary>
        /// sets the 'UID' ,'UN' ,'AP' , 'EDt' ,'CDt' , 'UC' , 'UCID' , 'AID' fields 
        /// </summary>
        /// <param name="formDS">instance of Common.FormDS class</param>
        public void setData(FormDS formDS,string mid)
        {
            DataBase dataBase = new DataBase();
            //Assigning values to the rows
            foreach (DataRow dr in formDS.Tables["Form"].Rows)
            {
                // Deleted rows are skipped because ADO.NET throws when the current values of a
                // Deleted row are read or written.
                if (dr.RowState != DataRowState.Deleted)
                {
                    dr["UID"] = Settings.userInfo.userId;
                    dr["UCID"] = Settings.userInfo.userId;
                    dr["UN"] = Settings.userInfo.userName;
                    dr["AP"] = Settings.userInfo.userName;
                    dr["UC"] = string.Empty;
                    dr["AID"] = Settings.userInfo.userId;
                    // EDt is restamped on every insert and update. CDt is filled only while it is
                    // empty, so a row keeps its first entry date as creation date: stamped at T1,
                    // then updated at T2, it ends with CDt = T1 and EDt = T2.
                    dr["EDt"] = dataBase.GetEntrydt().ToString();
                    if (dr["CDt"] == DBNull.Value || dr["CDt"] == null || dr["CDt"].ToString() == string.Empty)
                    {
                        dr["CDt"] = dr["EDt"];
                    }

                    dr["LocId"] = "#H";
                    dr["SecId"] = "#H";
                    dr["SlNo"] = 1;
                    dr["MID"] = mid;

                    // An existing transaction number is kept. A null, empty or whitespace-only Tno
                    // gets a new one from TranDB.getTranNo.
                    if (dr["Tno"] == System.DBNull.Value || dr["Tno"] == null || dr["Tno"].ToString().Trim()==String.Empty)
                        dr["Tno"] = TranDB.getTranNo();
                }
            }
        }

        /// <summary>
        /// Validation
        /// </summary>
        /// <param name="formDS"></param>
        /// <param name="errorData"></param>
        /// <returns></returns>
        public bool validate(FormDS formDS, ErrorData errorData)
        {
            bool value = true;
            // Select() returns a snapshot array. Deleting rows inside the loop therefore does not
            // disturb the enumeration, which iterating Rows directly would.
            foreach (DataRow dr in formDS.Tables["Form"].Select())
            {
                if ((dr.RowState != System.Data.DataRowState.Deleted))
                {
                    if (dr["FormId"] == System.DBNull.Value)
                    {
                        // Rows with a null FormId are deleted. An Added row disappears from the
                        // table; an existing row is only marked Deleted and is removed when
                        // posted.
                        dr.Delete();
                    }
                }

            }
            return value;
        }
        /// <summary>
        /// Any exception is swallowed and reported only as false, with no error detail.
        /// </summary>
        public bool postAnyWay(FormDS formDS, EntryEnum entry)
        {
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(formDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string getformIdIsExists(string formID)
        {
            FormDB formDB = new FormDB();
            return formDB.getFormIDIsExist(formID);
        }

        public DataSet getByCondi(string condi)
        {
            FormDB formDB = new FormDB();
            // A null or empty condition becomes "1=1", so every row is returned.
            if (condi == null || condi == string.Empty) condi = "1=1";
            return formDB.getByCondi(condi);

        }
    }
}
