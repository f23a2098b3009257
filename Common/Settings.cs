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
    }

    public class UserInfo
    {
        public string userId = string.Empty;
        public string userName = string.Empty;
    }

    public class LocationInfo
    {
        public string locationID = string.Empty;
        public string brPfix = string.Empty;
    }

    public class CompanyInfo
    {
        public string ActivePHID = string.Empty;
        public bool isCoreBank = false;
    }

    public class GeneralSetting
    {
        public string lang = string.Empty;
    }
}
