/*
 * Holds the configuration categories in one ConfigCategory table, whose rows carry a Type and a
 * ParentId.
 */
namespace Common
{
    /// <summary>
    /// The configuration categories.
    /// </summary>
    public class ConfigCategoryDS : TypedDataSet
    {
        public ConfigCategoryDS()
        {
            addTable("ConfigCategory", "ConfigCategoryId", "Name", "Type", "ParentId", "T", "MId");
        }
    }
}
