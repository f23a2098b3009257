/*
 * Reads the general masters (Allmast rows, where Type 1 marks a group and Type 2 an entry) and the
 * Entity and AllAct rows they point to, through the getDataSet, getString, fill and post helpers
 * of DataBase. Most list methods only build a condition and pass it to getByCondi, which puts it
 * between the shared SELECT and ORDER, so those results are sorted by OrdNo, then Name. Single ids
 * go through quote, while condition and filter strings from callers are pasted into the SQL as
 * they are.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the general masters (Allmast).
    /// </summary>
    public class AllmastDB : DataBase
    {
        /// <summary>
        /// Ends in WHERE, so every query built from it needs a non-empty condition after it.
        /// </summary>
        private const string SELECT = "SELECT Allmast.* FROM Allmast WHERE ";
        /// <summary>
        /// OrdNo decides the order first; Name only breaks ties between rows with equal OrdNo.
        /// </summary>
        private const string ORDER = " ORDER BY Allmast.OrdNo, Allmast.Name";

        public void fillByID(AllmastDS ds, string allMastId, string strConn)
        {
            // Loads the row of allMastId into the Allmast table of ds, passing strConn on to fill.
            fill(ds, "Allmast", SELECT + "AllMastId = " + quote(allMastId), strConn);
        }

        public void postOrder(DataSet ds, EntryEnum entry)
        {
            post(ds, entry);
        }

        public DataSet getByID(string allmastID)
        {
            // There is no Type test, so the id may return a group or an entry.
            return getByCondi("Allmast.AllMastId = " + quote(allmastID));
        }

        public DataSet getByAllmastID(string allMastID)
        {
            return getByID(allMastID);
        }

        public DataSet getByAllmastID(string allmastId, int type)
        {
            // This is the same lookup as getByID, but the row must also have the given Type; a
            // mismatch gives an empty result.
            return getByCondi("Allmast.AllMastId = " + quote(allmastId) + " AND Allmast.Type = " + type);
        }

        public DataSet getByCondi(string condition)
        {
            return getByCondi(condition, null);
        }

        public DataSet getByCondi(string condition, IDbConnection connection)
        {
            // The condition goes in between SELECT and ORDER unchanged, so it may use any Allmast
            // column but must not carry an ORDER BY of its own.
            return getDataSet(SELECT + condition + ORDER, connection);
        }

        /// <summary>
        /// The entries of the condition, which names their entity as entityColumn (a list of one entity).
        /// </summary>
        public DataSet getEntriesByCondi(string entityColumn, string condition)
        {
            // The inner query keeps only entries (Type 2) and repeats EntityId under the name
            // entityColumn. Aliasing the derived table back to Allmast lets the outer condition
            // and the shared ORDER (Allmast.OrdNo, Allmast.Name) still resolve. For example,
            // entityColumn CasteId lets the caller filter on Allmast.CasteId.
            return getDataSet("SELECT * FROM (SELECT Allmast.*, Allmast.EntityId AS " + entityColumn + " FROM Allmast WHERE Allmast.Type = 2) AS Allmast WHERE "
                + condition + ORDER);
        }

        public DataSet getListByCondi(string condition)
        {
            // Keeps only entries before the caller's condition is applied.
            return getByCondi("Allmast.Type = 2 AND " + condition);
        }

        public DataSet getAllMastList(string filterString)
        {
            return getByCondi(filterString);
        }

        public DataSet getVcTypeByCondi(string filterCondi)
        {
            return getByCondi(filterCondi);
        }

        public DataSet getPriceListAndStockValueMethod(string condition)
        {
            return getByCondi(condition);
        }

        /// <summary>
        /// The voucher types of the filter that are open to the location and section
        /// (a type bound to neither is open to all).
        /// </summary>
        public DataSet getRightVcTypeListByCondi(string filterString, string locID, string secID)
        {
            // isnull maps a null LocId or SecId to '', so a type bound to no location or section
            // passes for any locID and secID. For example, a null LocId passes, a LocId equal to
            // locID passes, and any other LocId is dropped. The section test works the same way,
            // and a row must pass both.
            return getByCondi(filterString + " AND isnull(Allmast.LocId, '') IN ('', " + quote(locID) + ") AND isnull(Allmast.SecId, '') IN ('', " + quote(secID) + ")");
        }

        public DataSet getByEntityID(string entityID)
        {
            // Passes an empty strConn; the next overload then fixes tState at 0.
            return getByEntityID(entityID, string.Empty);
        }

        public DataSet getByEntityID(string entityID, string strConn)
        {
            return getByEntityID(entityID, 0, strConn);
        }

        /// <summary>
        /// The entries of an entity in the tally state tState (0 for the entries of this program).
        /// </summary>
        public DataSet getByEntityID(string entityID, int tState, string strConn)
        {
            // Only entries are read. isnull counts a null T as state 0, so tState 0 returns rows
            // whose T is 0 and rows with no T, while tState 1 matches only T = 1.
            return getDataSet(SELECT + "Allmast.Type = 2 AND Allmast.EntityId = " + quote(entityID) + " AND isnull(Allmast.T, 0) = " + tState + ORDER, strConn);
        }

        public DataSet getByEntityIDWithT(string entityID, IDbConnection connection)
        {
            // Unlike getByEntityID, this sets no test on T, so entries in every tally state come
            // back, read over the given connection.
            return getByCondi("Allmast.Type = 2 AND Allmast.EntityId = " + quote(entityID), connection);
        }

        public DataSet getByEntityIDWithLoc(string entityID)
        {
            // The LEFT JOIN keeps entries with no location or an unmatched one, giving them a null
            // LocName. There is no Type test, so the entity's groups are listed too.
            return getDataSet("SELECT Allmast.*, LocSec.Name AS LocName FROM Allmast LEFT JOIN LocSec ON LocSec.LocSecId = Allmast.LocId WHERE Allmast.EntityId = " + quote(entityID) + ORDER);
        }

        public DataSet getGrpListByEntityID(string entityID)
        {
            return getByCondi("Allmast.Type = 1 AND Allmast.EntityId = " + quote(entityID));
        }

        public DataSet getListByEntityID(string entityID)
        {
            // Returns both the groups and the entries of the entity.
            return getByCondi("Allmast.EntityId = " + quote(entityID));
        }

        public DataSet getVoucherFilterGroup(string entityID)
        {
            return getGrpListByEntityID(entityID);
        }

        public DataSet getGodCategory(string entityID)
        {
            return getByEntityID(entityID);
        }

        public DataSet getSHGCircles()
        {
            return getByEntityID("#SHGCIRCLE");
        }

        public DataSet getVoucherBillType()
        {
            // Returns entries under the fixed bill-type super id; getAllBilltypes below drops the
            // Type test and so also returns groups.
            return getByCondi("Allmast.Type = 2 AND Allmast.AllSuperId = '#VOUCHERBILLTYPE'");
        }

        public DataSet getAllBilltypes(string filterString)
        {
            return getByCondi("Allmast.AllSuperId = '#VOUCHERBILLTYPE' AND " + filterString);
        }

        public DataSet getAllMastType1List(string filterString)
        {
            return getByCondi("Allmast.Type = 1 AND " + filterString);
        }

        public DataSet getByParentID(string parentId)
        {
            return getByCondi("Allmast.Type = 2 AND Allmast.AllParentId = " + quote(parentId));
        }

        public DataSet getAllListByParentID(string parentId)
        {
            // Returns every row directly under parentId, groups and entries alike, whereas
            // getByParentID above keeps only entries.
            return getByCondi("Allmast.AllParentId = " + quote(parentId));
        }

        public DataSet getByAllSuperID(string allSuperID)
        {
            return getByCondi("Allmast.Type = 2 AND Allmast.AllSuperId = " + quote(allSuperID));
        }

        /// <summary>
        /// The entries of the super groups listed with commas (#O0O1,#O0O2).
        /// </summary>
        public DataSet getByAllSuperIDINList(string superIDINList)
        {
            // When quote wraps its value in single quotes, replacing each comma with ',' turns the
            // one quoted list into one literal per id. For example, #O0O1,#O0O2 becomes
            // '#O0O1','#O0O2' inside IN (...).
            return getByCondi("Allmast.Type = 2 AND Allmast.AllSuperId IN (" + quote(superIDINList).Replace(",", "','") + ")");
        }

        public DataSet getByAllGrpCode(string allGrpCode, int type)
        {
            return getByCondi("Allmast.AllGrpCode = " + quote(allGrpCode) + " AND Allmast.Type = " + type);
        }

        public DataSet getByInheritID(string inheritId)
        {
            return getByCondi("Allmast.InheritId = " + quote(inheritId));
        }

        public DataSet getByAllLinkID(string allLinkId)
        {
            return getByCondi("Allmast.AllLinkId = " + quote(allLinkId));
        }

        public DataSet getByVillageID(string villageId)
        {
            // A village is matched on AllLinkId, the same link column that getReligionByCasteID
            // reads.
            return getByAllLinkID(villageId);
        }

        public DataSet getByActID(string allActId)
        {
            return getByCondi("Allmast.AllActId = " + quote(allActId));
        }

        public DataSet getDistinctNoSeriesBycondi(string condition)
        {
            // DISTINCT together with NoId IS NOT NULL gives each number series once and leaves out
            // rows that have none. There is no ORDER BY, so the row order is up to the database.
            return getDataSet("SELECT DISTINCT Allmast.NoId FROM Allmast WHERE Allmast.NoId IS NOT NULL AND " + condition);
        }

        public DataSet getNoIDSecID(string allMastID, IDbConnection connection)
        {
            return getDataSet("SELECT NoId, SecId FROM Allmast WHERE AllMastId = " + quote(allMastID), connection);
        }

        public string getNoID(string allMastID, IDbConnection connection)
        {
            return getString("SELECT NoId FROM Allmast WHERE AllMastId = " + quote(allMastID), connection);
        }

        public string getNameByID(string allmastID)
        {
            return getString("SELECT Name FROM Allmast WHERE AllMastId = " + quote(allmastID));
        }

        public string getActIdByID(string allmastID)
        {
            return getString("SELECT AllActId FROM Allmast WHERE AllMastId = " + quote(allmastID));
        }

        public string getParentById(string allmastID, IDbConnection connection)
        {
            return getString("SELECT AllParentId FROM Allmast WHERE AllMastId = " + quote(allmastID), connection);
        }

        public string getNameKByCondi(string condition)
        {
            return getString("SELECT NameK FROM Allmast WHERE " + condition);
        }

        /// <summary>
        /// The religion a caste is linked to.
        /// </summary>
        public string getReligionByCasteID(string casteID)
        {
            // Returns the AllLinkId of the caste row, which is the id of the religion row and not
            // its name.
            return getString("SELECT AllLinkId FROM Allmast WHERE AllMastId = " + quote(casteID));
        }

        /// <summary>
        /// The name that prints: the local-language name where there is one.
        /// </summary>
        public string getPrintOrdName(string allmastID)
        {
            // nullif turns an empty NameK into null, so coalesce falls back to Name. For example,
            // a NameK of '' or null with a Name of Rice gives Rice; any other NameK is returned as
            // it is.
            return getString("SELECT coalesce(nullif(NameK, ''), Name) FROM Allmast WHERE AllMastId = " + quote(allmastID));
        }

        /// <summary>
        /// Fills ds with the groups (type 1), or with the one row of allmastID when it is given.
        /// </summary>
        public void getAllMastType(DataSet ds, string allmastID)
        {
            // Only a null allmastID lists all the groups; any other value, an empty one included,
            // is looked up as an id. Both paths fill the Allmast table of ds in the shared order.
            fill(ds, "Allmast", SELECT + (allmastID == null ? "Allmast.Type = 1" : "Allmast.AllMastId = " + quote(allmastID)) + ORDER, string.Empty);
        }

        public DataSet getEntityList(int genForm)
        {
            // Entities are sorted by Entity.Name, not by the shared Allmast ORDER.
            return getEntityListByCondi("Entity.GenForm = " + genForm);
        }

        public DataSet getEntityListByCondi(string filterString)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE " + filterString + " ORDER BY Entity.Name");
        }

        public DataSet getentityproperty(string allmastID)
        {
            // This is an inner join, so an entry with no matching Entity row, or an unknown
            // allmastID, gives an empty set.
            return getDataSet("SELECT Entity.* FROM Allmast JOIN Entity ON Entity.EntityId = Allmast.EntityId WHERE Allmast.AllMastId = " + quote(allmastID));
        }

        public DataSet getActList()
        {
            return getDataSet("SELECT AllAct.* FROM AllAct ORDER BY AllAct.Name");
        }

        public DataSet getActListByEntityId(string entityId)
        {
            return getDataSet("SELECT AllAct.* FROM AllAct WHERE AllAct.EntityId = " + quote(entityId) + " ORDER BY AllAct.Name");
        }
    }
}
