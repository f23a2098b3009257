/*
 * Reads the group rows of the general masters (Allmast, Type 1) and their Entity, using the same
 * SELECT and OrdNo-then-Name order as AllmastDB. Most list methods add a Type 1 test to their own
 * condition before passing it to getByCondi.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the groups of the general masters (Allmast, type 1).
    /// </summary>
    public class AllmastGroupDB : DataBase
    {
        private const string SELECT = "SELECT Allmast.* FROM Allmast WHERE ";
        private const string ORDER = " ORDER BY Allmast.OrdNo, Allmast.Name";

        public void fillByID(AllmastDS ds, string allMastId)
        {
            // There is no Type test, so any Allmast row with the id is filled, entries included;
            // an empty strConn is passed to fill.
            fill(ds, "Allmast", SELECT + "AllMastId = " + quote(allMastId), string.Empty);
        }

        public DataSet getByCondi(string condition)
        {
            return getDataSet(SELECT + condition + ORDER);
        }

        public DataSet getByParentID(string parentId)
        {
            return getByCondi("Allmast.Type = 1 AND Allmast.AllParentId = " + quote(parentId));
        }

        public DataSet getByEntityID(string entityId)
        {
            return getByCondi("Allmast.Type = 1 AND Allmast.EntityId = " + quote(entityId));
        }

        public DataSet getAllGroupList(int tState)
        {
            // coalesce counts a null T as 0, so tState 0 returns groups whose T is 0 and groups
            // with no T.
            return getByCondi("Allmast.Type = 1 AND coalesce(Allmast.T, 0) = " + tState);
        }

        /// <summary>
        /// The groups of the voucher bill types that meet the condition.
        /// </summary>
        public DataSet getBillGroups(string condition)
        {
            // Bill-type groups are matched on EntityId here, whereas AllmastDB's bill-type lists
            // match on AllSuperId.
            return getByCondi("Allmast.Type = 1 AND Allmast.EntityId = '#VOUCHERBILLTYPE' AND " + condition);
        }

        public string getByName(string name, string entityId)
        {
            // Matches the name only among the groups of the one entity.
            return getString("SELECT AllMastId FROM Allmast WHERE Type = 1 AND Name = " + quote(name) + " AND EntityId = " + quote(entityId));
        }

        public string getGroupNameByID(string allMastId)
        {
            return getString("SELECT Name FROM Allmast WHERE AllMastId = " + quote(allMastId));
        }

        public DataSet getentityproperty(string allMastId)
        {
            return getDataSet("SELECT Entity.* FROM Allmast JOIN Entity ON Entity.EntityId = Allmast.EntityId WHERE Allmast.AllMastId = " + quote(allMastId));
        }
    }
}
