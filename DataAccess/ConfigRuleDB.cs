using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the rule sets (RuleSet), the configuration values they give (UserConfig) and their details (UserConfigDet).
    /// </summary>
    public class ConfigRuleDB : DataBase
    {
        public void fillByID(ConfigRuleDS ds, string ruleSetID)
        {
            string condition = " WHERE RuleSetId = " + quote(ruleSetID);
            fill(ds, "RuleSet", "SELECT * FROM RuleSet" + condition, string.Empty);
            fill(ds, "UserConfig", "SELECT * FROM UserConfig" + condition + " ORDER BY UserConfigId", string.Empty);
            fill(ds, "UserConfigDet", "SELECT * FROM UserConfigDet" + condition + " ORDER BY UserConfigDetId", string.Empty);
        }

        /// <summary>
        /// The id of the rule set of the name, or an empty string.
        /// </summary>
        public string getByRuleName(string ruleName)
        {
            return getString("SELECT RuleSetId FROM RuleSet WHERE RuleSetName = " + quote(ruleName));
        }

        public DataSet getRuleSetListByCondi(string condition, string order)
        {
            return getDataSet("SELECT RuleSet.* FROM RuleSet WHERE " + (string.IsNullOrEmpty(condition) ? "1=1" : condition) + " ORDER BY " + order);
        }

        /// <summary>
        /// Fills the table ConfigAll of ds with the configurations of the type, each with the value that
        /// the rule set gives it (its own where the rule set gives none).
        /// </summary>
        public void fillAllByID(DataSet ds, string ruleSetID, string configType)
        {
            fillAllByID(ds, ruleSetID, configType, null);
        }

        public void fillAllByID(DataSet ds, string ruleSetID, string configType, string softwareID)
        {
            fillByType(ds, "ConfigAll", ruleSetID, configType, softwareID);
        }

        /// <summary>
        /// Fills the table FeatureRole of ds with the features (configurations of type F) and whether the rule set has them.
        /// </summary>
        public void fillFeatureRoleByID(DataSet ds, string ruleSetID)
        {
            fillFeatureRoleByID(ds, ruleSetID, null);
        }

        public void fillFeatureRoleByID(DataSet ds, string ruleSetID, string softwareID)
        {
            fillByType(ds, "FeatureRole", ruleSetID, "F", softwareID);
        }

        private void fillByType(DataSet ds, string tableName, string ruleSetID, string configType, string softwareID)
        {
            fill(ds, tableName, "SELECT ConfigMast.ConfigMastId, ConfigMast.ConfigName, ConfigMast.ConfigType, ConfigMast.ValueType,"
                + " ConfigMast.ResponseType, UserConfig.UserConfigId, coalesce(UserConfig.AnyValue, ConfigMast.AnyValue) AS AnyValue"
                + " FROM ConfigMast LEFT JOIN UserConfig ON UserConfig.ConfigMastId = ConfigMast.ConfigMastId"
                + " AND UserConfig.RuleSetId = " + quote(ruleSetID) + " AND coalesce(UserConfig.ConfigKindFieldName, '') = ''"
                + " WHERE ConfigMast.ConfigType = " + quote(configType)
                + (softwareID == null ? string.Empty : " AND coalesce(ConfigMast.SoftwareId, '') IN ('', " + quote(softwareID) + ")")
                + " ORDER BY ConfigMast.SlNo, ConfigMast.ConfigName", string.Empty);
        }

        /// <summary>
        /// The values that the rule sets give the configuration, with the names of the rule sets.
        /// </summary>
        public DataSet getConfigAllByConfigMastId(string configMastID)
        {
            return getDataSet("SELECT UserConfig.*, RuleSet.RuleSetName FROM UserConfig LEFT JOIN RuleSet ON RuleSet.RuleSetId = UserConfig.RuleSetId"
                + " WHERE UserConfig.ConfigMastId = " + quote(configMastID) + " ORDER BY RuleSet.RuleSetName, UserConfig.UserConfigId");
        }

        public DataSet getConfigMastDetbyID(string configMastID)
        {
            return getDataSet("SELECT * FROM ConfigMast WHERE ConfigMastId = " + quote(configMastID));
        }

        public DataSet getConfigMastList()
        {
            return getDataSet("SELECT ConfigMastId, ConfigName FROM ConfigMast ORDER BY SlNo, ConfigName");
        }

        public string getValueTypeByConfigDetID(string configDetID)
        {
            return getString("SELECT ValueType FROM ConfigMast WHERE ConfigMastId = " + quote(configDetID));
        }

        /// <summary>
        /// The properties of the entity of the rule sets, when the rule set exists.
        /// </summary>
        public DataSet getentityproperty(string ruleSetID)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#CONFIGRULE' AND EXISTS (SELECT 1 FROM RuleSet WHERE RuleSetId = " + quote(ruleSetID) + ")");
        }

        public DataSet getYesNo()
        {
            return new ConfigMastDB().getYesNo();
        }

        public DataSet getResponseType()
        {
            return new ConfigMastDB().getResponseType();
        }

        public DataSet getValueType()
        {
            return new ConfigMastDB().getValueType("1=1");
        }

        public bool postConfigMast(ConfigMastDS ds, EntryEnum entry)
        {
            return post(ds, entry);
        }

        public bool postConfigMastEntryMode(ConfigMastDS ds, EntryEnum entry, int tStatus)
        {
            return postEntryMode(ds, entry, tStatus);
        }
    }
}
