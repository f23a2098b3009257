using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the configuration categories.
    /// </summary>
    public class ConfigCatDB : DataBase
    {
        public void fillByID(ConfigCategoryDS ds, string configCategoryId)
        {
            fill(ds, "ConfigCategory", "SELECT * FROM ConfigCategory WHERE ConfigCategoryId = '" + configCategoryId.Replace("'", "''") + "'", string.Empty);
        }

        /// <summary>
        /// The categories under a parent in the tally state tState (0 for those of this program).
        /// </summary>
        public DataSet getByParentID(string parentID, int tState)
        {
            return getListByCondi("ParentId = '" + parentID.Replace("'", "''") + "' AND isnull(T, 0) = " + tState);
        }

        public DataSet getListByCondi(string condition)
        {
            return getDataSet("SELECT * FROM ConfigCategory WHERE " + condition + " ORDER BY Name");
        }
    }
}
