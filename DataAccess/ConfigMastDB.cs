/*
 * Reads configuration settings and their lists from the database, choosing for each request the
 * single value that applies. getValueRow does the choosing in one query. Rows of UserConfig that
 * fit the given account, act, super group, location, section, user and rule set are scored and
 * ranked, and the ConfigMast row is added as a fallback. The typed getters unwrap that row, and
 * the many shorter overloads pass null for the scopes they don't use. An optional connection or
 * transaction is routed through connectionOf, so a caller inside a transaction can read on the
 * same connection.
 */
using System;
using System.Data;
using Common;
using Common.Model;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the configuration entries (ConfigMast), their values for rule sets, users, locations and
    /// accounts (UserConfig) and their subs (ConfigSub).
    /// A setting is read from the UserConfig row that fits best (an account's before an act's before a super
    /// group's, then a location's, section's, user's and rule set's, the latest in force first), else from ConfigMast.
    /// </summary>
    public class ConfigMastDB : DataBase
    {
        /// <summary>
        /// When a transaction is given its connection wins, so a read made during a transaction
        /// goes to the connection that carries it. Otherwise the given connection is used, and it
        /// may be null.
        /// </summary>
        private static IDbConnection connectionOf(IDbConnection connection, IDbTransaction tran)
        {
            return tran != null ? tran.Connection : connection;
        }

        /// <summary>
        /// The UserConfig rows that may apply to the user: the user's own, those of the user's rule set
        /// and those of everybody.
        /// </summary>
        private static string userCondition(string userID)
        {
            // The user's own rows and rows with no user qualify. For the rule set, a row with none
            // or #EVERYBODY applies to all users, and any other rule set applies only when it is
            // the user's own in AppUser.
            return " AND coalesce(UserConfig.AppUserId, '') IN ('', " + quote(userID) + ")"
                + " AND (coalesce(UserConfig.RuleSetId, '') IN ('', '#EVERYBODY') OR UserConfig.RuleSetId IN"
                + " (SELECT AppUser.RuleSetId FROM AppUser WHERE AppUser.AppUserId = " + quote(userID) + "))";
        }

        /// <summary>
        /// The values (NumValue, CharValue, DtValue, AnyValue) of the setting, or null when there is no such configuration.
        /// </summary>
        private DataRow getValueRow(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID, string dt, IDbConnection connection, IDbTransaction tran)
        {
            // Fit is a bit sum in which each weight exceeds the sum of all smaller ones (64 >
            // 32+16+8+4+2+1 = 63). So an account row outranks any mix of the rest. Example: a row
            // with AcActId and AppUserId scores 32+2 = 34 and beats a row with ConfigLocId and
            // SecId, which scores 8+4 = 12. A row with an empty scope column matches any value of
            // that scope. A null phID drops the PHID test, a null dt means now, and rows without
            // an EffDt are always in force. The ConfigMast row gets Fit -1 and a null EffDt, so it
            // is picked only when no UserConfig row qualifies. Among rows of equal Fit, the latest
            // EffDt wins.
            string sql = "SELECT NumValue, CharValue, DtValue, AnyValue FROM ("
                + "SELECT NumValue, CharValue, DtValue, AnyValue, EffDt,"
                + " (CASE WHEN coalesce(AcMastId, '') <> '' THEN 64 ELSE 0 END + CASE WHEN coalesce(AcActId, '') <> '' THEN 32 ELSE 0 END"
                + " + CASE WHEN coalesce(AcSuperId, '') <> '' THEN 16 ELSE 0 END + CASE WHEN coalesce(ConfigLocId, '') <> '' THEN 8 ELSE 0 END"
                + " + CASE WHEN coalesce(SecId, '') <> '' THEN 4 ELSE 0 END + CASE WHEN coalesce(AppUserId, '') <> '' THEN 2 ELSE 0 END"
                + " + CASE WHEN coalesce(RuleSetId, '') NOT IN ('', '#EVERYBODY') THEN 1 ELSE 0 END) AS Fit"
                + " FROM UserConfig WHERE ConfigMastId = " + quote(configMastID)
                + " AND coalesce(AcMastId, '') IN ('', " + quote(acMastID) + ")"
                + " AND coalesce(AcActId, '') IN ('', " + quote(acActID) + ")"
                + " AND coalesce(AcSuperId, '') IN ('', " + quote(acSuperID) + ")"
                + " AND coalesce(ConfigLocId, '') IN ('', " + quote(locID) + ")"
                + " AND coalesce(SecId, '') IN ('', " + quote(secID) + ")"
                + (phID == null ? string.Empty : " AND coalesce(PHID, '') IN ('', " + quote(phID) + ")")
                + " AND coalesce(EffDt, '-infinity') <= " + (dt == null ? "localtimestamp" : "CAST(" + quote(dt) + " AS timestamp)")
                + userCondition(userID)
                + " UNION ALL SELECT NumValue, CharValue, DtValue, AnyValue, NULL, -1 FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID)
                + ") v ORDER BY Fit DESC, EffDt DESC NULLS LAST LIMIT 1";
            // The result is empty, and so the method returns null, only when the ConfigMast row is
            // also missing, because the UNION ALL always adds that row when it exists.
            DataTable table = getDataSet(sql, connectionOf(connection, tran)).Tables[0];
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        /// <summary>
        /// Both a missing row and a NULL NumValue give 0, so a caller can't tell a stored zero from
        /// no value.
        /// </summary>
        private static double numValue(DataRow row)
        {
            return row == null || row["NumValue"] == DBNull.Value ? 0 : Convert.ToDouble(row["NumValue"]);
        }

        /// <summary>
        /// A missing row gives an empty string, and so does a NULL CharValue, since DBNull converts
        /// to an empty string.
        /// </summary>
        private static string charValue(DataRow row)
        {
            return row == null ? string.Empty : row["CharValue"].ToString();
        }

        /// <summary>
        /// DateTime.MinValue stands for both a missing row and a NULL date, and callers must test
        /// for it.
        /// </summary>
        private static DateTime dtValue(DataRow row)
        {
            return row == null || row["DtValue"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["DtValue"];
        }

        public double getConfigNByParameter(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID)
        {
            // No date, connection or transaction is passed, so the value in force now is read on
            // the default connection.
            return getConfigNByParameter(configMastID, userID, acMastID, acActID, acSuperID, locID, secID, phID, null, null, null);
        }

        public double getConfigNByParameter(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID, string dt, IDbConnection connection, IDbTransaction tran)
        {
            return numValue(getValueRow(configMastID, userID, acMastID, acActID, acSuperID, locID, secID, phID, dt, connection, tran));
        }

        public DateTime getConfigDByParameter(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID)
        {
            return getConfigDByParameter(configMastID, userID, acMastID, acActID, acSuperID, locID, secID, phID, null);
        }

        public DateTime getConfigDByParameter(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID, IDbConnection connection)
        {
            return dtValue(getValueRow(configMastID, userID, acMastID, acActID, acSuperID, locID, secID, phID, null, connection, null));
        }

        public string getConfigSByParameter(string configMastID, string userID, string acMastID, string acActID, string acSuperID,
            string locID, string secID, string phID)
        {
            return charValue(getValueRow(configMastID, userID, acMastID, acActID, acSuperID, locID, secID, phID, null, null, null));
        }

        public string getConfigSByID(string configMastID, string userID, IDbConnection connection)
        {
            // With only the user given, rows that leave the account, act, super group, location
            // and section empty qualify, and PHID is not tested.
            return charValue(getValueRow(configMastID, userID, null, null, null, null, null, null, null, connection, null));
        }

        /// <summary>
        /// The value of the configuration itself, whatever its user configurations say.
        /// </summary>
        public double getConfigMastNByID(string configMastID, IDbConnection connection, IDbTransaction tran)
        {
            // This reads ConfigMast alone and ignores every UserConfig row. An unknown id gives 0.
            DataTable table = getDataSet("SELECT NumValue FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID), connectionOf(connection, tran)).Tables[0];
            return table.Rows.Count == 0 ? 0 : numValue(table.Rows[0]);
        }

        public double getAcConfigNByLocID(string configMastID, string locID)
        {
            return getConfigNByParameter(configMastID, null, null, null, null, locID, null, null);
        }

        public DateTime getAcConfigDByAcMastIDForBranch(string configMastID, string acMastID, string userID, string locID)
        {
            return getConfigDByParameter(configMastID, userID, acMastID, null, null, locID, null, null);
        }

        public double getAcConfigNByAcActID(string configMastID, string acActID, string userID)
        {
            return getConfigNByParameter(configMastID, userID, null, acActID, null, null, null, null);
        }

        public DateTime getAcConfigDByAcActID(string configMastID, string acActID, string userID)
        {
            return getConfigDByParameter(configMastID, userID, null, acActID, null, null, null, null);
        }

        public string getAcConfigSByAcActID(string configMastID, string acActID, string userID)
        {
            return getConfigSByParameter(configMastID, userID, null, acActID, null, null, null, null);
        }

        public double getAcConfigNByAcSuperID(string configMastID, string acSuperID, string userID)
        {
            return getConfigNByParameter(configMastID, userID, null, null, acSuperID, null, null, null);
        }

        public DateTime getAcConfigDByAcSuperID(string configMastID, string acSuperID, string userID)
        {
            return getConfigDByParameter(configMastID, userID, null, null, acSuperID, null, null, null);
        }

        public string getAcConfigSByAcSuperID(string configMastID, string acSuperID, string userID)
        {
            return getConfigSByParameter(configMastID, userID, null, null, acSuperID, null, null, null);
        }

        /// <summary>
        /// The configuration (table ConfigMast) and the user configurations that may apply to the user (table UserConfig).
        /// </summary>
        public DataSet getConfigDSByConfigMastID(string configMastID, string userID, IDbConnection connection, IDbTransaction tran)
        {
            DataSet ds = new DataSet();
            fill(ds, "ConfigMast", "SELECT * FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID), connectionOf(connection, tran));
            // The same user filter as getValueRow is used, but the location, account and date
            // scopes are left unfiltered. So the caller gets every row that may apply to the user
            // and has to rank them itself.
            fill(ds, "UserConfig", "SELECT * FROM UserConfig WHERE ConfigMastId = " + quote(configMastID) + userCondition(userID)
                + " ORDER BY UserConfigId", connectionOf(connection, tran));
            return ds;
        }

        public Config getConfigObjectByID(string configMastID)
        {
            return getConfigObjectByID(configMastID, Settings.userInfo.userId);
        }

        /// <summary>
        /// The configuration with the value that applies to the user, or null when there is no such configuration.
        /// </summary>
        public Config getConfigObjectByID(string configMastID, string userID)
        {
            // This is checked first so that an unknown id returns null before any Config is built.
            DataTable table = getDataSet("SELECT * FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID)).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            // Because the ConfigMast row exists at this point, the fallback in getValueRow
            // guarantees a non-null row, and reading value["AnyValue"] below depends on that.
            DataRow value = getValueRow(configMastID, userID, null, null, null, null, null, null, null, null, null);
            Config config = new Config();
            config.ConfigMastId = table.Rows[0]["ConfigMastId"].ToString();
            config.ConfigName = table.Rows[0]["ConfigName"].ToString();
            config.ValueType = table.Rows[0]["ValueType"].ToString();
            config.NumValue = numValue(value);
            config.CharValue = charValue(value);
            config.DtValue = dtValue(value);
            // Unlike the typed values, AnyValue is read directly, so a NULL becomes an empty
            // string.
            config.AnyValue = value["AnyValue"].ToString();
            return config;
        }

        public void fillByRuleID(ConfigMastDS ds, string configMastID)
        {
            string condition = " WHERE ConfigMastId = " + quote(configMastID);
            fill(ds, "ConfigMast", "SELECT * FROM ConfigMast" + condition, string.Empty);
            fill(ds, "UserConfig", "SELECT * FROM UserConfig" + condition + " ORDER BY UserConfigId", string.Empty);
            fill(ds, "ConfigSub", "SELECT * FROM ConfigSub" + condition + " ORDER BY SlNo, ConfigCode", string.Empty);
        }

        public DataSet getConfigMastListByCondi(string condition, string order)
        {
            // An empty condition selects every row. The order text is put into the SQL as it
            // stands, so it must name at least one column.
            return getDataSet("SELECT ConfigMast.* FROM ConfigMast WHERE " + (string.IsNullOrEmpty(condition) ? "1=1" : condition) + " ORDER BY " + order);
        }

        public DataSet getConfigSubListByConfigMastId(string configMastID)
        {
            return getConfigSubListByConfigMastId(configMastID, null);
        }

        public DataSet getConfigSubListByConfigMastId(string configMastID, IDbConnection connection)
        {
            return getDataSet("SELECT * FROM ConfigSub WHERE ConfigMastId = " + quote(configMastID) + " ORDER BY SlNo, ConfigCode", connection);
        }

        public string getConfigSubCValue(string configSubID)
        {
            return getString("SELECT CharValue FROM ConfigSub WHERE ConfigSubId = " + quote(configSubID));
        }

        public string getConfigSubCValue(string configMastID, string configCode)
        {
            return getString("SELECT CharValue FROM ConfigSub WHERE ConfigMastId = " + quote(configMastID) + " AND ConfigCode = " + quote(configCode));
        }

        /// <summary>
        /// The heads of the passbook grid: the subs of #CMPASSBOOKHEAD, one column each (named by its code).
        /// </summary>
        public DataSet getColumnwisePassbookHeads()
        {
            // Subs come in SlNo, then ConfigCode order, and that order becomes the column order.
            DataTable heads = getConfigSubListByConfigMastId("#CMPASSBOOKHEAD").Tables[0];
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Table");
            DataRow row = table.NewRow();
            foreach (DataRow head in heads.Rows)
            {
                // A DataTable can't hold two columns of one name, so each ConfigCode under
                // #CMPASSBOOKHEAD must be unique for this loop to finish.
                table.Columns.Add(head["ConfigCode"].ToString());
            }
            // The single row is added once all columns exist. The second loop then fills each
            // column with the head's AnyValue, so the result is one row holding every value.
            table.Rows.Add(row);
            foreach (DataRow head in heads.Rows)
            {
                row[head["ConfigCode"].ToString()] = head["AnyValue"];
            }
            return ds;
        }

        public DataSet getYesNo()
        {
            return getDataSet("SELECT * FROM YesNo ORDER BY YesNoId DESC");
        }

        public DataSet getConfigKind()
        {
            return getDataSet("SELECT * FROM ConfigKind ORDER BY Name");
        }

        public DataSet getResponseType()
        {
            return getDataSet("SELECT * FROM ResponseType ORDER BY ResponseTypeId");
        }

        public DataSet getValueType(string filterString)
        {
            return getDataSet("SELECT * FROM ValueType WHERE " + filterString + " ORDER BY Name");
        }

        public DataSet getConfigType()
        {
            return getDataSet("SELECT * FROM ConfigType ORDER BY ConfigTypeId");
        }

        public DataSet getConfigValSource()
        {
            return getDataSet("SELECT * FROM ConfigValSource ORDER BY Name");
        }

        public DataSet getConfigCategory()
        {
            return new ConfigCatDB().getByParentID("#CONFIGCATEGORY", 0);
        }

        /// <summary>
        /// The configurations by their categories.
        /// </summary>
        public DataSet getGroupConfigDS()
        {
            // The LEFT JOIN keeps configurations that have no category, giving them a null
            // CategoryName. On PostgreSQL, whose syntax this file uses, those rows sort after all
            // named categories.
            return getDataSet("SELECT ConfigMast.*, ConfigCategory.Name AS CategoryName FROM ConfigMast"
                + " LEFT JOIN ConfigCategory ON ConfigCategory.ConfigCategoryId = ConfigMast.ConfigCategoryId"
                + " ORDER BY ConfigCategory.Name, ConfigMast.SlNo, ConfigMast.ConfigName");
        }

        /// <summary>
        /// The properties of the entity of the configurations, when the configuration exists.
        /// </summary>
        public DataSet getentityproperty(string configMastID)
        {
            // When the configuration is missing the result is an empty table rather than null, so
            // callers test the row count.
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#CONFIGMAST' AND EXISTS (SELECT 1 FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID) + ")");
        }
    }
}
