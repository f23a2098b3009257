using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the SMS and mail events (SMSMast).
    /// </summary>
    public class SMSHelperDB : DataBase
    {
        public DataSet getSMSEventList()
        {
            return getDataSet("SELECT SMSMast.* FROM SMSMast ORDER BY Name");
        }
    }
}
