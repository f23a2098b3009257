namespace Common
{
    /// <summary>
    /// A rule set with the configuration values it gives (UserConfig) and their details.
    /// </summary>
    public class ConfigRuleDS : TypedDataSet
    {
        public ConfigRuleDS()
        {
            addTable("RuleSet", "RuleSetId", "RuleSetName", "T", "MId");
            addTable("UserConfig", ConfigMastDS.USERCONFIGCOLUMNS);
            addTable("UserConfigDet", "UserConfigDetId", "UserConfigId", "RuleSetId", "ConfigSubId", "AnyValue", "MId");
        }
    }
}
