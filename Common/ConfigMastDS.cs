namespace Common
{
    /// <summary>
    /// A configuration entry (ConfigMast) with its user configurations and its subs.
    /// </summary>
    public class ConfigMastDS : TypedDataSet
    {
        /// <summary>
        /// The columns of UserConfig: the value of a configuration for a rule set, a user,
        /// a location or an account (account, act or super group, named by ConfigKindFieldName).
        /// </summary>
        public static readonly string[] USERCONFIGCOLUMNS = { "UserConfigId", "ConfigMastId", "RuleSetId", "AppUserId",
            "ConfigKindFieldName", "ConfigKindFieldValue", "AcMastId", "AcActId", "AcSuperId", "ConfigLocId", "SecId",
            "PHID", "EffDt", "ValueType", "NumValue", "CharValue", "DtValue", "AnyValue", "ErrorMessage", "TranNo",
            "UN", "Ap", "UC", "MId" };

        public ConfigMastDS()
        {
            addTable("ConfigMast", "ConfigMastId", "ConfigName", "ConfigCategoryId", "ConfigType", "ValueType",
                "ResponseType", "ConfigValSourceId", "NumValue", "CharValue", "DtValue", "AnyValue", "InBuilt",
                "ErrorMessage", "RuleSetId", "SoftwareId", "SlNo", "T", "MId");
            addTable("UserConfig", USERCONFIGCOLUMNS);
            addTable("ConfigSub", "ConfigSubId", "ConfigMastId", "ConfigCode", "Name", "ValueType", "NumValue",
                "CharValue", "DtValue", "AnyValue", "SlNo");
        }
    }
}
