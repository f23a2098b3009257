using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the configuration forms: the configurations (ConfigMast), their values for rule sets, users,
    /// locations and accounts (UserConfig) and their subs (ConfigSub).
    /// </summary>
    public class UserConfigDB : DataBase
    {
        private const string ORDER = " ORDER BY ConfigMast.SlNo, ConfigMast.ConfigMastId";

        /// <summary>
        /// Posts the configurations and user configurations; the location, period and user are those the rows carry.
        /// </summary>
        public bool post(DataSet userConfigDS, EntryEnum entry, string strLocID, string strActivePhID, string strUserID)
        {
            return post(userConfigDS, entry);
        }

        /// <summary>
        /// Fills table ConfigMast with the configurations of a category.
        /// </summary>
        public void fillConfigMast(DataSet ds, string parentID)
        {
            fillConfigMastALL(ds, "ConfigMast.ConfigCategoryId = " + quote(parentID));
        }

        public void fillConfigMast(DataSet ds)
        {
            fillConfigMastALL(ds, "1=1");
        }

        public void fillConfigMastALL(DataSet ds, string filterString)
        {
            fill(ds, "ConfigMast", "SELECT ConfigMast.* FROM ConfigMast WHERE " + filterString + ORDER, string.Empty);
        }

        /// <summary>
        /// Fills table UserConfig with the user configurations of a configuration.
        /// </summary>
        public void fillUserConfigByID(DataSet ds, string configMastID)
        {
            fill(ds, "UserConfig", "SELECT UserConfig.* FROM UserConfig WHERE UserConfig.ConfigMastId = " + quote(configMastID) + " ORDER BY UserConfig.UserConfigId", string.Empty);
        }

        /// <summary>
        /// The user configurations of a configuration, on the connection or transaction given (a new connection where neither is).
        /// </summary>
        public DataSet getUserConfigByConfigMastID(string configMastID, IDbConnection connection, IDbTransaction tran)
        {
            return getDataSet("SELECT UserConfig.* FROM UserConfig WHERE UserConfig.ConfigMastId = " + quote(configMastID) + " ORDER BY UserConfig.UserConfigId",
                tran != null ? tran.Connection : connection);
        }

        /// <summary>
        /// Fills table ConfigSub with the subs of a configuration.
        /// </summary>
        public void fillConfigSub(DataSet ds, string configMastID)
        {
            fill(ds, "ConfigSub", "SELECT ConfigSub.* FROM ConfigSub WHERE ConfigSub.ConfigMastId = " + quote(configMastID) + " ORDER BY ConfigSub.SlNo, ConfigSub.ConfigSubId", string.Empty);
        }

        public bool postConfigSub(DataSet ds, EntryEnum entry)
        {
            return post(ds, entry);
        }

        /// <summary>
        /// Stamps the SMS and mail events of the condition with the time and the transaction number they were last sent under.
        /// </summary>
        public void setSMSMailLastEdtTNo(string strTno, string strCondi)
        {
            using (IDbConnection connection = GetConnection())
            {
                ExecuteNonQuery(connection, CommandType.Text, "UPDATE SMSMast SET LastEdt = localtimestamp, TNo = " + quote(strTno) + " WHERE " + strCondi);
            }
        }
    }
}
