/*
 * Business rules for company records, plus a set of company lookups. insert, update and delete
 * record their mode in the public entry field. insert and update call validate, which rejects a
 * first Company row whose PridalinCustomerId is missing or contains '~' or '-', before posting
 * through a new CompanyDB. Most other methods forward to CompanyDB; getCompanyTypeList builds a
 * fixed table in memory, and getMajorVer and getScriptVer build a filter from
 * Settings.companyInfo.ActivePHID.
 */
using System;
using System.Data;
using System.Web.Security;

using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Summary description for Company.
    /// </summary>
    public class Company
    {
        public Company() { }
        /// <summary>
        /// Outcome of the latest insert or update on this instance.
        /// </summary>
        private bool isValidated;
        /// <summary>
        /// Public mode of the latest insert, update or delete call; postAnyWay does not set it,
        /// because its parameter of the same name shadows the field.
        /// </summary>
        public EntryEnum entry;

        #region public functions

        public bool insert(CompanyDS ds, ErrorData errorData)
        {
            entry = EntryEnum.NEW;
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                CompanyDB companyDB = new CompanyDB();
                isValidated = companyDB.post(ds, entry);
            }

            return isValidated;
        }

        public bool update(CompanyDS ds, ErrorData errorData)
        {
            entry = EntryEnum.MODIFY;
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                CompanyDB companyDB = new CompanyDB();
                isValidated = companyDB.post(ds, entry);
            }
            return isValidated;

        }

        public bool delete(CompanyDS ds, ErrorData errorData)
        {
            entry = EntryEnum.DELETE;
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "Company", "CompanyId");
                CompanyDB companyDB = new CompanyDB();
                // Only an exception makes delete report false; the boolean post returns is not
                // consulted.
                companyDB.post(ds, entry);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool postAnyWay(CompanyDS ds, EntryEnum entry)
        {
            try
            {
                DataBase dataBase = new DataBase();
                // Bypasses validate, so a record with a missing PridalinCustomerId, or one
                // containing '~' or '-', can still be posted this way.
                dataBase.postanyway(ds, entry);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion


        #region private functions
        /// <summary>
        /// Empty, so insert and update post the dataset exactly as the caller filled it.
        /// </summary>
        private void setData(CompanyDS ds)
        {

        }

        private bool validate(CompanyDS ds, ErrorData errorData)
        {
            bool validateResult = true;

            // Only the first row is checked; an empty Company table makes Rows[0] throw instead of
            // returning false.
            DataRow tmpDs = ((DataSet)ds).Tables["Company"].Rows[0];

            // DBNull and an empty string both count as missing and are reported through
            // BusinessHelper.logerror under #AISCUSTERR.
            if (tmpDs["PridalinCustomerId"] == DBNull.Value || tmpDs["PridalinCustomerId"].ToString() == string.Empty)
            {
                string errorMessage = "PridalinCustomerId Should Not be Null Or Empty string ";
                // The &= keeps earlier failures, so both checks can report, and a later check
                // cannot turn a failure back into success.
                validateResult &= BusinessHelper.logerror("#AISCUSTERR", errorMessage, errorData);
            }

            // Runs even after the missing-value check; DBNull.ToString() is an empty string, so a
            // null id is not reported a second time here. For example, "AB-12" fails while "AB12"
            // passes.
            if (tmpDs["PridalinCustomerId"].ToString().Contains("~") || tmpDs["PridalinCustomerId"].ToString().Contains("-"))
            {
                string errorMessage = "Invalid PridalinCustomerId [PridalinCustomerId Should Not Contains '~ -' ]";
                validateResult &= BusinessHelper.logerror("#AISCUSTERR", errorMessage, errorData);
            }

            return validateResult;
        }
        #endregion

        #region fill details
        public void fillByID(CompanyDS ds, string companyId)
        {
            CompanyDB companyDB = new CompanyDB();
            companyDB.fillByID(ds, companyId);

        }
        #endregion

        #region Company Rules

        /// <summary>
        /// To get Company Info
        /// </summary>
        /// <returns></returns>
        /// 
        public DataSet getCompanyInfo()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getCompanyInfo();
        }

        public bool update()
        {
            CompanyDB companyDB = new CompanyDB();
            // Parameterless overload: calls CompanyDB.post() with no dataset and does not run
            // validate.
            return companyDB.post();
        }

        public void updateSoftwareID(string softwareID)
        {
            CompanyDB companyDB = new CompanyDB();
            companyDB.updateSoftwareID(softwareID);
        }

        public DataSet getCompanyList()
        {
            // "1=1" is an always-true condition, passed as the filter so the list is not
            // restricted.
            return getCompanyListByCondi("1=1");
        }

        public DataSet getCompanyListByCondi(string condiString)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getCompanyListByCondi(condiString);
        }

        public string getMajorVer()
        {
            // Wraps the active ActivePHID in single quotes inside a condition string, such as
            // ActivePhId ='X' for an id X; the value is inserted as is.
            return getMajorVer("ActivePhId ='" + Settings.companyInfo.ActivePHID + "'");
        }
        /// <summary>
        /// To get Major Version of the software
        /// </summary>
        /// <returns></returns>
        /// 
        private String getMajorVer(string filterCondiString)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getMajorVer(filterCondiString);
        }
        /// <summary>
        /// To get Script Version of the  software
        /// </summary>
        /// <returns></returns>
        public string getScriptVer()
        {
            return getScriptVer("ActivePhid ='" + Settings.companyInfo.ActivePHID + "'");
        }

        private String getScriptVer(string filterCondiString)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getScriptVer(filterCondiString);
        }

        /// <summary>
        /// To get Activation Date 
        /// </summary>
        /// <returns></returns>
        /// 
        public string getVersionDt()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getVersionDt();
        }

        /// <summary>
        /// To get Old Activation Date 
        /// </summary>
        /// <returns></returns>
        public string getOldVersionDt()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getOldVersionDt();
        }

        public string getLastSendTNo()
        {
            // Passes null as the connection, leaving the choice of connection to CompanyDB.
            return getLastSendTNo(null);
        }

        public string getLastSendTNo(string strConnection)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getLastSendTNo(strConnection);
        }

        public DataSet getCompanyTypeList()
        {
            // Built in memory with no database call: codes 1 to 6 and 9, with 7 and 8 absent.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.Columns.Add("IntCode", typeof(int));
            dt.Columns.Add("Name", typeof(String));
            dt.Rows.Add(1, "PACS");
            dt.Rows.Add(2, "SOUHARDA CO-OP SOCIETIES");
            dt.Rows.Add(3, "CREDIT CO-OP SOCIETIES");
            dt.Rows.Add(4, "FINANCE");
            dt.Rows.Add(5, "TOWNBANK");
            dt.Rows.Add(6, "TRUST");
            dt.Rows.Add(9, "Other");
            ds.Tables.Add(dt);
            return ds;
        }

        public String getActivePhID()
        {

            CompanyDB companyDB = new CompanyDB();
            return companyDB.getActivePhID();
        }

        public String getLastEntryDt()//To get Last edited Date 
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getLastEntryDt();
        }

        public int getUserLmt()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getUserLmt();
        }
        public String getLastEdtByLocSecID(string StrLocSecID)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getLastEdtByLocSecID(StrLocSecID);
        }
        /// <summary>
        /// Forwards the year start along with the location section id.
        /// </summary>
        public string getTransactionLastEdtByLocSecID(string StrLocSecID,string yearStartYr)
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getTransactionLastEdtByLocSecID(StrLocSecID, yearStartYr);
        }

        /// <summary>
        /// Internal, so only code in the same assembly can get both cloud ids; the out values come
        /// straight from CompanyDB.
        /// </summary>
        internal void setAppCustID(out string cloudAppID, out string cloudPridalinCustID)
        {
            CompanyDB companyDB = new CompanyDB();
            companyDB.setAppCustID(out cloudAppID, out  cloudPridalinCustID);
        }

        public DataSet getPLTransfer()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getPLTransfer();
        }

        public string getSupportTeamId()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getSupportTeamId();
        }
        public string getMAC_Address()
        {
            CompanyDB companyDB = new CompanyDB();
            return companyDB.getMAC_Address();
        }
        #endregion

    }
}
