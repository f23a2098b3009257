using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the item groups: the Itmast rows of type 1.
    /// </summary>
    public class ItGroupMastDB : ItmastDB
    {
        /// <summary>
        /// The id of the group or item of this name, or an empty string.
        /// </summary>
        public new string getByName(string itName)
        {
            return getItCodeByItName(itName);
        }

        public DataSet getITGroupList()
        {
            return getItemGroup();
        }

        public DataSet getITGroupListByCondi(string condition)
        {
            return getByCondi("Type = 1 AND " + condition);
        }
    }
}
