using System;
using System.Data;

namespace Common
{
    /// <summary>
    /// The session context that the front end fills after log-in.
    /// </summary>
    public static class Settings
    {
        public static UserInfo userInfo = new UserInfo();
        public static LocationInfo locationInfo = new LocationInfo();
        public static CompanyInfo companyInfo = new CompanyInfo();
        public static GeneralSetting generalSetting = new GeneralSetting();
        public static SoftwareInfo softwareInfo = new SoftwareInfo();

        /// <summary>
        /// The number mask details (NoMaskDet) the numbering reads, loaded at log-in.
        /// </summary>
        public static DataTable nomaskConfigTBl;

        /// <summary>
        /// The schema of the database functions.
        /// </summary>
        public static string dbFuncPfix = "dbo.";

        /// <summary>
        /// The table hint of reads that take no lock (none on PostgreSQL).
        /// </summary>
        public static string dbNoLockString = string.Empty;
    }

    public class UserInfo
    {
        public string userId = string.Empty;
        public string userName = string.Empty;
        public string today = string.Empty;
    }

    public class LocationInfo
    {
        public string locationID = string.Empty;
        public string brPfix = string.Empty;
        public string SecID = string.Empty;
        public string secBrPfix = string.Empty;
        public string yearStartDt = string.Empty;
        public string yearEndDt = string.Empty;
        public string bookBeginDT = string.Empty;
        public string dayBeginDT = string.Empty;
        public string dayEndDT = string.Empty;
        public int isOnline;
    }

    public class CompanyInfo
    {
        public string ActivePHID = string.Empty;

        /// <summary>
        /// No entry on or before this date (the data split), beside the add and edit lock dates (addLockDt, editLockDt).
        /// </summary>
        public string prevCutDt = string.Empty;
        public int mastSecurity;
        public DateTime mastSecurityFdt;
        public bool IsVPNNotify;
        public bool IsVPNUpdate;
        public bool IsRegVPNClient;
        public bool isCoreBank;
        public string addLockDt;
        public string editLockDt;
        public string aiscustomerID;
    }

    public class SoftwareInfo
    {
        /// <summary>
        /// 1 when the P data (photos, finger prints) are kept in this database, 0 in the database named with _P.
        /// </summary>
        public int IsPDataInSameDB;
    }

    public class GeneralSetting
    {
        public string lang = string.Empty;

        /// <summary>
        /// No transaction on or before this date (null: none).
        /// </summary>
        public string tranRestrictDate;
        public bool isServiceTaxEnabled;
    }
}
