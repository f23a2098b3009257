using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the company record.
    /// </summary>
    public class CompanyDB : DataBase
    {
        private const string SELECT = "SELECT Company.* FROM Company WHERE ";

        public void fillByID(CompanyDS ds, string companyId)
        {
            fill(ds, "Company", SELECT + "Company.CompanyId = " + quote(companyId), string.Empty);
        }

        public DataSet getCompanyInfo()
        {
            return getDataSet("SELECT Company.* FROM Company ORDER BY Company.CompanyId");
        }

        /// <summary>
        /// Records that the books were entered now; the last entry date never goes back.
        /// </summary>
        public bool post()
        {
            execute("UPDATE Company SET LastEntryDt = greatest(LastEntryDt, now())");
            return true;
        }

        public void updateSoftwareID(string softwareID)
        {
            execute("UPDATE Company SET SoftwareId = " + quote(softwareID));
        }

        public DataSet getCompanyListByCondi(string condiString)
        {
            return getDataSet(SELECT + condiString + " ORDER BY Company.Name");
        }

        public string getMajorVer(string filterCondiString)
        {
            return getString("SELECT MajorVer FROM Company WHERE " + filterCondiString);
        }

        public string getScriptVer(string filterCondiString)
        {
            return getString("SELECT ScriptVer FROM Company WHERE " + filterCondiString);
        }

        public string getVersionDt()
        {
            return getString("SELECT VersionDt FROM Company");
        }

        public string getOldVersionDt()
        {
            return getString("SELECT OldVersionDt FROM Company");
        }

        /// <summary>
        /// The number of the last transaction sent to the head office, read on strConnection when it is given.
        /// </summary>
        public string getLastSendTNo(string strConnection)
        {
            DataTable table = getDataSet("SELECT LastSendTNo FROM Company", strConnection).Tables[0];
            return table.Rows.Count == 0 ? string.Empty : table.Rows[0][0].ToString();
        }

        public string getActivePhID()
        {
            return getString("SELECT ActivePhId FROM Company");
        }

        public string getLastEntryDt()
        {
            return getString("SELECT LastEntryDt FROM Company");
        }

        /// <summary>
        /// The number of users the company may have: none without a company record.
        /// </summary>
        public int getUserLmt()
        {
            string userLmt = getString("SELECT UserLmt FROM Company");
            return userLmt == string.Empty ? 0 : int.Parse(userLmt);
        }

        /// <summary>
        /// The last entry date logged at the location.
        /// </summary>
        public string getLastEdtByLocSecID(string locSecID)
        {
            return getString("SELECT max(Edt) FROM BackLog WHERE LocId = " + quote(locSecID));
        }

        /// <summary>
        /// The last entry date logged at the location from the year the financial year starts in.
        /// </summary>
        public string getTransactionLastEdtByLocSecID(string locSecID, string yearStartYr)
        {
            return getString("SELECT max(Edt) FROM BackLog WHERE LocId = " + quote(locSecID) + " AND EXTRACT(YEAR FROM Edt) >= CAST(" + quote(yearStartYr) + " AS int)");
        }

        public void setAppCustID(out string cloudAppID, out string cloudPridalinCustID)
        {
            DataTable table = getDataSet("SELECT AppId, PridalinCustomerId FROM Company").Tables[0];
            cloudAppID = table.Rows.Count == 0 ? string.Empty : table.Rows[0]["AppId"].ToString();
            cloudPridalinCustID = table.Rows.Count == 0 ? string.Empty : table.Rows[0]["PridalinCustomerId"].ToString();
        }

        public DataSet getPLTransfer()
        {
            return getDataSet("SELECT CompanyId, PLTransferAcId FROM Company");
        }

        public string getSupportTeamId()
        {
            return getString("SELECT SupportTeamId FROM Company");
        }

        public string getMAC_Address()
        {
            return getString("SELECT MACAddress FROM Company");
        }
    }
}
