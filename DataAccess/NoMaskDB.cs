using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the number masks (NoMask and its parts NoMaskDet).
    /// </summary>
    public class NoMaskDB : DataBase
    {
        public void fillByID(NoMaskDS ds, string noMaskID)
        {
            fill(ds, "NoMask", "SELECT * FROM NoMask WHERE NoMaskId = " + quote(noMaskID), string.Empty);
            fill(ds, "NoMaskDet", "SELECT * FROM NoMaskDet WHERE NoMaskId = " + quote(noMaskID) + " ORDER BY NoElementOrd", string.Empty);
        }

        public DataSet getNoMaskList()
        {
            return getDataSet("SELECT * FROM NoMask ORDER BY Name");
        }

        /// <summary>
        /// The number masters that have the mask as their own.
        /// </summary>
        public DataSet NoMaskDependency(string noMaskID)
        {
            return getDataSet("SELECT NoMast.NoMastId, NoMast.Name FROM NoMastMask JOIN NoMast ON NoMast.NoMastId = NoMastMask.NoMastId WHERE NoMastMask.NoMaskId = "
                + quote(noMaskID) + " ORDER BY NoMast.Name");
        }

        /// <summary>
        /// The own mask of the number master, else the mask of its type that no master holds as its own.
        /// </summary>
        public string getNoMaskIdByNoMastID(string noMastID)
        {
            return getString("SELECT coalesce((SELECT NoMaskId FROM NoMastMask WHERE NoMastId = " + quote(noMastID) + "), "
                + "(SELECT NoMask.NoMaskId FROM NoMast JOIN NoMask ON NoMask.NoMaskType = NoMast.NoMastType WHERE NoMast.NoMastId = " + quote(noMastID)
                + " AND NOT EXISTS (SELECT 1 FROM NoMastMask WHERE NoMastMask.NoMaskId = NoMask.NoMaskId) ORDER BY NoMask.NoMaskId LIMIT 1), '')");
        }
    }
}
