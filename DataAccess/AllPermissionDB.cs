using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the permissions on the general masters.
    /// </summary>
    public class AllPermissionDB : DataBase
    {
        /// <summary>
        /// The rows of fromTable that selectCondi picks (all when it is empty), ordered by the column name.
        /// </summary>
        public DataSet getAllPermissionAct(string fromTable, string selectCondi, string name)
        {
            return getDataSet("SELECT * FROM " + fromTable + (string.IsNullOrEmpty(selectCondi) ? string.Empty : " WHERE " + selectCondi)
                + " ORDER BY " + name);
        }

        public string getNameByAllActId(string allActId)
        {
            return getString("SELECT Name FROM AllAct WHERE AllActId = " + quote(allActId));
        }

        public string getNameByAllMastId(string allMastId)
        {
            return getString("SELECT Name FROM Allmast WHERE AllMastId = " + quote(allMastId));
        }
    }
}
